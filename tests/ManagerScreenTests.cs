/*
 * Drives the manager's WinForms screens from xUnit tests, with every test body running on one
 * shared STA thread. clsFormDriver.funcRun queues each body to that thread and blocks until it
 * ends. On that thread a 50 ms timer records each message box as "caption|text" and closes it, and
 * UI-thread exceptions are collected and rethrown. funcPump runs the message loop until a
 * condition holds, and funcWaitMessage and funcStaysOpen are built on it. Tests call private
 * handlers and read private controls by name through funcCall and funcGet, then check what was
 * stored through the data classes once funcRun returns. PATH, environment variables and register
 * values are restored in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using data.fiscal.io;
using manager.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// Runs form code on one STA thread with a message loop (under xvfb). Every MessageBox the
    /// code shows is read ("caption|text") and closed from a timer, as a user would.
    /// </summary>
    public sealed class clsFormDriver
    {
        /// <summary>
        /// Work items for the screens thread. They are static, so every test in the process shares
        /// one queue and one thread, and locking the queue in funcRun makes the thread get created
        /// only once.
        /// </summary>
        private static readonly BlockingCollection<Action> _Queue = new BlockingCollection<Action>();
        /// <summary>
        /// Created on the first funcRun and never replaced. It is a background thread, so it does
        /// not keep the test process alive.
        /// </summary>
        private static Thread _Thread;
        /// <summary>
        /// Set when a body overran the five-minute wait. From then on every funcRun fails at once
        /// instead of queueing behind the blocked body.
        /// </summary>
        private static bool _Stuck;

        /// <summary>
        /// Message boxes seen by this driver, in the order they were closed. Each entry is the
        /// caption, a bar, then the box's private msgbox_text field; if that field is not found the
        /// null-conditional yields null and the text part is empty.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();
        /// <summary>
        /// Exceptions raised on the screens thread through Application.ThreadException. funcPump
        /// and funcRun rethrow them as an AggregateException, so a failing handler fails the test.
        /// </summary>
        private readonly List<Exception> _Errors = new List<Exception>();

        /// <summary>
        /// Runs pBody on the screens thread and rethrows its failure on the caller's thread. Calls
        /// are serialized: a second funcRun waits in the queue behind the first one.
        /// </summary>
        public static void funcRun(Action<clsFormDriver> pBody)
        {
            if (_Stuck) throw new TimeoutException("screens thread blocked by an earlier test");
            lock (_Queue)
            {
                if (_Thread == null)
                {
                    // Takes actions one at a time for the life of the process.
                    // GetConsumingEnumerable blocks while the queue is empty and never ends,
                    // because nothing calls CompleteAdding.
                    _Thread = new Thread(() => { foreach (Action varAction in _Queue.GetConsumingEnumerable()) varAction(); }) { IsBackground = true };
                    // Controls and modal dialogs need a single-threaded apartment, and the state
                    // must be set before Start.
                    _Thread.SetApartmentState(ApartmentState.STA);
                    _Thread.Start();
                }
            }
            // Written on the screens thread and read only after varDone is set, so the wait orders
            // the write before the read.
            Exception varError = null;
            using (ManualResetEventSlim varDone = new ManualResetEventSlim())
            {
                _Queue.Add(() =>
                {
                    // A new driver per body, so Messages and errors never carry over between tests
                    // even though the thread does.
                    clsFormDriver varDriver = new clsFormDriver();
                    ThreadExceptionEventHandler varHandler = (s, e) => varDriver._Errors.Add(e.Exception);
                    Application.ThreadException += varHandler;
                    // Lets awaits in the forms' async handlers resume on this thread, through the
                    // message loop that funcPump runs.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    // Closes message boxes as they appear. Without it, a MessageBox.Show inside a
                    // handler would block the thread until the five-minute timeout.
                    System.Windows.Forms.Timer varTimer = new System.Windows.Forms.Timer { Interval = 50 };
                    varTimer.Tick += (s, e) => varDriver.funcCloseMessageBoxes();
                    varTimer.Start();
                    try
                    {
                        pBody(varDriver);
                        // A last 100 ms of pumping with a condition that never holds. It lets
                        // pending posts, ticks and boxes run, and it raises late handler errors
                        // before the check below.
                        varDriver.funcPump(() => false, 100);
                        if (varDriver._Errors.Count > 0) throw new AggregateException(varDriver._Errors);
                    }
                    catch (Exception ex) { varError = ex; }
                    finally
                    {
                        // Stops the timer, removes the handler, then disposes every form still
                        // open so the next test starts with no windows. The forms are copied with
                        // ToList because disposing changes OpenForms.
                        varTimer.Dispose();
                        Application.ThreadException -= varHandler;
                        foreach (Form varForm in Application.OpenForms.Cast<Form>().ToList()) varForm.Dispose();
                    }
                    // Placed after the finally, so the caller always wakes, including when the
                    // body threw.
                    varDone.Set();
                });
                // A screen left waiting (a dialog nobody closes) fails its test and the ones after it.
                if (!varDone.Wait(TimeSpan.FromMinutes(5))) { _Stuck = true; throw new TimeoutException("screens thread blocked"); }
            }
            // Rewrapped with the full ToString text, so the stack from the screens thread shows in
            // the test output.
            if (varError != null) throw new Exception(varError.ToString());
        }

        /// <summary>
        /// Timer tick handler. It finds message boxes by the runtime type name MessageBoxForm, and
        /// ToList takes a snapshot because Close changes OpenForms during the loop.
        /// </summary>
        private void funcCloseMessageBoxes()
        {
            foreach (Form varForm in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add(varForm.Text + "|" + varForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(varForm));
                varForm.Close();
            }
        }

        /// <summary>
        /// Runs the message loop until the condition holds (false after the timeout).
        /// </summary>
        public bool funcPump(Func<bool> pUntil, int pTimeoutMs = 30000)
        {
            // Wall-clock deadline, 30 s by default. Example: with pTimeoutMs = 100, about five
            // passes of DoEvents plus a 20 ms sleep run before it returns false.
            DateTime varEnd = DateTime.Now.AddMilliseconds(pTimeoutMs);
            while (DateTime.Now < varEnd)
            {
                // Processes queued input, timer ticks (so message boxes get closed) and
                // continuations posted to the synchronization context.
                Application.DoEvents();
                // Checked before the condition, so a handler exception fails at once instead of
                // showing up as a timeout.
                if (_Errors.Count > 0) throw new AggregateException(_Errors);
                if (pUntil()) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// Waits for a message: the last one that contains the text.
        /// </summary>
        public string funcWaitMessage(string pText)
        {
            // On failure it reports the expected text and every message seen so far, joined by "
            // || ". Messages already recorded count as matches, so a caller waiting for a repeat
            // of the same text has to count occurrences instead.
            Assert.True(funcPump(() => Messages.Any(m => m.Contains(pText))), "mensagem esperada: " + pText + " | vistas: " + string.Join(" || ", Messages));
            // The newest match is returned when several match.
            return Messages.Last(m => m.Contains(pText));
        }

        /// <summary>
        /// Opens the form modal, as its callers do, clicks the button as a user does (its
        /// DialogResult, then its Click handler) and waits for the message: true when the window is
        /// still open after it. Then closes it.
        /// </summary>
        public bool funcStaysOpen(Form pForm, string pButton, string pMessage)
        {
            // Step counter driven by the timer inside the modal loop. 0 is before the click, 1 is
            // after the click while waiting for the message, and 2 means the message was seen and
            // this code closed the form.
            int varStep = 0;
            using (System.Windows.Forms.Timer varTimer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                varTimer.Tick += (s, e) =>
                {
                    // The click has to come from a timer tick because ShowDialog blocks until the
                    // form closes. PerformClick raises Click as a user click does.
                    if (varStep == 0) { varStep = 1; funcGet<Button>(pForm, pButton).PerformClick(); }
                    else if (varStep == 1 && Messages.Any(m => m.Contains(pMessage))) { varStep = 2; pForm.Close(); }
                };
                varTimer.Start();
                // Returns when the form closes, either from step 2 here or because the form closed
                // itself. In the second case varStep stays at 1 and the result is false.
                pForm.ShowDialog();
            }
            return varStep == 2;
        }

        /// <summary>
        /// Invokes a method by name, private ones included, so tests can call event handlers
        /// directly. It returns the method's result, which is null for void. A missing name throws
        /// a NullReferenceException, and overloads with the same name make GetMethod throw.
        /// </summary>
        public static object funcCall(object pTarget, string pMethod, params object[] pArgs)
        {
            return pTarget.GetType().GetMethod(pMethod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(pTarget, pArgs);
        }

        /// <summary>
        /// Reads an instance field by name, such as a designer-created control. The lookup finds
        /// fields declared on the object's runtime type, not private fields of its base classes.
        /// </summary>
        public static T funcGet<T>(object pTarget, string pField)
        {
            return (T)pTarget.GetType().GetField(pField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pTarget);
        }
    }

    public class ManagerScreenTests
    {
        [Fact]
        public void Template_TitleBarHelpMaximizeAndClose()
        {
            // Temporary directory holding a fake xdg-open script that appends its arguments to
            // opened.txt. Because the directory is put first on PATH, opened help links are
            // recorded instead of launched.
            string varBin = Path.Combine(Path.GetTempPath(), "fiscalio-open-" + Guid.NewGuid().ToString("N"));
            string varOpened = Path.Combine(varBin, "opened.txt");
            Directory.CreateDirectory(varBin);
            File.WriteAllText(Path.Combine(varBin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> \"" + varOpened + "\"\n");
            // Marks the script executable. The wait ensures the script can run before any form
            // tries to open a link.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(varBin, "xdg-open")).WaitForExit();
            string varOldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", varBin + ":" + varOldPath);
            // API base address. The help link the form opens is expected to be built from it.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", "http://127.0.0.1:1/");
            try
            {
                clsFormDriver.funcRun(d =>
                {
                    frmTemplate varForm = new frmTemplate();
                    varForm.Show();
                    Label varTitle = clsFormDriver.funcGet<Label>(varForm, "lbTitleBar");
                    // The class name and " | " are prefixed to the title only when
                    // clsFunction.IsAdmin is set.
                    Assert.Equal((clsFunction.IsAdmin ? "frmTemplate | " : "") + "Titulo do formulário", varTitle.Text);

                    clsFormDriver.funcCall(varForm, "btHelp_Click", null, EventArgs.Empty);
                    clsFormDriver.funcCall(varForm, "frmTemplate_HelpRequested", null, new HelpEventArgs(System.Drawing.Point.Empty));
                    // The help button and the F1 help request must each open the help link, so the
                    // file holds exactly two lines.
                    Assert.True(d.funcPump(() => File.Exists(varOpened) && File.ReadAllLines(varOpened).Length == 2));
                    // Each line is the API base followed by help/center.
                    Assert.All(File.ReadAllLines(varOpened), r => Assert.Equal("http://127.0.0.1:1/help/center", r));

                    // Without a window manager (xvfb) X keeps the window's size, so the state is
                    // read on a template that is not on screen.
                    frmTemplate varHidden = new frmTemplate();
                    Button varMaximize = clsFormDriver.funcGet<Button>(varHidden, "btMaximize");
                    System.Drawing.Image varImage = varMaximize.Image;
                    // Maximize takes effect and the button's image is replaced by a different
                    // object.
                    clsFormDriver.funcCall(varHidden, "btMaximize_Click", null, EventArgs.Empty);
                    Assert.Equal(FormWindowState.Maximized, varHidden.WindowState);
                    Assert.NotSame(varImage, varMaximize.Image);
                    // A double click on the title bar restores it.
                    clsFormDriver.funcCall(varHidden, "lbTitleBar_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                    Assert.Equal(FormWindowState.Normal, varHidden.WindowState);
                    varHidden.Dispose();

                    clsFormDriver.funcCall(varForm, "btClose_Click", null, EventArgs.Empty);
                    // Close ends in the form being disposed, which may happen only after pumping,
                    // so the check waits for it.
                    Assert.True(d.funcPump(() => varForm.IsDisposed));
                });
            }
            finally
            {
                // Runs even when the test fails, so later tests keep the real PATH and no API
                // override, and the script directory is removed.
                Environment.SetEnvironmentVariable("PATH", varOldPath);
                Environment.SetEnvironmentVariable("FISCALIO_API_URL", null);
                Directory.Delete(varBin, true);
            }
        }

        [Fact]
        public void M11_WorkFlowTypeSelectReturnsTheChosenTypeWithoutTheExcluded()
        {
            clsFormDriver.funcRun(d =>
            {
                // The list handed in holds a workflow of type PROC-CHANNEL-IN, so of the two types
                // offered only PROC-CHANNEL-OUT remains.
                frmWorkFlowTypeSelect varForm = new frmWorkFlowTypeSelect("", new List<WorkFlow> { new WorkFlow { ID = "1", WorkType = "PROC-CHANNEL-IN" } });
                varForm.Show();
                ObjectListView varList = clsFormDriver.funcGet<ObjectListView>(varForm, "lsvWorkFlowType");
                Assert.Equal(new[] { "PROC-CHANNEL-OUT" }, varList.FilteredObjects.Cast<clsObjectType>().Select(r => r.Value));

                // Selects the only row and confirms; the selected type's value is what
                // funcGetWorkFlowType returns.
                varList.Items[0].Selected = true;
                clsFormDriver.funcCall(varForm, "btConfirmar_Click", null, EventArgs.Empty);
                Assert.Equal("PROC-CHANNEL-OUT", varForm.funcGetWorkFlowType());

                // With null as the exclusion list both types are listed, and cancel leaves the
                // result empty.
                frmWorkFlowTypeSelect varCancel = new frmWorkFlowTypeSelect("", null);
                varCancel.Show();
                Assert.Equal(2, clsFormDriver.funcGet<ObjectListView>(varCancel, "lsvWorkFlowType").Items.Count);
                clsFormDriver.funcCall(varCancel, "btCancelar_Click", null, EventArgs.Empty);
                Assert.Equal("", varCancel.funcGetWorkFlowType());

                // A row double-clicked, then the window closed: nothing was chosen.
                frmWorkFlowTypeSelect varClosed = new frmWorkFlowTypeSelect("", null);
                varClosed.Show();
                clsFormDriver.funcGet<ObjectListView>(varClosed, "lsvWorkFlowType").Items[0].Selected = true;
                // A double click alone does not record a choice when the window is then closed.
                clsFormDriver.funcCall(varClosed, "ListView_DoubleClick", null, EventArgs.Empty);
                varClosed.Close();
                Assert.Equal("", varClosed.funcGetWorkFlowType());
            });
        }

        [Fact]
        public void ColumnLayoutIsSavedAndRestored()
        {
            // Register keys are the form name, the list name, then column, aspect and property.
            // All six are blanked before and after the test so earlier runs cannot leak in.
            string varPrefix = "frmWorkFlowTypeSelect-lsvWorkFlowType-";
            foreach (string varKey in new[] { "Name-Width", "Name-Hidden", "Name-Order", "Value-Width", "Value-Hidden", "Value-Order" })
                clsFunction.funcSetRegisterValue(varPrefix + varKey, "", false);
            try
            {
                clsFormDriver.funcRun(d =>
                {
                    frmWorkFlowTypeSelect varForm = new frmWorkFlowTypeSelect("", null);
                    varForm.Show();
                    ObjectListView varList = clsFormDriver.funcGet<ObjectListView>(varForm, "lsvWorkFlowType");
                    OLVColumn varName = clsFormDriver.funcGet<OLVColumn>(varForm, "olvWfName");
                    OLVColumn varValue = clsFormDriver.funcGet<OLVColumn>(varForm, "olvWfType");

                    // The user hides the name column, then widens the type column and moves it first.
                    varName.IsVisible = false;
                    // RebuildColumns applies the visibility change to the list.
                    varList.RebuildColumns();
                    varValue.Width = 211;
                    // The width and reorder handlers are called directly, with event args matching
                    // the change just made.
                    clsFormDriver.funcCall(varForm, "ObjListView_ColumnWidthChanged", varList, new ColumnWidthChangedEventArgs(varValue.Index));
                    varValue.DisplayIndex = 0;
                    clsFormDriver.funcCall(varForm, "ObjListView_ColumnReordered", varList, new ColumnReorderedEventArgs(varValue.Index, 0, varValue));
                    varForm.Close();

                    // A hidden column is stored as "X", the new width as "211", and the order as
                    // "0". The name column's width stays empty because it was not resized.
                    Assert.Equal("X", clsFunction.funcGetRegisterValue(varPrefix + "Name-Hidden"));
                    Assert.Equal("211", clsFunction.funcGetRegisterValue(varPrefix + "Value-Width"));
                    Assert.Equal("", clsFunction.funcGetRegisterValue(varPrefix + "Name-Width"));
                    Assert.Equal("0", clsFunction.funcGetRegisterValue(varPrefix + "Value-Order"));

                    // A new form reads the stored layout back: name hidden, type column 211 wide
                    // and first, and two columns in the list.
                    frmWorkFlowTypeSelect varAgain = new frmWorkFlowTypeSelect("", null);
                    varAgain.Show();
                    ObjectListView varListAgain = clsFormDriver.funcGet<ObjectListView>(varAgain, "lsvWorkFlowType");
                    OLVColumn varValueAgain = clsFormDriver.funcGet<OLVColumn>(varAgain, "olvWfType");
                    Assert.False(clsFormDriver.funcGet<OLVColumn>(varAgain, "olvWfName").IsVisible);
                    Assert.Equal(2, varListAgain.Columns.Count);
                    Assert.Equal(211, varValueAgain.Width);
                    Assert.Equal(0, varValueAgain.DisplayIndex);
                });
            }
            finally
            {
                foreach (string varKey in new[] { "Name-Width", "Name-Hidden", "Name-Order", "Value-Width", "Value-Hidden", "Value-Order" })
                    clsFunction.funcSetRegisterValue(varPrefix + varKey, "", false);
            }
        }

        [Fact]
        public void M11_FilialMultiSelectListsFiltersAndReturnsTheCheckedCompanies()
        {
            TestDb.funcUse();
            // A random tag in every company name lets the search below match only this test's
            // rows.
            string varTag = "EMP" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            FilialView varAlfa = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = varTag + " ALFA", Estado = "35", CertifType = "A1", Certificado = Guid.NewGuid().ToString("N") };
            FilialView varBeta = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = varTag + " BETA", Estado = "41", CertifType = "A1", Certificado = Guid.NewGuid().ToString("N") };
            FilialView varGama = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = varTag + " GAMA", Estado = "35", CertifType = "A1", Certificado = Guid.NewGuid().ToString("N") };
            // An inactive company, which the list is expected to leave out.
            FilialView varClosed = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = varTag + " FECHADA", Estado = "35", CertifType = "A3", Inativa = "X" };
            clsDataFilial varData = new clsDataFilial();
            foreach (FilialView varItem in new[] { varAlfa, varBeta, varGama, varClosed }) varData.funcInsertAsync(varItem).Wait();
            clsDataCertificate varCert = new clsDataCertificate();
            // Alfa has a certificate valid for a year with a non-empty master key. Beta's
            // certificate expired three days ago and has an empty key. Gama has no certificate
            // record.
            varCert.funcInsertAsync(new Certificate { CrtSerial = varAlfa.Certificado, CrtCNPJ = varAlfa.CNPJ, CrtMastKey = "K", CrtDtEndOf = DateTime.Now.AddYears(1).ToString("yyyy-MM-ddTHH:mm:sszzz") }).Wait();
            varCert.funcInsertAsync(new Certificate { CrtSerial = varBeta.Certificado, CrtCNPJ = varBeta.CNPJ, CrtMastKey = "", CrtDtEndOf = DateTime.Now.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:sszzz") }).Wait();

            clsFormDriver.funcRun(d =>
            {
                // Confirming with none checked is refused and the window stays.
                Assert.True(d.funcStaysOpen(new frmFilialMultiSelect(null), "btConfirmar", "Nenhuma empresa foi selecionada."));

                frmFilialMultiSelect varForm = new frmFilialMultiSelect(null);
                varForm.Show();
                ObjectListView varList = clsFormDriver.funcGet<ObjectListView>(varForm, "lsvData");
                Func<FilialView, ListViewItem> funcRow = f => varList.Items.Cast<ListViewItem>().FirstOrDefault(r => ((FilialView)r.Tag).CNPJ == f.CNPJ);
                // Rows load after Show, so the message loop runs until Gama appears.
                Assert.True(d.funcPump(() => funcRow(varGama) != null));
                Assert.Null(funcRow(varClosed));

                int varPlace = clsFormDriver.funcGet<OLVColumn>(varForm, "olvCertPlace").Index, varEndOf = clsFormDriver.funcGet<OLVColumn>(varForm, "olvCertEndOf").Index;
                Assert.Equal("SP", funcRow(varAlfa).SubItems[clsFormDriver.funcGet<OLVColumn>(varForm, "olvState").Index].Text);
                Assert.Equal(clsFunction.funcFormatDoc(varAlfa.CNPJ), funcRow(varAlfa).SubItems[clsFormDriver.funcGet<OLVColumn>(varForm, "olvCNPJ").Index].Text);
                // Expected cells: Alfa (with key) shows "Monitor" and its expiry in yyyy.MM.dd
                // without red. Beta (empty key) shows "Windows" with a red expiry. Gama (no
                // certificate) shows "Vencido" with a red place cell.
                Assert.Equal("Monitor", funcRow(varAlfa).SubItems[varPlace].Text);
                Assert.Equal(DateTime.Now.AddYears(1).ToString("yyyy.MM.dd"), funcRow(varAlfa).SubItems[varEndOf].Text);
                Assert.NotEqual(System.Drawing.Color.Red, funcRow(varAlfa).SubItems[varEndOf].ForeColor);
                Assert.Equal("Windows", funcRow(varBeta).SubItems[varPlace].Text);
                Assert.Equal(System.Drawing.Color.Red, funcRow(varBeta).SubItems[varEndOf].ForeColor);
                Assert.Equal("Vencido", funcRow(varGama).SubItems[varEndOf].Text);
                Assert.Equal(System.Drawing.Color.Red, funcRow(varGama).SubItems[varPlace].ForeColor);

                ToolStripTextBox varSearch = clsFormDriver.funcGet<ToolStripTextBox>(varForm, "tstSearchText");
                // The search ignores case and checks every row it matches: three here, all of them
                // in the filtered list. Clearing the text unchecks everything.
                varSearch.Text = varTag.ToLower();
                Assert.Equal(new[] { varAlfa.CNPJ, varBeta.CNPJ, varGama.CNPJ }.OrderBy(r => r), varList.CheckedObjects.Cast<FilialView>().Select(r => r.CNPJ).OrderBy(r => r));
                Assert.Equal(3, varList.FilteredObjects.Cast<FilialView>().Count());
                varSearch.Text = "";
                Assert.Empty(varList.CheckedObjects);
                // CNPJ digits, typed with their punctuation.
                varSearch.Text = clsFunction.funcFormatDoc(varBeta.CNPJ).Substring(0, 10);
                Assert.Equal(new[] { varBeta.CNPJ }, varList.CheckedObjects.Cast<FilialView>().Select(r => r.CNPJ).ToArray());

                clsFormDriver.funcCall(varForm, "btConfirmar_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, varForm.DialogResult);
                // Exactly one company comes back, as a plain FilialView with Beta's CNPJ and name.
                FilialView varChosen = varForm.funcGetFilialList().Single();
                Assert.Equal(typeof(FilialView), varChosen.GetType());
                Assert.Equal(varBeta.CNPJ, varChosen.CNPJ);
                Assert.Equal(varBeta.Nome, varChosen.Nome);

                // A list handed in is the one offered.
                frmFilialMultiSelect varSubset = new frmFilialMultiSelect(new List<FilialView> { varAlfa });
                varSubset.Show();
                ObjectListView varSubList = clsFormDriver.funcGet<ObjectListView>(varSubset, "lsvData");
                Assert.True(d.funcPump(() => varSubList.Items.Count > 0));
                Assert.Equal(new[] { varAlfa.CNPJ }, varSubList.Items.Cast<ListViewItem>().Select(r => ((FilialView)r.Tag).CNPJ).ToArray());
            });
        }


        [Fact]
        public void M8_DbaItemTestsAndSavesAPostgreSqlConnection()
        {
            // Test database model with a unique id and description, and a wrong password so the
            // first connection test fails.
            DbaConStrModel varModel = TestDb.funcModel();
            varModel.DbaGuid = Guid.NewGuid().ToString().ToUpper();
            varModel.DbaDesc = "M8 " + varModel.DbaGuid;
            varModel.DbaPassword = "errada";
            clsFormDriver.funcRun(d =>
            {
                // Saving untested is refused and the window stays.
                Assert.True(d.funcStaysOpen(new frmDbaItem(varModel), "btSalvar", "O teste de conexão com o banco de dados não foi realizado"));

                frmDbaItem varForm = new frmDbaItem(varModel);
                varForm.Show();
                Button varTest = clsFormDriver.funcGet<Button>(varForm, "btDbaTest");
                Assert.Equal("POSTGRESQL", clsFormDriver.funcGet<ComboBox>(varForm, "cbDbaType").SelectedValue);

                clsFormDriver.funcCall(varForm, "btDbaTest_Click", null, EventArgs.Empty);
                // The failed test shows a message carrying that code and not the generic parameter
                // hint, and the button's Tag is not TESTED.
                string varError = d.funcWaitMessage("28000");
                Assert.DoesNotContain("revise os parâmetros", varError);
                Assert.NotEqual("TESTED", varTest.Tag);

                // With the password the test database accepts, the test succeeds and sets the
                // button's Tag to TESTED, which saving then accepts.
                clsFormDriver.funcGet<TextBox>(varForm, "txDbaPassword").Text = "fiscal";
                clsFormDriver.funcCall(varForm, "btDbaTest_Click", null, EventArgs.Empty);
                d.funcWaitMessage("Conexão realizada com sucesso.");
                Assert.Equal("TESTED", varTest.Tag);

                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                // A successful save closes and disposes the form.
                Assert.True(d.funcPump(() => varForm.IsDisposed));
            });

            // Clears the cached configuration so the reload reads what was saved.
            new clsDbaConStr().funcResetDbaConfigBuffer();
            DbaConStrModel varSaved = new clsDbaConStr().funcLoadDbaConfigBuffer().Single(r => r.DbaGuid == varModel.DbaGuid);
            // The saved string does not contain the database name as plain text. Decrypting it
            // gives the connection string built from the saved model.
            Assert.DoesNotContain("fiscal_test", varSaved.DbaConStr);
            Assert.Equal(clsDataGeral.funcGetDbaStrCon(varSaved), new clsSecurity().funcDecryptSymetric(varSaved.DbaConStr, false));
        }

        /// <summary>
        /// Opens the task form and waits until the machine and frequency-type lists are filled,
        /// then pumps 200 ms more so loading that finishes later does not overwrite the values a
        /// test sets.
        /// </summary>
        private static frmTaskItem funcOpenTask(clsFormDriver d, TaskAction pTask)
        {
            frmTaskItem varForm = new frmTaskItem(pTask);
            varForm.Show();
            Assert.True(d.funcPump(() => clsFormDriver.funcGet<ComboBox>(varForm, "cbMachine").Items.Count > 0 && clsFormDriver.funcGet<ComboBox>(varForm, "cbFrequencyType").Items.Count > 0));
            d.funcPump(() => false, 200);
            return varForm;
        }

        private static void funcSetTask(frmTaskItem pForm, string pDescription, string pType, string pCommand, string pFreqType, int pFrequency)
        {
            clsFormDriver.funcGet<TextBox>(pForm, "txDescricao").Text = pDescription;
            clsFormDriver.funcGet<ComboBox>(pForm, "cbCommandType").Text = pType;
            clsFormDriver.funcGet<TextBox>(pForm, "txCommand").Text = pCommand;
            // The frequency type is set before the value because changing the type resets the
            // value, as FrequencyRules shows.
            clsFormDriver.funcGet<ComboBox>(pForm, "cbFrequencyType").SelectedValue = pFreqType;
            clsFormDriver.funcGet<NumericUpDown>(pForm, "txFrequencia").Value = pFrequency;
        }

        [Fact]
        public void FrequencyRules()
        {
            TestDb.funcUse();
            clsFormDriver.funcRun(d =>
            {
                frmTaskItem varForm = funcOpenTask(d, null);
                ComboBox varType = clsFormDriver.funcGet<ComboBox>(varForm, "cbFrequencyType");
                NumericUpDown varFrequency = clsFormDriver.funcGet<NumericUpDown>(varForm, "txFrequencia");
                // A new task defaults to MINUTE with 30.
                Assert.Equal("MINUTE", varType.SelectedValue);
                Assert.Equal(30, varFrequency.Value);

                // ONETIME forces 1 and disables the value, DAILY gives 1 and enables it, and going
                // back to MINUTE restores 30.
                varType.SelectedValue = "ONETIME";
                Assert.Equal(1, varFrequency.Value);
                Assert.False(varFrequency.Enabled);
                varType.SelectedValue = "DAILY";
                Assert.Equal(1, varFrequency.Value);
                Assert.True(varFrequency.Enabled);
                varType.SelectedValue = "MINUTE";
                Assert.Equal(30, varFrequency.Value);

                // The 30-minute minimum is for MINUTE only: 15 of another type is not refused for it.
                varType.SelectedValue = "HOURLY";
                varFrequency.Value = 15;
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                // Saving still fails on other fields, but the message leaves out the
                // minimum-frequency rule, which applies only to MINUTE.
                Assert.DoesNotContain("frequência mínima", d.funcWaitMessage("Verifique os campos"));
            });
        }

        [Fact]
        public void M10_TaskItemCreatesSqlAndCmdTasksAndEditsWithoutLosingTheFrequency()
        {
            TestDb.funcUse();
            string varTag = "M10 " + Guid.NewGuid().ToString("N").Substring(0, 8);
            clsFormDriver.funcRun(d =>
            {
                // SQL: refused while untested and under 30 minutes, then tested and saved.
                frmTaskItem varForm = funcOpenTask(d, null);
                funcSetTask(varForm, varTag + " sql", "SQL", "UPDATE parameter SET parvalue = parvalue WHERE parkey = 'M10'", "MINUTE", 15);
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                // One refusal message lists both reasons: the SQL was not tested, and 15 is under
                // the 30-minute minimum.
                string varRefused = d.funcWaitMessage("Verifique os campos");
                Assert.Contains("O teste do comando SQL não foi realizado", varRefused);
                Assert.Contains("A frequência mínima é 30 minutos", varRefused);

                clsFormDriver.funcCall(varForm, "btnTeste_ClickAsync", null, EventArgs.Empty);
                d.funcWaitMessage("Teste realizado com sucesso!");
                // A command edited after its test is untested again.
                clsFormDriver.funcGet<TextBox>(varForm, "txCommand").Text += " ";
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                Assert.True(d.funcPump(() => d.Messages.Count(m => m.Contains("O teste do comando SQL não foi realizado")) == 2));
                clsFormDriver.funcCall(varForm, "btnTeste_ClickAsync", null, EventArgs.Empty);
                Assert.True(d.funcPump(() => d.Messages.Count(m => m.Contains("Teste realizado com sucesso!")) == 2));
                // 45 meets the minimum, so the tested SQL task is saved and the form closes.
                clsFormDriver.funcGet<NumericUpDown>(varForm, "txFrequencia").Value = 45;
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                d.funcWaitMessage("Tarefa cadastrada com sucesso!");
                Assert.True(d.funcPump(() => varForm.IsDisposed));

                // CMD: its test shows what came back from a failing command, then a good one.
                varForm = funcOpenTask(d, null);
                funcSetTask(varForm, varTag + " cmd", "CMD", "exit 3", "DAILY", 2);
                clsFormDriver.funcCall(varForm, "btnTeste_ClickAsync", null, EventArgs.Empty);
                // A failing command's test reports its exit code.
                Assert.Contains("código 3", d.funcWaitMessage("Comando CMD"));
                clsFormDriver.funcGet<TextBox>(varForm, "txCommand").Text = "echo ok";
                clsFormDriver.funcCall(varForm, "btnTeste_ClickAsync", null, EventArgs.Empty);
                // The count is 3 because the two SQL successes were already recorded by this
                // driver.
                Assert.True(d.funcPump(() => d.Messages.Count(m => m.Contains("Teste realizado com sucesso!")) == 3));
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                Assert.True(d.funcPump(() => d.Messages.Count(m => m.Contains("Tarefa cadastrada com sucesso!")) == 2));
            });

            // Stored tasks are found by the upper-cased tag at the start of DocType. Ordering puts
            // " cmd" before " sql".
            List<TaskAction> varList = new clsDataTaskAction().funcGetListAsync().Result.Where(r => r.DocType.StartsWith(varTag.ToUpper())).OrderBy(r => r.DocType).ToList();
            Assert.Equal(2, varList.Count);
            TaskAction varCmd = varList[0], varSql = varList[1];
            // Frequency is stored as text. The SQL task's Action is expected to be CUSTOM.
            Assert.Equal(new[] { "CMD", "echo ok", "DAILY", "2" }, new[] { varCmd.DocKey, varCmd.CmdStr, varCmd.FreqType, varCmd.Frequency });
            Assert.Equal(new[] { "SQL", "MINUTE", "45", "CUSTOM" }, new[] { varSql.DocKey, varSql.FreqType, varSql.Frequency, varSql.Action });

            // The stored CMD task opens with its own frequency and is saved again under its id.
            clsFormDriver.funcRun(d =>
            {
                // A stored task opens with its own type, frequency type and value, not the
                // new-task defaults.
                frmTaskItem varForm = funcOpenTask(d, varCmd);
                Assert.Equal("DAILY", clsFormDriver.funcGet<ComboBox>(varForm, "cbFrequencyType").SelectedValue);
                Assert.Equal(2, clsFormDriver.funcGet<NumericUpDown>(varForm, "txFrequencia").Value);
                Assert.Equal("CMD", clsFormDriver.funcGet<ComboBox>(varForm, "cbCommandType").Text);
                clsFormDriver.funcGet<TextBox>(varForm, "txCommand").Text = "echo again";
                clsFormDriver.funcCall(varForm, "btnTeste_ClickAsync", null, EventArgs.Empty);
                d.funcWaitMessage("Teste realizado com sucesso!");
                // A save that fails shows its error and the form stays open.
                new clsDbaFactory().funcSetDbaCStr(TestDb.funcModel("fiscal_test", "errada"));
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                d.funcWaitMessage("Fiscal.io - Erro");
                // Restores the working connection before saving again, so the retry updates the
                // same task.
                TestDb.funcUse();
                Assert.False(varForm.IsDisposed);
                Assert.DoesNotContain(d.Messages, m => m.Contains("Tarefa atualizada com sucesso"));
                clsFormDriver.funcCall(varForm, "btSalvar_Click", null, EventArgs.Empty);
                d.funcWaitMessage("Tarefa atualizada com sucesso");
            });
            // Clears the cache so the read sees the edited row under the same TaskId, with its
            // frequency unchanged.
            new clsDataTaskAction().funcResetBuffer();
            TaskAction varEdited = new clsDataTaskAction().funcGetItemAsync(false, varCmd.TaskId).Result;
            Assert.Equal(new[] { "echo again", "DAILY", "2" }, new[] { varEdited.CmdStr, varEdited.FreqType, varEdited.Frequency });
        }
    }
}
