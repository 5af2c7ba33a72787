/*
 * Tests clsManGeral through the screens and data it drives. A stub vendor server runs on a free
 * port, and its address goes into FISCALIO_API_URL. xUnit makes a new instance per test, so the
 * constructor and Dispose start and stop the stub around every test and clear the private scan
 * cache, whose answers would otherwise carry over. Modal dialogs are handled by funcRunDialog: a
 * timer finds the newly opened form while funcWait pumps the driver until the awaited call
 * finishes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using manager.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using vendor;
using Xunit;

namespace tests
{
    /// <summary>
    /// clsManGeral as its callers use it: the sales offer, the document transfer, the external
    /// systems' editors, the logon start and the scan-locally rules.
    /// </summary>
    public class ManGeralTests : IDisposable
    {
        /// <summary>
        /// The stub server that the sales and feature calls reach; its base URL starts the opened
        /// sales page.
        /// </summary>
        private readonly clsVendorServer _Vendor;

        public ManGeralTests()
        {
            TestDb.funcUse();
            // Uses a free port from TestDb so the stub can bind.
            _Vendor = new clsVendorServer(TestDb.funcFreePort());
            _Vendor.funcStart();
            // The code under test reads the vendor address from this variable; the licence test
            // overwrites it to make the service unreachable.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", _Vendor.BaseUrl);
            // Drops scan answers cached by earlier tests.
            funcGetScanCache().Clear();
        }

        public void Dispose()
        {
            _Vendor.Dispose();
            // Unset so later code does not reach a stopped server.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", null);
            funcGetScanCache().Clear();
        }

        private static ConcurrentDictionary<string, bool> funcGetScanCache()
        {
            // Reads the private static cache by reflection; a renamed field makes GetField return
            // null and this line throw.
            return (ConcurrentDictionary<string, bool>)typeof(clsManGeral).GetField("_MustScanLocalList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        private static T funcWait<T>(clsFormDriver d, Task<T> pTask)
        {
            // Pumps the driver until the task completes, and fails with a message if the pump
            // gives up first.
            Assert.True(d.funcPump(() => pTask.IsCompleted), "a tarefa não terminou");
            // GetResult rethrows the task's own exception rather than an AggregateException.
            return pTask.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the action; the first dialog it opens is handed to pOnShown (each tick until it
        /// answers true; by default it is closed). The dialog's name.
        /// </summary>
        private static string funcRunDialog<T>(clsFormDriver d, Func<Task<T>> pAction, Func<Form, bool> pOnShown = null)
        {
            // The name of the first dialog the handler accepted; it stays null if none was
            // accepted.
            string varShown = null;
            // Forms already open before the action are ignored, so only the dialog the action
            // opens is picked.
            List<Form> varBefore = Application.OpenForms.Cast<Form>().ToList();
            // A WinForms timer ticks on the driver's thread while funcWait pumps, so the handler
            // can act on a modal dialog during the awaited call.
            Timer varTimer = new Timer { Interval = 50 };
            varTimer.Tick += (s, e) =>
            {
                // Message boxes are skipped by type name so a plain message is not taken as the
                // dialog.
                Form varForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !varBefore.Contains(f) && f.GetType().Name != "MessageBoxForm");
                // After one dialog has been accepted, later ticks do nothing.
                if (varForm == null || varShown != null) return;
                // A handler that answers false, such as one still waiting for its list to fill, is
                // tried again on the next tick.
                if (pOnShown != null ? pOnShown(varForm) : funcClose(varForm)) varShown = varForm.Name;
            };
            varTimer.Start();
            try { funcWait(d, pAction()); }
            finally { varTimer.Dispose(); }
            return varShown;
        }

        private static bool funcClose(Form pForm)
        {
            pForm.Close();
            return true;
        }

        /// <summary>
        /// A locked feature must open the offer or plans screen, and the hire button must open the
        /// vendor's page. The opened page is captured through a script put first on PATH.
        /// </summary>
        [Fact]
        public void M14_SalesScreenPerFeatureForAnUnpaidCustomer()
        {
            string varBin = Path.Combine(Path.GetTempPath(), "fiscalio-open-" + Guid.NewGuid().ToString("N"));
            string varOpened = Path.Combine(varBin, "opened.txt");
            Directory.CreateDirectory(varBin);
            // A shell script named xdg-open that appends its arguments to opened.txt. Found before
            // the system's opener, it records the URL the button opens.
            File.WriteAllText(Path.Combine(varBin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> \"" + varOpened + "\"\n");
            // chmod makes the script executable; WaitForExit makes sure this is done before PATH
            // changes.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(varBin, "xdg-open")).WaitForExit();
            string varOldPath = Environment.GetEnvironmentVariable("PATH");
            // PATH entries are colon-separated, so the script's folder is searched first.
            Environment.SetEnvironmentVariable("PATH", varBin + ":" + varOldPath);
            try
            {
                clsFormDriver.funcRun(d =>
                {
                    clsFeatureService varService = new clsFeatureService();
                    string varUnknown = "FEAT-" + Guid.NewGuid().ToString("N");

                    // A feature the maker sells is locked without a plan: its own offer, whose
                    // button opens the maker's page for it.
                    Assert.Contains("LOCK", funcWait(d, varService.funcGetFeatTypeAsync(clsFeatureService.consFeatQuestor)));
                    // The feature's local record must have its display name.
                    Assert.Equal("Integração Questor", funcWait(d, new clsDataFeature().funcGetItemByExtIdAsync(clsFeatureService.consFeatQuestor)).FeatName);
                    // The handler clicks hire and then closes the dialog; the returned name shows
                    // which screen the offer used.
                    Assert.Equal("frmSalesPayed01", funcRunDialog(d, () => new clsManGeral().funcGetSalesActionAsync(null, clsFeatureService.consFeatQuestor), f =>
                    {
                        clsFormDriver.funcCall(f, "btHire_Click", null, EventArgs.Empty);
                        return funcClose(f);
                    }));
                    // The opener runs as a separate process, so the pump waits until the file has
                    // content.
                    Assert.True(d.funcPump(() => File.Exists(varOpened) && File.ReadAllText(varOpened).Length > 0));
                    // The URL must start with the stub's base and the feature path, followed by a
                    // query string.
                    Assert.StartsWith(_Vendor.BaseUrl + "sales/feature/INTEG-QUESTOR?", File.ReadAllText(varOpened));

                    // A feature it does not know: locked too, and the plans.
                    Assert.Contains("LOCK", funcWait(d, varService.funcGetFeatTypeAsync(varUnknown)));
                    // An unknown feature gets the plans screen; the default handler just closes
                    // it.
                    Assert.Equal("frmSalesInitial", funcRunDialog(d, () => new clsManGeral().funcGetSalesActionAsync(null, varUnknown)));

                    // A campaign's banner comes first, once; then the offer.
                    Assert.Contains("LOCK", funcWait(d, varService.funcGetFeatTypeAsync(clsFeatureService.consFeatCloudDrive)));
                    // The first call shows the banner; the second call for the same feature goes
                    // straight to the offer.
                    Assert.Equal("frmMktBanner", funcRunDialog(d, () => new clsManGeral().funcGetSalesActionAsync(null, clsFeatureService.consFeatCloudDrive)));
                    Assert.Equal("frmSalesPayed01", funcRunDialog(d, () => new clsManGeral().funcGetSalesActionAsync(null, clsFeatureService.consFeatCloudDrive)));
                });
            }
            finally
            {
                // PATH is restored and the temporary folder removed even when the test fails.
                Environment.SetEnvironmentVariable("PATH", varOldPath);
                Directory.Delete(varBin, true);
            }
        }

        /// <summary>
        /// While the service does not answer, no stored licence or paid type is believed. Once the
        /// service answers again its reply wins, and features it does not list are removed.
        /// </summary>
        [Fact]
        public void WithoutTheServiceTheLicenceIsNotGrantedAndFeaturesAreLockedAndUnknownFeaturesAreDropped()
        {
            clsFeatureService varService = new clsFeatureService();
            // With the stub up, this feature comes back as PAYED-LOCK.
            Assert.Equal("PAYED-LOCK", varService.funcGetFeatTypeAsync(clsFeatureService.consFeatOmie).Result);

            // The service away: a stored licence OK or paid type is not trusted; all is locked.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", "http://127.0.0.1:1/");
            // The status is stored as OK, yet the check fails and rewrites the stored status to
            // ERROR.
            new clsDataParameter().funcSetAsync("LICENSE-STATUS", "OK", true, false).Wait();
            Assert.False(new clsSoftwareService().funcHasPayedPlanAsync(null, true).Result);
            Assert.Equal("ERROR", new clsDataParameter().funcGetAsync("LICENSE-STATUS", false, true, false).Result);
            // A stored PAYED type is ignored while the service is away.
            new clsDataFeature().funcUpdateAsync(new Feature { FeatExtId = clsFeatureService.consFeatOmie, FeatType = "PAYED" }).Wait();
            Assert.Equal("LOCK", varService.funcGetFeatTypeAsync(clsFeatureService.consFeatOmie).Result);
            Assert.Equal("LOCK", varService.funcGetFeatTypeAsync("FEAT-" + Guid.NewGuid().ToString("N")).Result);

            // The service back: its answer (locked) holds, and a feature it no longer knows is removed.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", _Vendor.BaseUrl);
            // The stub's answer replaces the stored PAYED.
            Assert.Equal("PAYED-LOCK", varService.funcGetFeatTypeAsync(clsFeatureService.consFeatOmie).Result);
            string varGone = "FEAT-" + Guid.NewGuid().ToString("N");
            // A feature that exists only locally is reported locked, and its row is deleted by the
            // lookup.
            new clsDataFeature().funcInsertAsync(new Feature { FeatExtId = varGone, FeatType = "PAYED" }).Wait();
            Assert.Equal("LOCK", varService.funcGetFeatTypeAsync(varGone).Result);
            Assert.Null(new clsDataFeature().funcGetItemByExtIdAsync(varGone).Result);
        }

        /// <summary>
        /// Moves two documents, with their items and events, from one company to another through
        /// the company picker, then tries the same move again.
        /// </summary>
        [Fact]
        public void M14_TwoDocumentsOfCompanyAMoveToCompanyBWithTheirItems()
        {
            FilialView varA = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "TRANSF A", CertifType = "A1" };
            FilialView varB = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "TRANSF B", CertifType = "A1" };
            new clsDataFilial().funcInsertAsync(varA).Wait();
            new clsDataFilial().funcInsertAsync(varB).Wait();

            List<Document> varDocList = new List<Document>();
            for (int i = 1; i <= 2; i++)
            {
                // The last 19 characters of a GUID make each key unique. Each document gets two
                // items and one event of company A.
                Document varDoc = new Document { Filial = varA.CNPJ, Chave = "352401" + varA.CNPJ + "55001" + Guid.NewGuid().ToString("N").Substring(0, 19), DocType = "NFe", Num = i.ToString(), Valor = "100.00" };
                new clsDataDoc().funcInsertAsync(varDoc).Wait();
                for (int n = 1; n <= 2; n++)
                    new clsDataDocItem().funcInsertAsync(new DocItem { Chave = varDoc.Chave, NItem = n.ToString(), XProd = "Produto " + n }).Wait();
                new clsDataDocEvent().funcInsertAsync(new DocEvent { Chave = varDoc.Chave, TpEvento = "210210", NSeqEvento = "1", Filial = varA.CNPJ }).Wait();
                varDocList.Add(varDoc);
            }

            // Used by both runs: opens the transfer, picks B in the single-select dialog and
            // returns what the call gave back.
            Func<clsFormDriver, clsReturn> funcTransferToB = d =>
            {
                clsReturn varReturn = null;
                // varReturn is set inside the async lambda, so it holds the result once
                // funcRunDialog returns.
                Assert.Equal("frmFilialSingleSelect", funcRunDialog(d, async () => varReturn = await new clsManGeral().funcTransferFilialAsync(varDocList), f =>
                {
                    ListViewItem varItem = ((ListView)f.Controls["lsvData"]).Items.Cast<ListViewItem>().FirstOrDefault(r => ((FilialView)r.Tag).CNPJ == varB.CNPJ);
                    // B's row may not be loaded yet; answering false makes the timer try again.
                    if (varItem == null) return false;
                    varItem.Selected = true;
                    clsFormDriver.funcCall(f, "btConfirm_Click", null, EventArgs.Empty);
                    return true;
                }));
                return varReturn;
            };
            clsFormDriver.funcRun(d =>
            {
                clsReturn varReturn = funcTransferToB(d);
                // A clean transfer returns no messages; the success text comes in a shown message
                // containing B's CNPJ.
                Assert.False(varReturn.HasMessage(), varReturn.funcGetAllMessageResult(true));
                Assert.Contains("Documentos transferidos com sucesso!", d.funcWaitMessage(varB.CNPJ));
            });

            foreach (Document varDoc in varDocList)
            {
                // Each document must be gone from A and present under B with its value, keep its
                // two items, and have its event moved to B.
                Assert.Null(new clsDataDoc().funcGetItemByKeyAsync(varA.CNPJ, varDoc.Chave).Result);
                Assert.Equal("100.00", new clsDataDoc().funcGetItemByKeyAsync(varB.CNPJ, varDoc.Chave).Result.Valor);
                Assert.Equal(2, new clsDataDocItem().funcGetListByChaveAsync(varDoc.Chave).Result.Count);
                Assert.Equal(varB.CNPJ, new clsDataDocEvent().funcGetListByChaveAsync(varDoc.Chave).Result.Single().Filial);
            }

            // Moving them again to B moves nothing: they are there already, and the user is told so.
            clsFormDriver.funcRun(d =>
            {
                // The second move must give one W message per document, since both are already in
                // B.
                Assert.Equal(2, funcTransferToB(d).Messages.Count(m => m.Type == "W"));
                Assert.Contains("já pertence à empresa", d.funcWaitMessage(varDocList[0].Chave));
            });
        }

        /// <summary>
        /// Each of three external system types must open its own editor. A new record is saved with
        /// an encrypted password, the chosen company and this machine, then reopened and edited.
        /// </summary>
        [Fact]
        public void M14_ExternalSystemOfThreeTypesOpensItsFormEditsAndSaves()
        {
            FilialView varFilial = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "EXTSYST" };
            clsSecurity varSecurity = new clsSecurity();
            // An unknown type returns no form.
            Assert.Null(new clsManGeral().funcGetExtSystParam(new ExtSyst { SysType = "NAO-EXISTE" }));

            clsFormDriver.funcRun(d =>
            {
                foreach (var varCase in new[] { new[] { "FISC-DOMINIO-FISC", "frmExtSystDomFisc" }, new[] { "SAP-BUSINESS-ONE", "frmExtSystSapBOne" }, new[] { "PROC-FISCAL-SQL-CUSTOM", "frmExtSystSqlQueryParam" } })
                {
                    ExtSyst varExtSyst = new ExtSyst { SysType = varCase[0] };
                    Form varForm = new clsManGeral().funcGetExtSystParam(varExtSyst, new List<FilialView> { varFilial });
                    Assert.Equal(varCase[1], varForm.GetType().Name);
                    varForm.Show();
                    CheckedListBox varFiliais = (CheckedListBox)varForm.Controls["clbFiliais"];
                    // The company list fills after the form is shown, so the pump waits for its
                    // single item.
                    Assert.True(d.funcPump(() => varFiliais.Items.Count == 1));

                    varForm.Controls["txDescription"].Text = "Sistema " + varCase[0];
                    ((ComboBox)varForm.Controls["cbDbaType"]).SelectedValue = "POSTGRESQL";
                    varForm.Controls["txDbaServer"].Text = "127.0.0.1";
                    varForm.Controls["txDbaPassword"].Text = "segredo";
                    varFiliais.SetItemChecked(0, true);
                    ((Button)varForm.Controls["btSave"]).PerformClick();
                    // Saving sets DialogResult to OK.
                    Assert.True(d.funcPump(() => varForm.DialogResult == DialogResult.OK));

                    // The record is looked up by varExtSyst.ID, which the test never sets, so the
                    // save must fill the id on the object passed in.
                    ExtSyst varStored = funcWait(d, new clsDataExtSyst().funcGetItemAsync(false, varExtSyst.ID));
                    Assert.Equal("Sistema " + varCase[0], varStored.Description);
                    Assert.Equal(varCase[0], varStored.SysType);
                    Assert.Equal("POSTGRESQL", varStored.DbaType);
                    // The password is stored encrypted; decrypting it gives the typed password.
                    Assert.Equal("segredo", varSecurity.funcDecryptSymetric(varStored.DbaPassword, false));
                    // Filiais holds the checked CNPJ as text.
                    Assert.Equal(varFilial.CNPJ, varStored.Filiais);
                    Assert.Equal(Environment.MachineName, varStored.Machine);

                    // Opened again, the stored record is edited in place.
                    Form varEdit = new clsManGeral().funcGetExtSystParam(varStored, new List<FilialView> { varFilial });
                    varEdit.Show();
                    // The editor fills from the stored record after it is shown; the pump waits
                    // for the description and one checked company.
                    Assert.True(d.funcPump(() => varEdit.Controls["txDescription"].Text == "Sistema " + varCase[0] && ((CheckedListBox)varEdit.Controls["clbFiliais"]).CheckedItems.Count == 1));
                    // The password must be shown decrypted.
                    Assert.Equal("segredo", varEdit.Controls["txDbaPassword"].Text);
                    varEdit.Controls["txDescription"].Text = "Alterado";
                    ((Button)varEdit.Controls["btSave"]).PerformClick();
                    Assert.True(d.funcPump(() => varEdit.DialogResult == DialogResult.OK));
                    // The same id now has the new description, so the edit replaced the record.
                    Assert.Equal("Alterado", funcWait(d, new clsDataExtSyst().funcGetItemAsync(false, varExtSyst.ID)).Description);
                }
            });
        }

        /// <summary>
        /// Checks funcMustScanLocalAsync's answers without and with a fiscal server, per company
        /// and for all companies, and its process cache.
        /// </summary>
        [Fact]
        public void ScanLocallyRulesAndTheirCache()
        {
            // Without a server this machine fetches, for a company linked to a service and for all.
            Assert.True(clsManGeral.funcMustScanLocalAsync(false, new FilialView { CNPJ = TestDb.funcNewCnpj(), WorkProcIdent = "W1" }).Result);
            Assert.True(clsManGeral.funcMustScanLocalAsync(false).Result);

            // With a server, per company: the service fetches only for a company linked to it with
            // a loaded certificate whose record has its master key.
            byte[] varPfx = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "mangeral_a1.pfx"));
            // The password is kept encrypted, as the stored content holds it. The content is
            // updated first and inserted only when no row was updated.
            CertContent varContent = new CertContent { Serial = "6235DE642DE11E00", Content = Convert.ToBase64String(varPfx), Password = new clsSecurity().funcEncryptTextSymetric("mangeral", false) };
            if (new clsDataCertContent().funcUpdateAsync(varContent).Result == 0) new clsDataCertContent().funcInsertAsync(varContent).Wait();
            // Loads the certificate store so the serial counts as loaded.
            Assert.False(clsSingleCertificates.Instance.funcInitializeAsync(true).Result.HasError);
            clsDataCertificate varDataCert = new clsDataCertificate();
            // Removes old certificate records with this serial so the case without a record starts
            // clean.
            foreach (Certificate varOld in varDataCert.funcGetListAsync().Result.Where(r => r.CrtSerial == varContent.Serial)) varDataCert.funcDeleteAsync(varOld).Wait();

            // A fresh CNPJ on each call means no cached answer can apply.
            Func<string, string, bool> funcLocal = (pWorkProc, pSerial) => clsManGeral.funcMustScanLocalAsync(true,
                new FilialView { CNPJ = TestDb.funcNewCnpj(), CertifType = "A1", WorkProcIdent = pWorkProc, Certificado = pSerial }).Result;
            // With no company the answer is false.
            Assert.False(clsManGeral.funcMustScanLocalAsync(true, null).Result);
            // A company not linked to a service makes this machine fetch.
            Assert.True(funcLocal("", varContent.Serial));
            // A linked company whose serial is not loaded still makes this machine fetch.
            Assert.True(funcLocal("W1", "0BADC0DE"));
            Assert.True(funcLocal("W1", varContent.Serial));
            // A record with an empty master key still leaves the fetch on this machine; once
            // MASTER is set, the service fetches.
            Certificate varCert = new Certificate { CrtSerial = varContent.Serial, CrtCNPJ = TestDb.funcNewCnpj(), CrtMastKey = "" };
            varDataCert.funcInsertAsync(varCert).Wait();
            Assert.True(funcLocal("W1", varContent.Serial));
            varCert.CrtMastKey = "MASTER";
            varDataCert.funcUpdateAsync(varCert).Wait();
            Assert.False(funcLocal("W1", varContent.Serial));

            // The first answer of a company stays for the process.
            FilialView varServed = new FilialView { CNPJ = TestDb.funcNewCnpj(), WorkProcIdent = "W1", Certificado = varContent.Serial };
            Assert.False(clsManGeral.funcMustScanLocalAsync(true, varServed).Result);
            varServed.DisableAutoScan = "X";
            // Changing the company after its first answer still returns the cached false.
            Assert.False(clsManGeral.funcMustScanLocalAsync(true, varServed).Result);

            // For all companies: any A3 company makes this machine fetch.
            funcGetScanCache().Clear();
            // After the cache is cleared, one A3 company in the data is enough; it is removed
            // afterwards.
            FilialView varA3 = new FilialView { CNPJ = TestDb.funcNewCnpj(), CertifType = "A3" };
            new clsDataFilial().funcInsertAsync(varA3).Wait();
            try { Assert.True(clsManGeral.funcMustScanLocalAsync(true).Result); }
            finally { new clsDataFilial().funcDeleteAsync(varA3).Wait(); }
        }

        /// <summary>
        /// Logon start must follow the machine's roles, checked in an own database against both the
        /// stored setting and the run key.
        /// </summary>
        [Fact]
        public void M14_AutoStartupFollowsTheMachineRoles()
        {
            // Records whether the run-key entry already existed, so the finally block can put it
            // back as it was.
            bool varHadEntry = WixTests.funcIsInRunKey();
            try
            {
                // A database of its own, without services, channels, external systems or companies.
                TestDb.funcUseOwnDb("fiscal_mangeral", new[] { "workproc", "gen_channel", "extsyst", "filialview" }, () =>
                {
                    // Clears the scan cache and sets the startup. It then checks that the stored
                    // setting matches the returned flag and that the run key holds the entry
                    // exactly when the flag is N.
                    Func<string> funcRun = () =>
                    {
                        funcGetScanCache().Clear();
                        clsReturn varReturn = clsManGeral.funcSetAutoStartupAsync().Result;
                        Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
                        Assert.Equal("", varReturn.GetValue("DataIsEditable"));
                        string varFlag = varReturn.GetValue("NotAutoStartup");
                        Assert.Equal(varFlag, new clsDataConfig().funcGetItemByKeyAsync("", false).Result.NotAutoStartup);
                        Assert.Equal(varFlag == "N", WixTests.funcIsInRunKey());
                        return varFlag;
                    };

                    // No fiscal server: this machine fetches documents itself, so it starts at logon.
                    Assert.Equal("N", funcRun());

                    // A fiscal server elsewhere: only a machine with a channel or an external
                    // system starts at logon.
                    clsDataWorkProc varDataWorkProc = new clsDataWorkProc();
                    // With a server on another machine, the flag becomes S and the entry leaves
                    // the run key.
                    varDataWorkProc.funcInsertAsync(new WorkProc { Ident = Guid.NewGuid().ToString(), Name = "FISCAL-WORK-01", SrvType = "Server", SrvName = "OUTRA-MAQUINA" }).Wait();
                    Assert.Equal("S", funcRun());
                    // A channel on this machine sets the flag back to N; removing the channel
                    // makes it S again.
                    Channel varChannel = new Channel { ID = Guid.NewGuid().ToString(), Name = "Canal", Machine = Environment.MachineName };
                    new clsDataChannel().funcInsertAsync(varChannel).Wait();
                    Assert.Equal("N", funcRun());
                    new clsDataChannel().funcDeleteAsync(varChannel).Wait();
                    Assert.Equal("S", funcRun());
                    // An external system on this machine also sets the flag to N.
                    new clsDataExtSyst().funcInsertAsync(new ExtSyst { ID = Guid.NewGuid().ToString(), SysType = "KSAGRO", Machine = Environment.MachineName }).Wait();
                    Assert.Equal("N", funcRun());

                    // This machine is the fiscal server (or runs a local one): the service fetches.
                    varDataWorkProc.funcInsertAsync(new WorkProc { Ident = Guid.NewGuid().ToString(), Name = "FISCAL-WORK-02", SrvType = "Server", SrvName = Environment.MachineName }).Wait();
                    // A server on this machine sets the flag to S again.
                    Assert.Equal("S", funcRun());
                });
            }
            finally
            {
                // Puts the run-key entry back in the state found at the start.
                if (varHadEntry) clsStartUpManager.AddApplicationToStartup();
                else clsStartUpManager.RemoveApplicationFromStartup();
            }
        }
    }
}
