/*
 * Drives the server-manager form through its private handlers. Each test runs inside funcWithRun,
 * which points environment variables, the database connection and the configuration at one run and
 * puts them back afterwards. Inside clsFormDriver.funcRun a test opens the form, calls handlers by
 * name, reads private fields through F and waits with d.funcPump for tree nodes, rows or messages.
 * Modal dialogs are answered by a clsModal timer on the same thread, and data calls made from that
 * thread go through R and W. Steps inside a test depend on what earlier steps created, so their
 * order cannot be changed freely.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrightIdeasSoftware;
using data.fiscal.io;
using manager.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// The server manager (frmServerManager) through its handlers: its services installed and run
    /// by the service-manager stand-in (stubs/scm) on a database of their own, its companies,
    /// certificates and toolbar.
    /// </summary>
    public class ServerManagerTests
    {
        /// <summary>
        /// Every variable funcWithRun overwrites must be listed here. Values are captured from this
        /// list before any change and written back from it in the finally block, so a variable that
        /// is set but not listed would stay changed for later tests.
        /// </summary>
        private static readonly string[] consEnv = { "PATH", "FISCALIO_DATA", "FISCALIO_API_URL", "MONO_REGISTRY_PATH", "HOME" };
        /// <summary>
        /// The service menu items under comparison. funcMenuShown reports only the Available items
        /// of this list, so an item left out here is never checked against the state rules in M2.
        /// </summary>
        private static readonly string[] consMenu = { "tsmWorkProcNew", "tsmWorkProcDel", "tsmWorkProcInst", "tsmWorkProcUnst", "tsmWorkProcStart", "tsmWorkProcStop",
            "tsmWorkProcPause", "tsmWorkProcContinue", "tsmWorkProcAddFilial", "tsmWorkProcDelFilial", "tsmWorkProcLoadBalance" };

        #region [HELPERS]

        /// <summary>
        /// Reads a field by its name through clsFormDriver, so renaming a control or private field
        /// in a form breaks these tests at run time and not at compile time.
        /// </summary>
        private static T F<T>(object pTarget, string pField) { return clsFormDriver.funcGet<T>(pTarget, pField); }

        // Data calls from the form thread run on the pool: awaited there they would wait for the
        // form thread itself.
        private static T R<T>(Func<System.Threading.Tasks.Task<T>> pCall) { return System.Threading.Tasks.Task.Run(pCall).Result; }
        /// <summary>
        /// The same as R without a result. Wait rethrows a failed call wrapped in an
        /// AggregateException, so a failing update fails the test at this point.
        /// </summary>
        private static void W(Func<System.Threading.Tasks.Task> pCall) { System.Threading.Tasks.Task.Run(pCall).Wait(); }

        /// <summary>
        /// Invokes the named handler with a null sender and EventArgs.Empty, so only handlers that
        /// ignore both can be driven this way.
        /// </summary>
        private static void funcClick(object pForm, string pHandler) { clsFormDriver.funcCall(pForm, pHandler, null, EventArgs.Empty); }

        /// <summary>
        /// The body with the process on a database, data folder, registry and vendor stand-in of its
        /// own, sc on PATH; afterwards the services it installed go and all is put back.
        /// </summary>
        private static void funcWithRun(Action<SvcRun> pBody)
        {
            TestDb.funcUse();
            // A variable that was unset is captured as null, and SetEnvironmentVariable with null
            // removes it again. The restore loop therefore puts back absent and present variables
            // alike.
            Dictionary<string, string> varEnv = consEnv.ToDictionary(k => k, Environment.GetEnvironmentVariable);
            // The try/finally sits inside the using, so the sc cleanup in finally runs while
            // varRun still exists, before it is disposed.
            using (SvcRun varRun = new SvcRun())
            {
                try
                {
                    // The home folder is created before HOME points at it.
                    Directory.CreateDirectory(Path.Combine(varRun.DataFolder, "home"));
                    // ScFolder is placed ahead of the old PATH, so a lookup of sc finds the one in
                    // that folder before any other. Keeping the old PATH after it leaves every
                    // other tool reachable.
                    Environment.SetEnvironmentVariable("PATH", varRun.ScFolder + Path.PathSeparator + varEnv["PATH"]);
                    Environment.SetEnvironmentVariable("FISCALIO_DATA", varRun.DataFolder);
                    Environment.SetEnvironmentVariable("FISCALIO_API_URL", varRun.Vendor.BaseUrl);
                    // Under Mono, registry writes then land in the run's data folder instead of
                    // the user's.
                    Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(varRun.DataFolder, "reg"));
                    Environment.SetEnvironmentVariable("HOME", Path.Combine(varRun.DataFolder, "home"));
                    // The connection switches to the run's database before the configuration reset
                    // below, so the reset reads from the new database and not from the previous
                    // one.
                    new clsDbaFactory().funcSetDbaCStr(TestDb.funcModel(varRun.DbaName));
                    new clsDataConfig().funcResetBuffer(true);
                    pBody(varRun);
                }
                finally
                {
                    // The connection still points at the run's database here, because it is only
                    // switched back further down. So this lists the run's own services, and each
                    // is stopped before it is deleted, whether the body passed or failed.
                    foreach (WorkProc varclsWorkProc in new clsDataWorkProc().funcGetListAsync().Result)
                    {
                        varRun.funcSc("stop " + varclsWorkProc.Name);
                        varRun.funcSc("delete " + varclsWorkProc.Name);
                    }
                    foreach (KeyValuePair<string, string> varItem in varEnv) Environment.SetEnvironmentVariable(varItem.Key, varItem.Value);
                    // A call to funcModel without a name gives the default connection. The
                    // configuration is then reset and the certificate list is reloaded, so nothing
                    // loaded from the run's database, such as the certificate M4 adds, carries
                    // over.
                    new clsDbaFactory().funcSetDbaCStr(TestDb.funcModel());
                    new clsDataConfig().funcResetBuffer(true);
                    clsSingleCertificates.Instance.funcInitializeAsync(true).Wait();
                }
            }
        }

        /// <summary>
        /// Answers the modal forms from the form thread: each open form of a type is given to its
        /// answer until the answer says it is done; the forms seen are kept by type name.
        /// </summary>
        private sealed class clsModal : IDisposable
        {
            /// <summary>
            /// Type names of forms that had an answer registered, each kept once in first-seen
            /// order. Tests poll this list to learn that a dialog opened, and may remove a name to
            /// detect that it opens again.
            /// </summary>
            public readonly List<string> Seen = new List<string>();
            /// <summary>
            /// Keyed by the form type's short Name. Registering the same name again replaces the
            /// earlier answer.
            /// </summary>
            private readonly Dictionary<string, Func<Form, bool>> _Answers = new Dictionary<string, Func<Form, bool>>();
            /// <summary>
            /// Forms whose answer returned true. They are skipped on later ticks, so a form that is
            /// still closing is not answered twice.
            /// </summary>
            private readonly HashSet<Form> _Done = new HashSet<Form>();
            /// <summary>
            /// A Windows Forms timer ticks on the thread that created it, here the form thread, so
            /// answers can touch controls directly. It only fires while messages are pumped, for
            /// example during a modal loop or funcPump.
            /// </summary>
            private readonly Timer _Timer = new Timer { Interval = 100 };
            /// <summary>
            /// An answer that clicks a button can open a nested modal loop, and the timer keeps
            /// ticking inside it. Without this flag, a new tick would enumerate the forms again and
            /// run answers inside the answer still running.
            /// </summary>
            private bool _Busy;

            public clsModal()
            {
                _Timer.Tick += (s, e) =>
                {
                    if (_Busy) return;
                    _Busy = true;
                    try
                    {
                        // ToList takes a snapshot, because answers open and close forms, and
                        // changing Application.OpenForms during enumeration would throw. Hidden
                        // forms are not offered.
                        foreach (Form varForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_Done.Contains(f)).ToList())
                        {
                            Func<Form, bool> varAnswer;
                            // Forms with no answer are ignored, including the manager form itself.
                            if (!_Answers.TryGetValue(varForm.GetType().Name, out varAnswer)) continue;
                            // A name is recorded even when its answer returns false, so Seen means
                            // the form opened, not that it was handled.
                            if (!Seen.Contains(varForm.GetType().Name)) Seen.Add(varForm.GetType().Name);
                            // An answer that returns false gets the form again on the next tick,
                            // 100 ms later. Answers use this to wait until the dialog has loaded
                            // its data.
                            if (varAnswer(varForm)) _Done.Add(varForm);
                        }
                    }
                    finally { _Busy = false; }
                };
                _Timer.Start();
            }

            public void funcAnswer(string pType, Func<Form, bool> pAnswer) { _Answers[pType] = pAnswer; }

            public void funcClose(params string[] pTypes)
            {
                // These answers close the form and report it done on the first tick that sees it.
                foreach (string varType in pTypes) _Answers[varType] = f => { f.Close(); return true; };
            }

            /// <summary>
            /// Disposing the timer stops it, so nothing is answered after the using block ends.
            /// </summary>
            public void Dispose() { _Timer.Dispose(); }
        }

        /// <summary>
        /// Shows the form without blocking. Loading counts as finished when the certificate tree
        /// has a root node and the message panel is hidden again. The string is the failure text of
        /// the assertion.
        /// </summary>
        private static frmServerManager funcOpen(clsFormDriver d)
        {
            frmServerManager varForm = new frmServerManager();
            varForm.Show();
            Assert.True(d.funcPump(() => F<TreeView>(varForm, "trvObjCert").Nodes.Count > 0 && !F<Panel>(varForm, "plnMessage").Visible), "tela carregada");
            return varForm;
        }

        private static TreeNode funcNode(TreeView pTree, string pName, string pTag = null)
        {
            // Find with true searches the whole tree by node Name. Many nodes share a name; every
            // service, for example, is "ndWorkProc" and carries its ident in Tag, so the tag picks
            // among them. When nothing matches the result is null, which tests use to wait for a
            // node to go away.
            return pTree.Nodes.Find(pName, true).FirstOrDefault(n => pTag == null || (string)n.Tag == pTag);
        }

        private static string[] funcMenuShown(frmServerManager pForm)
        {
            // Available is used instead of Visible because Visible reads false while the menu is
            // closed, whereas Available returns the value the handler set.
            return consMenu.Where(m => F<ToolStripMenuItem>(pForm, m).Available).ToArray();
        }

        /// <summary>
        /// Right-clicks the node; true when the service menu comes to show just these items.
        /// </summary>
        private static bool funcMenuFor(clsFormDriver d, frmServerManager pForm, TreeNode pNode, string[] pItems)
        {
            // The event args carry the clicked node and the right button, so the handler works
            // from that node rather than from the tree's selection.
            clsFormDriver.funcCall(pForm, "trvServices_NodeMouseClick", pNode.TreeView, new TreeNodeMouseClickEventArgs(pNode, MouseButtons.Right, 1, 0, 0));
            // Both lists are sorted, so only which items show counts, not their order. The method
            // returns false instead of asserting, so the caller can put the items actually shown
            // into its failure text.
            return d.funcPump(() => funcMenuShown(pForm).OrderBy(m => m).SequenceEqual(pItems.OrderBy(m => m)), 5000);
        }

        /// <summary>
        /// Selects the node and runs the menu item's handler; waits for its message.
        /// </summary>
        private static string funcAct(clsFormDriver d, frmServerManager pForm, TreeNode pNode, string pHandler, string pMessage, int pTimeoutMs = 90000)
        {
            // The menu handlers act on the tree's selected node, so the node is selected before
            // the click.
            pNode.TreeView.SelectedNode = pNode;
            // Clearing first keeps a message from an earlier action from satisfying this wait.
            d.Messages.Clear();
            funcClick(pForm, pHandler);
            // The default of 90 s leaves room for install and start, which go through sc. On
            // failure the assertion lists every message seen.
            Assert.True(d.funcPump(() => d.Messages.Any(m => m.Contains(pMessage)), pTimeoutMs), pMessage + " | vistas: " + string.Join(" || ", d.Messages));
            // Returns the last matching message, so callers can check its wording; for example,
            // the install refusal lists the unlinked companies.
            return d.Messages.Last(m => m.Contains(pMessage));
        }

        #endregion

        /// <summary>
        /// The service row is inserted before the form opens. Its machine name differs from this
        /// machine's, so the form shows the state text stored in the row.
        /// </summary>
        [Fact]
        public void M1_OpensOnTheConfiguredDatabaseWithItsTabs()
        {
            funcWithRun(r =>
            {
                // Ident 901 becomes the node's Tag, and the node is found by it below.
                new clsDataWorkProc().funcInsertAsync(new WorkProc { Ident = "901", Name = "FISCAL-WORK-901", SrvType = "Server", SrvName = "OUTRA-MAQUINA", SrvAddr = "10.0.0.9", StatCode = "4", StatDesc = "Em execução" }).Wait();
                clsFormDriver.funcRun(d =>
                {
                    frmServerManager varForm = funcOpen(d);
                    // The tab pages must appear exactly in this order.
                    Assert.Equal(new[] { "tabServer", "tabLocal", "tabCert" }, F<TabControl>(varForm, "TabWorkProc").TabPages.Cast<TabPage>().Select(t => t.Name));
                    Assert.Equal("Fiscal.io Server", F<TreeView>(varForm, "trvObjServer").Nodes[0].Text);
                    Assert.Equal("Fiscal.io Local", F<TreeView>(varForm, "trvObjLocal").Nodes[0].Text);
                    Assert.Equal("Certificados", F<TreeView>(varForm, "trvObjCert").Nodes[0].Text);
                    // Another machine's service shows the state its row has.
                    TreeNode varNode = funcNode(F<TreeView>(varForm, "trvObjServer"), "ndWorkProc", "901");
                    // A service node's text is its name followed by its state in parentheses.
                    Assert.Equal("FISCAL-WORK-901 ( Em execução )", varNode.Text);
                    // The machine line is a child of the service node's first child node.
                    Assert.Contains("Computador : OUTRA-MAQUINA (10.0.0.9)", varNode.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                });
            });
        }

        /// <summary>
        /// One long scenario whose steps build on each other. The two companies, the services 001
        /// and 002, the links and the installed service each carry forward, so a step moved or
        /// removed changes what the later ones see.
        /// </summary>
        [Fact]
        public void M2_M3_ServicesInstalledRunAndRemovedThroughScmWithTheirCompanies()
        {
            funcWithRun(r =>
            {
                clsDataFilial varclsDataFilial = new clsDataFilial();
                // Each run gets new CNPJs, so reruns on a reused database do not collide. Only the
                // first company is inserted directly; the second is created through the menu.
                FilialView varC1 = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "EMPRESA M2 UM", Estado = "35", CertifType = "A1" };
                FilialView varC2 = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "EMPRESA M2 DOIS", Estado = "35", CertifType = "A1" };
                varclsDataFilial.funcInsertAsync(varC1).Wait();
                // A database description of two words reaches the service whole.
                DbaConStrModel varDba = TestDb.funcModel(r.DbaName);
                // A description with a space is saved as the current connection before the form
                // opens. Later the service's command line and its log are both checked for it in
                // one piece.
                varDba.DbaDesc = "Banco de testes";
                new clsDbaFactory().funcSetDbaCStr(varDba);
                // Reads a company's service link fresh from the database, on the pool, each time
                // it is called. The FilialView objects held here are not updated by the form.
                Func<FilialView, string> funcLink = f => R(() => new clsDataFilial().funcGetItemByKeyAsync(f.CNPJ, false)).WorkProcIdent;

                clsFormDriver.funcRun(d =>
                {
                    using (clsModal varModal = new clsModal())
                    {
                        frmServerManager varForm = funcOpen(d);
                        TreeView varTree = F<TreeView>(varForm, "trvObjServer");
                        // Makes the server tab current, so the handlers act on trvObjServer.
                        F<TabControl>(varForm, "TabWorkProc").SelectedTab = F<TabPage>(varForm, "tabServer");

                        // The second company is created from the menu of the services.
                        varModal.funcAnswer("frmFilial", f =>
                        {
                            // Returns false until the certificate type combo shows A1, which holds
                            // off the answer until the form has loaded its defaults. It then fills
                            // in the second company and saves.
                            if (f.Controls.Find("cbCertifType", true)[0].Text != "A1") return false;
                            f.Controls.Find("txCNPJ", true)[0].Text = varC2.CNPJ;
                            f.Controls.Find("txNome", true)[0].Text = varC2.Nome;
                            ((ComboBox)f.Controls.Find("cbEstado", true)[0]).SelectedValue = varC2.Estado;
                            funcClick(f, "btSalvar_Click");
                            return true;
                        });
                        // Right-clicks the services root first, so the company item acts on that
                        // node.
                        clsFormDriver.funcCall(varForm, "trvServices_NodeMouseClick", varTree, new TreeNodeMouseClickEventArgs(funcNode(varTree, "workprocess"), MouseButtons.Right, 1, 0, 0));
                        F<ToolStripMenuItem>(varForm, "tsmCompanyNew").PerformClick();
                        // Waits for the company row itself, not for a tree change.
                        Assert.True(d.funcPump(() => R(() => new clsDataFilial().funcGetItemByKeyAsync(varC2.CNPJ, false)) != null), "empresa criada pelo menu");

                        // Two new services: the next idents, named as the installer expects.
                        foreach (string varIdent in new[] { "001", "002" })
                        {
                            // The root is selected before each New. In a new database the idents
                            // come out as 001 and then 002, and the names as FISCAL-WORK- followed
                            // by the ident.
                            varTree.SelectedNode = funcNode(varTree, "workprocess");
                            funcClick(varForm, "tsmWorkProcNew_Click");
                            Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkProc", varIdent) != null), "serviço " + varIdent);
                        }
                        Func<string, TreeNode> funcSrv = i => funcNode(varTree, "ndWorkProc", i);
                        Assert.Equal("FISCAL-WORK-001 ( Não instalado )", funcSrv("001").Text);
                        WorkProc varW2 = R(() => new clsDataWorkProc().funcGetItemByKeyAsync("002"));
                        // A new service is stored as a Server on this machine with StatCode 0, the
                        // not-installed state shown above.
                        Assert.Equal(new[] { "FISCAL-WORK-002", "Server", Environment.MachineName, "0" }, new[] { varW2.Name, varW2.SrvType, varW2.SrvName, varW2.StatCode });

                        // The menu by the state of the right-clicked service (not the selected one).
                        var varRules = new Dictionary<string, string[]>
                        {
                            { "0", new[] { "tsmWorkProcNew", "tsmWorkProcDel", "tsmWorkProcInst", "tsmWorkProcAddFilial" } },
                            { "1", new[] { "tsmWorkProcNew", "tsmWorkProcUnst", "tsmWorkProcStart", "tsmWorkProcAddFilial" } },
                            { "2", new[] { "tsmWorkProcNew", "tsmWorkProcStart", "tsmWorkProcStop", "tsmWorkProcPause" } },
                            { "3", new[] { "tsmWorkProcNew", "tsmWorkProcStart", "tsmWorkProcStop" } },
                            { "4", new[] { "tsmWorkProcNew", "tsmWorkProcStop", "tsmWorkProcPause" } },
                            { "5", new[] { "tsmWorkProcNew" } },
                            { "6", new[] { "tsmWorkProcNew", "tsmWorkProcPause", "tsmWorkProcContinue" } },
                            { "7", new[] { "tsmWorkProcNew", "tsmWorkProcStop", "tsmWorkProcContinue", "tsmWorkProcAddFilial" } },
                        };
                        // Each StatCode from 0 to 7 is tried on this machine. The extra OTHER case
                        // is a running service on another machine, which leaves only New. The row
                        // is rewritten between right-clicks while the tree stays as it is, so the
                        // menu must follow the stored row, not the node text.
                        foreach (KeyValuePair<string, string[]> varRule in varRules.Concat(new[] { new KeyValuePair<string, string[]>("OTHER", new[] { "tsmWorkProcNew" }) }))
                        {
                            varW2.StatCode = varRule.Key == "OTHER" ? "4" : varRule.Key;
                            varW2.SrvName = varRule.Key == "OTHER" ? "OUTRA-MAQUINA" : Environment.MachineName;
                            W(() => new clsDataWorkProc().funcUpdateAsync(varW2));
                            // Service 001 stays selected while 002 is right-clicked. This checks
                            // that the menu follows the clicked node, and the next assertion
                            // checks that the right-click moves the selection to it.
                            varTree.SelectedNode = funcSrv("001");
                            Assert.True(funcMenuFor(d, varForm, funcSrv("002"), varRule.Value), "StatCode " + varRule.Key + ": " + string.Join(",", funcMenuShown(varForm)));
                            Assert.Same(funcSrv("002"), varTree.SelectedNode);
                        }
                        // The row goes back to not installed on this machine, so the later
                        // uninstall, load balance and delete steps find 002 in a known state.
                        varW2.StatCode = "0";
                        varW2.SrvName = Environment.MachineName;
                        W(() => new clsDataWorkProc().funcUpdateAsync(varW2));

                        // Installing with unlinked A1 companies is refused, naming them.
                        string varWarning = funcAct(d, varForm, funcSrv("001"), "tsmWorkProcInst_Click", "Existe(m) empresa(s) sem vinculo");
                        Assert.Contains(clsFunction.funcFormatDoc(varC1.CNPJ) + " EMPRESA M2 UM", varWarning);

                        // M3: both companies chosen in the list are linked; one is unlinked.
                        varModal.funcAnswer("frmFilialMultiSelect", f =>
                        {
                            ObjectListView varList = F<ObjectListView>(f, "lsvData");
                            // Returns false until the list has loaded. It then ticks both
                            // companies by CNPJ and confirms.
                            if (varList.Items.Count == 0) return false;
                            varList.CheckObjects(varList.FilteredObjects.Cast<FilialView>().Where(c => c.CNPJ == varC1.CNPJ || c.CNPJ == varC2.CNPJ).ToList());
                            funcClick(f, "btConfirmar_Click");
                            return true;
                        });
                        varTree.SelectedNode = funcSrv("001");
                        funcClick(varForm, "tsmWorkProcAddFilial_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkFilialItem", varC2.CNPJ) != null), "empresas vinculadas");
                        // Both links point to the service that was selected when the item was
                        // clicked.
                        Assert.Equal(new[] { "001", "001" }, new[] { funcLink(varC1), funcLink(varC2) });
                        Assert.Equal("Execução : Empresas", funcNode(varTree, "ndWorkFilialItem", varC1.CNPJ).Parent.Text);

                        varTree.SelectedNode = funcNode(varTree, "ndWorkFilialItem", varC2.CNPJ);
                        // Unlinks only the second company; the first must remain under the
                        // service.
                        funcClick(varForm, "tsmWorkProcDelFilial_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkFilialItem", varC2.CNPJ) == null && funcNode(varTree, "ndWorkFilialItem", varC1.CNPJ) != null), "empresa desvinculada");
                        Assert.Equal("", clsFunction.funcGetValue(funcLink(varC2)));
                        // The second company is relinked to 001 straight in the database. This
                        // clears the install check, and leaves two linked companies for the load
                        // balance to spread.
                        varC2 = R(() => varclsDataFilial.funcGetItemByKeyAsync(varC2.CNPJ, false));
                        varC2.WorkProcIdent = "001";
                        W(() => varclsDataFilial.funcUpdateAsync(varC2));

                        // M2: install, start (the real service connects and logs its start), pause,
                        // continue, stop, uninstall.
                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcInst_Click", "Instalação realizada com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Parado )", funcSrv("001").Text);
                        // The installed service's configuration, as read back through sc, and the
                        // command line taken from its BINARY_PATH_NAME line.
                        string varQc = r.funcSc("qc FISCAL-WORK-001");
                        string varBinPath = Regex.Match(varQc, @"BINARY_PATH_NAME\s*:\s*(.*)").Groups[1].Value.Trim();
                        // The description is quoted because it contains a space; unquoted, it
                        // would split into two arguments. DBAGUID is "test-" followed by the run's
                        // database name.
                        Assert.StartsWith("\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Service.exe") + "\" WORKPROC=FISCAL-WORK-001 DBAGUID=test-" + r.DbaName + " DBADESC=\"Banco de testes\" DBATYPE=POSTGRESQL DBACONSTR=", varBinPath);
                        Assert.EndsWith(" DBANAME=" + r.DbaName, varBinPath);
                        // DBACONSTR is taken as one token without spaces, and only its decryption
                        // equals the run's connection string, so the command line holds it
                        // encrypted.
                        Assert.Equal(r.ConStr, new clsSecurity().funcDecryptSymetric(Regex.Match(varBinPath, @"DBACONSTR=(\S+)").Groups[1].Value, false));
                        Assert.Contains("AUTO", varQc);
                        Assert.Equal("1", R(() => new clsDataWorkProc().funcGetItemByKeyAsync("001")).StatCode);

                        // The installed service's connection is locked in its form.
                        frmDbaItem varDbaItem = new frmDbaItem(varDba);
                        varDbaItem.Show();
                        Assert.True(d.funcPump(() => !F<TextBox>(varDbaItem, "txDbaServer").Enabled), "conexão do serviço bloqueada");
                        varDbaItem.Close();

                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcStart_Click", "Serviço inicializado com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Em execução )", funcSrv("001").Text);
                        // Polls the service's own log for up to 60 s for its start marker, since
                        // the service writes the log after sc reports it started.
                        Assert.True(d.funcPump(() => r.funcLog("FISCAL-WORK-001").Contains("Zalsaria-Started"), 60000), "início do serviço no seu log");
                        Assert.DoesNotContain("não encontrado", r.funcLog("FISCAL-WORK-001"));
                        Assert.Contains("DbaDesc=Banco de testes", r.funcLog("FISCAL-WORK-001"));
                        // A running service is stored with StatCode 4, and an installed but
                        // stopped one with 1, as checked after install.
                        Assert.Equal("4", R(() => new clsDataWorkProc().funcGetItemByKeyAsync("001")).StatCode);

                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcPause_Click", "Serviço pausado com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Pausado )", funcSrv("001").Text);
                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcContinue_Click", "Serviço continuado com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Em execução )", funcSrv("001").Text);
                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcStop_Click", "Serviço paralizado com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Parado )", funcSrv("001").Text);
                        // sc query must report the service as STOPPED.
                        Assert.Contains("1  STOPPED", r.funcSc("query FISCAL-WORK-001"));
                        funcAct(d, varForm, funcSrv("001"), "tsmWorkProcUnst_Click", "Serviço removido com sucesso.");
                        Assert.Equal("FISCAL-WORK-001 ( Não instalado )", funcSrv("001").Text);
                        // 1060 is the error sc reports for a service that does not exist, so the
                        // uninstall really removed it.
                        Assert.Contains("FAILED 1060", r.funcSc("query FISCAL-WORK-001"));
                        // After the uninstall, the menu is back to the set for StatCode 0.
                        Assert.True(funcMenuFor(d, varForm, funcSrv("001"), new[] { "tsmWorkProcNew", "tsmWorkProcDel", "tsmWorkProcInst", "tsmWorkProcAddFilial" }), "menu após desinstalar: " + string.Join(",", funcMenuShown(varForm)));

                        // The load balance spreads the two companies over the two services.
                        funcAct(d, varForm, funcNode(varTree, "workprocess"), "tsmWorkProcLoadBalance_Click", "Distribuição de carga realizada com sucesso.");
                        // Which company lands on which service is not fixed, so the links are
                        // sorted before comparing.
                        Assert.Equal(new[] { "001", "002" }, new[] { funcLink(varC1), funcLink(varC2) }.OrderBy(i => i));

                        // A service installed for another database is not this one's: starting it
                        // removes its record.
                        varTree.SelectedNode = funcNode(varTree, "workprocess");
                        funcClick(varForm, "tsmWorkProcNew_Click");
                        Assert.True(d.funcPump(() => funcSrv("003") != null), "serviço 003");
                        // Service 003 is created in sc by hand with a DBAGUID that does not match
                        // this database's, while its row was made through the menu.
                        Assert.Contains("SUCCESS", r.funcSc("create FISCAL-WORK-003 binPath= \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Service.exe") + " WORKPROC=FISCAL-WORK-003 DBAGUID=OUTRA\""));
                        funcAct(d, varForm, funcSrv("003"), "tsmWorkProcStart_Click", "pertence a outra instalação");
                        // The row for 003 is gone, so the finally loop in funcWithRun would no
                        // longer find it. That is why the sc entry is deleted by hand next.
                        Assert.Null(R(() => new clsDataWorkProc().funcGetItemByKeyAsync("003")));
                        r.funcSc("delete FISCAL-WORK-003");
                        Assert.True(d.funcPump(() => funcSrv("003") == null && funcSrv("002") != null), "árvore recarregada");

                        // Deleting a service unlinks its companies.
                        FilialView varOn2 = funcLink(varC1) == "002" ? varC1 : varC2;
                        // Waits only until the confirmation question appears; the deletion itself
                        // is awaited on the next line.
                        funcAct(d, varForm, funcSrv("002"), "tsmWorkProcDel_Click", "Deseja excluir o serviço");
                        Assert.True(d.funcPump(() => R(() => new clsDataWorkProc().funcGetItemByKeyAsync("002")) == null && funcSrv("002") == null), "serviço excluído");
                        Assert.Equal("", clsFunction.funcGetValue(funcLink(varOn2)));
                    }
                });
            });
        }

        [Fact]
        public void M3_LinkOnTheLocalTabWritesTheLocalLink()
        {
            funcWithRun(r =>
            {
                // WorkProcIdent starts as S9, so the test can see that linking on the local tab
                // writes WorkProcLocal and leaves the server link alone.
                FilialView varC1 = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "EMPRESA LOCAL", Estado = "35", CertifType = "A1", WorkProcIdent = "S9" };
                new clsDataFilial().funcInsertAsync(varC1).Wait();
                clsFormDriver.funcRun(d =>
                {
                    using (clsModal varModal = new clsModal())
                    {
                        frmServerManager varForm = funcOpen(d);
                        TreeView varTree = F<TreeView>(varForm, "trvObjLocal");
                        F<TabControl>(varForm, "TabWorkProc").SelectedTab = F<TabPage>(varForm, "tabLocal");
                        varTree.SelectedNode = funcNode(varTree, "workprocess");
                        funcClick(varForm, "tsmWorkProcNew_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkProc", "001") != null), "serviço local");
                        // Services made on the local tab are named FISCAL-USER- followed by the
                        // ident.
                        Assert.StartsWith("FISCAL-USER-001 ", funcNode(varTree, "ndWorkProc", "001").Text);

                        varModal.funcAnswer("frmFilialMultiSelect", f =>
                        {
                            ObjectListView varList = F<ObjectListView>(f, "lsvData");
                            if (varList.Items.Count == 0) return false;
                            varList.CheckObjects(varList.FilteredObjects.Cast<FilialView>().Where(c => c.CNPJ == varC1.CNPJ).ToList());
                            funcClick(f, "btConfirmar_Click");
                            return true;
                        });
                        varTree.SelectedNode = funcNode(varTree, "ndWorkProc", "001");
                        funcClick(varForm, "tsmWorkProcAddFilial_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkFilialItem", varC1.CNPJ) != null), "empresa no serviço local");
                        FilialView varSaved = R(() => new clsDataFilial().funcGetItemByKeyAsync(varC1.CNPJ, false));
                        // The server link keeps its S9, and the local link gets the local
                        // service's ident.
                        Assert.Equal(new[] { "S9", "001" }, new[] { varSaved.WorkProcIdent, varSaved.WorkProcLocal });
                        // No Server service here: the company gets no scan tasks.
                        Assert.Empty(R(() => new clsDataTaskAction().funcGetListByActionAsync(clsTaskManager.consScanTask, varC1.CNPJ)));

                        varTree.SelectedNode = funcNode(varTree, "ndWorkFilialItem", varC1.CNPJ);
                        funcClick(varForm, "tsmWorkProcDelFilial_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndWorkFilialItem", varC1.CNPJ) == null), "empresa desvinculada");
                        varSaved = R(() => new clsDataFilial().funcGetItemByKeyAsync(varC1.CNPJ, false));
                        // Unlinking clears only the local link; S9 remains.
                        Assert.Equal(new[] { "S9", "" }, new[] { varSaved.WorkProcIdent, clsFunction.funcGetValue(varSaved.WorkProcLocal) });
                    }
                });
            });
        }

        [Fact]
        public void M4_CertificateAddedListedAndDeleted()
        {
            // The certificate file comes from the data folder next to the test binaries. The
            // serial below is its key both in the tree Tag and in the stored row.
            string varPfx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "m4_empresa.pfx");
            const string consSerial = "7E1E252955078A697A55A828DED24AA09934F581";
            funcWithRun(r =>
            {
                clsFormDriver.funcRun(d =>
                {
                    using (clsModal varModal = new clsModal())
                    {
                        frmServerManager varForm = funcOpen(d);
                        TreeView varTree = F<TreeView>(varForm, "trvObjCert");
                        // With only the root right-clicked, New is offered and Delete is not.
                        clsFormDriver.funcCall(varForm, "trvCertificates_NodeMouseClick", varTree, new TreeNodeMouseClickEventArgs(varTree.Nodes[0], MouseButtons.Right, 1, 0, 0));
                        Assert.True(F<ToolStripMenuItem>(varForm, "tsmCertificateNew").Available);
                        Assert.False(F<ToolStripMenuItem>(varForm, "tsmCertificateDel").Available);

                        // A wrong password is refused; with the right one it is stored and loaded.
                        varModal.funcAnswer("frmCertItem", f =>
                        {
                            f.Controls.Find("txCertificate", true)[0].Text = varPfx;
                            f.Controls.Find("txPassword", true)[0].Text = "errada";
                            funcClick(f, "btSalvar_Click");
                            Assert.Contains(d.Messages, m => m.Contains("não abre com esta senha"));
                            f.Controls.Find("txPassword", true)[0].Text = "testem4";
                            funcClick(f, "btSalvar_Click");
                            return true;
                        });
                        funcClick(varForm, "tsmCertificateNew_Click");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndCert", consSerial) != null), "certificado listado");
                        TreeNode varNode = funcNode(varTree, "ndCert", consSerial);
                        Assert.Equal("EMPRESA TESTE M4 LTDA", varNode.Text);
                        Assert.Equal("CNPJ : 11222333000181", varNode.Nodes[0].Text);
                        Assert.StartsWith("Inicio : ", varNode.Nodes[1].Text);
                        Assert.StartsWith("Fim : ", varNode.Nodes[2].Text);
                        CertContent varStored = R(() => new clsDataCertContent().funcGetItemByKeyAsync(consSerial));
                        // The password is stored encrypted; decrypted, it must equal the one
                        // typed.
                        Assert.Equal("testem4", new clsSecurity().funcDecryptSymetric(varStored.Password));
                        // The stored content must be the file byte for byte.
                        Assert.Equal(File.ReadAllBytes(varPfx), varStored.Content.ToArray());
                        // The shared certificate list must already contain the new certificate,
                        // without a reload by the test.
                        Assert.Contains(R(() => clsSingleCertificates.Instance.funcGetListAsync(default(System.Threading.CancellationToken), null, false)), c => c.SerialNumber == consSerial);

                        // A data line of the certificate offers no delete; the certificate does.
                        clsFormDriver.funcCall(varForm, "trvCertificates_NodeMouseClick", varTree, new TreeNodeMouseClickEventArgs(varNode, MouseButtons.Right, 1, 0, 0));
                        clsFormDriver.funcCall(varForm, "trvCertificates_NodeMouseClick", varTree, new TreeNodeMouseClickEventArgs(varNode.Nodes[1], MouseButtons.Right, 1, 0, 0));
                        Assert.False(F<ToolStripMenuItem>(varForm, "tsmCertificateDel").Available);
                        clsFormDriver.funcCall(varForm, "trvCertificates_NodeMouseClick", varTree, new TreeNodeMouseClickEventArgs(varNode, MouseButtons.Right, 1, 0, 0));
                        Assert.True(F<ToolStripMenuItem>(varForm, "tsmCertificateDel").Available);
                        // The handler is named tsmCertificateDelete_Click while the menu item is
                        // tsmCertificateDel. The confirmation text names the certificate.
                        funcAct(d, varForm, varNode, "tsmCertificateDelete_Click", "Deseja excluir o certificado [ EMPRESA TESTE M4 LTDA ]");
                        Assert.True(d.funcPump(() => funcNode(varTree, "ndCert", consSerial) == null), "certificado excluído");
                        Assert.Null(R(() => new clsDataCertContent().funcGetItemByKeyAsync(consSerial)));
                        // The shared list drops the certificate at once. funcWithRun reloads that
                        // list again afterwards anyway.
                        Assert.DoesNotContain(R(() => clsSingleCertificates.Instance.funcGetListAsync(default(System.Threading.CancellationToken), null, false)), c => c.SerialNumber == consSerial);
                    }
                });
            });
        }

        [Fact]
        public void M13_ToolbarOpensItsScreensAndTheLockedFeaturesTheirOffers()
        {
            funcWithRun(r =>
            {
                clsFormDriver.funcRun(d =>
                {
                    using (clsModal varModal = new clsModal())
                    {
                        frmServerManager varForm = funcOpen(d);
                        // The close answers are registered before any click, so every dialog these
                        // buttons open is closed as soon as the timer sees it.
                        varModal.funcClose("frmConfig", "frmChannelManager", "frmTaskManager", "frmSalesPayed01", "frmSalesInitial", "frmMktBanner");
                        foreach (var varItem in new[] { new { H = "tsbConfiguration_Click", F = "frmConfig" }, new { H = "tsbChannels_Click", F = "frmChannelManager" }, new { H = "tsbTasks_Click", F = "frmTaskManager" } })
                        {
                            funcClick(varForm, varItem.H);
                            Assert.True(d.funcPump(() => varModal.Seen.Contains(varItem.F)), varItem.F);
                        }

                        // Access control and priority support are locked for an unpaid customer.
                        funcClick(varForm, "tsbAuthManager_Click");
                        Assert.True(d.funcPump(() => varModal.Seen.Contains("frmSalesPayed01")), "oferta do controle de acesso");
                        Assert.DoesNotContain("frmAuthManager", varModal.Seen);
                        // The offer's name is removed, so the next wait sees a new opening rather
                        // than this one.
                        varModal.Seen.Remove("frmSalesPayed01");
                        bool varClicked = false;
                        varModal.funcAnswer("frmHelpSupportFree", f =>
                        {
                            // varClicked makes the answer click Priority only once, because it
                            // reruns on every tick. It keeps returning false until the offer has
                            // been seen, then closes the support form.
                            if (!varClicked) funcClick(f, "btPriority_Click");
                            varClicked = true;
                            if (!varModal.Seen.Contains("frmSalesPayed01")) return false;
                            f.Close();
                            return true;
                        });
                        funcClick(varForm, "tsbSupport_Click");
                        Assert.True(d.funcPump(() => varModal.Seen.Contains("frmHelpSupportFree") && varModal.Seen.Contains("frmSalesPayed01")), "suporte gratuito e a oferta do prioritário");
                        // Each locked feature records one click in a parameter named after the
                        // feature with "-CLICKS" added.
                        Assert.Equal("1", R(() => new clsDataParameter().funcGetAsync(clsFeatureService.consAccessManager + "-CLICKS", false)));
                        Assert.Equal("1", R(() => new clsDataParameter().funcGetAsync(clsFeatureService.consSupportPriority + "-CLICKS", false)));
                    }
                });
            });
        }

        [Fact]
        public void AccessControl_StoredAccessesDecideWhatTheUserOpens()
        {
            funcWithRun(r =>
            {
                // The current user's ID comes from the configuration row with an empty key.
                string varUser = new clsDataConfig().funcGetItemByKeyAsync("", false).Result.ID;
                clsFormDriver.funcRun(d =>
                {
                    // With nothing stored the control is off.
                    Assert.True(R(() => clsScreenGeral.funcHasAccessAsync("TASK-MANAGER", "VIEW", false)), "controle desligado");

                    frmAuthManager varAuth = new frmAuthManager();
                    varAuth.Show();
                    CheckedListBox varAccess = (CheckedListBox)varAuth.Controls.Find("clbAccess", true)[0];
                    // Waits until the form has loaded the current user into _UserId, so the
                    // checkboxes reflect that user's accesses.
                    Assert.True(d.funcPump(() => F<string>(varAuth, "_UserId") == varUser), "usuário atual e seus acessos");
                    // Saving with only the configuration ticked is refused, because then no user
                    // would keep access to access control. The empty list afterwards shows nothing
                    // was stored.
                    varAccess.SetItemChecked(varAccess.Items.IndexOf("Configurações"), true);
                    funcClick(varAuth, "btSalvar_Click");
                    d.funcWaitMessage("ao menos um usuário deve ter acesso ao Controle de acesso");
                    Assert.Empty(R(() => new clsDataUserAccess().funcGetListAsync()));
                    varAccess.SetItemChecked(varAccess.Items.IndexOf("Controle de acesso"), true);
                    funcClick(varAuth, "btSalvar_Click");
                    d.funcWaitMessage("Acessos do usuário " + varUser + " salvos.");
                    varAuth.Close();

                    // Once one access is stored, checks follow the stored list: the granted key
                    // passes, and a key never granted fails.
                    Assert.True(R(() => clsScreenGeral.funcHasAccessAsync("CONFIG-MANAGER", false)), "acesso dado");
                    Assert.False(R(() => clsScreenGeral.funcHasAccessAsync("TASK-MANAGER", "VIEW", false)), "acesso não dado");
                    frmServerManager varForm = funcOpen(d);
                    d.Messages.Clear();
                    // The refusal message names the key and the action. The task manager form must
                    // not be opened.
                    funcClick(varForm, "tsbTasks_Click");
                    d.funcWaitMessage("não tem acesso a esta função (TASK-MANAGER / VIEW)");
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is frmTaskManager);
                });
            });
        }
    }
}
