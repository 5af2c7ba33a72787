using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The record of a company (branch): a new one (pclsFilial null) or a stored one. Its only
    /// opener, the server manager, passes neither a certificate nor read-only.
    /// </summary>
    public class frmFilial : Form
    {
        private readonly FilialView _clsFilial;
        private readonly bool _IsNew;
        private TextBox txCNPJ, txNome;
        private ComboBox cbEstado, cbCertifType, cbCertificado;
        private CheckBox ckDisableAutoScan, ckInativa;
        private Button btSalvar;

        public frmFilial(FilialView pclsFilial, X509Certificate2 pCertificate, bool pReadOnly)
        {
            InitializeComponent();
            _IsNew = pclsFilial == null;
            _clsFilial = pclsFilial ?? new FilialView { CertifType = "A1" };
        }

        private async void frmFilial_Load(object sender, EventArgs e)
        {
            cbEstado.DisplayMember = "Sigla";
            cbEstado.ValueMember = "Code";
            cbEstado.DataSource = await new clsDataEstado().funcGetListAsync(true);
            cbCertificado.Items.AddRange((await new clsDataCertContent().funcGetListAsync()).Select(r => (object)r.Serial).ToArray());

            txCNPJ.Text = _clsFilial.CNPJ;
            txNome.Text = _clsFilial.Nome;
            cbEstado.SelectedValue = clsFunction.funcGetValue(_clsFilial.Estado);
            cbCertifType.Text = _clsFilial.CertifType;
            cbCertificado.Text = _clsFilial.Certificado;
            ckDisableAutoScan.Checked = !clsFunction.IsEmpty(_clsFilial.DisableAutoScan);
            ckInativa.Checked = !clsFunction.IsEmpty(_clsFilial.Inativa);
            txCNPJ.ReadOnly = !_IsNew;
        }

        private async void btSalvar_Click(object sender, EventArgs e)
        {
            string varCNPJ = clsFunction.funcClearSpecialCaracter(txCNPJ.Text);
            string varMessage = (varCNPJ.Length != 14 ? Environment.NewLine + "--> CNPJ (14 dígitos)" : "") + (clsFunction.IsEmpty(txNome.Text) ? Environment.NewLine + "--> Nome" : "")
                + (cbEstado.SelectedValue == null ? Environment.NewLine + "--> Estado" : "");
            clsDataFilial varclsDataFilial = new clsDataFilial();
            if (_IsNew && varCNPJ.Length == 14 && await varclsDataFilial.funcGetItemByKeyAsync(varCNPJ, false) != null)
                varMessage += Environment.NewLine + "--> A empresa " + clsFunction.funcFormatDoc(varCNPJ) + " já está cadastrada";
            if (!clsFunction.IsEmpty(varMessage))
            {
                MessageBox.Show(this, "Verifique os campos: " + varMessage, "Empresa", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _clsFilial.CNPJ = varCNPJ;
            _clsFilial.Nome = txNome.Text.Trim();
            _clsFilial.Estado = clsFunction.funcGetValue(cbEstado.SelectedValue);
            _clsFilial.CertifType = cbCertifType.Text;
            _clsFilial.Certificado = cbCertificado.Text.Trim();
            _clsFilial.DisableAutoScan = clsFunction.funcConvBoolToStr(ckDisableAutoScan.Checked);
            _clsFilial.Inativa = clsFunction.funcConvBoolToStr(ckInativa.Checked);
            if (_IsNew) await varclsDataFilial.funcInsertAsync(_clsFilial);
            else await varclsDataFilial.funcUpdateAsync(_clsFilial);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            txCNPJ = new TextBox { Name = "txCNPJ", Location = new Point(110, 12), Size = new Size(150, 21) };
            txNome = new TextBox { Name = "txNome", Location = new Point(110, 40), Size = new Size(300, 21) };
            cbEstado = new ComboBox { Name = "cbEstado", Location = new Point(110, 68), Size = new Size(70, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cbCertifType = new ComboBox { Name = "cbCertifType", Location = new Point(110, 96), Size = new Size(70, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cbCertifType.Items.AddRange(new object[] { "A1", "A3" });
            cbCertificado = new ComboBox { Name = "cbCertificado", Location = new Point(110, 124), Size = new Size(300, 21) };
            ckDisableAutoScan = new CheckBox { Name = "ckDisableAutoScan", Text = "Não buscar documentos pelo serviço", Location = new Point(110, 152), AutoSize = true };
            ckInativa = new CheckBox { Name = "ckInativa", Text = "Inativa", Location = new Point(110, 176), AutoSize = true };
            btSalvar = new Button { Name = "btSalvar", Text = "&Salvar", Location = new Point(224, 206), Size = new Size(90, 28) };
            Button btCancelar = new Button { Name = "btCancelar", Text = "&Cancelar", Location = new Point(320, 206), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btSalvar.Click += btSalvar_Click;
            int varTop = 15;
            foreach (string varText in new[] { "CNPJ", "Nome", "Estado", "Certificado", "Nº de série" })
            {
                Controls.Add(new Label { Text = varText, Location = new Point(12, varTop), AutoSize = true });
                varTop += 28;
            }
            Controls.AddRange(new Control[] { txCNPJ, txNome, cbEstado, cbCertifType, cbCertificado, ckDisableAutoScan, ckInativa, btSalvar, btCancelar });
            Name = "frmFilial";
            Text = "Fiscal.io - Empresa";
            ClientSize = new Size(422, 246);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btCancelar;
            Load += frmFilial_Load;
        }
    }
}
