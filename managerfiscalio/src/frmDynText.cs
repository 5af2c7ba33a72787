/*
 * Lets the user edit a text and insert dynamic field markers into it: the constructor copies the
 * caption and text of the caller's label and box, Incluir or a double-click puts the chosen marker
 * at the cursor, and funcGetData gives the trimmed text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    /// <summary>
    /// Edits a text with dynamic fields (those of frmDynFolder), such as the subject of the
    /// e-mails a channel sends: the caption of the field and its text come from the form's label
    /// and box; funcGetData gives the text confirmed.
    /// </summary>
    public class frmDynText : Form
    {
        private TextBox txText;
        private ListBox lstFields;
        private Label lbCaption;

        public frmDynText(Label pLabel, TextBox pTextBox)
        {
            InitializeComponent();
            lbCaption.Text = pLabel.Text;
            txText.Text = pTextBox.Text;
            // Same marker list as frmDynFolder, so both dialogs offer the same fields.
            lstFields.Items.AddRange(frmDynFolder.consDynFields.Cast<object>().ToArray());
        }

        public string funcGetData()
        {
            return txText.Text.Trim();
        }

        /// <summary>
        /// Puts the chosen field where the cursor is.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem == null) return;
            // SelectedText replaces any selection, otherwise inserts at the caret: "Nota " with
            // the caret at the end and #ANO# chosen gives "Nota #ANO#".
            txText.SelectedText = (string)lstFields.SelectedItem;
        }

        private void InitializeComponent()
        {
            lbCaption = new Label { Name = "lbCaption", Location = new Point(12, 10), Size = new Size(440, 13) };
            txText = new TextBox { Name = "txText", Location = new Point(12, 28), Size = new Size(440, 21) };
            lstFields = new ListBox { Name = "lstFields", Location = new Point(12, 76), Size = new Size(200, 95) };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir no texto", Location = new Point(220, 76), Size = new Size(150, 25) };
            Button btConfirmar = new Button { Name = "btConfirmar", Text = "&Confirmar", Location = new Point(272, 182), Size = new Size(87, 28), DialogResult = DialogResult.OK };
            Button btCancelar = new Button { Name = "btCancelar", Text = "C&ancelar", Location = new Point(365, 182), Size = new Size(87, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            lstFields.DoubleClick += btAdd_Click;
            Controls.AddRange(new Control[] { lbCaption, txText, new Label { Text = "Campos dinâmicos :", Location = new Point(12, 58), Size = new Size(440, 13) }, lstFields, btAdd, btConfirmar, btCancelar });
            Name = "frmDynText";
            Text = "Fiscal.io - Texto dinâmico";
            ClientSize = new Size(464, 222);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btConfirmar;
            CancelButton = btCancelar;
        }
    }
}
