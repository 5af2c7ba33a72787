/*
 * Drives clsDbaWizard, the database forms and the service end to end against real PostgreSQL
 * databases. It covers the step list the wizard builds, the connection list window, a local
 * migration that stops at its first step, and a full move to a second database followed by the
 * switch and the service finishing the batch. Helpers open databases through clsDbaFactory,
 * recreate the second database and add a company with a profile folder. Progress is captured from
 * a BackgroundWorker that is never started. Each test puts back what it changed in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using data.fiscal.io;
using manager.fiscal.io;
using Microsoft.Win32;
using Newtonsoft.Json;
using Npgsql;
using srv.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// Tests share the registry's connection list and the factory's current connection, so the big
    /// test saves and restores both.
    /// </summary>
    public class DbaWizardTests
    {
        /// <summary>
        /// A step list as the forms have, without the WinForms context a control installs (no
        /// message loop runs here to resume the awaits).
        /// </summary>
        private static ListView funcNewListView()
        {
            // Controls are made on the screens' thread only: the first one fixes where WinForms posts.
            ListView varListView = null;
            // The control is made inside funcRun and handed back through the captured variable, so
            // the test keeps using it afterwards.
            clsFormDriver.funcRun(d => varListView = new ListView());
            return varListView;
        }

        private static async Task<intDatabase> funcOpenAsync(DbaConStrModel pModel)
        {
            // Builds the connection string from the model and asks the factory for a database
            // object of the model's type, name and guid; the caller owns the result and disposes
            // it, as funcCountAsync does with using.
            return await new clsDbaFactory().funcGetClassAsync(pModel.DbaType, clsDataGeral.funcGetDbaStrCon(pModel), pModel.DbaName, pModel.DbaGuid);
        }

        private static async Task<long> funcCountAsync(DbaConStrModel pModel, string pSql, Dictionary<string, object> pParams = null)
        {
            // Convert.ToInt64 accepts whatever numeric type the scalar comes back as, such as a
            // PostgreSQL COUNT, and turns a null scalar into 0.
            using (intDatabase varDba = await funcOpenAsync(pModel))
                return Convert.ToInt64(await varDba.funcEscalarAsync(pSql, pParams));
        }

        private static async Task<DbaConStrModel> funcRecreateTest2Async()
        {
            // The second database is dropped and made again empty on every call, so rows copied by
            // an earlier run cannot satisfy the counts below.
            DbaConStrModel varModel = TestDb.funcModel("fiscal_test2");
            // Idle pooled connections of this process would keep the database in use and make the
            // drop fail, so the pools are emptied first.
            NpgsqlConnection.ClearAllPools();
            // Another run of these tests may still be connected to it for a moment: tried again.
            clsReturn varReturn = new clsReturn();
            // Up to ten tries, each failure followed by a three-second wait, so a busy database
            // gets about thirty seconds before the assertion below reports the last error.
            for (int varTry = 0; varTry < 10; varTry++)
            {
                using (intDatabase varDba = await funcOpenAsync(varModel))
                {
                    // Dropped only when it exists; otherwise an empty clsReturn lets the create
                    // run on a fresh name.
                    varReturn = await varDba.funcIsDbaExistAsync() ? await varDba.funcDeleteDataBaseAsync() : new clsReturn();
                    // Created only after a successful drop; a failed drop keeps its error and the
                    // loop goes round again.
                    if (!varReturn.HasError) varReturn = await varDba.funcCreateDataBaseAsync();
                }
                if (!varReturn.HasError) break;
                await Task.Delay(3000);
            }
            // When all ten tries failed, the test fails with every message of the last drop or
            // create.
            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            return varModel;
        }

        private static async Task<FilialView> funcNewFilialWithFolderAsync(string pTag)
        {
            // A new CNPJ per call keeps the company apart from other tests' rows; the tag in its
            // name and file tells runs apart.
            FilialView varFilial = new FilialView { CNPJ = TestDb.funcNewCnpj(), Nome = "M9 " + pTag };
            await new clsDataFilial().funcInsertAsync(varFilial);
            // The folder path is derived from the CNPJ. The wizard lists it as a FOLDER- step, and
            // the big test later expects a migration item for exactly this path.
            string varFolder = new clsFileManager().funcGetFolderPath(varFilial.CNPJ);
            Directory.CreateDirectory(varFolder);
            // Writes the tag into perfil.txt so the folder holds a file of known content.
            File.WriteAllText(Path.Combine(varFolder, "perfil.txt"), pTag);
            return varFilial;
        }

        /// <summary>
        /// Checks the order and filtering of the step rows the wizard builds from the current
        /// database's tables and the companies' folders.
        /// </summary>
        [Fact]
        public async Task TaskList_SkipsOldAndQueueTablesAndEndsWithTaskAction()
        {
            TestDb.funcUse();
            // Four empty tables are created: one ending in _old and three named ones. The
            // assertions below show that the wizard leaves all of them out.
            using (intDatabase varDba = await new clsDbaFactory().funcGetClassAsync())
                foreach (string varTable in new[] { "m9list_old", "doclist", "batchitem", "docqueue" })
                    await varDba.funcExecuteAsync("CREATE TABLE IF NOT EXISTS " + varTable + " (id text)");
            FilialView varFilial = await funcNewFilialWithFolderAsync(Guid.NewGuid().ToString("N"));
            try
            {
                ListView varList = funcNewListView();
                // WorkerReportsProgress must be true or ReportProgress throws; here the worker
                // only carries reports and is never run.
                clsDbaWizard varWizard = new clsDbaWizard(new BackgroundWorker { WorkerReportsProgress = true });
                // true means rows were added to the empty list; each row's tag names its step.
                Assert.True(await varWizard.funcLoadTasksAsync(varList, true));
                List<string> varTags = varList.Items.Cast<ListViewItem>().Select(r => (string)r.Tag).ToList();

                // The database creation and the two init steps must come first, in this order.
                Assert.Equal(new[] { "CREATEDBA", "INIT-SOURCE", "INIT-DESTIN" }, varTags.Take(3));
                // Takes all TABLE- tags except the last, which must be TaskAction. Take(count - 1)
                // drops it, so the sort check covers only the ordinary tables.
                List<string> varTables = varTags.Where(t => t.StartsWith("TABLE-")).Take(varTags.Count(t => t.StartsWith("TABLE-")) - 1).ToList();
                // Substring(6) strips the TABLE- prefix, so the rows must be in table-name order,
                // for example TABLE-a before TABLE-b.
                Assert.Equal(varTables.OrderBy(t => t.Substring(6)).ToList(), varTables);
                Assert.Contains("TABLE-parameter", varTables);
                // The comparison is in lower case, so other casing is still caught; none of the
                // four tables made above may appear.
                Assert.DoesNotContain(varTags, t => t.ToLower().EndsWith("_old") || new[] { "table-doclist", "table-batchitem", "table-docqueue" }.Contains(t.ToLower()));

                string varFolder = new clsFileManager().funcGetFolderPath(varFilial.CNPJ);
                // Exactly one row must carry FOLDER- plus the company's folder path as its tag.
                ListViewItem varFolderRow = varList.Items.Cast<ListViewItem>().Single(r => (string)r.Tag == "FOLDER-" + varFolder);
                // Only the start of the row's text is compared.
                Assert.StartsWith("Migrar Diretório ...\\SLFProfile", varFolderRow.Text);
                // TaskAction must come last and only once, whatever its place in name order.
                Assert.Equal("TABLE-TaskAction", varTags.Last());
                Assert.Single(varTags, t => t.ToLower() == "table-taskaction");
                // Column 1 of every new row holds the not-started status.
                Assert.True(varList.Items.Cast<ListViewItem>().All(r => r.SubItems[1].Text == "Não iniciado"));

                // A list that already has rows is left as it is.
                Assert.False(await varWizard.funcLoadTasksAsync(varList, true));
            }
            finally
            {
                await new clsDataFilial().funcDeleteAsync(varFilial);
            }
        }

        /// <summary>
        /// Opens the connection window in selection mode without showing it and reads its list
        /// through reflection.
        /// </summary>
        [Fact]
        public void DatabaseList_ShowsTheConnectionsWithTheOneInUseAndTheLocalDefault()
        {
            TestDb.funcUse();
            // Puts the test connection into the machine's list so the window has a row for the one
            // in use.
            new clsDbaConStr().funcSaveDbaConfigBuffer(TestDb.funcModel(), false);
            clsFormDriver.funcRun(d =>
            {
                using (frmDatabase varForm = new frmDatabase(frmDatabase.enDataType.DbaSelection))
                {
                    // The form is never shown, so its Load event never fires; the private handler
                    // is invoked by hand with a null sender to fill the list.
                    typeof(frmDatabase).GetMethod("frmDatabase_Load", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(varForm, new object[] { null, EventArgs.Empty });
                    // Reads the private list field; a renamed field would make GetField return
                    // null and this line throw a NullReferenceException.
                    ListView varList = (ListView)typeof(frmDatabase).GetField("lsvDbaList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(varForm);
                    List<ListViewItem> varRows = varList.Items.Cast<ListViewItem>().ToList();
                    // Column 4 marks the connection in use: the row whose model has the test
                    // connection's guid must show Sim.
                    Assert.Equal("Sim", varRows.Single(r => ((DbaConStrModel)r.Tag).DbaGuid == TestDb.funcModel().DbaGuid).SubItems[4].Text);
                    // No other row may be marked as in use.
                    Assert.Single(varRows, r => r.SubItems[4].Text == "Sim");
                    // The local default entry must be listed beside the saved ones.
                    Assert.Contains(varRows, r => r.SubItems[1].Text == "SQLSRVLOC");
                }
            });
        }

        /// <summary>
        /// Runs the wizard against the local migration window's target connection with no SQL
        /// Server present, and checks where the run stops and how a thrown error reaches the
        /// dialog.
        /// </summary>
        [Fact]
        public async Task LocalMigration_RunsItsStepsUpToTheLocalDbConnection()
        {
            TestDb.funcUse();
            DbaConStrModel varLocal = null;
            clsFormDriver.funcRun(d =>
            {
                // The window's private model is the local target; it is read once and the window
                // is disposed.
                using (frmLocalMigration varForm = new frmLocalMigration())
                    varLocal = (DbaConStrModel)typeof(frmLocalMigration).GetField("_clsDbaConStr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(varForm);
            });

            List<clsObjWorker> varReports = new List<clsObjWorker>();
            BackgroundWorker varWorker = new BackgroundWorker { WorkerReportsProgress = true };
            // ReportProgress on a worker that was never started raises ProgressChanged at once on
            // the calling thread, so reports arrive here in order.
            varWorker.ProgressChanged += (s, e) => varReports.Add((clsObjWorker)e.UserState);
            clsDbaWizard varWizard = new clsDbaWizard(varWorker);
            ListView varList = funcNewListView();
            Assert.True(await varWizard.funcLoadTasksAsync(varList, true));
            // The batch count before the run shows later that the failed run wrote no batch.
            int varBatches = (await new clsDataBatchHead().funcGetListAsync()).Count;

            // No SQL Server here: the CREATEDBA step fails on the server-level LocalDB connection
            // and the run stops there.
            clsReturn varReturn = await varWizard.funcExecuteMigrationAsync((DbaConStrModel)varLocal.GetClone(), varList.Items.Cast<ListViewItem>().Select(r => (string)r.Tag).ToList());
            Assert.True(varReturn.HasError);
            // The last report sets image index 3. Every report is on row 0, so only the first
            // step, CREATEDBA, was touched.
            Assert.Equal(3, varReports.Last().ObjImgIndex);
            Assert.True(varReports.All(r => r.ObjListIndex == 0));
            Assert.Equal(varBatches, (await new clsDataBatchHead().funcGetListAsync()).Count);

            // A run that throws shows its error in the dialog.
            clsFormDriver.funcRun(d =>
            {
                // Shows the window and calls its completion handler directly with an
                // AggregateException wrapping the text. The wait passes only if that inner text
                // reaches the message the driver waits for.
                frmLocalMigration varForm = new frmLocalMigration();
                varForm.Show();
                clsFormDriver.funcCall(varForm, "backWorkTaskRunner_RunWorkerCompleted", null, new RunWorkerCompletedEventArgs(null, new AggregateException(new Exception("falha LM6")), false));
                d.funcWaitMessage("falha LM6");
            });
        }

        /// <summary>
        /// Tests the whole move. Data is copied to an empty second PostgreSQL database, then come
        /// the switch, the settings merge and the saved password. Finally the service copies the
        /// big table that was left to the batch. The source must come out unchanged.
        /// </summary>
        [Fact]
        public async Task M9_MovesTheDataToASecondPostgreSqlSwitchesAndKeepsTheSettings()
        {
            TestDb.funcUse();
            // Ten upper-case hex characters of a new GUID tag every name and key this run writes.
            string varTag = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            DbaConStrModel varSource = TestDb.funcModel();
            // The registry's connection, put back in the finally block.
            DbaConStrModel varRegistry = new clsDbaConStr().funcGetDbaConfigRegedit();
            // Matches only the bulk documents, keyed like M9-TAG-1 to M9-TAG-10001. The single
            // document keyed M9TAG has no dash after M9 and is not counted.
            Dictionary<string, object> varTagParam = new Dictionary<string, object> { { "tag", "M9-" + varTag + "-%" } };

            // The manager works as its profile (as at its start), whose proxy is set.
            Assert.False((await clsManGeral.funcSetProcessUserAsync()).HasError);
            // The profile row has the empty key. Its proxy is changed so the settings window can
            // be checked against it after the switch.
            Configuration varProfile = await new clsDataConfig().funcGetItemByKeyAsync("", false);
            varProfile.ProxyAddress = "m9-" + varTag + ".local";
            await new clsDataConfig().funcUpdateAsync(varProfile);

            // The second database, empty, added to the machine's list as frmDbaItem saves it.
            DbaConStrModel varDestin = await funcRecreateTest2Async();
            new clsDbaConStr().funcSaveDbaConfigBuffer((DbaConStrModel)varDestin.GetClone(), false);

            // The program's data: a company with its profile folder, a channel, a task, a
            // document, settings and more documents than the inline limit.
            FilialView varFilial = await funcNewFilialWithFolderAsync(varTag);
            Channel varChannel = new Channel { ID = "M9-" + varTag, Name = "Canal M9" };
            await new clsDataChannel().funcInsertAsync(varChannel);
            // The task's id is filled on insert; the test relies on this to look the task up after
            // the switch.
            TaskAction varTask = new TaskAction { DocType = "M9 " + varTag, DocKey = "SQL", CmdStr = "SELECT 1", FreqType = "DAILY", Frequency = "1" };
            await new clsTaskScheduler().funcAddTaskCustomAsync(varTask);
            Document varDoc = new Document { Filial = varFilial.CNPJ, Chave = "M9" + varTag, DocType = "NFe" };
            await new clsDataDoc().funcInsertAsync(varDoc);
            // The source row has an empty user e-mail and its own install id; before the switch
            // the destination gets other values for both.
            Configuration varConfig = new Configuration { ID = "ZZ-M9-" + varTag, InstallId = "origem-" + varTag, UserEmail = "" };
            await new clsDataConfig().funcInsertAsync(varConfig);
            // generate_series writes 10001 rows straight into the source, keyed with the tag
            // prefix plus 1 to 10001. This is above the inline limit, so the document table is
            // left to the batch instead of being copied at once.
            using (intDatabase varDba = await funcOpenAsync(varSource))
                await varDba.funcExecuteAsync("INSERT INTO document (filial, chave, doctype) SELECT @filial, @tag || g, 'NFe' FROM generate_series(1, 10001) g",
                    new Dictionary<string, object> { { "filial", varFilial.CNPJ }, { "tag", "M9-" + varTag + "-" } });


            List<clsObjWorker> varReports = new List<clsObjWorker>();
            BackgroundWorker varWorker = new BackgroundWorker { WorkerReportsProgress = true };
            varWorker.ProgressChanged += (s, e) => varReports.Add((clsObjWorker)e.UserState);
            clsDbaWizard varWizard = new clsDbaWizard(varWorker);
            // The existing batch and migration task ids, kept so the ones this run adds can be
            // found and deleted.
            List<string> varBatchIds = (await new clsDataBatchHead().funcGetListAsync()).Select(b => b.BthId).ToList();
            List<string> varTaskIds = (await new clsDataTaskAction().funcGetListByActionAsync("MIGRATION")).Select(t => t.TaskId).ToList();
            try
            {
                ListView varList = funcNewListView();
                // The row tags are the steps passed to both runs below.
                Assert.True(await varWizard.funcLoadTasksAsync(varList, false));
                List<string> varTags = varList.Items.Cast<ListViewItem>().Select(r => (string)r.Tag).ToList();

                // A destination that cannot be opened stops before anything is copied.
                DbaConStrModel varWrong = (DbaConStrModel)varDestin.GetClone();
                // Only the password differs from the destination, so the failure comes from the
                // login.
                varWrong.DbaPassword = "errada";
                clsReturn varReturn = await varWizard.funcExecuteMigrationAsync(varWrong, varTags);
                // The result must carry number 28000, no batch may have been written, and the
                // destination must still have no tables in its current schema.
                Assert.True(varReturn.funcHasNumber("28000"));
                Assert.Equal(varBatchIds.Count, (await new clsDataBatchHead().funcGetListAsync()).Count);
                Assert.Equal(0, await funcCountAsync(varDestin, "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = current_schema()"));

                varReturn = await varWizard.funcExecuteMigrationAsync((DbaConStrModel)varDestin.GetClone(), varTags);
                Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
                // One report's message must start with the range text shown while rows are
                // processed.
                Assert.Contains(varReports, r => clsFunction.funcGetValue(r.ObjMessage).StartsWith("Processando de [ 1 até "));

                // The batch keeps its scheduled items: the document table and the profile folder.
                BatchHead varBatch = (await new clsDataBatchHead().funcGetListAsync()).Single(b => !varBatchIds.Contains(b.BthId));
                // Migration tasks belong to a batch through DocType holding the batch id.
                List<TaskAction> varMigrations = (await new clsDataTaskAction().funcGetListByActionAsync("MIGRATION")).Where(t => t.DocType == varBatch.BthId).ToList();
                Assert.Contains(varMigrations, t => t.DocKey == "TABLE" && t.CmdStr == "document");
                Assert.Contains(varMigrations, t => t.DocKey == "FOLDER" && t.CmdStr == new clsFileManager().funcGetFolderPath(varFilial.CNPJ));
                // BthItems is stored as text and must equal the number of the batch's tasks.
                Assert.Equal(varMigrations.Count.ToString(), varBatch.BthItems);

                // The settings row the destination has: a field empty in the source keeps its value.
                // Another profile there comes first.
                using (intDatabase varDba = await funcOpenAsync(varDestin))
                {
                    // The destination's copy gets an e-mail the source lacks and a different
                    // install id, to show which side each field takes in the merge.
                    await varDba.funcExecuteAsync("UPDATE configuration SET useremail = @email, installid = 'destino' WHERE id = @id",
                        new Dictionary<string, object> { { "email", "m9@destino" }, { "id", varConfig.ID } });
                    await varDba.funcExecuteAsync("INSERT INTO configuration (id) VALUES ('0-M9')");
                }

                // The switch merges the settings and moves the program's connection to the
                // destination.
                varReturn = await varWizard.funcSwitchDatabaseAsync((DbaConStrModel)varDestin.GetClone());
                Assert.True(varReturn.ActionDone, varReturn.funcGetAllMessageResult(true));

                // The program now works on the second database, with everything copied.
                Assert.Equal(varDestin.DbaGuid, new clsDbaFactory().funcGetDbaGuid());
                // Both the factory and the registry must now name the destination.
                Assert.Equal(varDestin.DbaGuid, new clsDbaConStr().funcGetDbaConfigRegedit().DbaGuid);
                Assert.Contains("fiscal_test2", new clsDbaFactory().funcGetDbaCStr());
                Assert.NotNull(await new clsDataFilial().funcGetItemAsync(false, varFilial.CNPJ));
                Assert.NotNull(await new clsDataChannel().funcGetItemAsync(false, varChannel.ID));
                Assert.NotNull(await new clsDataTaskAction().funcGetItemAsync(false, varTask.TaskId));
                Configuration varMerged = await new clsDataConfig().funcGetItemAsync(false, varConfig.ID);
                // Merge result: the e-mail, empty in the source, keeps the destination's
                // m9@destino, while the install id becomes the source's origem-TAG, replacing
                // destino.
                Assert.Equal("m9@destino", varMerged.UserEmail);
                Assert.Equal("origem-" + varTag, varMerged.InstallId);
                // The destination records that the data came from a PostgreSQL source.
                Assert.Equal("POSTGRESQL", await new clsDataParameter().funcGetAsync("SOURCE-DBA-TYPE", false, false));
                // None of the 10001 bulk documents may be there yet, because the big table waits
                // for the batch.
                Assert.Equal(0, await funcCountAsync(varDestin, "SELECT COUNT(*) FROM document WHERE chave LIKE @tag", varTagParam));

                // The machine's list keeps the moved connection's password encrypted; edited, the
                // connection shows it and its test succeeds. The settings window shows the profile.
                DbaConStrModel varMoved = JsonConvert.DeserializeObject<List<DbaConStrModel>>((string)Registry.CurrentUser.OpenSubKey(clsFunction.consRegKey).GetValue("DbaConStrList")).Single(r => r.DbaGuid == varDestin.DbaGuid);
                // The list entry keeps the password encrypted; decrypting it gives the plain test
                // password back.
                Assert.Equal("fiscal", new clsSecurity().funcDecryptSymetric(varMoved.DbaPassword, false));
                clsFormDriver.funcRun(d =>
                {
                    // The edit form gets the entry from the loaded buffer, must show the password
                    // decrypted, and its test button must report success.
                    frmDbaItem varEdit = new frmDbaItem(new clsDbaConStr().funcLoadDbaConfigBuffer().Single(r => r.DbaGuid == varDestin.DbaGuid));
                    varEdit.Show();
                    Assert.Equal("fiscal", clsFormDriver.funcGet<TextBox>(varEdit, "txDbaPassword").Text);
                    clsFormDriver.funcCall(varEdit, "btDbaTest_Click", null, EventArgs.Empty);
                    d.funcWaitMessage("Conexão realizada com sucesso.");
                    frmConfig varConfigForm = new frmConfig(frmConfig.enTabConfig.ProxyData);
                    varConfigForm.Show();
                    // The pump waits for the window's private loaded flag before the proxy box is
                    // read.
                    Assert.True(d.funcPump(() => clsFormDriver.funcGet<bool>(varConfigForm, "varScreenLoaded")));
                    Assert.Equal(varProfile.ProxyAddress, clsFormDriver.funcGet<TextBox>(varConfigForm, "txProxyAddress").Text);
                });

                // The service of this machine, of the profile's user as the server manager gives
                // it, copies the scheduled table on its system-task tick and finishes the batch (the
                // other tests' system tasks and services copied along are left out).
                using (intDatabase varDba = await funcOpenAsync(varDestin))
                {
                    // Only this batch's migration tasks are kept in the destination, and its
                    // services are cleared, so the service started below runs nothing else.
                    await varDba.funcExecuteAsync("DELETE FROM taskaction WHERE NOT (action = 'MIGRATION' AND doctype = @id)", new Dictionary<string, object> { { "id", varBatch.BthId } });
                    await varDba.funcExecuteAsync("DELETE FROM workproc");
                }
                // Registers a server service of this machine for the profile's user, with the name
                // that the service's start arguments below use.
                await new clsDataWorkProc().funcInsertAsync(new WorkProc { Ident = "M9", Name = "SVC-M9", SrvType = "Server", SrvName = Environment.MachineName, SrvUser = varProfile.ID, StatCode = "4" });
                // A small run interval keeps the wait below short.
                await new clsDataParameter().funcSetAsync("TaskRunInterval", "0.05");
                foreach (string varDocType in new[] { "NFe", "CTe" }) await new clsDataParameter().funcSetAsync("DFE-DIST-URL-" + varDocType, "http://127.0.0.1:9/");
                using (SvcRun varRun = new SvcRun(false))
                {
                    // The service starts with the destination's type, connection string and name
                    // on its command line; its output must show it running.
                    Assert.Contains("4  RUNNING", varRun.funcStart("SVC-M9", "WORKPROC=SVC-M9 DBATYPE=POSTGRESQL DBACONSTR=" + clsDataGeral.funcGetDbaStrCon(varDestin) + " DBANAME=fiscal_test2"));
                    // Waits, with a limit of 120, until every task of the batch has a last result.
                    await SvcRun.funcWaitAsync(async () => (await new clsDataTaskAction().funcGetListByActionAsync("MIGRATION")).Where(t => t.DocType == varBatch.BthId).All(t => !clsFunction.IsEmpty(t.LastResult)), "migração pelo serviço", 120);
                }
                // Each task must report OK. The 10001 rows and the single document must then be in
                // the destination, and the batch must read 100.
                Assert.All((await new clsDataTaskAction().funcGetListByActionAsync("MIGRATION")).Where(t => t.DocType == varBatch.BthId), t => Assert.Equal("OK", t.LastResult));
                Assert.Equal(10001, await funcCountAsync(varDestin, "SELECT COUNT(*) FROM document WHERE chave LIKE @tag", varTagParam));
                Assert.NotNull(await new clsDataDoc().funcGetItemAsync(false, varDoc.Filial, varDoc.Chave));
                BatchHead varDone = await new clsBatchService().funcDefinePercAsync(varBatch.BthId);
                Assert.Equal("100", varDone.BthPerc);

                // The old database is untouched.
                Assert.Equal(10001, await funcCountAsync(varSource, "SELECT COUNT(*) FROM document WHERE chave LIKE @tag", varTagParam));
                // The source configuration row must keep its empty e-mail and its own install id,
                // so the merge wrote only to the destination.
                Assert.Equal(1, await funcCountAsync(varSource, "SELECT COUNT(*) FROM configuration WHERE id = @id AND installid = @value AND COALESCE(useremail, '') = ''",
                    new Dictionary<string, object> { { "id", varConfig.ID }, { "value", "origem-" + varTag } }));
            }
            finally
            {
                // Clears the user names set on the configuration and parameter classes.
                new clsDataConfig().funcSetUserName("");
                new clsDataParameter().funcSetUserName("");
                // The registry and the factory go back to the source before any delete. After the
                // switch the factory points at the destination, and the deletes below would
                // otherwise hit it.
                new clsDbaConStr().funcSaveDbaConfigRegedit(varRegistry);
                new clsDbaFactory().funcSetDbaCStr(varSource);
                // Resets the object buffer after the connection change.
                clsObjectBuffer.funcResetBuffer();
                using (intDatabase varDba = await funcOpenAsync(varSource))
                {
                    // The bulk documents leave the source with one LIKE delete; the destination is
                    // recreated on the next run.
                    await varDba.funcExecuteAsync("DELETE FROM document WHERE chave LIKE @tag", varTagParam);
                }
                // Only batches and migration tasks missing from the starting snapshot are deleted.
                foreach (BatchHead varBatch in (await new clsDataBatchHead().funcGetListAsync()).Where(b => !varBatchIds.Contains(b.BthId)))
                    await new clsDataBatchHead().funcDeleteAsync(varBatch);
                foreach (TaskAction varMigration in (await new clsDataTaskAction().funcGetListByActionAsync("MIGRATION")).Where(t => !varTaskIds.Contains(t.TaskId)))
                    await new clsDataTaskAction().funcDeleteAsync(varMigration);
                await new clsDataFilial().funcDeleteAsync(varFilial);
                await new clsDataChannel().funcDeleteAsync(varChannel);
                await new clsDataTaskAction().funcDeleteAsync(varTask);
                await new clsDataDoc().funcDeleteAsync(varDoc);
                await new clsDataConfig().funcDeleteAsync(varConfig);
            }
        }
    }
}
