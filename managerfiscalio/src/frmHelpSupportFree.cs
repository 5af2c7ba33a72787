using System;
using System.Drawing;
using System.Windows.Forms;
using srv.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The support of the free plan: the help centre and the e-mail support; priority support is
    /// a paid feature, offered through the sales screens.
    /// </summary>
    public class frmHelpSupportFree : Form
    {
        public frmHelpSupportFree()
        {
            InitializeComponent();
        }

        private void btHelpCenter_Click(object sender, EventArgs e)
        {
            clsHelpService.funcOpenUrl("help/center", "support_free", this, "help_center");
        }

        private void btEmail_Click(object sender, EventArgs e)
        {
            clsHelpService.funcOpenUrl("support/ticket", "support_free", this, "support_ticket");
        }

        private async void btPriority_Click(object sender, EventArgs e)
        {
            await new clsManGeral().funcGetSalesActionAsync(this, clsFeatureService.consSupportPriority);
        }

        private void InitializeComponent()
        {
            Button btHelpCenter = new Button { Name = "btHelpCenter", Text = "Central de ajuda", Location = new Point(16, 96), Size = new Size(140, 32) };
            Button btEmail = new Button { Name = "btEmail", Text = "Abrir chamado", Location = new Point(164, 96), Size = new Size(140, 32) };
            Button btPriority = new Button { Name = "btPriority", Text = "Suporte prioritário", Location = new Point(312, 96), Size = new Size(140, 32) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(362, 140), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btHelpCenter.Click += btHelpCenter_Click;
            btEmail.Click += btEmail_Click;
            btPriority.Click += btPriority_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Suporte", Location = new Point(16, 16), Size = new Size(436, 28), Font = new Font("Segoe UI", 14F, FontStyle.Bold) },
                new Label { Text = "No plano gratuito o atendimento é pela central de ajuda e por chamado, respondido por e-mail. O suporte prioritário faz parte dos planos pagos.",
                    Location = new Point(16, 48), Size = new Size(436, 44) },
                btHelpCenter, btEmail, btPriority, btClose });
            Name = "frmHelpSupportFree";
            Text = "Fiscal.io - Suporte";
            ClientSize = new Size(468, 180);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
        }
    }
}
