using System;
using System.Drawing;
using System.Windows.Forms;
using srv.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The priority support of the paid plans: a ticket answered first, a call back and the help
    /// centre.
    /// </summary>
    public class frmHelpSupportPayed : Form
    {
        public frmHelpSupportPayed()
        {
            InitializeComponent();
        }

        private void btTicket_Click(object sender, EventArgs e)
        {
            clsHelpService.funcOpenUrl("support/priority/ticket", "support_payed", this, "priority_ticket");
        }

        private void btCallBack_Click(object sender, EventArgs e)
        {
            clsHelpService.funcOpenUrl("support/priority/callback", "support_payed", this, "priority_callback");
        }

        private void btHelpCenter_Click(object sender, EventArgs e)
        {
            clsHelpService.funcOpenUrl("help/center", "support_payed", this, "help_center");
        }

        private void InitializeComponent()
        {
            Button btTicket = new Button { Name = "btTicket", Text = "Chamado prioritário", Location = new Point(16, 96), Size = new Size(140, 32) };
            Button btCallBack = new Button { Name = "btCallBack", Text = "Pedir uma ligação", Location = new Point(164, 96), Size = new Size(140, 32) };
            Button btHelpCenter = new Button { Name = "btHelpCenter", Text = "Central de ajuda", Location = new Point(312, 96), Size = new Size(140, 32) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(362, 140), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btTicket.Click += btTicket_Click;
            btCallBack.Click += btCallBack_Click;
            btHelpCenter.Click += btHelpCenter_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Suporte prioritário", Location = new Point(16, 16), Size = new Size(436, 28), Font = new Font("Segoe UI", 14F, FontStyle.Bold) },
                new Label { Text = "O seu plano inclui o suporte prioritário: os seus chamados são atendidos primeiro e a nossa equipe pode ligar para você.",
                    Location = new Point(16, 48), Size = new Size(436, 44) },
                btTicket, btCallBack, btHelpCenter, btClose });
            Name = "frmHelpSupportPayed";
            Text = "Fiscal.io - Suporte prioritário";
            ClientSize = new Size(468, 180);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
        }
    }
}
