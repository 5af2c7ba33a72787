/*
 * Reads the stored connections, marks the one in use, and runs a migration in two phases. First
 * the copy runs on backWorkTaskRunner, and its progress reports rewrite rows of lsvProcess. Then,
 * once the worker completes, the switch to the new connection is started from the UI thread.
 * btMigrar_Click fills lsvProcess with the wizard's tasks before starting the worker, because the
 * row tags become the worker's step list and the row positions are the indexes that progress
 * reports point to. _clsDbaDestin is the state shared across both phases, and after every dialog
 * or migration the list is rebuilt so the in-use mark stays current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using data.fiscal.io;
using screen.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The database connections of this machine: add and edit them (frmDbaItem) and move the
    /// program's data to one of them (clsDbaWizard); the local default opens frmLocalMigration.
    /// </summary>
    public partial class frmDatabase : Form
    {
        public enum enDataType { DbaSelection }

        #region Atributos

        /// <summary>
        /// Built once in the constructor around backWorkTaskRunner, so every migration started from
        /// this screen reports through that same worker.
        /// </summary>
        private clsDbaWizard varclsDbaWizard;
        /// <summary>
        /// Source of the connection list: synced once on load, then read from its buffer on each
        /// refresh.
        /// </summary>
        private clsDbaConStr _clsDbaConStr = new clsDbaConStr();
        /// <summary>
        /// Destination of the running migration. It is set in btMigrar_Click only after the
        /// destination opened and the user confirmed, then read by DoWork on the worker thread and
        /// again by the completion handler.
        /// </summary>
        private DbaConStrModel _clsDbaDestin;

        #endregion

        public frmDatabase(enDataType pDataType)
        {
            InitializeComponent();
            // The wizard reports each step to the worker, as in frmLocalMigration.
            varclsDbaWizard = new clsDbaWizard(backWorkTaskRunner);
        }

        #region Lista de Conexões

        /// <summary>
        /// Being async void, the handler hands control back to WinForms at the await, so the form
        /// can appear with an empty list that fills once the config sync finishes.
        /// </summary>
        private async void frmDatabase_Load(object sender, EventArgs e)
        {
            await _clsDbaConStr.funcSyncConfigDbaConStrAsync();
            funcLoadDbaList();
        }

        private void funcLoadDbaList()
        {
            clsDbaFactory varclsFactory = new clsDbaFactory();
            // Sorted by description first, so the default row inserted below at index 0 stays on
            // top instead of being sorted in.
            List<DbaConStrModel> varList = _clsDbaConStr.funcLoadDbaConfigBuffer().OrderBy(r => r.DbaDesc).ToList();

            // The local default is always offered, also when the list does not hold it.
            if (!varList.Any(r => clsFunction.IsEqual(r.DbaType, clsDbaFactory.consDefaultType)))
            {
                varList.Insert(0, new DbaConStrModel { DbaDesc = "Conexão Padrão", DbaType = clsDbaFactory.consDefaultType, DbaName = clsDbaFactory.consDefaultName, DbaServer = clsEngSqlServerLocal.consServer });
            }

            lsvDbaList.Items.Clear();
            foreach (DbaConStrModel varModel in varList)
            {
                // A row without a guid counts as in use when the factory reports the local
                // database; otherwise its guid must match the factory's current guid. Example:
                // stored rows with guids A and B while the factory returns B mark only B with
                // "Sim".
                bool varInUse = clsFunction.IsEmpty(varModel.DbaGuid)
                    ? varclsFactory.funcIsLocalDba()
                    : clsFunction.IsEqual(varModel.DbaGuid, varclsFactory.funcGetDbaGuid());

                ListViewItem varRow = new ListViewItem(clsFunction.funcGetValue(varModel.DbaDesc, ""));
                varRow.SubItems.Add(clsFunction.funcGetValue(varModel.DbaType, ""));
                varRow.SubItems.Add(clsFunction.funcGetValue(varModel.DbaServer, ""));
                varRow.SubItems.Add(clsFunction.funcGetValue(varModel.DbaName, ""));
                varRow.SubItems.Add(varInUse ? "Sim" : "");
                // The model travels in the Tag so the selection handlers read it back without
                // looking up the config again.
                varRow.Tag = varModel;
                lsvDbaList.Items.Add(varRow);
            }
        }

        /// <summary>
        /// Returns null, after a warning, when nothing is selected. MultiSelect is off, so index 0
        /// is the only possible selection, and callers get the result of GetClone rather than the
        /// Tag object itself.
        /// </summary>
        private DbaConStrModel funcGetSelected()
        {
            if (lsvDbaList.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Selecione uma conexão da lista.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return (DbaConStrModel)((DbaConStrModel)lsvDbaList.SelectedItems[0].Tag).GetClone();
        }

        private void btNovo_Click(object sender, EventArgs e)
        {
            // The list is reloaded after the dialog whatever it returned, since the dialog may
            // have stored a connection.
            using (frmDbaItem varForm = new frmDbaItem(new DbaConStrModel()))
            {
                varForm.ShowDialog(this);
            }
            funcLoadDbaList();
        }

        /// <summary>
        /// Also bound to the list's DoubleClick, so a double-click on a row edits it.
        /// </summary>
        private void btEditar_Click(object sender, EventArgs e)
        {
            DbaConStrModel varModel = funcGetSelected();
            if (varModel == null) { return; }

            // The local default is not a stored connection: it has nothing to edit.
            if (clsFunction.IsEmpty(varModel.DbaGuid)) { return; }

            using (frmDbaItem varForm = new frmDbaItem(varModel))
            {
                varForm.ShowDialog(this);
            }
            funcLoadDbaList();
        }

        #endregion

        #region Migração

        private async void btMigrar_Click(object sender, EventArgs e)
        {
            DbaConStrModel varModel = funcGetSelected();
            if (varModel == null || backWorkTaskRunner.IsBusy) { return; }

            // SubItems[4] is the "Em uso" column, because SubItems[0] holds the description; "Sim"
            // is the text funcLoadDbaList writes there.
            if (lsvDbaList.SelectedItems[0].SubItems[4].Text.Equals("Sim"))
            {
                MessageBox.Show(this, "Esta conexão já está em uso.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The local default has its own compulsory migration screen.
            if (clsFunction.IsEqual(varModel.DbaType, "SQLSRVLOC"))
            {
                using (frmLocalMigration varForm = new frmLocalMigration())
                {
                    varForm.ShowDialog(this);
                    if (varForm.IsDbaMigrated())
                        MessageBox.Show(this, "Dados migrados com sucesso.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (varForm.IsDbaHasError())
                        MessageBox.Show(this, "A migração não foi concluída.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                funcLoadDbaList();
                return;
            }

            string varQuestion = "Os dados serão migrados para a conexão \"" + varModel.DbaDesc + "\", que passará a ser a conexão em uso." + Environment.NewLine + Environment.NewLine;
            varQuestion += "Deseja continuar?";
            if (MessageBox.Show(this, varQuestion, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.No)) { return; }

            // A destination that cannot be opened stops here, before anything is copied.
            clsReturn varclsReturn;
            // The destination object is disposed right after the open test, so only the result of
            // funcOpenAsync is kept.
            using (intDatabase varclsDbaDestin = await new clsDbaFactory().funcGetClassAsync(varModel.DbaType, clsDataGeral.funcGetDbaStrCon(varModel), varModel.DbaName, varModel.DbaGuid))
            {
                varclsReturn = await varclsDbaDestin.funcOpenAsync();
            }
            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, true);
                return;
            }

            _clsDbaDestin = varModel;
            lsvProcess.Items.Clear();
            // Must finish before the worker starts: the rows it adds supply both the step list and
            // the indexes used by progress reports.
            await varclsDbaWizard.funcLoadTasksAsync(lsvProcess, false);

            List<string> varViewRows = new List<string>();
            foreach (ListViewItem varRow in lsvProcess.Items)
            {
                // Each task row's Tag is cast to string, so funcLoadTasksAsync must tag its rows
                // with strings.
                varViewRows.Add((string)varRow.Tag);
            }

            // btFechar stays enabled; closing is held back in frmDatabase_FormClosing instead.
            btNovo.Enabled = btEditar.Enabled = btMigrar.Enabled = false;
            backWorkTaskRunner.RunWorkerAsync(varViewRows);
        }

        private void backWorkTaskRunner_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> varViewRows = (List<string>)e.Argument;
            // Runs on the worker thread and blocks on the task's Result until the whole copy
            // finishes; an exception thrown here reaches RunWorkerCompleted as e.Error.
            clsReturn varclsReturn = varclsDbaWizard.funcExecuteMigrationAsync(_clsDbaDestin, varViewRows).Result;
            e.Result = new clsObjWorker { ObjclsReturn = varclsReturn };
        }

        private void backWorkTaskRunner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                clsObjWorker varWorker = (clsObjWorker)e.UserState;
                // ObjListIndex is a position in lsvProcess, matching the order in which the task
                // rows were added.
                ListViewItem varViewItem = lsvProcess.Items[varWorker.ObjListIndex];
                varViewItem.SubItems[1].Text = varWorker.ObjMessage;
                varViewItem.ImageIndex = varWorker.ObjImgIndex;
                varViewItem.Selected = true;
                varViewItem.EnsureVisible();
            }
            catch (Exception) { /* a linha da lista não existe mais */ }
        }

        private async void backWorkTaskRunner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When DoWork threw, e.Result cannot be read, so an empty clsReturn is built and given
            // the exception, letting both cases go through the same HasError check.
            clsReturn varclsReturn = e.Error == null ? ((clsObjWorker)e.Result).ObjclsReturn : new clsReturn();
            if (e.Error != null) { varclsReturn.AddException(e.Error); }

            bool varRun = true;
            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);

                string varMsgUser = "Houve erros na Migração dos Dados." + Environment.NewLine + Environment.NewLine;
                varMsgUser += "Mesmo assim, deseja concluir a migração ?";
                // Answering No skips the switch and leaves the connection in use unchanged; the
                // buttons are re-enabled either way.
                varRun = MessageBox.Show(this, varMsgUser, "Atenção, Deseja concluir?", MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes);
            }

            if (varRun)
            {
                // Started from the UI thread after the copy, using the destination kept in
                // _clsDbaDestin.
                varclsReturn = await varclsDbaWizard.funcSwitchDatabaseAsync(_clsDbaDestin);
                if (varclsReturn.ActionDone)
                    MessageBox.Show(this, "Dados migrados com sucesso. A conexão \"" + _clsDbaDestin.DbaDesc + "\" está em uso.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            }

            btNovo.Enabled = btEditar.Enabled = btMigrar.Enabled = true;
            // Rebuilding the list moves the "Sim" mark to the connection now in use.
            funcLoadDbaList();
        }

        #endregion

        private void btFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only closes started by the user are cancelled; other close reasons, such as the
        /// application or Windows shutting down, go through even while the worker runs.
        /// </summary>
        private void frmDatabase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The switch runs when the copy ends, so the screen stays until then.
            if (backWorkTaskRunner.IsBusy && e.CloseReason.Equals(CloseReason.UserClosing))
            {
                MessageBox.Show(this, "Aguarde o término da migração.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }
    }
}
