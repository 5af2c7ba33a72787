using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The tags that documents can get: add, rename and delete.
    /// </summary>
    public class frmTags : Form
    {
        private readonly clsDataTag _clsDataTag = new clsDataTag();
        private ListBox lstTags;
        private TextBox txNome;

        public frmTags()
        {
            InitializeComponent();
        }

        private async Task funcLoadListAsync()
        {
            lstTags.DataSource = await _clsDataTag.funcGetListAsync(true);
            lstTags.SelectedIndex = -1;
        }

        private async void frmTags_Load(object sender, EventArgs e)
        {
            await funcLoadListAsync();
        }

        private void lstTags_SelectedIndexChanged(object sender, EventArgs e)
        {
            Tag varclsTag = lstTags.SelectedItem as Tag;
            if (varclsTag != null) txNome.Text = varclsTag.Nome;
        }

        private async void btAdd_Click(object sender, EventArgs e)
        {
            if (clsFunction.IsEmpty(txNome.Text)) return;
            await _clsDataTag.funcInsertAsync(new Tag { Code = Guid.NewGuid().ToString(), Nome = txNome.Text.Trim() });
            txNome.Clear();
            await funcLoadListAsync();
        }

        private async void btRename_Click(object sender, EventArgs e)
        {
            Tag varclsTag = lstTags.SelectedItem as Tag;
            if (varclsTag == null || clsFunction.IsEmpty(txNome.Text)) return;
            varclsTag.Nome = txNome.Text.Trim();
            await _clsDataTag.funcUpdateAsync(varclsTag);
            await funcLoadListAsync();
        }

        private async void btDelete_Click(object sender, EventArgs e)
        {
            Tag varclsTag = lstTags.SelectedItem as Tag;
            if (varclsTag == null) return;
            if (MessageBox.Show(this, "Excluir a etiqueta " + varclsTag.Nome + " ?", "Fiscal.io - Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            await _clsDataTag.funcDeleteAsync(varclsTag);
            await funcLoadListAsync();
        }

        private void InitializeComponent()
        {
            lstTags = new ListBox { Name = "lstTags", Location = new Point(12, 12), Size = new Size(300, 186), DisplayMember = "Nome", ValueMember = "Code" };
            txNome = new TextBox { Name = "txNome", Location = new Point(12, 206), Size = new Size(300, 21) };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir", Location = new Point(320, 12), Size = new Size(90, 28) };
            Button btRename = new Button { Name = "btRename", Text = "&Renomear", Location = new Point(320, 46), Size = new Size(90, 28) };
            Button btDelete = new Button { Name = "btDelete", Text = "&Excluir", Location = new Point(320, 80), Size = new Size(90, 28) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(320, 200), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            btRename.Click += btRename_Click;
            btDelete.Click += btDelete_Click;
            lstTags.SelectedIndexChanged += lstTags_SelectedIndexChanged;
            Controls.AddRange(new Control[] { lstTags, txNome, btAdd, btRename, btDelete, btClose });
            Name = "frmTags";
            Text = "Fiscal.io - Etiquetas";
            ClientSize = new Size(422, 240);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmTags_Load;
        }
    }
}
