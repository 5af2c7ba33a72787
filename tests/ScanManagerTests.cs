/*
 * Drives the past-document search screen frmScanManager by calling its private handlers on a UI
 * thread run by clsFormDriver. The database holds only the tables the test fills, and a vendor
 * HTTP server runs on a free local port. The constructor points FISCALIO_API_URL at that server,
 * and Dispose stops it and clears the variable, so each test talks to a server of its own. A
 * WinForms Timer answers confirmation dialogs or closes opened screens from inside the message
 * loop. funcPosts reads what the server received, to check what the screen sent. Database calls
 * made on the screen's thread go through funcWait, which pumps messages until the task completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using manager.fiscal.io;
using srv.fiscal.io;
using Newtonsoft.Json.Linq;
using util.fiscal.io;
using vendor;
using Xunit;

namespace tests
{
    /// <summary>
    /// The search of past documents (frmScanManager) through its handlers, on a database of its own
    /// and the vendor stand-in on 127.0.0.1.
    /// </summary>
    public class ScanManagerTests : IDisposable
    {
        /// <summary>
        /// Records every request in Received; funcPosts locks it so the list is not read while the
        /// server adds to it.
        /// </summary>
        private readonly clsVendorServer _Vendor;

        public ScanManagerTests()
        {
            TestDb.funcUse();
            // A free port keeps this server from clashing with one already listening; xUnit builds
            // a new instance, and so a new server, for each test.
            _Vendor = new clsVendorServer(TestDb.funcFreePort());
            _Vendor.funcStart();
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", _Vendor.BaseUrl);
        }

        public void Dispose()
        {
            _Vendor.Dispose();
            // Cleared so code run after this class does not reach a stopped server.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", null);
        }

        #region [HELPERS]

        /// <summary>
        /// Runs the body on a database of its own with only the companies, services and
        /// certificates the test adds (with a fiscal server when pServer), then goes back.
        /// </summary>
        private static void funcUseOwnDb(bool pServer, Action pBody)
        {
            TestDb.funcUseOwnDb("fiscal_scanmgr", new[] { "workproc", "filialview", "batchscan", "certcontent", "parameter" }, () =>
            {
                // A WorkProc of type Server on another machine is what puts the screen into server
                // mode (ALL offered, txCertificate hidden); .Wait() blocks because this runs
                // before the UI thread exists.
                if (pServer)
                    new clsDataWorkProc().funcInsertAsync(new WorkProc { Ident = Guid.NewGuid().ToString(), Name = "SCAN-SRV", SrvType = "Server", SrvName = "OUTRA-MAQUINA" }).Wait();
                pBody();
            });
        }

        private static string funcPfx(string pName)
        {
            // PFX files are read from the data folder beside the test binaries.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", pName);
        }

        private static string funcStoreCert(string pPfx, string pPassword)
        {
            byte[] varPfx = File.ReadAllBytes(funcPfx(pPfx));
            // The serial read from the PFX is the link: the company's Certificado holds it, and in
            // server mode the stored content and password are found by it.
            string varSerial = new X509Certificate2(varPfx, pPassword).SerialNumber;
            // Content is kept as Base64 and the password encrypted with
            // funcEncryptTextSymetric(..., false).
            new clsDataCertContent().funcInsertAsync(new CertContent { Serial = varSerial, Content = Convert.ToBase64String(varPfx), Password = new clsSecurity().funcEncryptTextSymetric(pPassword, false) }).Wait();
            return varSerial;
        }

        private static void funcAddFilial(string pCnpj, string pSerial)
        {
            // Estado "35" comes back as BtsUfCode "35" in built batches; pSerial may be "" or text
            // that names no stored certificate.
            new clsDataFilial().funcInsertAsync(new FilialView { CNPJ = pCnpj, Nome = "EMPRESA " + pCnpj, Estado = "35", CertifType = "A1", Certificado = pSerial }).Wait();
        }

        private static frmScanManager funcOpen(clsFormDriver pDriver)
        {
            frmScanManager varForm = new frmScanManager();
            varForm.Show();
            // The combo's DataSource is set only after the screen's asynchronous load, so the pump
            // waits for it and the result is asserted.
            Assert.True(pDriver.funcPump(() => clsFormDriver.funcGet<ComboBox>(varForm, "cbCompany").DataSource != null));
            // A condition that never holds makes funcPump a plain 500 ms wait with the message
            // loop running, letting the rest of the load settle.
            pDriver.funcPump(() => false, 500);
            return varForm;
        }

        private static void funcFill(frmScanManager pForm, string pCompany, string pBegin, string pEnd, bool pNFe, bool pCTe)
        {
            clsFormDriver.funcGet<ComboBox>(pForm, "cbCompany").SelectedValue = pCompany;
            // Periods are MM/yyyy: "06/2020" gives month "06" from Substring(0, 2) and year "2020"
            // from Substring(3).
            clsFormDriver.funcGet<TextBox>(pForm, "txBeginDateMonth").Text = pBegin.Substring(0, 2);
            clsFormDriver.funcGet<TextBox>(pForm, "txBeginDateYear").Text = pBegin.Substring(3);
            clsFormDriver.funcGet<TextBox>(pForm, "txEndDateMonth").Text = pEnd.Substring(0, 2);
            clsFormDriver.funcGet<TextBox>(pForm, "txEndDateYear").Text = pEnd.Substring(3);
            clsFormDriver.funcGet<CheckBox>(pForm, "ckNFeDoc").Checked = pNFe;
            clsFormDriver.funcGet<CheckBox>(pForm, "ckCTeDoc").Checked = pCTe;
            // Ticked in every call, so no test here runs with the contract unaccepted.
            clsFormDriver.funcGet<CheckBox>(pForm, "ckContractAccept").Checked = true;
        }

        private static T funcWait<T>(clsFormDriver pDriver, object pTask)
        {
            // funcCall returns object, so a wrong T fails here with InvalidCastException; pumping
            // until completion keeps the UI thread's continuations running, and Result is read
            // only once the task is done.
            Task<T> varTask = (Task<T>)pTask;
            Assert.True(pDriver.funcPump(() => varTask.IsCompleted));
            return varTask.Result;
        }

        /// <summary>
        /// Answers the confirmation screen (once it shows the price) as the function says; its text
        /// goes to the list.
        /// </summary>
        private static Timer funcAnswerConfirm(List<string> pSeen, Func<DialogResult> pAnswer)
        {
            // A WinForms Timer ticks on the UI thread, so it still fires while the screen waits on
            // its modal dialog and may read and set the dialog's controls.
            Timer varTimer = new Timer { Interval = 50 };
            varTimer.Tick += (s, e) =>
            {
                // OpenForms is copied first, since setting DialogResult closes the dialog and
                // changes the collection.
                foreach (frmScanConfirm varConfirm in Application.OpenForms.OfType<frmScanConfirm>().ToList())
                {
                    string varText = clsFormDriver.funcGet<Label>(varConfirm, "lbText").Text;
                    // "..." stays until the price arrives; skipping it and any dialog already
                    // answered records and answers each dialog once.
                    if (varText == "..." || varConfirm.DialogResult != DialogResult.None) continue;
                    pSeen.Add(varText);
                    // pAnswer is called at answer time, so a caller may change the answer between
                    // clicks, as the server-mode test does through varAnswer.
                    varConfirm.DialogResult = pAnswer();
                }
            };
            varTimer.Start();
            return varTimer;
        }

        private List<JObject> funcPosts()
        {
            // Only the requests to v1/pastscan/ are kept, parsed so tests can read fields such as
            // certcontent and certpassword.
            lock (_Vendor.Received) return _Vendor.Received.Where(r => r.Method == "POST" && r.Path == "v1/pastscan/").Select(r => JObject.Parse(r.Body)).ToList();
        }

        // On the screens' thread a task is waited for with the message loop running.
        private static List<BatchScan> funcStored(clsFormDriver pDriver, string pCnpj)
        {
            // Reads all stored batches and filters by company in memory.
            return funcWait<List<BatchScan>>(pDriver, new clsDataBatchScan().funcGetListAsync()).Where(r => r.BtsComIdnt == pCnpj).ToList();
        }

        private static string[] funcRow(ListViewItem pItem)
        {
            // SubItems[0] holds the item text, so dropping it leaves the columns the tests index:
            // 0 begin, 1 end, 2 type, 3 status, 4 count, 5 amount, 6 percentage.
            return pItem.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text).ToArray();
        }

        #endregion

        [Fact]
        public void M12_ServerModeSendsStoresListsAsksDuplicatesAndRefreshes()
        {
            funcUseOwnDb(true, () =>
            {
                string varA = TestDb.funcNewCnpj(), varB = TestDb.funcNewCnpj();
                string varSerial = funcStoreCert("a1_empresa1.pfx", "teste1");
                funcAddFilial(varA, varSerial);
                // Company B has no stored certificate but must still be listed.
                funcAddFilial(varB, "SEM-CERTIFICADO");

                clsFormDriver.funcRun(d =>
                {
                    frmScanManager varForm = funcOpen(d);
                    ComboBox varCompany = clsFormDriver.funcGet<ComboBox>(varForm, "cbCompany");
                    ListView varList = clsFormDriver.funcGet<ListView>(varForm, "lstBatchs");
                    // With a fiscal server: every company can be chosen at once, the stored certificates are used.
                    Assert.Equal(new[] { "ALL", varA, varB }.OrderBy(k => k), varCompany.Items.Cast<KeyValuePair<string, string>>().Select(k => k.Key).OrderBy(k => k));
                    Assert.False(clsFormDriver.funcGet<TextBox>(varForm, "txCertificate").Visible);
                    Assert.Empty(varList.Items);

                    List<string> varSeen = new List<string>();
                    DialogResult varAnswer = DialogResult.Cancel;
                    // Disposing the timer at the end of the block stops it before the refresh
                    // part.
                    using (funcAnswerConfirm(varSeen, () => varAnswer))
                    {
                        // Cancelled at the confirmation: nothing is sent.
                        funcFill(varForm, varA, "01/2020", "06/2020", true, true);
                        clsFormDriver.funcCall(varForm, "btScanDoc_Click", null, EventArgs.Empty);
                        Assert.True(d.funcPump(() => varSeen.Count == 1));
                        Assert.Contains("R$ 9,90 por mês e tipo de documento", varSeen[0]);
                        // A 300 ms wait gives a cancelled request time to post anything, so the
                        // empty check does not pass just because a post is still on its way.
                        d.funcPump(() => false, 300);
                        Assert.Empty(funcPosts());

                        // Confirmed: one request per type, registered by the service with its price.
                        varAnswer = DialogResult.OK;
                        clsFormDriver.funcCall(varForm, "btScanDoc_Click", null, EventArgs.Empty);
                        d.funcWaitMessage("Busca do passado registrada com sucesso!");
                        Assert.True(d.funcPump(() => varList.Items.Count == 2));

                        List<BatchScan> varStored = funcStored(d, varA);
                        Assert.Equal(new[] { "CTe", "NFe" }, varStored.Select(r => r.BtsDocType).OrderBy(t => t));
                        Assert.All(varStored, r =>
                        {
                            Assert.Equal("20200101", r.BtsBeginDate);
                            Assert.Equal("20200630", r.BtsEndDate);
                            Assert.Equal("WAITING-PAYMENT", r.BtsStCode);
                            // 59,40 is 6 months (January to June) × R$ 9,90, charged for each
                            // document type, not for the request as a whole; June ends on day 30,
                            // hence 20200630.
                            Assert.Equal("59,40", r.BtsTotAmount);
                        });
                        // Both type rows of one request share a single root key.
                        Assert.Single(varStored.Select(r => r.BtsRootKey).Distinct());
                        // With a fiscal server and no file typed, every post must carry the
                        // certificate content and password taken from the stored certificate.
                        Assert.All(funcPosts(), p => Assert.False(string.IsNullOrEmpty((string)p["certcontent"]) || string.IsNullOrEmpty((string)p["certpassword"])));
                        Assert.All(varList.Items.Cast<ListViewItem>(), i =>
                        {
                            Assert.Equal(clsFunction.funcFormatDoc(varA) + " - EMPRESA " + varA, i.Text);
                            // Dates are shown as dd.MM.yyyy, the status as its description and the
                            // amount with R$; the count is "0" and the last column is empty.
                            Assert.Equal(new[] { "01.01.2020", "30.06.2020", ((BatchScan)i.Tag).BtsDocType, "Aguardando pagamento", "0", "R$ 59,40", "" }, funcRow(i));
                        });

                        // The same request again: each type asks about its duplicate; declined, nothing is sent.
                        funcFill(varForm, varA, "01/2020", "06/2020", true, true);
                        clsFormDriver.funcCall(varForm, "btScanDoc_Click", null, EventArgs.Empty);
                        // One duplicate question per type is expected before anything is sent.
                        Assert.True(d.funcPump(() => d.Messages.Count(m => m.Contains("Já existe uma solicitação para")) == 2));
                        d.funcPump(() => false, 300);
                        Assert.Contains("Período : 01/2020 a 06/2020", d.Messages.Last());
                        // Post and stored counts stay at 2, so the declined repeat sent and stored
                        // nothing.
                        Assert.Equal(2, funcPosts().Count);
                        Assert.Equal(2, funcStored(d, varA).Count);
                    }

                    // "Atualizar": the states come from the service; a request it does not know keeps its own.
                    foreach (BatchScan varItem in funcStored(d, varA))
                    {
                        // Overwrites the local state so only the service can bring back
                        // WAITING-PAYMENT and 59,40.
                        varItem.BtsStCode = "CREATED";
                        varItem.BtsStDesc = "Solicitação criada";
                        varItem.BtsTotAmount = "0";
                        funcWait<int>(d, new clsDataBatchScan().funcUpdateAsync(varItem));
                    }
                    // A request the service does not know; after the refresh it must keep its own
                    // status, counts and amount.
                    funcWait<BatchScan>(d, new clsDataBatchScan().funcInsertAsync(new BatchScan { BtsId = Guid.NewGuid().ToString(), BtsComIdnt = varA, BtsDocType = "NFe", BtsBeginDate = "20190101", BtsEndDate = "20190131",
                        BtsStCode = "OLD", BtsStDesc = "Solicitação antiga", BtsTotDocsXml = "3", BtsTotDocsDFe = "4", BtsTotAmount = "9,90", BtsDownPerc = "50" }));
                    clsFormDriver.funcCall(varForm, "tsbRefreshLocal_Click", null, EventArgs.Empty);
                    Assert.True(d.funcPump(() => varList.Items.Count == 3));
                    // Rows are compared as status|amount pairs, sorted so their order in the list
                    // does not matter.
                    Assert.Equal(new[] { "Aguardando pagamento|R$ 59,40", "Aguardando pagamento|R$ 59,40", "Solicitação antiga|R$ 9,90" },
                        varList.Items.Cast<ListViewItem>().Select(i => funcRow(i)[3] + "|" + funcRow(i)[5]).OrderBy(t => t));
                    // Skip(4) leaves count, amount and percentage; dropping index 1 (the amount)
                    // leaves "7", from the stored 3 and 4 documents, and "50 %" from BtsDownPerc.
                    Assert.Equal(new[] { "7", "50 %" }, funcRow(varList.Items.Cast<ListViewItem>().Single(i => funcRow(i)[3] == "Solicitação antiga")).Skip(4).Where((t, n) => n != 1));
                    // The refresh also writes the service's state back to the database, not only
                    // to the list.
                    Assert.All(funcStored(d, varA).Where(r => r.BtsStCode != "OLD"), r => Assert.Equal("WAITING-PAYMENT", r.BtsStCode));
                });
            });
        }

        [Fact]
        public void M12_TypedPfxWithoutServerSendsTheFileAndItsPassword()
        {
            funcUseOwnDb(false, () =>
            {
                string varC = TestDb.funcNewCnpj(), varD = TestDb.funcNewCnpj();
                // Empty certificates: without a fiscal server the certificate is typed on the
                // screen.
                funcAddFilial(varC, "");
                funcAddFilial(varD, "");
                // The layout of the list saved by the screen (width of column 1, column 2 shown first).
                clsFunction.funcSetRegisterValue("lstBatchs-Index1", "123", false);
                clsFunction.funcSetRegisterValue("lstBatchs-Order2", "0", false);
                clsFormDriver.funcRun(d =>
                {
                    frmScanManager varForm = funcOpen(d);
                    ListView varList = clsFormDriver.funcGet<ListView>(varForm, "lstBatchs");
                    // The saved width and order are applied when the screen opens.
                    Assert.Equal(123, varList.Columns[1].Width);
                    Assert.Equal(0, varList.Columns[2].DisplayIndex);
                    varList.Columns[1].Width = 140;
                    // Resizing a column saves its width at once.
                    Assert.Equal("140", clsFunction.funcGetRegisterValue("lstBatchs-Index1"));
                    // Cleared so later screens open with the default layout.
                    clsFunction.funcSetRegisterValue("lstBatchs-Index1", "", false);
                    clsFunction.funcSetRegisterValue("lstBatchs-Order2", "", false);
                    // Without a fiscal server: one company at a time, with the certificate typed in.
                    Assert.DoesNotContain("ALL", clsFormDriver.funcGet<ComboBox>(varForm, "cbCompany").Items.Cast<KeyValuePair<string, string>>().Select(k => k.Key));
                    Assert.True(clsFormDriver.funcGet<TextBox>(varForm, "txCertificate").Visible);

                    funcFill(varForm, varC, "01/2020", "06/2020", true, true);
                    clsFormDriver.funcGet<TextBox>(varForm, "txCertificate").Text = funcPfx("a1_empresa1.pfx");
                    clsFormDriver.funcGet<TextBox>(varForm, "txPassword").Text = "teste1";
                    List<string> varSeen = new List<string>();
                    using (funcAnswerConfirm(varSeen, () => DialogResult.OK))
                    {
                        clsFormDriver.funcCall(varForm, "btScanDoc_Click", null, EventArgs.Empty);
                        d.funcWaitMessage("Busca do passado registrada com sucesso!");
                    }
                    Assert.True(d.funcPump(() => varList.Items.Count == 2));
                    Assert.Equal(new[] { "CTe|59,40", "NFe|59,40" }, funcStored(d, varC).Select(r => r.BtsDocType + "|" + r.BtsTotAmount).OrderBy(t => t));
                    // The password goes encrypted with the key of the maker's services.
                    Assert.All(funcPosts(), p => Assert.Equal("teste1", new clsSecurity().funcDecryptSymetric((string)p["certpassword"], true)));
                });
            });
        }

        [Fact]
        public void M12_CheckDataRefusesBadPeriodsTypesAndPasswords()
        {
            funcUseOwnDb(false, () =>
            {
                string varC = TestDb.funcNewCnpj();
                funcAddFilial(varC, "");
                clsFormDriver.funcRun(d =>
                {
                    frmScanManager varForm = funcOpen(d);
                    // Fills the form with CTe always off, sets the PFX and password, runs
                    // funcCheckDataAsync and returns "OK" or the newest message.
                    Func<string, string, bool, string, string> funcCheck = (pBegin, pEnd, pNFe, pPassword) =>
                    {
                        funcFill(varForm, varC, pBegin, pEnd, pNFe, false);
                        clsFormDriver.funcGet<TextBox>(varForm, "txCertificate").Text = funcPfx("a1_empresa1.pfx");
                        clsFormDriver.funcGet<TextBox>(varForm, "txPassword").Text = pPassword;
                        int varCount = d.Messages.Count;
                        bool varOk = funcWait<bool>(d, clsFormDriver.funcCall(varForm, "funcCheckDataAsync"));
                        // A pass waits 300 ms to be sure no late message appears; a refusal allows
                        // up to 30 s for its message.
                        d.funcPump(() => d.Messages.Count > varCount, varOk ? 300 : 30000);
                        // A pass must add no message and a refusal exactly one or more, so the
                        // result and the messages agree.
                        Assert.Equal(varOk, d.Messages.Count == varCount);
                        return varOk ? "OK" : d.Messages.Last();
                    };
                    DateTime varNow = DateTime.Now;
                    // The free scan covers the last 90 days: the end month must end before today - 90 days + 1 month.
                    DateTime varCut = varNow.AddDays(-90).AddMonths(1);
                    // If 90 days ago falls in month M, varCut falls in M+1, so the accepted end is
                    // month M and the refused one month M+2.
                    string varLastFree = varCut.AddMonths(-1).ToString("MM/yyyy"), varFirstPaid = varCut.AddMonths(1).ToString("MM/yyyy");

                    Assert.Equal("OK", funcCheck("01/2020", "06/2020", true, "teste1"));
                    // A yyyyMMdd date of 2001-2012 is no ddMMyyyy one (the end 20121201 is not 20/12/1201).
                    Assert.Equal("OK", funcCheck("01/2012", "12/2012", true, "teste1"));
                    Assert.Equal("OK", funcCheck("01/2020", varLastFree, true, "teste1"));
                    Assert.Contains("--> A busca até 90 dias atrás já feita gratuitamente", funcCheck("01/2020", varFirstPaid, true, "teste1"));
                    // An end month after the current one is refused before the free-period rule.
                    Assert.Contains("--> O período de fim não pode ser superior ao atual!", funcCheck("01/2020", varNow.AddMonths(1).ToString("MM/yyyy"), true, "teste1"));
                    Assert.Contains("--> O período de início não pode ser superior ao final!", funcCheck("07/2020", "06/2020", true, "teste1"));
                    // NFe off here and CTe always off in funcCheck, so no type is chosen.
                    Assert.Contains("--> O tipo de documento não foi informado!", funcCheck("01/2020", "06/2020", false, "teste1"));
                    Assert.Contains("--> A senha do certificado digital não é valida!", funcCheck("01/2020", "06/2020", true, "errada"));
                    // The checks never send a request to the service.
                    Assert.Empty(funcPosts());
                });
            });
        }

        [Fact]
        public void ToolbarOpensSupportTasksAndChannels()
        {
            funcUseOwnDb(false, () =>
            {
                funcAddFilial(TestDb.funcNewCnpj(), "");
                clsFormDriver.funcRun(d =>
                {
                    frmScanManager varForm = funcOpen(d);
                    List<string> varOpened = new List<string>();
                    // The timer closes any new visible screen other than this one and message
                    // boxes, recording its type name in the order it opened.
                    using (Timer varTimer = new Timer { Interval = 50 })
                    {
                        varTimer.Tick += (s, e) =>
                        {
                            foreach (Form varOpen in Application.OpenForms.Cast<Form>().Where(f => f != varForm && f.Visible && f.GetType().Name != "MessageBoxForm").ToList())
                            {
                                varOpened.Add(varOpen.GetType().Name);
                                varOpen.Close();
                            }
                        };
                        varTimer.Start();
                        // The unpaid customer gets the free support.
                        foreach (string varButton in new[] { "tsbSupport_Click", "tsbTasks_Click", "tsbChannels_Click" })
                        {
                            int varCount = varOpened.Count;
                            clsFormDriver.funcCall(varForm, varButton, null, EventArgs.Empty);
                            // The handler name is the assert message, so a failure names the
                            // button.
                            Assert.True(d.funcPump(() => varOpened.Count > varCount), varButton);
                        }
                    }
                    Assert.Equal(new[] { "frmHelpSupportFree", "frmTaskManager", "frmChannelManager" }, varOpened);
                    // The support button was clicked once, so its click counter is "1".
                    Assert.Equal("1", funcWait<string>(d, new clsDataParameter().funcGetAsync(clsFeatureService.consSupportPriority + "-CLICKS", false, false, false)));
                });
            });
        }

        [Fact]
        public void BatchesArePerCompanyAndDocumentType()
        {
            funcUseOwnDb(true, () =>
            {
                string[] varCompanies = { TestDb.funcNewCnpj(), TestDb.funcNewCnpj(), TestDb.funcNewCnpj() };
                foreach (string varCnpj in varCompanies) funcAddFilial(varCnpj, "");
                clsFormDriver.funcRun(d =>
                {
                    frmScanManager varForm = funcOpen(d);
                    // Server mode lets ALL build batches for every company at once.
                    funcFill(varForm, "ALL", "02/2020", "02/2020", true, true);
                    // funcGetFormDataAsync builds the batches without asking or sending anything.
                    List<BatchScan> varAll = funcWait<List<BatchScan>>(d, clsFormDriver.funcCall(varForm, "funcGetFormDataAsync"));
                    // 3 companies × 2 types give 6 batches.
                    Assert.Equal(varCompanies.SelectMany(c => new[] { c + "|CTe", c + "|NFe" }).OrderBy(t => t), varAll.Select(r => r.BtsComIdnt + "|" + r.BtsDocType).OrderBy(t => t));
                    // 02/2020 ends on 20200229 because 2020 is a leap year; a built batch starts
                    // as CREATED.
                    Assert.All(varAll, r => Assert.Equal("20200201|20200229|CREATED|35|EMPRESA " + r.BtsComIdnt, r.BtsBeginDate + "|" + r.BtsEndDate + "|" + r.BtsStCode + "|" + r.BtsUfCode + "|" + r.BtsComDesc));
                    // One root key covers every batch of one request, across companies.
                    Assert.Single(varAll.Select(r => r.BtsRootKey).Distinct());

                    funcFill(varForm, varCompanies[1], "02/2020", "03/2020", false, true);
                    List<BatchScan> varOne = funcWait<List<BatchScan>>(d, clsFormDriver.funcCall(varForm, "funcGetFormDataAsync"));
                    // 02/2020 to 03/2020 ends on 20200331, and with only CTe ticked a single batch
                    // is built.
                    Assert.Equal(varCompanies[1] + "|CTe|20200331", varOne.Single().BtsComIdnt + "|" + varOne.Single().BtsDocType + "|" + varOne.Single().BtsEndDate);
                    // Each build gets a new root key.
                    Assert.NotEqual(varAll[0].BtsRootKey, varOne[0].BtsRootKey);
                });
            });
        }
    }
}
