//------------------------------------------------------------------------------
// Strongly typed resource class over Properties/Resources.resx, written by hand in the form that
// StronglyTypedResourceBuilder gives; it holds only the images the code reads.
//------------------------------------------------------------------------------

namespace manager.fiscal.io.Properties {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("manager.fiscal.io.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap image_form_help {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_form_help")));
            }
        }

        internal static global::System.Drawing.Bitmap image_schedule {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_schedule")));
            }
        }

        internal static global::System.Drawing.Bitmap image_screen_close {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_screen_close")));
            }
        }

        internal static global::System.Drawing.Bitmap image_screen_maximize {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_screen_maximize")));
            }
        }

        internal static global::System.Drawing.Bitmap image_screen_restore {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_screen_restore")));
            }
        }
    }
}
