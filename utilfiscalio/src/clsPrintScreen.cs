using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace util.fiscal.io
{
    public class clsPrintScreen
    {
        public clsPrintScreen()
        {
        }

        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// GetDeviceCaps indices for the physical desktop height and width in pixels, which DPI
        /// scaling does not change.
        /// </summary>
        public const int DESKTOPVERTRES = 117;
        public const int DESKTOPHORZRES = 118;

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowRect(IntPtr hWnd, ref Rect rect);

        [DllImportAttribute("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hDC, int index);

        /// <summary>
        /// Tries the screen capture first. If it throws or returns null, falls back to the desktop
        /// window rectangle.
        /// </summary>
        public static Image CaptureDesktop()
        {
            Image v_Img = null;

            try
            {
                v_Img = CaptureWindow();
            }
            catch (Exception)
            {
                v_Img = null;
            }

            if (v_Img != null)
            {
                return v_Img;
            }

            return CaptureWindow(GetDesktopWindow());
        }

        /// <summary>
        /// The caller owns the returned bitmap and should dispose it.
        /// </summary>
        public static Bitmap CaptureActiveWindow()
        {
            return CaptureWindow(GetForegroundWindow());
        }

        /// <summary>
        /// Creates an Image object containing a screen shot of the screen that holds the current process
        /// </summary>
        public static Bitmap CaptureWindow()
        {
            var v_Process = Process.GetCurrentProcess();
            // The screen holding the process main window sets where the copy starts.
            var v_Screen = Screen.FromHandle(v_Process.MainWindowHandle) ?? Screen.PrimaryScreen;

            int v_intWidth = 0;
            int v_intHeight = 0;

            // The physical resolution of the primary display, which DPI scaling does not change. For
            // example, a 1920x1080 display at 150% scaling still gives 1920x1080.
            using (var v_Graphic = Graphics.FromHwnd(IntPtr.Zero))
            {
                var v_ptHdc = v_Graphic.GetHdc();
                v_intWidth = GetDeviceCaps(v_ptHdc, DESKTOPHORZRES);
                v_intHeight = GetDeviceCaps(v_ptHdc, DESKTOPVERTRES);
                // The HDC must be released before the Graphics object is disposed.
                v_Graphic.ReleaseHdc(v_ptHdc);
            }

            // That resolution over the primary screen's bounds is the scale of the copy: the screen
            // of the process is copied whole, from its own origin, at that scale.
            double v_dblScaleX = (double)v_intWidth / Screen.PrimaryScreen.Bounds.Width;
            double v_dblScaleY = (double)v_intHeight / Screen.PrimaryScreen.Bounds.Height;
            v_intWidth = (int)Math.Round(v_Screen.Bounds.Width * v_dblScaleX);
            v_intHeight = (int)Math.Round(v_Screen.Bounds.Height * v_dblScaleY);

            // create a bitmap of the visible area
            var v_Bitmap = new Bitmap(v_intWidth, v_intHeight);

            using (var v_Graphics = Graphics.FromImage(v_Bitmap))
            {
                v_Graphics.CopyFromScreen(
                    (int)Math.Round(v_Screen.Bounds.X * v_dblScaleX),
                    (int)Math.Round(v_Screen.Bounds.Y * v_dblScaleY),
                    0,
                    0,
                    v_Bitmap.Size);
            }

            return v_Bitmap;
        }

        /// <summary>
        /// Copies whatever is on screen inside the window rectangle, including anything overlapping
        /// it. The window itself is not asked to paint.
        /// </summary>
        public static Bitmap CaptureWindow(IntPtr handle)
        {
            // get the rectangle of the target window
            Rect v_Rect = new Rect();
            GetWindowRect(handle, ref v_Rect);

            // get the position and size of the window
            Rectangle v_Area = new Rectangle(v_Rect.Left, v_Rect.Top, v_Rect.Right - v_Rect.Left, v_Rect.Bottom - v_Rect.Top);

            // create a bitmap of the visible area
            Bitmap v_Bitmap = new Bitmap(v_Area.Width, v_Area.Height);

            using (Graphics v_Graphics = Graphics.FromImage(v_Bitmap))
            {
                v_Graphics.CopyFromScreen(new Point(v_Area.Left, v_Area.Top), Point.Empty, v_Area.Size);
            }

            return v_Bitmap;
        }
    }
}
