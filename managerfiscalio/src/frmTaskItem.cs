/*
 * A dialog that creates or edits one custom scheduled task: its description, machine, command type
 * (SQL or CMD), command text, interval, next run and maximum attempts. On load it binds the
 * machine and frequency lists and then fills the fields either from the task it was given or with
 * new-task defaults. A command must pass a run from the test button before it can be saved, and
 * that result is kept in the button's Tag. Saving copies the fields into the shared _taskAction
 * and passes it to clsTaskScheduler. Load, test, save and clear all work on that one _taskAction,
 * and clearing replaces it with a new object.
 */
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using data.fiscal.io;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    public partial class frmTaskItem : Form
    {
        private clsTraceService _clsTracer;
        private clsWorkProcService varclsWorkProcSrv = new clsWorkProcService();

        /// <summary>
        /// Filled once in the constructor and bound to cbFrequencyType, whose items are shown by
        /// Name and read back by Value.
        /// </summary>
        private List<clsObjectType> _frequencyList = new List<clsObjectType>();

        /// <summary>
        /// The task being edited. The test run writes DocKey and CmdStr into it, save writes every
        /// field, and funcClear swaps it for a new TaskAction.
        /// </summary>
        private TaskAction _taskAction = new TaskAction();
        private clsDataTaskAction _clsDataTaskAction = new clsDataTaskAction();
        /// <summary>
        /// Stores the task when the form is saved.
        /// </summary>
        private clsTaskScheduler varclsTaskScheduler = new clsTaskScheduler();

        public frmTaskItem(TaskAction pClsTaskAction)
        {
            InitializeComponent();
            // A null argument becomes an empty TaskAction, so later reads of its members have an
            // object to work on.
            _taskAction = pClsTaskAction ?? new TaskAction();
            _frequencyList = srv.fiscal.io.clsSrvGeral.funcGetFrequencylList();
        }

        /// <summary>
        /// The machine list is awaited first so that cbMachine has items before the task data or
        /// the defaults select one. Frequencies are bound before funcDefineFields so that the
        /// selected frequency type can be read.
        /// </summary>
        private async void frmTaskCustomItem_Load(object sender, EventArgs e)
        {
            await funcLoadMachineListAsync();
            funcLoadFrequency();
            cbCommandType.SelectedIndex = 0;
            funcDefineFields();
            funcLoadTaskData();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            funcClear();
            this.Close();
        }

        /// <summary>
        /// Validation failures, save errors and exceptions all leave the form open. Only a
        /// successful save shows the confirmation, clears the form and closes it.
        /// </summary>
        private async void btSalvar_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            string varMensagem = string.Empty;

            try
            {
                if (!funcFormValidation())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // The success message is chosen before the save, which gives a new task its TaskId.
                if (clsFunction.IsEmpty(_taskAction.TaskId))
                    varMensagem = "Tarefa cadastrada com sucesso!";
                else
                    varMensagem = "Tarefa atualizada com sucesso";

                // A failed save has shown its error: the form stays open.
                if ((await funcSaveFormDataAsync()).HasError)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

            }
            catch (Exception ex)
            {
                // An exception from validation or saving is shown below instead of escaping this
                // async void handler.
                varclsReturnFunc.AddException(ex);
            }

            if (varclsReturnFunc.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, false);
            else
            {
                System.Windows.Forms.MessageBox.Show(varMensagem, "Gerenciador de Tarefas",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                funcClear();
                this.Close();
            }
        }

        /// <summary>
        /// Checks every rule and gathers each failure into one warning, so the user sees all the
        /// problems at once. It returns true only when no rule fails. For example, an empty
        /// description together with 10 MINUTE produces two lines under "Verifique os campos:".
        /// </summary>
        private bool funcFormValidation()
        {
            string varMensagem = string.Empty;
            string varMensagemInvalidos = "Verifique os campos: " + Environment.NewLine;

            // The test button's Tag holds "TESTED" only after a test run that reported no error.
            // It is cleared when a run starts, when a run fails, when the command or its type is
            // edited and when the form is cleared. An empty Tag here means the current command has
            // no successful test.
            string varTestResult = (string)btnTeste.Tag;

            string varTipo = clsFunction.funcGetValue(cbFrequencyType.SelectedValue, "");

            varTestResult = clsFunction.funcGetValue(varTestResult, "");

            if (clsFunction.IsEmpty(txDescricao.Text))
                varMensagem += Environment.NewLine + "--> Descrição não informado.";

            if (clsFunction.IsEmpty(cbMachine.Text))
                varMensagem += Environment.NewLine + "--> Local não informado.";

            if (clsFunction.IsEmpty(txCommand.Text))
                varMensagem += Environment.NewLine + "--> Comando não informado.";

            // The command type is either SQL or CMD, so at most one of these two checks can add a
            // line.
            if (clsFunction.IsEqual(cbCommandType.Text, "SQL", true) && clsFunction.IsEmpty(varTestResult))
                varMensagem += Environment.NewLine + "--> O teste do comando SQL não foi realizado.";

            if (clsFunction.IsEqual(cbCommandType.Text, "CMD", true) && clsFunction.IsEmpty(varTestResult))
                varMensagem += Environment.NewLine + "--> O teste do comando CMD não foi realizado.";

            // txFrequencia accepts 0 to 366, so zero has to be rejected here.
            if (txFrequencia.Value == 0)
                varMensagem += Environment.NewLine + "--> Frequência não pode ser zero.";

            if (clsFunction.IsEmpty(cbFrequencyType.Text))
                varMensagem += Environment.NewLine + "--> Opções de frequência não informado.";

            // With MINUTE selected, an interval of 15 is rejected and 30 is accepted.
            if (txFrequencia.Value < 30 && clsFunction.IsEqual(varTipo, "MINUTE", true))
                varMensagem += Environment.NewLine + "-->  A frequência mínima é 30 minutos.";

            if (clsFunction.IsEmpty(txNextRun.Text))
                varMensagem += Environment.NewLine + "--> Próxima execução não informado.";

            if (clsFunction.IsEmpty(txMaxRun.Text))
                varMensagem += Environment.NewLine + "--> Máximo de tentativas não informado.";

            // txMaxRun allows 0 to 10, so the saved number of attempts is between 1 and 10.
            if (txMaxRun.Value == 0)
                varMensagem += Environment.NewLine + "--> Máximo de tentativas não pode ser zero.";


            if (!clsFunction.IsEmpty(varMensagem))
            {
                varMensagemInvalidos += varMensagem;
                System.Windows.Forms.MessageBox.Show(varMensagemInvalidos, "Operação Cancelada",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets every field, the test mark and the task object. Setting the combo indexes can
        /// raise their change events, which rerun funcDefineFields.
        /// </summary>
        private void funcClear()
        {
            txDescricao.Text = string.Empty;
            cbMachine.SelectedIndex = 0;
            txCommand.Text = string.Empty;
            txFrequencia.Text = string.Empty;
            cbFrequencyType.SelectedIndex = 0;
            txNextRun.Text = string.Empty;
            txMaxRun.Text = string.Empty;
            btnTeste.Tag = string.Empty;
            cbCommandType.SelectedIndex = 0;
            this._taskAction = new TaskAction();
        }

        /// <summary>
        /// Binds the machine list fetched for the task's machine and then restores the previous
        /// index. The empty catch ignores an old index that is past the end of the new list. On
        /// first load the previous index is -1, which clears the selection until the task data or
        /// the defaults set one.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcLoadMachineListAsync()
        {
            List<clsObjectType> lista =
                await srv.fiscal.io.clsSrvGeral.funcGetMachineListAsync(_taskAction.Machine);
            int indice = cbMachine.SelectedIndex;

            cbMachine.DisplayMember = "Name";
            cbMachine.ValueMember = "Value";
            cbMachine.DataSource = lista;

            try
            {
                cbMachine.SelectedIndex = indice;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Binding the list and selecting the first item can raise SelectedIndexChanged, which runs
        /// funcDefineFields.
        /// </summary>
        private void funcLoadFrequency()
        {
            cbFrequencyType.DisplayMember = "Name";
            cbFrequencyType.ValueMember = "Value";
            cbFrequencyType.DataSource = _frequencyList;
            cbFrequencyType.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies the form into _taskAction: the description is trimmed and upper-cased into
        /// DocType, the command type goes to DocKey, and the frequency type is upper-cased. Numbers
        /// are saved as strings; with no decimal places, 30 becomes "30". Any error is shown here,
        /// so the caller only checks HasError.
        /// </summary>
        private async System.Threading.Tasks.Task<clsReturn> funcSaveFormDataAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                _taskAction.DocType = txDescricao.Text.Trim().ToUpper();
                _taskAction.Machine = clsFunction.funcGetValue(cbMachine.SelectedValue, "");
                _taskAction.DocKey = cbCommandType.Text.Trim();
                _taskAction.CmdStr = txCommand.Text.Trim();

                _taskAction.FreqType = clsFunction.funcGetValue(cbFrequencyType.SelectedValue,"").ToUpper();
                _taskAction.Frequency = txFrequencia.Value.ToString();
                // Stored with its UTC offset in the form yyyy-MM-ddTHH:mm:ss±hh:mm.
                _taskAction.NextRun = txNextRun.Value.ToString("yyyy-MM-ddTHH:mm:sszzz");
                _taskAction.Times = txMaxRun.Value.ToString();

                varclsReturnFunc.AddRange(await varclsTaskScheduler.funcAddTaskCustomAsync(_taskAction));
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }

            if (varclsReturnFunc.HasError)
            {
                screen.fiscal.io.clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, false);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// btCancelar's DialogResult is Cancel, which closes a modal form anyway. This handler also
        /// clears the task first.
        /// </summary>
        private void btCancelar_Click(object sender, EventArgs e)
        {
            funcClear();
            this.Close();
        }

        /// <summary>
        /// Runs the current command once and records the outcome in btnTeste.Tag. The button is
        /// disabled while the run is awaited, so a second run cannot start during the first.
        /// </summary>
        private async void btnTeste_ClickAsync(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsTaskFunction varclsTask = new clsTaskFunction(_clsTracer);

            try
            {
                if (clsFunction.IsEmpty(txCommand.Text))
                {
                    System.Windows.Forms.MessageBox.Show( "O comando está vazio!", "Gerenciador de Tarefas",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Returning inside the try still runs the finally block, which leaves the
                    // button as it was and leaves the Tag unchanged.
                    return;
                }

                // The run uses the text as typed now, not the last saved values.
                _taskAction.DocKey = cbCommandType.Text.Trim();
                _taskAction.CmdStr = txCommand.Text.Trim();

                btnTeste.Text = "Executando";
                btnTeste.Enabled = false;
                btnTeste.Tag = string.Empty;
                clsReturn varResult = await varclsTask.funcTaskCustomAsync(_taskAction);

                varclsReturnFunc.AddRange(varResult.Messages);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                btnTeste.Text = "Testar";
                btnTeste.Enabled = true;
            }

            if (varclsReturnFunc.HasError)
            {
                btnTeste.Tag = string.Empty;
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, true);
            }
            else
            {
                btnTeste.Tag = "TESTED";
                System.Windows.Forms.MessageBox.Show("Teste realizado com sucesso!", "Gerenciador de Tarefas",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sets the command label from the command type and the interval from the frequency type.
        /// MINUTE starts at 30, the validated minimum. ONETIME is fixed at 1 and locked. Any other
        /// type starts at 1. Because this runs on every selection change, an interval the user
        /// typed is overwritten whenever the type changes.
        /// </summary>
        private void funcDefineFields()
        {
            string varTipo = clsFunction.funcGetValue(cbFrequencyType.SelectedValue, "");

            if (clsFunction.IsEqual(cbCommandType.Text,"SQL", true))
                lbComandoSQL.Text = "Comando SQL:";
            else if (clsFunction.IsEqual(cbCommandType.Text, "CMD", true))
                lbComandoSQL.Text = "Comando CMD:";

            if (clsFunction.IsEqual(varTipo, "MINUTE", true))
            {
                txFrequencia.Value = 30;
                txFrequencia.Enabled = true;

            }
            else if (clsFunction.IsEqual(varTipo, "ONETIME", true))
            {
                txFrequencia.Value = 1;
                txFrequencia.Enabled = false;
            }
            else
            {
                txFrequencia.Enabled = true;
                txFrequencia.Value = 1;
            }
        }

        /// <summary>
        /// Also runs when the command type is set in code, for example at load or clear.
        /// </summary>
        private void cbSQLorCMD_SelectedIndexChanged(object sender, EventArgs e)
        {
            funcDefineFields();
        }

        private void txCommand_TextChanged(object sender, EventArgs e)
        {
            // A command or command type edited after its test is untested again.
            btnTeste.Tag = string.Empty;
        }

        /// <summary>
        /// A task with no Action is treated as new and gets the defaults. Otherwise the stored
        /// values are copied into the fields.
        /// </summary>
        private void funcLoadTaskData()
        {
            if (clsFunction.IsEmpty(_taskAction.Action) || _taskAction == null)
            {
                funcInitializeNewTask();
                return;
            }

            lbTitle.Text = "Tarefa customizada";

            txDescricao.Text = _taskAction.DocType;

            // A task saved with "." or an empty machine is shown as the ZALSARIA_SERVER entry of
            // the machine list.
            if(clsFunction.IsEqual(_taskAction.Machine, ".", "", false))
            {
                cbMachine.SelectedValue = "ZALSARIA_SERVER";
            }
            else
            {
                cbMachine.SelectedValue = _taskAction.Machine;
            }
            // Setting the text raises txCommand_TextChanged, so a loaded task starts untested and
            // must be tested again before it can be saved.
            txCommand.Text = _taskAction.CmdStr;
            cbCommandType.Text = _taskAction.DocKey;
            // The type goes first: selecting it resets the interval (funcDefineFields).
            cbFrequencyType.SelectedValue = _taskAction.FreqType;
            // A stored Frequency of "45" shows as 45, and text that is not a number falls back to
            // 1.
            txFrequencia.Value = decimal.TryParse(_taskAction.Frequency, out decimal freq) ? freq : 1;

            // A NextRun that cannot be parsed falls back to the current time.
            if (DateTime.TryParse(_taskAction.NextRun, out DateTime nextRun))
            {
                txNextRun.Value = nextRun;
                txNextRun.CustomFormat = "dddd, dd MMMM yyyy, HH:mm";
                txNextRun.Format = DateTimePickerFormat.Custom;
            }
            else
            {
                txNextRun.Value = DateTime.Now;
            }

            txMaxRun.Value = decimal.TryParse(_taskAction.Times, out decimal maxRun) ? maxRun : 1;
        }

        /// <summary>
        /// The interval of 30 is set before the first frequency type is selected. That selection
        /// can run funcDefineFields, which sets the interval again according to the type.
        /// </summary>
        private void funcInitializeNewTask()
        {
            txDescricao.Text = "";
            cbMachine.SelectedIndex = 0;
            txCommand.Text = "";
            cbCommandType.SelectedIndex = 0;
            txFrequencia.Value = 30;
            cbFrequencyType.SelectedIndex = 0;
            txNextRun.Value = DateTime.Now;
            txNextRun.CustomFormat = "dddd, dd MMMM yyyy, HH:mm";
            txNextRun.Format = DateTimePickerFormat.Custom;
            txMaxRun.Value = 1;
        }

        private void cbFrequencyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            funcDefineFields();
        }

        /// <summary>
        /// Opens the help for custom tasks.
        /// </summary>
        private void btHelp_Click(object sender, EventArgs e)
        {
            clsHelpService.funcCallTaskCustom();
        }
    }
}
