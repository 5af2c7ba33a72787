using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using clouddrive;
using data.fiscal.io;
using manager.fiscal.io;
using srv.fiscal.io;
using srv.fiscal.io.clouddrive;
using util.fiscal.io;
using vendor;
using Xunit;

namespace tests
{
    /// <summary>
    /// The channel form (frmChannelItem) through its handlers, its list and its dialogs, on the
    /// test database, the servers of .ci/servers and the vendor and cloud-drive stand-ins.
    /// </summary>
    public class ChannelFormTests : IDisposable
    {
        private const string consUser = "fiscaltest", consPassword = "Fiscal#Test1", consHome = "/home/fiscaltest/";
        private static readonly string[] consOffers = { "frmSalesInitial", "frmSalesPayed01", "frmMarketplace", "frmMktBanner" };
        private readonly clsVendorServer _Vendor;
        private readonly string[] _CNPJ;

        public ChannelFormTests()
        {
            TestDb.funcUse();
            _Vendor = new clsVendorServer(TestDb.funcFreePort());
            _Vendor.funcStart();
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", _Vendor.BaseUrl);
            _CNPJ = new[] { TestDb.funcNewCnpj(), TestDb.funcNewCnpj() };
            foreach (string varCNPJ in _CNPJ)
                new clsDataFilial().funcInsertAsync(new FilialView { CNPJ = varCNPJ, Nome = "Empresa " + varCNPJ }).Wait();
        }

        public void Dispose()
        {
            _Vendor.Dispose();
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", null);
        }

        #region [HELPERS]

        private static T F<T>(object pTarget, string pField) { return clsFormDriver.funcGet<T>(pTarget, pField); }

        private static void funcSet(object pTarget, string pField, object pValue)
        {
            pTarget.GetType().GetField(pField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pTarget, pValue);
        }

        private static T funcCtl<T>(Control pParent, string pName) where T : Control { return (T)pParent.Controls.Find(pName, true)[0]; }

        private static void funcClick(object pForm, string pHandler) { clsFormDriver.funcCall(pForm, pHandler, null, EventArgs.Empty); }

        /// <summary>
        /// Answers the dialogs from the form thread: the action given for the next dialog of that
        /// type, run after the dialog shows; the sales offers are closed and their names kept.
        /// </summary>
        private sealed class clsDialogs : IDisposable
        {
            public readonly List<string> Offers = new List<string>();
            private readonly List<KeyValuePair<string, Action<Form>>> _Answers = new List<KeyValuePair<string, Action<Form>>>();
            private readonly HashSet<Form> _Seen = new HashSet<Form>();
            private readonly Timer _Timer = new Timer { Interval = 50 };

            public clsDialogs()
            {
                _Timer.Tick += (s, e) =>
                {
                    foreach (Form varForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_Seen.Contains(f)).ToList())
                    {
                        string varType = varForm.GetType().Name;
                        int varIndex = _Answers.FindIndex(a => a.Key == varType);
                        if (consOffers.Contains(varType) || consOffers.Contains(varForm.Name))
                        {
                            _Seen.Add(varForm);
                            Offers.Add(varForm.Name);
                            varForm.Close();
                        }
                        else if (varIndex >= 0)
                        {
                            _Seen.Add(varForm);
                            Action<Form> varAction = _Answers[varIndex].Value;
                            _Answers.RemoveAt(varIndex);
                            varForm.BeginInvoke(new Action(() => { try { varAction(varForm); } catch { varForm.Close(); throw; } }));
                        }
                    }
                };
                _Timer.Start();
            }

            public void funcAnswer(string pType, Action<Form> pAction) { _Answers.Add(new KeyValuePair<string, Action<Form>>(pType, pAction)); }

            public bool Done { get { return _Answers.Count == 0; } }

            public void Dispose() { _Timer.Dispose(); }
        }

        /// <summary>
        /// Opens the form and waits for its data and for the test's companies in the list.
        /// </summary>
        private frmChannelItem funcOpen(clsFormDriver d, Channel pChannel)
        {
            frmChannelItem varForm = pChannel == null ? new frmChannelItem() : new frmChannelItem(pChannel);
            varForm.Show();
            ListView varList = F<ListView>(varForm, "lstCompanies");
            Assert.True(d.funcPump(() => !F<bool>(varForm, "_IsLoading") && _CNPJ.All(c => varList.Items.Cast<ListViewItem>().Any(i => i.Text == c))), "form loaded");
            return varForm;
        }

        /// <summary>
        /// Chooses proposal and medium as the user does (their handlers lay the form out).
        /// </summary>
        private static void funcChoose(clsFormDriver d, frmChannelItem pForm, string pProposal, string pType)
        {
            F<ComboBox>(pForm, "cbProposal").SelectedValue = pProposal;
            F<ComboBox>(pForm, "cbTypeInt").SelectedValue = pType;
            d.funcPump(() => false, 300);
        }

        /// <summary>
        /// The medium set without its handlers (a locked one would be reset).
        /// </summary>
        private static void funcForce(frmChannelItem pForm, string pProposal, string pType)
        {
            bool varLoading = F<bool>(pForm, "_IsLoading");
            funcSet(pForm, "_IsLoading", true);
            F<ComboBox>(pForm, "cbProposal").SelectedValue = pProposal;
            funcSet(pForm, "_TypeList", clsSrvGeral.funcGetChannelTypeList(pProposal));
            clsFormDriver.funcCall(pForm, "funcLoadChannelType");
            F<ComboBox>(pForm, "cbTypeInt").SelectedValue = pType;
            clsFormDriver.funcCall(pForm, "funcLoadEmailProtocol", pProposal);
            funcSet(pForm, "_IsLoading", varLoading);
        }

