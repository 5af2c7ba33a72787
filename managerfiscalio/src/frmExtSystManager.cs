using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The external systems: list, add (of the type chosen), edit (both in the type's own form,
    /// clsManGeral.funcGetExtSystParam) and delete.
    /// </summary>
    public class frmExtSystManager : Form
    {
        // The types clsManGeral.funcGetExtSystParam opens a form for.
        private static readonly string[] consSysTypes = { "FISC-DOMINIO-FISC", "SAP-BUSINESS-ONE", "UNI-SYSTEM-AGRO", "PROC-TOTVS-PROTHEUS", "PROC-TOTVS-RMSISTEM",
            "PROC-ALTERDATA-FISCAL", "KSAGRO", "AUDITOR_NET", "PROC-ECOSIS-GERENCIAL", "DATAPAR-RODOPAR", "PROC-INFOR-LNSISTEM", "PROC-FISCAL-GENERIC",
            "PROC-AGROTI-AGROTIS", "PROC-VERSA-VERSATIL", "PROC-STARSOFT", "Questor", "PROC-FISCAL-SSPLUS", "PROC-FISCAL-WSGE", "PROC-GENESIS-ERP",
            "PROC-LINX-APOLLO", "PROC-FISCAL-AGROGESTAO", "SCI-UNICO", "PROC-FISCAL-VISTOSISTCALLISTO", "ERP-Sisab", "ERP-90-COMPOR",
            "PROC-FISCAL-SQL-CUSTOM", "PROC-TOTVS-WINTHOR" };

        private readonly clsDataExtSyst _clsDataExtSyst = new clsDataExtSyst();
        private ListBox lstExtSyst;
        private ComboBox cbSysType;

        public frmExtSystManager()
        {
            InitializeComponent();
            cbSysType.Items.AddRange(consSysTypes.Cast<object>().ToArray());
            cbSysType.SelectedIndex = 0;
        }

        private async Task funcLoadListAsync()
        {
            lstExtSyst.DataSource = await _clsDataExtSyst.funcGetListDFeRecycleAsync();
            lstExtSyst.SelectedIndex = -1;
        }

        private async void frmExtSystManager_Load(object sender, EventArgs e)
        {
            await funcLoadListAsync();
        }

        /// <summary>
        /// Opens the form of the system's type; the list is read again when it saved.
        /// </summary>
        private async Task funcEditAsync(ExtSyst pclsExtSyst)
        {
            using (Form varForm = new clsManGeral().funcGetExtSystParam(pclsExtSyst))
            {
                if (varForm == null || varForm.ShowDialog(this) != DialogResult.OK) return;
            }
            await funcLoadListAsync();
        }

        private async void btAdd_Click(object sender, EventArgs e)
        {
            await funcEditAsync(new ExtSyst { SysType = (string)cbSysType.SelectedItem });
        }

        private async void btEdit_Click(object sender, EventArgs e)
        {
            ExtSyst varclsExtSyst = lstExtSyst.SelectedItem as ExtSyst;
            if (varclsExtSyst != null) await funcEditAsync(varclsExtSyst);
        }

        private async void btDelete_Click(object sender, EventArgs e)
        {
            ExtSyst varclsExtSyst = lstExtSyst.SelectedItem as ExtSyst;
            if (varclsExtSyst == null) return;
            if (MessageBox.Show(this, "Excluir o sistema externo " + varclsExtSyst.Description + " ?", "Fiscal.io - Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            await _clsDataExtSyst.funcDeleteAsync(varclsExtSyst);
            await funcLoadListAsync();
        }

        private void InitializeComponent()
        {
            lstExtSyst = new ListBox { Name = "lstExtSyst", Location = new Point(12, 12), Size = new Size(340, 186), DisplayMember = "Description", ValueMember = "ID" };
            cbSysType = new ComboBox { Name = "cbSysType", Location = new Point(12, 206), Size = new Size(340, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir", Location = new Point(360, 204), Size = new Size(90, 25) };
            Button btEdit = new Button { Name = "btEdit", Text = "&Alterar", Location = new Point(360, 12), Size = new Size(90, 28) };
            Button btDelete = new Button { Name = "btDelete", Text = "&Excluir", Location = new Point(360, 46), Size = new Size(90, 28) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(360, 236), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            btEdit.Click += btEdit_Click;
            lstExtSyst.DoubleClick += btEdit_Click;
            btDelete.Click += btDelete_Click;
            Controls.AddRange(new Control[] { lstExtSyst, cbSysType, btAdd, btEdit, btDelete, btClose });
            Name = "frmExtSystManager";
            Text = "Fiscal.io - Sistemas externos";
            ClientSize = new Size(462, 276);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmExtSystManager_Load;
        }
    }
}
