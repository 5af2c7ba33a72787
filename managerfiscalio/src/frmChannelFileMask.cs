/*
 * A modal dialog edits the two output file-name masks of a Channel. The constructor fills the text
 * boxes from the given channel. Confirming writes the edited masks onto a copy, which
 * funcGetChannel then returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using data.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The name masks of the EDI Proceda files (CONEMB, NOTFIS) that an outbound channel writes.
    /// funcGetChannel gives the channel with the masks confirmed, or as it came when cancelled.
    /// </summary>
    public class frmChannelFileMask : Form
    {
        private readonly Channel _clsChannel;
        private Channel _clsResult;
        private TextBox txConembMask;
        private TextBox txNotFisMask;

        public frmChannelFileMask(Channel pclsChannel)
        {
            _clsChannel = _clsResult = pclsChannel;
            // Must run before the text boxes are filled; they are null until it creates them.
            InitializeComponent();
            txConembMask.Text = pclsChannel.DocOutConembMask;
            txNotFisMask.Text = pclsChannel.DocOutNotFisMask;
        }

        public Channel funcGetChannel()
        {
            return _clsResult;
        }

        private void btConfirmar_Click(object sender, EventArgs e)
        {
            // Edits go only to the clone, so the caller's channel stays unchanged even after
            // confirming.
            _clsResult = _clsChannel.GetClone();
            // Trimming turns whitespace-only input into an empty mask, which the hint label treats
            // as the default name.
            _clsResult.DocOutConembMask = txConembMask.Text.Trim();
            _clsResult.DocOutNotFisMask = txNotFisMask.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            txConembMask = new TextBox { Name = "txConembMask", Location = new Point(150, 12), Size = new Size(300, 21) };
            txNotFisMask = new TextBox { Name = "txNotFisMask", Location = new Point(150, 42), Size = new Size(300, 21) };
            Button btConfirmar = new Button { Name = "btConfirmar", Text = "&Confirmar", Location = new Point(270, 104), Size = new Size(87, 28) };
            Button btCancelar = new Button { Name = "btCancelar", Text = "C&ancelar", Location = new Point(363, 104), Size = new Size(87, 28), DialogResult = DialogResult.Cancel };
            btConfirmar.Click += btConfirmar_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Arquivo CONEMB :", Location = new Point(12, 15), Size = new Size(135, 13) }, txConembMask,
                new Label { Text = "Arquivo NOTFIS :", Location = new Point(12, 45), Size = new Size(135, 13) }, txNotFisMask,
                new Label { Text = "Ex.: CONEMB_#CNPJ#_#ANO##MES##DIA#.txt (vazio: nome padrão)", Location = new Point(150, 72), Size = new Size(300, 26) },
                btConfirmar, btCancelar });
            Name = "frmChannelFileMask";
            Text = "Fiscal.io - Nome dos arquivos gerados";
            ClientSize = new Size(464, 144);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btConfirmar;
            CancelButton = btCancelar;
        }
    }
}
