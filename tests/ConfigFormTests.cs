/*
 * Drives the settings window through its private handlers and fields by reflection, using
 * clsFormDriver, on the window thread that funcRun pumps. Each test opens frmConfig on a tab and
 * waits for varScreenLoaded. It then edits controls, calls btSalvar_Click and waits for the window
 * to dispose itself. Saved values are read back twice: from the configuration and parameter
 * tables, off the window thread, and from a second window. The advanced test moves the manager to
 * a service database and user, and restores the test database, user names and buffers in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrightIdeasSoftware;
using data.fiscal.io;
using manager.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// The settings window (frmConfig) through its handlers: each tab's save read back by a new
    /// window and by the parameters as the service reads them; cancel; plugins; the opening tab.
    /// </summary>
    public class ConfigFormTests
    {
        /// <summary>
        /// Every test starts on the test database, because the advanced test switches the
        /// connection while it runs.
        /// </summary>
        public ConfigFormTests()
        {
            TestDb.funcUse();
        }

        /// <summary>
        /// Reads a private field of the window, usually a control, by its name.
        /// </summary>
        private static T F<T>(object pTarget, string pField) { return clsFormDriver.funcGet<T>(pTarget, pField); }

        private static frmConfig funcOpen(clsFormDriver d, frmConfig.enTabConfig pTab)
        {
            frmConfig varForm = new frmConfig(pTab);
            varForm.Show();
            // funcPump returns false when the flag never turns true, which fails the open.
            Assert.True(d.funcPump(() => F<bool>(varForm, "varScreenLoaded")), "form loaded");
            return varForm;
        }

        private static void funcSave(clsFormDriver d, frmConfig pForm)
        {
            // The save handler runs directly with a null sender. A successful save closes the
            // window, and a failed one leaves every captured message in the assertion text.
            clsFormDriver.funcCall(pForm, "btSalvar_Click", null, EventArgs.Empty);
            Assert.True(d.funcPump(() => pForm.IsDisposed), "saved and closed | " + string.Join(" || ", d.Messages));
        }

        /// <summary>
        /// pGlobal is true by default; per-user settings such as thread priority and logger type
        /// are read with false.
        /// </summary>
        private static string funcParam(string pKey, bool pGlobal = true)
        {
            // Off the window's thread: its context would wait for this very thread.
            return Task.Run(() => new clsDataParameter().funcGetAsync(pKey, false, pGlobal, false)).Result;
        }

        private static Configuration funcConfig()
        {
            // The configuration row is read with an empty key, off the window thread for the same
            // reason as funcParam.
            return Task.Run(() => new clsDataConfig().funcGetItemByKeyAsync(string.Empty, false)).Result;
        }

        [Fact]
        public void M5_TheWindowOpensOnTheTabOfTheEnum()
        {
            clsFormDriver.funcRun(d =>
            {
                // Each enum value is paired with the tab it must open; 99, outside the enum, falls
                // back to tabOption.
                foreach (var varCase in new[] { Tuple.Create(frmConfig.enTabConfig.ProxyData, "tabProxy"), Tuple.Create(frmConfig.enTabConfig.OptionData, "tabOption"),
                    Tuple.Create(frmConfig.enTabConfig.EdiProceda, "tabEdiProc"), Tuple.Create(frmConfig.enTabConfig.Advanced, "tabAdvanced"),
                    Tuple.Create(frmConfig.enTabConfig.Plugin, "tabPlugin"), Tuple.Create(frmConfig.enTabConfig.Export, "tabExport"),
                    Tuple.Create((frmConfig.enTabConfig)99, "tabOption") })
                {
                    frmConfig varForm = funcOpen(d, varCase.Item1);
                    Assert.Equal(varCase.Item2, F<TabControl>(varForm, "tabData").SelectedTab.Name);
                    varForm.Dispose();
                }
                // No message box may appear while any of these windows opens.
                Assert.Empty(d.Messages);
            });
        }

        [Fact]
        public void M5_ProxyIsSavedInTheConfiguration()
        {
            // A unique address, so the read-back can't match an earlier run.
            string varAddress = "proxy-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".local";
            clsFormDriver.funcRun(d =>
            {
                frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.ProxyData);
                // The database tab shows the connection in use.
                Assert.Contains("fiscal_test", F<TextBox>(varForm, "txDbaConStr").Text);
                Assert.DoesNotContain("Password=fiscal", F<TextBox>(varForm, "txDbaConStr").Text);
                F<TextBox>(varForm, "txProxyAddress").Text = varAddress;
                F<TextBox>(varForm, "txProxyPort").Text = "3128";
                F<TextBox>(varForm, "txUserID").Text = "fiscal";
                F<TextBox>(varForm, "txSenha").Text = "S3nha!";
                F<CheckBox>(varForm, "ckProxyNotForLocal").Checked = true;
                funcSave(d, varForm);

                Configuration varConfig = funcConfig();
                Assert.Equal(varAddress, varConfig.ProxyAddress);
                Assert.Equal("3128", varConfig.ProxyPort);
                // The checkbox is stored as "S". The password is stored encrypted and decrypts
                // back to what was typed, and a new window shows it decrypted.
                Assert.Equal("S", varConfig.ProxyNotForLocal);
                Assert.NotEqual("S3nha!", varConfig.ProxyPassword);
                Assert.Equal("S3nha!", new clsSecurity().funcDecryptSymetric(varConfig.ProxyPassword, false));

                frmConfig varAgain = funcOpen(d, frmConfig.enTabConfig.ProxyData);
                Assert.Equal(varAddress, F<TextBox>(varAgain, "txProxyAddress").Text);
                Assert.Equal("3128", F<TextBox>(varAgain, "txProxyPort").Text);
                Assert.Equal("S3nha!", F<TextBox>(varAgain, "txSenha").Text);
                Assert.True(F<CheckBox>(varAgain, "ckProxyNotForLocal").Checked);
                varAgain.Dispose();
            });
        }

        [Fact]
        public void M5_OptionsAreSavedInTheConfigurationAndTheChannelParameter()
        {
            clsFormDriver.funcRun(d =>
            {
                frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.OptionData);
                // Each value is the opposite of what is shown, so the save always changes
                // something. The rounding is 5 when 3 is shown, and 3 otherwise.
                bool varSum = !F<CheckBox>(varForm, "ckShowRepSum").Checked;
                bool varJurVal = !F<CheckBox>(varForm, "ckNotExportWithoutJurVal").Checked;
                int varRound = F<NumericUpDown>(varForm, "txRoundValue").Value == 3 ? 5 : 3;
                F<CheckBox>(varForm, "ckShowRepSum").Checked = varSum;
                F<CheckBox>(varForm, "ckNotExportWithoutJurVal").Checked = varJurVal;
                F<NumericUpDown>(varForm, "txRoundValue").Value = varRound;
                F<ComboBox>(varForm, "cbViewerPDFType").SelectedValue = "SYSTEM";
                funcSave(d, varForm);

                Configuration varConfig = funcConfig();
                Assert.Equal(varSum ? "S" : "", varConfig.ShowRepSum);
                Assert.Equal(varRound.ToString(), varConfig.RoundValue);
                Assert.Equal("SYSTEM", varConfig.ViewerPDFType);
                // The channel form reads this one as a parameter: set means "not required".
                Assert.Equal(varJurVal, !clsFunction.IsEmpty(funcParam("NotExportWithoutJurVal")));

                frmConfig varAgain = funcOpen(d, frmConfig.enTabConfig.OptionData);
                Assert.Equal(varSum, F<CheckBox>(varAgain, "ckShowRepSum").Checked);
                Assert.Equal(varRound, F<NumericUpDown>(varAgain, "txRoundValue").Value);
                Assert.Equal("SYSTEM", F<ComboBox>(varAgain, "cbViewerPDFType").SelectedValue);
                varAgain.Dispose();
            });
        }

        [Fact]
        public void M5_EdiProcedaFieldsAreSavedAsParameters()
        {
            // A unique value, so the parameter read-back proves this save.
            string varTag = "vFrete" + Guid.NewGuid().ToString("N").Substring(0, 6);
            clsFormDriver.funcRun(d =>
            {
                frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.EdiProceda);
                F<TextBox>(varForm, "txDocOutFreightValue").Text = varTag;
                F<TextBox>(varForm, "txtOutGrossWeight").Text = "pesoB";
                funcSave(d, varForm);

                // EDI fields are stored as global parameters with the EDIPROC- prefix.
                Assert.Equal(varTag, funcParam("EDIPROC-DocOutFreightValue"));
                Assert.Equal("pesoB", funcParam("EDIPROC-OutGrossWeight"));
                frmConfig varAgain = funcOpen(d, frmConfig.enTabConfig.EdiProceda);
                Assert.Equal(varTag, F<TextBox>(varAgain, "txDocOutFreightValue").Text);
                varAgain.Dispose();
            });
        }

        [Fact]
        public async Task M5_AdvancedFieldsAreSavedAsTheServiceReadsThem()
        {
            // The manager on a service's database, working as its profile (as at its start): U1,
            // the user that the server manager gives its services.
            SvcRun varRun = new SvcRun();
            // Gives the service database a configuration row for U1, then points the manager at
            // that database. The buffer reset keeps values from the test database from leaking in.
            await varRun.funcExecAsync("INSERT INTO configuration (id) VALUES ('U1')");
            new clsDbaFactory().funcSetDbaCStr(TestDb.funcModel(varRun.DbaName));
            clsObjectBuffer.funcResetBuffer();
            try
            {
                // The manager takes the service's process user, as at its start, so per-user
                // settings land under U1.
                Assert.False((await clsManGeral.funcSetProcessUserAsync()).HasError);
                clsFormDriver.funcRun(d =>
                {
                    frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.Advanced);
                    // The server thread priority offers exactly four choices.
                    Assert.Equal(4, F<ComboBox>(varForm, "cbServerThreadPrior").Items.Count);
                    // 1234 unless that is already shown, then 4321, so the timeout always changes.
                    int varTimeout = F<NumericUpDown>(varForm, "txCommandTimeout").Value == 1234 ? 4321 : 1234;
                    F<ComboBox>(varForm, "cbServerThreadPrior").SelectedValue = "128";
                    F<ComboBox>(varForm, "cbClientThreadPrior").SelectedValue = "32";
                    F<ComboBox>(varForm, "cbLoggerType").SelectedValue = "LOGFULL";
                    F<NumericUpDown>(varForm, "txCommandTimeout").Value = varTimeout;
                    // The masks take digits only; "0800" and "1830" are stored as "08:00" and
                    // "18:30".
                    F<MaskedTextBox>(varForm, "txDFeScanBegin").Text = "0800";
                    F<MaskedTextBox>(varForm, "txDFeScanEndOf").Text = "1830";
                    F<CheckBox>(varForm, "ckNFeInScanChannel").Checked = true;
                    funcSave(d, varForm);

                    // Thread priority and logger type are per-user, read with pGlobal false; the
                    // rest are global.
                    Assert.Equal("128", funcParam("ServerThreadPrior", false));
                    Assert.Equal("LOGFULL", funcParam("LoggerType", false));
                    Assert.Equal(varTimeout.ToString(), funcParam("DbaCommandTimeOut"));
                    Assert.Equal("08:00", funcParam(srv.fiscal.io.clsDFeDistInService.consScanBeginParam));
                    Assert.Equal("18:30", funcParam(srv.fiscal.io.clsDFeDistInService.consScanEndOfParam));
                    Assert.Equal("AN", funcParam(srv.fiscal.io.clsDFeDistInService.consScanChannelParam));
                    Assert.Equal("S", funcParam("NFeInScanChannel"));

                    frmConfig varAgain = funcOpen(d, frmConfig.enTabConfig.Advanced);
                    Assert.Equal("128", F<ComboBox>(varAgain, "cbServerThreadPrior").SelectedValue);
                    Assert.Equal(varTimeout, F<NumericUpDown>(varAgain, "txCommandTimeout").Value);
                    Assert.Equal("08:00", F<MaskedTextBox>(varAgain, "txDFeScanBegin").Text);
                    varAgain.Dispose();
                });

                // The service of U1 logs every level from its guardian's first tick on.
                await varRun.funcAddWorkProcAsync("M5", "SVC-M5", varRun.Machine, "4");
                // A short run interval makes the guardian tick quickly, so log lines come soon.
                await varRun.funcSetParamAsync("TaskRunInterval", "", "0.05");
                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-M5"));
                // INFO lines in the service log prove the service reads the LOGFULL saved for U1.
                await SvcRun.funcWaitAsync(() => Task.FromResult(varRun.funcLog("SVC-M5").Contains(" INFO SVC-M5 ")), "linhas INFO no log do serviço");
            }
            finally
            {
                // Clears the user names, returns to the test database and empties the buffers, so
                // later tests don't run as U1 on the service database.
                new clsDataConfig().funcSetUserName("");
                new clsDataParameter().funcSetUserName("");
                TestDb.funcUse();
                clsObjectBuffer.funcResetBuffer();
                varRun.Dispose();
            }
        }

        [Fact]
        public void M5_ExportSettingsAndDeadLinesAreSaved()
        {
            // A unique deadline name finds this row among the stored deadlines.
            string varName = "Prazo " + Guid.NewGuid().ToString("N").Substring(0, 8);
            clsFormDriver.funcRun(d =>
            {
                frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.Export);
                F<TextBox>(varForm, "txDirMainCfop").Text = "7101,7102";
                F<ComboBox>(varForm, "cbSiscomexProfile").SelectedValue = "DEPOSIT";
                F<RadioButton>(varForm, "rdbCertificA3Win").Checked = true;
                // Choosing the A3 certificate hides the A1 panel.
                Assert.False(F<Panel>(varForm, "pnCertificA1Win").Visible);
                DataGridView varGrid = F<DataGridView>(varForm, "dataGridDeadLines");
                // Cells in grid order: type, name, an empty cell and two numbers; the fifth is
                // stored as CdlDeadLine.
                varGrid.Rows.Add("IND", varName, "", "10", "180");
                funcSave(d, varForm);

                Assert.Equal("7101,7102", funcParam("DirMainCfop"));
                Assert.Equal("DEPOSIT", funcParam("SiscomexProfile"));
                Assert.Equal("A3", funcParam("SiscomexCertType"));
                ComexDeadLine varStored = Task.Run(() => new clsDataComexDeadLine().funcGetListAsync()).Result.Single(r => r.CdlName == varName);
                Assert.Equal("180", varStored.CdlDeadLine);

                // A new window shows them; a row taken out of the grid is deleted on save.
                frmConfig varAgain = funcOpen(d, frmConfig.enTabConfig.Export);
                Assert.True(F<RadioButton>(varAgain, "rdbCertificA3Win").Checked);
                DataGridView varGridAgain = F<DataGridView>(varAgain, "dataGridDeadLines");
                // The row is found by its name in column 1, and its type must come back in column
                // 0.
                DataGridViewRow varRow = varGridAgain.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == varName);
                Assert.Equal("IND", varRow.Cells[0].Value);
                // A row removed from the grid is deleted from the table when the window saves.
                varGridAgain.Rows.Remove(varRow);
                funcSave(d, varAgain);
                Assert.DoesNotContain(Task.Run(() => new clsDataComexDeadLine().funcGetListAsync()).Result, r => r.CdlName == varName);
            });
        }

        [Fact]
        public void M5_CancelStoresNothing()
        {
            clsFormDriver.funcRun(d =>
            {
                // Snapshots taken before the edits; cancelling must leave both unchanged.
                Configuration varBefore = funcConfig();
                string varInterval = funcParam("TaskRunInterval");
                frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.ProxyData);
                F<TextBox>(varForm, "txProxyAddress").Text = "cancelado.local";
                F<NumericUpDown>(varForm, "txTaskRunInterval").Value = 99;
                // Cancel runs on a changed proxy address and interval and must close the window
                // without saving either.
                clsFormDriver.funcCall(varForm, "btCancelar_Click", null, EventArgs.Empty);
                Assert.True(d.funcPump(() => varForm.IsDisposed));

                Assert.Equal(varBefore.ProxyAddress, funcConfig().ProxyAddress);
                Assert.Equal(varInterval, funcParam("TaskRunInterval"));
            });
        }

        [Fact]
        public void M5_APluginFileIsAddedListedAndRemoved()
        {
            // A uniquely named copy of the example plugin DLL, so the installed file and list row
            // belong to this run.
            string varSource = Path.Combine(Path.GetTempPath(), "plugin" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".dll");
            File.Copy(Path.Combine(PluginTests.funcInstallExample(), "pluginexample.dll"), varSource);
            // Adding installs the file under the data folder's Plugins, keeping its file name.
            string varInstalled = Path.Combine(new clsFileManager().funcGetDataFolder(), "Plugins", Path.GetFileName(varSource));
            try
            {
                clsFormDriver.funcRun(d =>
                {
                    frmConfig varForm = funcOpen(d, frmConfig.enTabConfig.Plugin);
                    ObjectListView varList = F<ObjectListView>(varForm, "lsvPlugList");
                    ((Task)clsFormDriver.funcCall(varForm, "funcAddPluginAsync", varSource)).Wait(0);
                    // The add runs asynchronously, so the list is pumped until the new file
                    // appears.
                    Assert.True(d.funcPump(() => varList.FilteredObjects.Cast<Plugin>().Any(r => r.PlugFile == Path.GetFileName(varSource))));
                    Assert.True(File.Exists(varInstalled));
                    Plugin varPlugin = varList.FilteredObjects.Cast<Plugin>().Single(r => r.PlugFile == Path.GetFileName(varSource));
                    // The name is the add-on's own; the version comes from the file's version data.
                    Assert.Equal("Exemplo de plugin", varPlugin.PlugName);
                    Assert.False(clsFunction.IsEmpty(varPlugin.PlugVersion));

                    // The refresh button lists it too; selecting it shows its file; removing it asks by its name.
                    clsFormDriver.funcCall(varForm, "tsbPlugRefresh_Click", null, EventArgs.Empty);
                    // Refreshing must list the plugin again; selecting its list item shows its
                    // file in the detail label.
                    Assert.True(d.funcPump(() => varList.Items.Count > 0 && varList.FilteredObjects.Cast<Plugin>().Any(r => r.PlugFile == varPlugin.PlugFile)));
                    varList.Items.Cast<ListViewItem>().First(i => ((Plugin)i.Tag).PlugFile == varPlugin.PlugFile).Selected = true;
                    Assert.Contains(varPlugin.PlugFile, F<Label>(varForm, "lbPlugDetail").Text);
                    clsFormDriver.funcCall(varForm, "tsbPlugDelete_Click", null, EventArgs.Empty);
                    // The delete button only asks for confirmation, by the plugin's name.
                    Assert.Contains("Deseja remover o plugin [ Exemplo de plugin ] ?", d.funcWaitMessage("Deseja remover"));

                    // Removal is called directly with the plugin, then the list must drop it and
                    // the installed file must be gone.
                    clsFormDriver.funcCall(varForm, "funcRemovePluginAsync", varPlugin);
                    Assert.True(d.funcPump(() => !varList.FilteredObjects.Cast<Plugin>().Any(r => r.PlugFile == varPlugin.PlugFile)));
                    Assert.False(File.Exists(varInstalled));
                    varForm.Dispose();
                });
            }
            finally
            {
                // Deletes only the temp copy; the installed file was already removed by the test.
                File.Delete(varSource);
            }
        }
    }
}