        private void funcCheckCompanies(frmChannelItem pForm)
        {
            foreach (ListViewItem varItem in F<ListView>(pForm, "lstCompanies").Items)
                varItem.Checked = _CNPJ.Contains(varItem.Text);
        }

        private static void funcSave(clsFormDriver d, frmChannelItem pForm)
        {
            funcClick(pForm, "btSalvar_Click");
            Assert.True(d.funcPump(() => pForm.IsDisposed), "saved and closed | " + string.Join(" || ", d.Messages));
        }

        private static Channel funcByName(string pName)
        {
            return new clsDataChannel().funcGetListAsync().Result.Single(r => r.Name == pName);
        }

        private static Channel funcMapped(clsFormDriver d, frmChannelItem pForm)
        {
            Task<Channel> varTask = (Task<Channel>)clsFormDriver.funcCall(pForm, "funcGetFormDataAsync", new Channel());
            Assert.True(d.funcPump(() => varTask.IsCompleted));
            return varTask.Result;
        }

        /// <summary>
        /// The channel form's network log-on; keeps what its finalizer's cancel throws.
        /// </summary>
        private sealed class clsNetworkProbe : clsNetworkService
        {
            public static Exception Error;
            public clsNetworkProbe() : base(@"\\srv\in", consUser, consPassword) { }
            protected override void Dispose(bool disposing) { try { base.Dispose(disposing); } catch (Exception ex) { Error = ex; } }
        }

        #endregion

