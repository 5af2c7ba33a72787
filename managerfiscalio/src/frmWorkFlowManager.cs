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
    /// The work flows of a work type ("": of every type): add (the type chosen in
    /// frmWorkFlowTypeSelect, the description typed) and delete.
    /// </summary>
    public class frmWorkFlowManager : Form
    {
        private readonly string _WorkType;
        private readonly clsDataWorkFlow _clsDataWorkFlow = new clsDataWorkFlow();
        private ListBox lstWorkFlow;
        private TextBox txDescription;

        public frmWorkFlowManager(string pWorkType)
        {
            _WorkType = clsFunction.funcGetValue(pWorkType, "");
            InitializeComponent();
        }

        private async Task funcLoadListAsync()
        {
            lstWorkFlow.DataSource = await _clsDataWorkFlow.funcGetListAsync(_WorkType);
            lstWorkFlow.SelectedIndex = -1;
        }

        private async void frmWorkFlowManager_Load(object sender, EventArgs e)
        {
            await funcLoadListAsync();
        }

        private async void btAdd_Click(object sender, EventArgs e)
        {
            string varWorkType;
            using (frmWorkFlowTypeSelect varfrmType = new frmWorkFlowTypeSelect(_WorkType, null))
            {
                varfrmType.ShowDialog(this);
                varWorkType = varfrmType.funcGetWorkFlowType();
            }
            if (clsFunction.IsEmpty(varWorkType)) return;

            string varName = _clsDataWorkFlow.funcGetEfpIcmsIpiFlowTypeListDesc().Where(r => r.Value == varWorkType).Select(r => r.Name).FirstOrDefault();
            await _clsDataWorkFlow.funcInsertAsync(new WorkFlow { ID = Guid.NewGuid().ToString(), WorkType = varWorkType, Description = clsFunction.funcGetValue(txDescription.Text.Trim(), varName) });
            txDescription.Clear();
            await funcLoadListAsync();
        }

        private async void btDelete_Click(object sender, EventArgs e)
        {
            WorkFlow varclsWorkFlow = lstWorkFlow.SelectedItem as WorkFlow;
            if (varclsWorkFlow == null) return;
            if (MessageBox.Show(this, "Excluir o fluxo de trabalho " + varclsWorkFlow.Description + " ?", "Fiscal.io - Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            await _clsDataWorkFlow.funcDeleteAsync(varclsWorkFlow);
            await funcLoadListAsync();
        }

        private void InitializeComponent()
        {
            lstWorkFlow = new ListBox { Name = "lstWorkFlow", Location = new Point(12, 12), Size = new Size(340, 186), DisplayMember = "Description", ValueMember = "ID" };
            txDescription = new TextBox { Name = "txDescription", Location = new Point(12, 206), Size = new Size(340, 21) };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir", Location = new Point(360, 12), Size = new Size(90, 28) };
            Button btDelete = new Button { Name = "btDelete", Text = "&Excluir", Location = new Point(360, 46), Size = new Size(90, 28) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(360, 200), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            btDelete.Click += btDelete_Click;
            Controls.AddRange(new Control[] { lstWorkFlow, txDescription, btAdd, btDelete, btClose });
            Name = "frmWorkFlowManager";
            Text = "Fiscal.io - Fluxos de trabalho";
            ClientSize = new Size(462, 240);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmWorkFlowManager_Load;
        }
    }
}
