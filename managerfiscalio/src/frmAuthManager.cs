/*
 * Lets an administrator list the users, see and change the functions each may open, and add users.
 * Load fills the user combo, then loads that user's access into the checklist. The change handler
 * is attached only afterwards, so the binding's own first selection does not load twice. _UserId
 * records whose access the checklist shows. Saving replaces that user's UserAccess rows after
 * checking the ACCESS-MANAGER rule across all users.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// Access control: the users of the program (Configuration) and the functions each one may
    /// open (UserAccess, checked by clsScreenGeral.funcHasAccessAsync). With no access stored the
    /// control is off; once on, some user must keep ACCESS-MANAGER.
    /// </summary>
    public class frmAuthManager : Form
    {
        // Access id | action, and its text.
        private static readonly string[,] consAccessList =
        {
            { "SERVER-MANAGER", "Gerenciador de serviços" }, { "CONFIG-MANAGER", "Configurações" }, { "CHANNEL-MANAGER", "Canais de comunicação" },
            { "TASK-MANAGER|VIEW", "Tarefas" }, { "TAG-MANAGER", "Etiquetas" }, { "WORKFLOW-MANAGER", "Fluxos de trabalho" },
            { "EXTSYS-MANAGER", "Sistemas externos" }, { "CHANGE-MANAGER|MANAGER", "Histórico de alterações" }, { "ACCESS-MANAGER", "Controle de acesso" }
        };

        /// <summary>
        /// Shared by loading and saving, so both read and write the same UserAccess store.
        /// </summary>
        private readonly clsDataUserAccess _clsDataAccess = new clsDataUserAccess();
        private ComboBox cbUser;
        private CheckedListBox clbAccess;
        private TextBox txUserId, txUserName, txUserEmail;
        /// <summary>
        /// User whose access the checklist currently shows; set only after its checks are loaded.
        /// </summary>
        private string _UserId;

        public frmAuthManager()
        {
            InitializeComponent();
        }

        private async Task funcLoadUsersAsync(string pSelectId)
        {
            // Each entry shows the ID plus the e-mail in parentheses when one is filled, e.g. ID X
            // with e-mail E shows as "X (E)".
            List<clsObjectType> varList = (await new clsDataConfig().funcGetListAsync())
                .Select(r => new clsObjectType { Value = r.ID, Name = r.ID + (clsFunction.IsEmpty(r.UserEmail) ? "" : " (" + r.UserEmail + ")") }).ToList();
            cbUser.DisplayMember = "Name";
            cbUser.ValueMember = "Value";
            cbUser.DataSource = varList;
            // With null the selection chosen by the binding is kept.
            if (pSelectId != null) cbUser.SelectedValue = pSelectId;
            // Called directly so the checklist follows the selection even when no change event
            // fired.
            await funcLoadAccessAsync();
        }

        private async Task funcLoadAccessAsync()
        {
            string varUserId = clsFunction.funcGetValue(cbUser.SelectedValue);
            List<UserAccess> varList = await _clsDataAccess.funcGetListByUserAsync(varUserId);
            // Item i of clbAccess is row i of consAccessList because InitializeComponent adds them
            // in that order. A stored row matches when AccessId, plus "|" and AccessAct if filled,
            // equals the list id, e.g. TASK-MANAGER with VIEW matches "TASK-MANAGER|VIEW".
            for (int i = 0; i < clbAccess.Items.Count; i++)
                clbAccess.SetItemChecked(i, varList.Any(r => clsFunction.IsEqual(r.AccessId + (clsFunction.IsEmpty(r.AccessAct) ? "" : "|" + r.AccessAct), consAccessList[i, 0], true)));
            // Set last, so a selection event during loading still sees the previous user and
            // reloads.
            _UserId = varUserId;
        }

        private async void frmAuthManager_Load(object sender, EventArgs e)
        {
            // The user read with key "" and true is selected first; if none exists, null keeps the
            // binding's choice.
            await funcLoadUsersAsync((await new clsDataConfig().funcGetItemByKeyAsync("", true))?.ID);
            cbUser.SelectedIndexChanged += cbUser_SelectedIndexChanged;
        }

        private async void cbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list keeps what the user checked until another user is chosen.
            if (clsFunction.IsEqual(clsFunction.funcGetValue(cbUser.SelectedValue), _UserId, true)) return;
            await funcLoadAccessAsync();
        }

        private async void btAddUser_Click(object sender, EventArgs e)
        {
            if (clsFunction.IsEmpty(txUserId.Text)) return;
            clsDataConfig varclsDataConfig = new clsDataConfig();
            // The code is trimmed and upper-cased before the duplicate check, so " ab1 " and "AB1"
            // are the same user.
            string varId = txUserId.Text.Trim().ToUpper();
            if (await varclsDataConfig.funcGetItemByKeyAsync(varId, false) != null)
            {
                MessageBox.Show(this, "O usuário " + varId + " já existe.", "Controle de acesso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The new user copies InstallId from the row read with key ""; it stays null if that
            // row is missing.
            Configuration varclsDefault = await varclsDataConfig.funcGetItemByKeyAsync("", true);
            await varclsDataConfig.funcInsertAsync(new Configuration { ID = varId, UserName = txUserName.Text.Trim(), UserEmail = txUserEmail.Text.Trim(), InstallId = varclsDefault?.InstallId,
                DateModified = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") });
            txUserId.Clear(); txUserName.Clear(); txUserEmail.Clear();
            // Rebinding selects the new user, whose access list starts empty.
            await funcLoadUsersAsync(varId);
        }

        private async void btSalvar_Click(object sender, EventArgs e)
        {
            string varUserId = clsFunction.funcGetValue(cbUser.SelectedValue);
            if (clsFunction.IsEmpty(varUserId)) return;

            // Each checked index maps to its list id, split at "|", e.g. "CHANGE-MANAGER|MANAGER"
            // gives AccessId CHANGE-MANAGER and AccessAct MANAGER, while "TAG-MANAGER" gives an
            // empty AccessAct.
            List<UserAccess> varNewList = clbAccess.CheckedIndices.Cast<int>().Select(i => consAccessList[i, 0].Split('|'))
                .Select(r => new UserAccess { UserId = varUserId, AccessId = r[0], AccessAct = r.Length > 1 ? r[1] : "", AccessObj = "" }).ToList();
            // All other users' rows are read so the rule below is judged on the whole table as it
            // would be after saving.
            List<UserAccess> varOthers = (await _clsDataAccess.funcGetListAsync()).Where(r => !clsFunction.IsEqual(r.UserId, varUserId, true)).ToList();

            // With no access left anywhere, saving is allowed and the control is off; otherwise
            // some row must grant ACCESS-MANAGER, so the last holder cannot uncheck it.
            if (varNewList.Count + varOthers.Count > 0 && !varNewList.Concat(varOthers).Any(r => clsFunction.IsEqual(r.AccessId, "ACCESS-MANAGER", true)))
            {
                MessageBox.Show(this, "Com o controle de acesso em uso, ao menos um usuário deve ter acesso ao Controle de acesso.", "Controle de acesso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Delete then insert replaces the user's rows as a whole, so unchecked functions
            // disappear.
            await _clsDataAccess.funcDeleteByUserAsync(varUserId);
            foreach (UserAccess varclsAccess in varNewList)
                await _clsDataAccess.funcInsertAsync(varclsAccess);
            MessageBox.Show(this, "Acessos do usuário " + varUserId + " salvos.", "Controle de acesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The order in which clbAccess items are added here fixes the index mapping used when
        /// loading and saving.
        /// </summary>
        private void InitializeComponent()
        {
            cbUser = new ComboBox { Name = "cbUser", Location = new Point(12, 30), Size = new Size(330, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            clbAccess = new CheckedListBox { Name = "clbAccess", Location = new Point(12, 60), Size = new Size(330, 170), CheckOnClick = true };
            for (int i = 0; i < consAccessList.GetLength(0); i++) clbAccess.Items.Add(consAccessList[i, 1]);
            txUserId = new TextBox { Name = "txUserId", Location = new Point(12, 258), Size = new Size(90, 21) };
            txUserName = new TextBox { Name = "txUserName", Location = new Point(108, 258), Size = new Size(110, 21) };
            txUserEmail = new TextBox { Name = "txUserEmail", Location = new Point(224, 258), Size = new Size(118, 21) };
            Button btAddUser = new Button { Name = "btAddUser", Text = "&Incluir usuário", Location = new Point(348, 254), Size = new Size(110, 28) };
            Button btSalvar = new Button { Name = "btSalvar", Text = "&Salvar", Location = new Point(348, 60), Size = new Size(110, 28) };
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(348, 202), Size = new Size(110, 28), DialogResult = DialogResult.Cancel };
            btAddUser.Click += btAddUser_Click;
            btSalvar.Click += btSalvar_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Usuário e suas funções", Location = new Point(12, 12), AutoSize = true }, cbUser, clbAccess,
                new Label { Text = "Novo usuário: código, nome e e-mail", Location = new Point(12, 240), AutoSize = true }, txUserId, txUserName, txUserEmail, btAddUser, btSalvar, btClose });
            Name = "frmAuthManager";
            Text = "Fiscal.io - Controle de acesso";
            ClientSize = new Size(470, 294);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmAuthManager_Load;
        }
    }
}