        [Fact]
        public void M6_ChannelsAreSavedListedEditedRefusedAndDeleted()
        {
            string varName = "Pasta " + Guid.NewGuid().ToString("N"), varFtpName = "Ftp " + Guid.NewGuid().ToString("N"), varMailName = "Mail " + Guid.NewGuid().ToString("N");
            string varFolder = Path.Combine(Path.GetTempPath(), "fiscalio-in-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(varFolder);
            List<string> varOffers = null;
            clsFormDriver.funcRun(d =>
            {
                frmChannelItem varForm = funcOpen(d, null);
                funcChoose(d, varForm, "RECEIV", "FOLDER");
                Assert.Contains(F<TabPage>(varForm, "tabFolder"), F<TabControl>(varForm, "tabChannel").TabPages.Cast<TabPage>());
                F<TextBox>(varForm, "txName").Text = varName;
                F<NumericUpDown>(varForm, "txFrequency").Value = 15;
                F<ComboBox>(varForm, "cbMachine").SelectedValue = Environment.MachineName;
                funcCheckCompanies(varForm);
                F<CheckBox>(varForm, "ckNFeDocTom").Checked = F<CheckBox>(varForm, "ckCTeDocTom").Checked = true;
                F<TextBox>(varForm, "txFolder_FolderIn").Text = varFolder;
                F<ComboBox>(varForm, "cbFolder_ActionIn").SelectedValue = "MOVE";
                funcSave(d, varForm);

                // Refused without its folder, with the form's message.
                frmChannelItem varMissing = funcOpen(d, null);
                funcChoose(d, varMissing, "RECEIV", "FOLDER");
                F<ComboBox>(varMissing, "cbMachine").SelectedValue = Environment.MachineName;
                funcClick(varMissing, "btSalvar_Click");
                Assert.Contains("Informe o Diretório de Entrada.", d.funcWaitMessage("Operação Cancelada"));
                Assert.False(varMissing.IsDisposed);
                // A network folder with credentials: its log-on (mpr.dll) fails here and the form
                // says so. The failed log-on leaves its finalizer nothing to cancel: that call's
                // exception ends the manager (not the test host, which outlives it: hence the probe).
                F<TextBox>(varMissing, "txFolder_FolderIn").Text = @"\\srv\in";
                F<TextBox>(varMissing, "txFolder_UserId").Text = consUser;
                F<ComboBox>(varMissing, "cbFolder_ActionIn").SelectedValue = "MOVE";
                funcClick(varMissing, "btSalvar_Click");
                Assert.Contains(@"Falha ao testar o acesso ao diretório \\srv\in", d.funcWaitMessage("Falha ao testar"));
                Assert.False(varMissing.IsDisposed);
                Assert.Throws<DllNotFoundException>(() => new clsNetworkProbe());
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.Null(clsNetworkProbe.Error);
                varMissing.Close();

                // FTP outbound, e-mail inbound.
                frmChannelItem varFtp = funcOpen(d, null);
                funcChoose(d, varFtp, "SENDER", "FTP");
                F<TextBox>(varFtp, "txName").Text = varFtpName;
                F<TextBox>(varFtp, "txFtp_Server").Text = "127.0.0.1";
                F<TextBox>(varFtp, "txFtp_Port").Text = "2121";
                F<TextBox>(varFtp, "txFtp_UserId").Text = consUser;
                F<TextBox>(varFtp, "txFtp_Password").Text = consPassword;
                F<TextBox>(varFtp, "txFtp_FolderOut").Text = consHome + "saida";
                funcCheckCompanies(varFtp);
                funcSave(d, varFtp);

                frmChannelItem varMail = funcOpen(d, null);
                funcChoose(d, varMail, "RECEIV", "EMAIL");
                F<TextBox>(varMail, "txName").Text = varMailName;
                F<TextBox>(varMail, "txEmail_ServerIn").Text = "127.0.0.1";
                F<TextBox>(varMail, "txEmail_PortIn").Text = "1143";
                F<TextBox>(varMail, "txEmail_UserId").Text = consUser;
                F<TextBox>(varMail, "txEmail_Password").Text = consPassword;
                funcSave(d, varMail);
            });

            Channel varSaved = funcByName(varName);
            Assert.Equal(new[] { "RECEIV", "FOLDER", "15", Environment.MachineName, "", varFolder, "MOVE", "X", "X", "" },
                new[] { varSaved.Proposal, varSaved.TypeInt, varSaved.Frequency, varSaved.Machine, varSaved.RunOnServer, varSaved.Folder_FolderIn, varSaved.Folder_ActionIn, varSaved.NFeDocTom, varSaved.CTeDocTom, varSaved.ForAllCompanies });
            Assert.All(_CNPJ, c => Assert.NotNull(new clsDataChannelFilial().funcGetItemByKeyAsync(varSaved.ID, c).Result));
            TaskAction varTask = new clsDataTaskAction().funcGetItemAsync(false, "CHANNEL-" + varSaved.ID).Result;
            Assert.Equal(new[] { "CHANNEL", varSaved.ID, Environment.MachineName, "MINUTE", "15" }, new[] { varTask.Action, varTask.DocKey, varTask.Machine, varTask.FreqType, varTask.Frequency });

            Channel varFtpSaved = funcByName(varFtpName);
            Assert.Equal(new[] { "SENDER", "FTP", "FTP", "127.0.0.1", "2121", consUser, consPassword, consHome + "saida", "0" },
                new[] { varFtpSaved.Proposal, varFtpSaved.TypeInt, varFtpSaved.Ftp_Protocol, varFtpSaved.Ftp_Server, varFtpSaved.Ftp_Port, varFtpSaved.Ftp_UserId, varFtpSaved.Ftp_Password, varFtpSaved.Ftp_FolderOut, varFtpSaved.Frequency });
            Assert.Null(new clsDataTaskAction().funcGetItemAsync(false, "CHANNEL-" + varFtpSaved.ID).Result);
            Channel varMailSaved = funcByName(varMailName);
            Assert.Equal(new[] { "EMAIL", "IMAP", "127.0.0.1", "1143", consUser, consPassword, "MOVE", "Receber XML de " + consUser },
                new[] { varMailSaved.TypeInt, varMailSaved.Email_Protocol, varMailSaved.Email_ServerIn, varMailSaved.Email_PortIn, varMailSaved.Email_UserId, varMailSaved.Email_Password, varMailSaved.Email_ActionIn, varMailSaved.Description });

            clsFormDriver.funcRun(d =>
            {
                using (clsDialogs varDialogs = new clsDialogs())
                {
                    // Listed; edited: KEEP is locked, the offer shows and MOVE stays.
                    frmChannelManager varManager = new frmChannelManager("");
                    varManager.Show();
                    ListView varList = F<ListView>(varManager, "lstChannels");
                    Assert.True(d.funcPump(() => varList.Items.Cast<ListViewItem>().Any(i => i.Text == varName)));
                    varManager.Close();

                    frmChannelItem varForm = funcOpen(d, varSaved);
                    Assert.True(F<ListView>(varForm, "lstCompanies").Items.Cast<ListViewItem>().Where(i => _CNPJ.Contains(i.Text)).All(i => i.Checked));
                    ComboBox varAction = F<ComboBox>(varForm, "cbFolder_ActionIn");
                    varAction.SelectedValue = "KEEP";
                    Assert.True(d.funcPump(() => varDialogs.Offers.Count > 0 && (string)varAction.SelectedValue == "MOVE"));
                    F<TextBox>(varForm, "txName").Text = varName + " 2";
                    funcSave(d, varForm);
                    varOffers = varDialogs.Offers.ToList();
                }
            });
            Assert.Equal(new[] { "frmSalesInitial" }, varOffers);
            Channel varEdited = new clsDataChannel().funcGetItemAsync(false, varSaved.ID).Result;
            Assert.Equal(new[] { varName + " 2", "MOVE" }, new[] { varEdited.Name, varEdited.Folder_ActionIn });

            // Deleted from the list, with its companies and its task.
            clsFormDriver.funcRun(d =>
            {
                frmChannelManager varManager = new frmChannelManager("");
                varManager.Show();
                ListView varList = F<ListView>(varManager, "lstChannels");
                Assert.True(d.funcPump(() => varList.Items.Cast<ListViewItem>().Any(i => i.Text == varName + " 2")));
                varList.Items.Cast<ListViewItem>().First(i => i.Text == varName + " 2").Selected = true;
                funcClick(varManager, "btDelete_Click");
                Assert.True(d.funcPump(() => varList.Items.Count > 0 && varList.Items.Cast<ListViewItem>().All(i => i.Text != varName + " 2")));
                varManager.Close();
            });
            Assert.Null(new clsDataChannel().funcGetItemAsync(false, varSaved.ID).Result);
            Assert.All(_CNPJ, c => Assert.Null(new clsDataChannelFilial().funcGetItemByKeyAsync(varSaved.ID, c).Result));
            Assert.Null(new clsDataTaskAction().funcGetItemAsync(false, "CHANNEL-" + varSaved.ID).Result);
        }

        [Fact]
        public void M6_TheFolderActionWaitsForTheUserTheAddOnIsOfferedAndTheWebServerKept()
        {
            // The example add-on in the Plugins folder, not loaded by this process: the form loads it.
            PluginTests.funcInstallExample();
            ((System.Collections.IList)typeof(clsPluginService).GetField("_PluginList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            string varPluginName = "Plugin " + Guid.NewGuid().ToString("N"), varWebName = "Web " + Guid.NewGuid().ToString("N");
            clsFormDriver.funcRun(d =>
            {
                // A new folder channel has no action until the user picks one: the save asks for it.
                frmChannelItem varFolder = funcOpen(d, null);
                funcChoose(d, varFolder, "RECEIV", "FOLDER");
                Assert.Equal(-1, F<ComboBox>(varFolder, "cbFolder_ActionIn").SelectedIndex);
                F<TextBox>(varFolder, "txFolder_FolderIn").Text = Path.GetTempPath();
                F<ComboBox>(varFolder, "cbMachine").SelectedValue = Environment.MachineName;
                funcClick(varFolder, "btSalvar_Click");
                Assert.Contains("[Ação após processamento do XML] não informada.", d.funcWaitMessage("Operação Cancelada"));
                Assert.False(varFolder.IsDisposed);
                varFolder.Close();

                // The add-on is offered for the direction it declares (receiving).
                frmChannelItem varForm = funcOpen(d, null);
                ComboBox varPlugin = F<ComboBox>(varForm, "cbPlugin_Guid");
                funcChoose(d, varForm, "SENDER", "PLUGIN");
                Assert.DoesNotContain(varPlugin.Items.Cast<clsObjectType>(), i => i.Value == PluginTests.consGuid);
                funcChoose(d, varForm, "RECEIV", "PLUGIN");
                Assert.Contains(varPlugin.Items.Cast<clsObjectType>(), i => i.Value == PluginTests.consGuid && i.Name == "Exemplo de plugin");
                varPlugin.SelectedValue = PluginTests.consGuid;
                F<TextBox>(varForm, "txName").Text = varPluginName;
                F<ComboBox>(varForm, "cbMachine").SelectedValue = Environment.MachineName;
                funcCheckCompanies(varForm);
                funcSave(d, varForm);

                // An inbound web API with a server typed by the user keeps it.
                frmChannelItem varWeb = funcOpen(d, null);
                funcChoose(d, varWeb, "RECEIV", "APIWEB");
                F<ComboBox>(varWeb, "cbHttpSrvIn_IPAddress").Text = "srv-fiscal";
                F<TextBox>(varWeb, "txHttpSrvIn_Port").Text = "18581";
                F<TextBox>(varWeb, "txName").Text = varWebName;
                F<ComboBox>(varWeb, "cbMachine").SelectedValue = Environment.MachineName;
                funcSave(d, varWeb);
            });
            Channel varWebSaved = funcByName(varWebName);
            clsFormDriver.funcRun(d =>
            {
                frmChannelItem varAgain = funcOpen(d, varWebSaved);
                Assert.Equal(new[] { "srv-fiscal", "18581" }, new[] { F<ComboBox>(varAgain, "cbHttpSrvIn_IPAddress").Text, F<TextBox>(varAgain, "txHttpSrvIn_Port").Text });
                varAgain.Close();
            });
            Assert.Equal(new[] { "PLUGIN", PluginTests.consGuid, "Receber XML de Exemplo de plugin" }, new[] { funcByName(varPluginName).TypeInt, funcByName(varPluginName).Plugin_Guid, funcByName(varPluginName).Description });
            Assert.Equal("Receber XML de http://srv-fiscal:18581", varWebSaved.Description);
        }

        [Fact]
        public void M7_ConnectionTestsAndMarketplaceButtons()
        {
            ChannelServiceTests.funcServers();
            using (clsCloudDriveServer varDrive = new clsCloudDriveServer(TestDb.funcFreePort(), "ana@drive.test"))
            {
                varDrive.funcStart();
                Environment.SetEnvironmentVariable(clsOAuthService.consOAuthUrlSetting, varDrive.BaseUrl);
                Environment.SetEnvironmentVariable(clsCloudDriveGraph.consCloudDriveUrlSetting, varDrive.BaseUrl);
                Environment.SetEnvironmentVariable("BROWSER", "mono " + typeof(clsCloudDriveServer).Assembly.Location + " browse");
                try
                {
                    clsFormDriver.funcRun(d =>
                    {
                        frmChannelItem varForm = funcOpen(d, null);
                        funcChoose(d, varForm, "RECEIV", "FTP");
                        F<TextBox>(varForm, "txFtp_Server").Text = "127.0.0.1";
                        F<TextBox>(varForm, "txFtp_Port").Text = "2121";
                        F<TextBox>(varForm, "txFtp_UserId").Text = consUser;
                        F<TextBox>(varForm, "txFtp_Password").Text = consPassword;
                        F<TextBox>(varForm, "txFtp_FolderIn").Text = consHome + "entrada";
                        funcClick(varForm, "btFtp_Test_Click");
                        Assert.Contains("Diretório de Entrada existe", d.funcWaitMessage("Conexão com Servidor FTP realizada com sucesso"));
                        F<TextBox>(varForm, "txFtp_Password").Text = "errada";
                        funcClick(varForm, "btFtp_Test_Click");
                        Assert.StartsWith("Fiscal.io - Erro|", d.funcWaitMessage("O teste de conexão falhou"));

                        funcChoose(d, varForm, "RECEIV", "EMAIL");
                        F<TextBox>(varForm, "txEmail_ServerIn").Text = "127.0.0.1";
                        F<TextBox>(varForm, "txEmail_PortIn").Text = "1143";
                        F<TextBox>(varForm, "txEmail_UserId").Text = consUser;
                        F<TextBox>(varForm, "txEmail_Password").Text = consPassword;
                        funcClick(varForm, "btEmail_Test_Click");
                        d.funcWaitMessage("Servidor de Entrada : Conexão com Sucesso");

                        // Cloud drive: the medium is locked (offer, type reset); the test signs in.
                        using (clsDialogs varDialogs = new clsDialogs())
                        {
                            F<ComboBox>(varForm, "cbTypeInt").SelectedValue = "CDRIVE";
                            Assert.True(d.funcPump(() => varDialogs.Offers.Count > 0 && (string)F<ComboBox>(varForm, "cbTypeInt").SelectedValue != "CDRIVE"));
                        }
                        funcForce(varForm, "RECEIV", "CDRIVE");
                        F<TextBox>(varForm, "txCloudDriveFolderIn").Text = "Documentos/XML";
                        F<ComboBox>(varForm, "cbCloudDriveOAuthType").SelectedValue = "OAUTH-PUBLIC";
                        F<ComboBox>(varForm, "cbCloudDriveActionIn").SelectedValue = "MOVE";
                        funcClick(varForm, "btCloudDriveTest_Click");
                        d.funcWaitMessage("Conexão de Entrada : Conexão com Sucesso");
                        Assert.Equal("ana@drive.test", F<Label>(varForm, "lbCloudDriveUserIdent").Text);
                        Assert.Equal("ana@drive.test", F<string>(varForm, "_OAuth20UserName"));

                        // Marketplace: a failed validation tells no success; the vendor refuses.
                        d.Messages.Clear();
                        funcClick(varForm, "btMLivreSend_Click");
                        funcClick(varForm, "btMLivreAuth_Click");
                        d.funcPump(() => d.Messages.Count >= 2);
                        d.funcPump(() => false, 500);
                        Assert.Equal(2, d.Messages.Count(m => m.StartsWith("Operação Cancelada|")));
                        Assert.DoesNotContain(d.Messages, m => m.Contains("sucesso"));
                        F<ListView>(varForm, "lstCompanies").Items.Cast<ListViewItem>().First(i => i.Text == _CNPJ[0]).Checked = true;
                        F<TextBox>(varForm, "txMLivreEmail").Text = "dono@loja.test";
                        d.Messages.Clear();
                        funcClick(varForm, "btMLivreSend_Click");
                        Assert.Contains("exige um plano pago", d.funcWaitMessage("Fiscal.io - Erro"));
                        funcClick(varForm, "btMLivreAuth_Click");
                        d.funcPump(() => d.Messages.Count >= 2);
                        Assert.DoesNotContain(d.Messages, m => m.Contains("sucesso"));
                        Assert.Equal(2, d.Messages.Count(m => m.Contains("exige um plano pago")));
                        varForm.Close();
                    });
                }
                finally
                {
                    Environment.SetEnvironmentVariable(clsOAuthService.consOAuthUrlSetting, null);
                    Environment.SetEnvironmentVariable(clsCloudDriveGraph.consCloudDriveUrlSetting, null);
                    Environment.SetEnvironmentVariable("BROWSER", null);
                }
            }
        }

        [Fact]
        public void M7_DialogsChangeTheSavedChannel()
        {
            string varMailName = "Mail " + Guid.NewGuid().ToString("N"), varFtpName = "Ftp " + Guid.NewGuid().ToString("N");
            clsFormDriver.funcRun(d =>
            {
                using (clsDialogs varDialogs = new clsDialogs())
                {
                    frmChannelItem varForm = funcOpen(d, null);
                    funcChoose(d, varForm, "SENDER", "EMAIL");
                    F<TextBox>(varForm, "txName").Text = varMailName;
                    F<TextBox>(varForm, "txEmail_ServerOut").Text = "127.0.0.1";
                    F<TextBox>(varForm, "txEmail_PortOut").Text = "1587";
                    F<TextBox>(varForm, "txEmail_UserId").Text = consUser + "@localhost.test";
                    F<TextBox>(varForm, "txEmail_Password").Text = consPassword;
                    F<TextBox>(varForm, "txEmail_MailBox").Text = "contabil@escritorio.test";
                    F<TextBox>(varForm, "txEmail_Subject").Text = "XML";
                    F<CheckBox>(varForm, "ckNFeDocTom").Checked = true;
                    F<CheckBox>(varForm, "ckDocOutNotFisFile").Checked = true;

                    varDialogs.funcAnswer("frmChannelScope", f =>
                    {
                        funcCtl<TextBox>(f, "txScope").Text = "offline_access";
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        funcCtl<Button>(f, "btConfirmar").PerformClick();
                    });
                    clsFormDriver.funcCall(varForm, "lkEmail_UrlScope_LinkClicked", null, null);
                    Assert.True(d.funcPump(() => varDialogs.Done && F<List<ChannelScope>>(varForm, "_ChannelScopeList").Count == 1));

                    varDialogs.funcAnswer("frmChannelFileMask", f =>
                    {
                        funcCtl<TextBox>(f, "txNotFisMask").Text = "NOTFIS_#CNPJ#.txt";
                        funcCtl<Button>(f, "btConfirmar").PerformClick();
                    });
                    clsFormDriver.funcCall(varForm, "lkbDocOutNameLayout_LinkClicked", null, null);
                    Assert.True(d.funcPump(() => varDialogs.Done && F<Channel>(varForm, "_clsChannel").DocOutNotFisMask == "NOTFIS_#CNPJ#.txt"));

                    varDialogs.funcAnswer("frmDynText", f =>
                    {
                        funcCtl<ListBox>(f, "lstFields").SelectedItem = "#CNPJ#";
                        funcCtl<TextBox>(f, "txText").Select(3, 0);
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        funcCtl<Button>(f, "btConfirmar").PerformClick();
                    });
                    clsFormDriver.funcCall(varForm, "lkbEmail_Subject_LinkClicked", null, null);
                    Assert.True(d.funcPump(() => varDialogs.Done && F<TextBox>(varForm, "txEmail_Subject").Text == "XML#CNPJ#"));
                    funcSave(d, varForm);

                    frmChannelItem varFtp = funcOpen(d, null);
                    funcChoose(d, varFtp, "SENDER", "FTP");
                    F<TextBox>(varFtp, "txName").Text = varFtpName;
                    F<TextBox>(varFtp, "txFtp_Server").Text = "127.0.0.1";
                    F<TextBox>(varFtp, "txFtp_Port").Text = "2121";
                    F<TextBox>(varFtp, "txFtp_UserId").Text = consUser;
                    F<TextBox>(varFtp, "txFtp_Password").Text = consPassword;
                    F<TextBox>(varFtp, "txFtp_FolderOut").Text = "saida";
                    varDialogs.funcAnswer("frmDynFolder", f =>
                    {
                        funcCtl<ListBox>(f, "lstFields").SelectedItem = "#ANO#";
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        funcCtl<Button>(f, "btConfirmar").PerformClick();
                    });
                    clsFormDriver.funcCall(varFtp, "lkbFtp_DynOut_LinkClicked", null, null);
                    Assert.True(d.funcPump(() => varDialogs.Done && F<TextBox>(varFtp, "txFtp_FolderOut").Text == "saida/#ANO#"));
                    funcSave(d, varFtp);
                }
            });
            Channel varMail = funcByName(varMailName);
            Assert.Equal(new[] { "XML#CNPJ#", "NOTFIS_#CNPJ#.txt", "X" }, new[] { varMail.Email_Subject, varMail.DocOutNotFisMask, varMail.DocOutNotFisFile });
            Assert.Equal(new[] { "offline_access" }, new clsDataChannelScope().funcGetListByChannelAsync(varMail.ID).Result.Select(r => r.Scope));
            Assert.Equal("/saida/#ANO#", funcByName(varFtpName).Ftp_FolderOut);
        }

        [Fact]
        public void M7_ManagersAddAndRemoveWhatTheFormsListsShow()
        {
            string varFlow = "Fluxo " + Guid.NewGuid().ToString("N"), varTag = "Etiqueta " + Guid.NewGuid().ToString("N"), varSyst = "Sistema " + Guid.NewGuid().ToString("N");
            clsFormDriver.funcRun(d =>
            {
                using (clsDialogs varDialogs = new clsDialogs())
                {
                    frmChannelItem varForm = funcOpen(d, null);
                    funcChoose(d, varForm, "RECEIV", "FOLDER");
                    Func<string, string, bool> varListed = (pCombo, pText) => F<ComboBox>(varForm, pCombo).Items.Cast<object>().Any(o => F<ComboBox>(varForm, pCombo).GetItemText(o) == pText);
                    // Deletes the item in the manager the form's button opens; the form's list then lacks it.
                    Action<string, string, string, string, string> funcDelete = (pButton, pManager, pList, pCombo, pText) =>
                    {
                        varDialogs.funcAnswer(pManager, f =>
                        {
                            ListBox varList = F<ListBox>(f, pList);
                            Func<object, bool> varIsIt = o => varList.GetItemText(o) == pText;
                            d.funcPump(() => varList.Items.Cast<object>().Any(varIsIt));
                            varList.SelectedItem = varList.Items.Cast<object>().First(varIsIt);
                            funcCtl<Button>(f, "btDelete").PerformClick();
                            d.funcPump(() => !varList.Items.Cast<object>().Any(varIsIt));
                            f.Close();
                        });
                        funcClick(varForm, pButton);
                        Assert.True(d.funcPump(() => varDialogs.Done && !varListed(pCombo, pText) && !Application.OpenForms.Cast<Form>().Any(o => o.GetType().Name == pManager)));
                    };

                    // Locked for an unpaid customer: the offer.
                    funcClick(varForm, "btWorkFlow_Click");
                    Assert.True(d.funcPump(() => varDialogs.Offers.Count == 1));
                    // As a customer with the plan.
                    funcSet(varForm, "varFeatAdvancFilter", "");

                    // Each manager is answered whole (add, rename, delete, close) while it shows.
                    varDialogs.funcAnswer("frmWorkFlowManager", f =>
                    {
                        funcCtl<TextBox>(f, "txDescription").Text = varFlow;
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        d.funcPump(() => F<ListBox>(f, "lstWorkFlow").Items.Cast<WorkFlow>().Any(w => w.Description == varFlow));
                        f.Close();
                    });
                    varDialogs.funcAnswer("frmWorkFlowTypeSelect", f =>
                    {
                        BrightIdeasSoftware.ObjectListView varTypes = F<BrightIdeasSoftware.ObjectListView>(f, "lsvWorkFlowType");
                        varTypes.Items[varTypes.FilteredObjects.Cast<clsObjectType>().ToList().FindIndex(t => t.Value == "PROC-CHANNEL-IN")].Selected = true;
                        funcClick(f, "btConfirmar_Click");
                    });
                    funcClick(varForm, "btWorkFlow_Click");
                    Assert.True(d.funcPump(() => varDialogs.Done && varListed("cbWorkFlow", varFlow)));
                    funcDelete("btWorkFlow_Click", "frmWorkFlowManager", "lstWorkFlow", "cbWorkFlow", varFlow);

                    // Tags: added and renamed, then deleted.
                    varDialogs.funcAnswer("frmTags", f =>
                    {
                        ListBox varList = F<ListBox>(f, "lstTags");
                        funcCtl<TextBox>(f, "txNome").Text = varTag;
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        d.funcPump(() => varList.Items.Cast<Tag>().Any(t => t.Nome == varTag));
                        varList.SelectedItem = varList.Items.Cast<Tag>().First(t => t.Nome == varTag);
                        funcCtl<TextBox>(f, "txNome").Text = varTag + " B";
                        funcCtl<Button>(f, "btRename").PerformClick();
                        d.funcPump(() => varList.Items.Cast<Tag>().Any(t => t.Nome == varTag + " B"));
                        f.Close();
                    });
                    funcClick(varForm, "btDocInTagValue_Click");
                    Assert.True(d.funcPump(() => varDialogs.Done && varListed("cbDocInTagValue", varTag + " B")));
                    funcDelete("btDocInTagValue_Click", "frmTags", "lstTags", "cbDocInTagValue", varTag + " B");

                    // External systems: added in the form of its type, then deleted.
                    varDialogs.funcAnswer("frmExtSystManager", f =>
                    {
                        funcCtl<Button>(f, "btAdd").PerformClick();
                        d.funcPump(() => F<ListBox>(f, "lstExtSyst").Items.Cast<ExtSyst>().Any(x => x.Description == varSyst));
                        f.Close();
                    });
                    varDialogs.funcAnswer("frmExtSystDomFisc", f =>
                    {
                        funcCtl<TextBox>(f, "txDescription").Text = varSyst;
                        funcCtl<ComboBox>(f, "cbDbaType").SelectedValue = "POSTGRESQL";
                        funcCtl<Button>(f, "btSave").PerformClick();
                    });
                    funcClick(varForm, "btDocOutRecycle_Click");
                    Assert.True(d.funcPump(() => varDialogs.Done && varListed("cbDocOutRecycle", varSyst)));
                    funcDelete("btDocOutRecycle_Click", "frmExtSystManager", "lstExtSyst", "cbDocOutRecycle", varSyst);
                    varForm.Close();
                }
            });
        }

        [Fact]
        public void Validators_ReportTheMissingFieldsOfEachMedium()
        {
            clsFormDriver.funcRun(d =>
            {
                frmChannelItem varForm = funcOpen(d, null);
                // (proposal, medium, validator, lines expected with the fields empty)
                var varCases = new[]
                {
                    new { P = "", T = "", V = "funcValidaChannelData", Lines = new[] { "Informe o objetivo do canal", "Informe a meio de integração do canal" } },
                    new { P = "RECEIV", T = "FOLDER", V = "funcValidaFolderData", Lines = new[] { "Informe o Diretório de Entrada.", "[Ação após processamento do XML] não informada." } },
                    new { P = "SENDER", T = "FOLDER", V = "funcValidaFolderData", Lines = new[] { "Informe o Diretório de Saida." } },
                    new { P = "RECEIV", T = "FTP", V = "funcValidaFtpData", Lines = new[] { "O Servidor não foi informado", "A Porta não foi informada", "O Usuário não foi informado", "A Senha não foi informada", "Informe o Diretório de Entrada" } },
                    new { P = "SENDER", T = "EMAIL", V = "funcValidaEmailData", Lines = new[] { "O Servidor de Saída não foi informado", "A Porta para o Servidor de Saída", "O Email de Origem não foi informado", "Destinatário", "O Usuário de E-mail", "A Senha" } },
                    new { P = "RECEIV", T = "APIWEB", V = "funcValidaHttpSrvData", Lines = new[] { "O Servidor não foi informado", "A Porta não foi informada" } },
                    new { P = "SENDER", T = "APISOC", V = "funcValidaSockSrvData", Lines = new[] { "O Servidor não foi informado", "A Porta não foi informada" } },
                    new { P = "SENDER", T = "QUESTOR", V = "funcValidaQuestorData", Lines = new[] { "licença do Questor" } },
                    new { P = "RECEIV", T = "OMIE", V = "funcValidaOmieData", Lines = new[] { "App Key", "App Secret" } },
                    new { P = "RECEIV", T = "PLUGIN", V = "funcValidaPluginData", Lines = new[] { "Informe a extensão" } },
                    new { P = "RECEIV", T = "CDRIVE", V = "funcValidaCloudDriveData", Lines = new[] { "Faça um teste de conexão", "Informe o Diretório de Entrada." } }
                };
                F<ComboBox>(varForm, "cbMachine").SelectedIndex = F<ComboBox>(varForm, "cbFolder_ActionIn").SelectedIndex = -1;
                foreach (var varCase in varCases)
                {
                    funcForce(varForm, varCase.P, varCase.T);
                    d.Messages.Clear();
                    object[] varArgs = varCase.V == "funcValidaEmailData" || varCase.V == "funcValidaCloudDriveData" ? new object[] { false } : new object[0];
                    Assert.False((bool)clsFormDriver.funcCall(varForm, varCase.V, varArgs), varCase.V);
                    string varMessage = d.funcWaitMessage("Operação Cancelada");
                    Assert.All(varCase.Lines, l => Assert.Contains(l, varMessage));
                }

                // Filled in, each passes (e-mail: an address as user needs no separate origin).
                funcForce(varForm, "RECEIV", "OMIE");
                F<TextBox>(varForm, "txOmieAppKey").Text = "chave";
                Assert.False((bool)clsFormDriver.funcCall(varForm, "funcValidaOmieData"));
                F<TextBox>(varForm, "txOmieAppSecret").Text = "segredo";
                Assert.True((bool)clsFormDriver.funcCall(varForm, "funcValidaOmieData"));
                funcForce(varForm, "SENDER", "EMAIL");
                foreach (string varBox in new[] { "txEmail_ServerOut", "txEmail_PortOut", "txEmail_Password", "txEmail_MailBox" }) F<TextBox>(varForm, varBox).Text = "x";
                F<TextBox>(varForm, "txEmail_UserId").Text = "envio@empresa.test";
                Assert.True((bool)clsFormDriver.funcCall(varForm, "funcValidaEmailData", false));
                F<TextBox>(varForm, "txEmail_UserId").Text = "envio@doc.example";
                Assert.False((bool)clsFormDriver.funcCall(varForm, "funcValidaEmailData", false));
                Assert.Contains("'@doc.example'", d.funcWaitMessage("Operação Cancelada"));
                F<TextBox>(varForm, "txName").Text = new string('n', 200);
                Assert.False((bool)clsFormDriver.funcCall(varForm, "funcValidaChannelData"));
                Assert.Contains("menos de 200 caracteres", d.funcWaitMessage("Operação Cancelada"));
                varForm.Close();
            });
        }

        [Fact]
        public void FormData_MapsTheFieldsOfEachMedium()
        {
            clsFormDriver.funcRun(d =>
            {
                frmChannelItem varForm = funcOpen(d, null);
                // The handlers (feature locks) stay out: only the mapping is read.
                funcSet(varForm, "_IsLoading", true);
                Action<string, string> varText = (pBox, pValue) => F<TextBox>(varForm, pBox).Text = pValue;

                funcForce(varForm, "RECEIV", "FOLDER");
                varText("txFolder_FolderIn", @"\\srv\in");
                F<CheckBox>(varForm, "ckFolder_SubDirIn").Checked = true;
                F<ComboBox>(varForm, "cbMachine").SelectedValue = clsSrvGeral.consServerMachine;
                Channel varChannel = funcMapped(d, varForm);
                Assert.Equal(new[] { @"\\srv\in", "X", "X", "", "Receber XML de \\\\srv\\in" }, new[] { varChannel.Folder_FolderIn, varChannel.Folder_SubDirIn, varChannel.RunOnServer, varChannel.Machine, varChannel.Name });

                funcForce(varForm, "SENDER", "FTP");
                varText("txFtp_FolderOut", @"out\xml\");
                Assert.Equal(new[] { "/out/xml", "0", "Enviar XML para /out/xml" }, new[] { (varChannel = funcMapped(d, varForm)).Ftp_FolderOut, varChannel.Frequency, varChannel.Description });

                funcForce(varForm, "SENDER", "EMAIL");
                varText("txEmail_MailBox", "a@b.test");
                F<CheckBox>(varForm, "ckEmail_OAuth20").Checked = false;
                varChannel = funcMapped(d, varForm);
                Assert.Equal(new[] { "SMTP", "outlook.office365.com", "YOUR_CLIENT_ID", "Enviar XML para a@b.test" }, new[] { varChannel.Email_Protocol, varChannel.UrlEndpoint, varChannel.ClientId, varChannel.Description });

                funcForce(varForm, "RECEIV", "APIWEB");
                varText("txHttpSrvIn_Port", "8080");
                Assert.Equal("8080", funcMapped(d, varForm).HttpSrvIn_Port);

                funcForce(varForm, "SENDER", "APISOC");
                varText("txSockSrvOut_IPAddress", "10.0.0.1");
                varText("txSockSrvOut_Port", "9000");
                Assert.Equal("Enviar XML para 10.0.0.1:9000", funcMapped(d, varForm).Description);

                funcForce(varForm, "SENDER", "QUESTOR");
                varText("txQuestorIdent", "12345678000199");
                Assert.Equal(new[] { "12345678000199", "Enviar XML para Questor SYN" }, new[] { (varChannel = funcMapped(d, varForm)).Questor_Ident, varChannel.Description });

                funcForce(varForm, "RECEIV", "OMIE");
                varText("txOmieAppKey", "k");
                varText("txOmieAppSecret", "s");
                Assert.Equal(new[] { "k", "s", "Receber XML de Omie" }, new[] { (varChannel = funcMapped(d, varForm)).OmieAppKey, varChannel.OmieAppSecret, varChannel.Description });

                funcForce(varForm, "RECEIV", "MLIVRE");
                varText("txMLivreEmail", "loja@ml.test");
                Assert.Equal(new[] { "loja@ml.test", "Receber XML de Mercado Livre" }, new[] { (varChannel = funcMapped(d, varForm)).MLivreEmail, varChannel.Description });

                funcForce(varForm, "RECEIV", "CDRIVE");
                F<ComboBox>(varForm, "cbCloudDriveOAuthType").SelectedValue = "OAUTH-PRIVATE";
                varText("txCloudDriveClientId", "cliente");
                varText("txCloudDriveFolderIn", @"\Docs\XML\");
                varChannel = funcMapped(d, varForm);
                Assert.Equal(new[] { "OAUTH-PRIVATE", "cliente", "Docs/XML", "Receber XML de Cloud Drive" }, new[] { varChannel.CloudDriveOAuthType, varChannel.CloudDriveClientId, varChannel.CloudDriveFolderIn, varChannel.Description });
                varForm.Close();

                // A local inbound and a shared outbound folder: the credentials can be entered.
                frmChannelItem varShare = funcOpen(d, new Channel { ID = "FD-SHARE", Proposal = "SENDER", TypeInt = "FOLDER", Folder_FolderIn = @"C:\in", Folder_FolderOut = @"\\srv\out" });
                Assert.True(F<TextBox>(varShare, "txFolder_UserId").Enabled);
                varShare.Close();
            });
        }
    }
}
