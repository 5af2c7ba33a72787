/*
 * Builds a borderless window that draws its own title bar: a white strip with an icon, caption
 * label, help, maximize and close buttons, above a resizable content panel. Dragging the caption
 * moves the window through a screen helper, and double-clicking it toggles maximized state. The
 * help button and the F1 help request both call the help service. The maximize button's image is
 * swapped to match the window state.
 */
#region bibliotecas a serem utilizadas

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using util.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
#endregion

namespace manager.fiscal.io
{
    public class frmTemplate : Form
    {
        #region objetos utilizados

        private IContainer components;
        private Panel pnContent;
        private ImageList ImageListTasks;
        private Panel pnTitleBar;
        private Button btClose;
        private Label lbTitleBar;
        private PictureBox picTitleBar;
        private Button btHelp;
        private Panel pnForm;
        private Button btMaximize;
        #endregion

        #region execução e inicialização do formulário
        public frmTemplate()
        {
            InitializeComponent();

            // This runs after InitializeComponent, so Name and the caption already hold their
            // designer values when admins get the prefix.
            if (clsFunction.IsAdmin)
                lbTitleBar.Text = Name + " | " + lbTitleBar.Text;
        }
        #endregion

        #region eventos utilizados

        private void btHelp_Click(object sender, EventArgs e)
        {
            clsHelpService.funcCallHelpCenterAsync();
        }

        private void frmTemplate_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            clsHelpService.funcCallHelpCenterAsync();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void lbTitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press passes the window handle to the screen helper, which stands in for the
            // missing system title bar when dragging.
            if (e.Button == MouseButtons.Left)
                clsScreenGeral.funcFormMouseMove(Handle);

            // A double-click toggles the window only when MaximizeBox is set, and swaps the button
            // image so it keeps showing the next action.
            if (e.Clicks > 1)
                if (MaximizeBox)
                    if (WindowState.Equals(FormWindowState.Maximized))
                    {
                        WindowState = FormWindowState.Normal;
                        btMaximize.Image = Properties.Resources.image_screen_maximize;
                    }
                    else
                    {
                        WindowState = FormWindowState.Maximized;
                        btMaximize.Image = Properties.Resources.image_screen_restore;
                    }
        }

        private void btMaximize_Click(object sender, EventArgs e)
        {
            // A minimized window matches neither branch, so a click then changes nothing.
            if (WindowState.Equals(FormWindowState.Maximized))
            {
                WindowState = FormWindowState.Normal;
                btMaximize.Image = Properties.Resources.image_screen_maximize;
            }
            else if (WindowState.Equals(FormWindowState.Normal))
            {
                WindowState = FormWindowState.Maximized;
                btMaximize.Image = Properties.Resources.image_screen_restore;
            }
        }

        #endregion

