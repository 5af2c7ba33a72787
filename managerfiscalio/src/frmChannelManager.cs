/*
 * Lists the communication channels, only those of one machine unless the machine given is empty,
 * and lets the user create, edit or delete them. Each change goes through a modal frmChannelItem
 * dialog or through clsChannelManager.funcDeleteAsync. After each one, funcLoadListAsync rebuilds
 * the whole list from clsDataChannel, sorted by name.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The communication channels (of one machine, or all with ""): new and edit in
    /// frmChannelItem, delete with the channel's companies and task.
    /// </summary>
    public class frmChannelManager : Form
    {
        private readonly string _Machine;
        private ListView lstChannels;

        public frmChannelManager(string pMachine)
        {
            _Machine = clsFunction.funcGetValue(pMachine, "");
            InitializeComponent();
        }

        private async Task funcLoadListAsync()
        {
            lstChannels.Items.Clear();
            // When _Machine is empty, every channel is kept. Otherwise only channels whose Machine
            // matches it by clsFunction.IsEqual are kept.
            foreach (Channel varclsChannel in (await new clsDataChannel().funcGetListAsync())
                .Where(r => clsFunction.IsEmpty(_Machine) || clsFunction.IsEqual(r.Machine, _Machine, true)).OrderBy(r => r.Name))
            {
                // A channel with a non-empty RunOnServer shows "Fiscal.io Server" as its location
                // instead of its Machine.
                string varWhere = clsFunction.IsEmpty(varclsChannel.RunOnServer) ? varclsChannel.Machine : "Fiscal.io Server";
                // Tag keeps the Channel itself, so edit and delete read it back from the selected
                // row.
                lstChannels.Items.Add(new ListViewItem(new[] { varclsChannel.Name, varclsChannel.Proposal, varclsChannel.TypeInt, varWhere }) { Tag = varclsChannel });
            }
        }

        private async void frmChannelManager_Load(object sender, EventArgs e)
        {
            await funcLoadListAsync();
        }

        private async Task funcOpenAsync(Channel pclsChannel)
        {
            // A null channel opens an empty dialog for a new channel. ShowDialog is modal, so the
            // reload below waits until the dialog closes, whatever its result.
            using (frmChannelItem varForm = pclsChannel == null ? new frmChannelItem() : new frmChannelItem(pclsChannel))
                varForm.ShowDialog(this);
            await funcLoadListAsync();
        }

        private async void btNew_Click(object sender, EventArgs e)
        {
            await funcOpenAsync(null);
        }

        private async void btEdit_Click(object sender, EventArgs e)
        {
            // Double-click also lands here, and it does nothing when no row is selected.
            if (lstChannels.SelectedItems.Count > 0) await funcOpenAsync((Channel)lstChannels.SelectedItems[0].Tag);
        }

        private async void btDelete_Click(object sender, EventArgs e)
        {
            if (lstChannels.SelectedItems.Count == 0) return;
            Channel varclsChannel = (Channel)lstChannels.SelectedItems[0].Tag;
            if (MessageBox.Show(this, "Excluir o canal " + varclsChannel.Name + " ?", "Fiscal.io - Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            // After the user confirms, an error is only shown to the user, and the list is
            // reloaded in either case.
            clsReturn varclsReturn = await new clsChannelManager().funcDeleteAsync(varclsChannel);
            if (varclsReturn.HasError) clsScreenGeral.funcShowUserMessage(this, varclsReturn);
            await funcLoadListAsync();
        }

        private void InitializeComponent()
        {
            lstChannels = new ListView { Name = "lstChannels", Location = new Point(12, 12), Size = new Size(640, 330), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            lstChannels.Columns.Add("Nome", 300);
            lstChannels.Columns.Add("Objetivo", 80);
            lstChannels.Columns.Add("Meio", 80);
            lstChannels.Columns.Add("Local", 160);
            Button btNew = new Button { Name = "btNew", Text = "&Novo", Location = new Point(660, 12), Size = new Size(90, 28) };
            Button btEdit = new Button { Name = "btEdit", Text = "&Alterar", Location = new Point(660, 46), Size = new Size(90, 28) };
            Button btDelete = new Button { Name = "btDelete", Text = "&Excluir", Location = new Point(660, 80), Size = new Size(90, 28) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(660, 314), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btNew.Click += btNew_Click;
            btEdit.Click += btEdit_Click;
            lstChannels.DoubleClick += btEdit_Click;
            btDelete.Click += btDelete_Click;
            Controls.AddRange(new Control[] { lstChannels, btNew, btEdit, btDelete, btClose });
            Name = "frmChannelManager";
            Text = "Fiscal.io - Canais de Comunicação";
            ClientSize = new Size(762, 354);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmChannelManager_Load;
        }
    }
}