        #region objetos gerados pelo designer
        protected override void Dispose(bool disposing)
        {
            // components owns ImageListTasks, so disposing it also releases the image list.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();

            var resources = new ComponentResourceManager(typeof(frmTemplate));

            this.pnContent = new Panel();

            this.ImageListTasks = new ImageList(components);

            this.pnTitleBar = new Panel();

            this.btMaximize = new Button();

            this.picTitleBar = new PictureBox();

            this.btHelp = new Button();

            this.btClose = new Button();

            this.lbTitleBar = new Label();

            this.pnForm = new Panel();

            this.pnTitleBar.SuspendLayout();

            ((ISupportInitialize)this.picTitleBar).BeginInit();

            this.pnForm.SuspendLayout();

            this.SuspendLayout();

            this.pnContent.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.pnContent.Location = new Point(6, 30);
            this.pnContent.Name = "pnContent";
            this.pnContent.Size = new Size(662, 405);
            this.pnContent.TabIndex = 8;
            this.ImageListTasks.ImageStream = ((ImageListStreamer)(resources.GetObject("ImageListTasks.ImageStream")));
            this.ImageListTasks.TransparentColor = Color.Transparent;
            this.ImageListTasks.Images.SetKeyName(0, "image_schedule.jpg");
            this.ImageListTasks.Images.SetKeyName(1, "image_working.png");
            this.ImageListTasks.Images.SetKeyName(2, "image_error.png");
            this.ImageListTasks.Images.SetKeyName(3, "image_clock_go_32.png");
            this.ImageListTasks.Images.SetKeyName(4, "image_ok.jpg");
            this.ImageListTasks.Images.SetKeyName(5, "image_warning.png");
            this.ImageListTasks.Images.SetKeyName(6, "image_logger.png");
            this.ImageListTasks.Images.SetKeyName(7, "image_pause.png");
            this.pnTitleBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.pnTitleBar.BackColor = Color.White;
            this.pnTitleBar.Controls.Add(this.btMaximize);
            this.pnTitleBar.Controls.Add(this.picTitleBar);
            this.pnTitleBar.Controls.Add(this.btHelp);
            this.pnTitleBar.Controls.Add(this.btClose);
            this.pnTitleBar.Controls.Add(this.lbTitleBar);
            this.pnTitleBar.Location = new Point(0, 0);
            this.pnTitleBar.Name = "pnTitleBar";
            this.pnTitleBar.Size = new Size(675, 31);
            this.pnTitleBar.TabIndex = 2;
            this.btMaximize.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btMaximize.BackgroundImageLayout = ImageLayout.Stretch;
            this.btMaximize.FlatAppearance.BorderSize = 0;
            this.btMaximize.FlatStyle = FlatStyle.Flat;
            this.btMaximize.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btMaximize.Image = Properties.Resources.image_screen_maximize;
            this.btMaximize.Location = new Point(616, 2);
            this.btMaximize.Name = "btMaximize";
            this.btMaximize.Size = new Size(26, 24);
            this.btMaximize.TabIndex = 4;
            this.btMaximize.UseVisualStyleBackColor = true;
            this.btMaximize.Click += new EventHandler(this.btMaximize_Click);
            this.picTitleBar.Image = Properties.Resources.image_schedule;
            this.picTitleBar.Location = new Point(7, 6);
            this.picTitleBar.Name = "picTitleBar";
            this.picTitleBar.Size = new Size(18, 18);
            this.picTitleBar.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picTitleBar.TabIndex = 3;
            this.picTitleBar.TabStop = false;
            this.btHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btHelp.BackColor = Color.Transparent;
            this.btHelp.BackgroundImage = Properties.Resources.image_form_help;
            this.btHelp.BackgroundImageLayout = ImageLayout.Center;
            this.btHelp.FlatAppearance.BorderColor = Color.Black;
            this.btHelp.FlatAppearance.BorderSize = 0;
            this.btHelp.FlatStyle = FlatStyle.Flat;
            this.btHelp.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btHelp.ForeColor = Color.White;
            this.btHelp.Location = new Point(538, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new Size(75, 24);
            this.btHelp.TabIndex = 2;
            this.btHelp.UseVisualStyleBackColor = false;
            this.btHelp.Click += new EventHandler(this.btHelp_Click);
            this.btClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.btClose.FlatAppearance.BorderSize = 0;
            this.btClose.FlatStyle = FlatStyle.Flat;
            this.btClose.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btClose.Image = Properties.Resources.image_screen_close;
            this.btClose.Location = new Point(645, 2);
            this.btClose.Name = "btClose";
            this.btClose.Size = new Size(26, 24);
            this.btClose.TabIndex = 1;
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            this.lbTitleBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.lbTitleBar.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbTitleBar.Location = new Point(32, 5);
            this.lbTitleBar.Name = "lbTitleBar";
            this.lbTitleBar.Size = new Size(500, 20);
            this.lbTitleBar.TabIndex = 0;
            this.lbTitleBar.Text = "Titulo do formulário";
            this.lbTitleBar.TextAlign = ContentAlignment.MiddleLeft;
            this.lbTitleBar.MouseDown += new MouseEventHandler(this.lbTitleBar_MouseDown);
            this.pnForm.BorderStyle = BorderStyle.FixedSingle;
            this.pnForm.Controls.Add(this.pnContent);
            this.pnForm.Controls.Add(this.pnTitleBar);
            this.pnForm.Dock = DockStyle.Fill;
            this.pnForm.Location = new Point(0, 0);
            this.pnForm.Name = "pnForm";
            this.pnForm.Size = new Size(676, 441);
            this.pnForm.TabIndex = 9;
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(676, 441);
            this.Controls.Add(this.pnForm);
            this.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.HelpButton = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmTemplate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Gerenciador de Tarefas";
            this.HelpRequested += new HelpEventHandler(this.frmTemplate_HelpRequested);
            this.pnTitleBar.ResumeLayout(false);
            ((ISupportInitialize)this.picTitleBar).EndInit();
            this.pnForm.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
