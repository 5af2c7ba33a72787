/*
 * Runs the built service end to end and checks what it does. SvcRun gives each test its own
 * PostgreSQL database, data folder and registry folder, and starts the vendor server. It installs,
 * starts, pauses and stops services by running sc with environment variables that point at those
 * resources. Tests seed rows and parameters through SvcRun's SQL helpers, start a service, then
 * poll its log file or tables with funcWaitAsync until the expected effect shows. Every service
 * created is recorded, so Dispose can stop and delete it before dropping the database and folder.
 * A few tests call FiscalService directly, through reflection or its static handler, without sc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using data.fiscal.io;
using Newtonsoft.Json;
using Service;
using util.fiscal.io;
using vendor;
using Xunit;

namespace tests
{
    /// <summary>
    /// The service run as the Windows service manager runs it, through the stand-in of stubs/scm
    /// (sc and scm-host), on a PostgreSQL database and a data folder of its own, with a registry
    /// of its own and the vendor stand-in as the maker's services.
    /// </summary>
    public sealed class SvcRun : IDisposable
    {
        /// <summary>
        /// Eight random hex characters per instance, so runs on the same server never share a
        /// database name.
        /// </summary>
        public readonly string DbaName = "fiscal_svc_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// A fresh folder under the temp path; funcSc hands it to each service as FISCALIO_DATA,
        /// and funcLog and funcSetDbaList read and write beneath it.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "fiscalio-svc-" + Guid.NewGuid().ToString("N"));
        public readonly string ConStr;
        public readonly intDatabase Database;
        public readonly clsVendorServer Vendor;
        // The stand-ins of stubs/scm (sc, scm-host).
        public readonly string ScFolder;
        private readonly string _Repo;
        /// <summary>
        /// Names this run has created through sc, in creation order; Dispose stops and deletes each
        /// one.
        /// </summary>
        private readonly List<string> _Services = new List<string>();

        /// <summary>
        /// With pCreateTables false the database is created empty, which lets a test check that the
        /// service builds its own tables. The upward walk stops at the first ancestor of the test
        /// binaries that holds stubs/scm, and both sc and Service.exe are found from there.
        /// </summary>
        public SvcRun(bool pCreateTables = true)
        {
            DirectoryInfo varDir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(varDir.FullName, "stubs", "scm"))) varDir = varDir.Parent;
            _Repo = varDir.FullName;
            ScFolder = Path.Combine(_Repo, "stubs", "scm", "bin", "Debug");
            Directory.CreateDirectory(Path.Combine(DataFolder, "home"));

            DbaConStrModel varModel = TestDb.funcModel(DbaName);
            ConStr = clsDataGeral.funcGetDbaStrCon(varModel);
            Database = new clsDbaFactory().funcGetClassAsync("POSTGRESQL", ConStr, DbaName, "").Result;
            clsReturn varReturn = Task.Run(() => Database.funcCreateDataBaseAsync()).Result;
            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            if (pCreateTables) Assert.False(Task.Run(() => Database.funcInitializeAsync(true)).Result.HasError);

            Vendor = new clsVendorServer(TestDb.funcFreePort());
            Vendor.funcStart();
        }

        public string Machine { get { return Environment.MachineName; } }

        public async Task funcExecAsync(string pSql, params object[] pValues)
        {
            await Database.funcExecuteAsync(pSql, pValues.Select((v, i) => new { v, i }).ToDictionary(p => "p" + p.i, p => p.v));
        }

        /// <summary>
        /// Convert.ToString turns a null or DBNull result into an empty string, which is why tests
        /// compare missing or empty columns with "".
        /// </summary>
        public async Task<string> funcScalarAsync(string pSql, params object[] pValues)
        {
            return Convert.ToString(await Database.funcEscalarAsync(pSql, pValues.Select((v, i) => new { v, i }).ToDictionary(p => "p" + p.i, p => p.v)));
        }

        /// <summary>
        /// Deleting first makes the call an upsert, so calling it twice with one key and user
        /// leaves a single row. An empty pUser writes the value shared by every user.
        /// </summary>
        public async Task funcSetParamAsync(string pKey, string pUser, string pValue)
        {
            await funcExecAsync("DELETE FROM parameter WHERE parkey = @p0 AND paruser = @p1", pKey, pUser);
            await funcExecAsync("INSERT INTO parameter (parkey, paruser, parvalue) VALUES (@p0, @p1, @p2)", pKey, pUser, pValue);
        }

        /// <summary>
        /// A Server service row; the service's user is U1.
        /// </summary>
        public Task funcAddWorkProcAsync(string pIdent, string pName, string pMachine, string pStatCode)
        {
            return funcExecAsync("INSERT INTO workproc (ident, name, srvtype, srvname, srvuser, statcode) VALUES (@p0, @p1, 'Server', @p2, 'U1', @p3)", pIdent, pName, pMachine, pStatCode);
        }

        /// <summary>
        /// The parameters of a quick run: timers every 3 s, every log level, the tax authority's
        /// addresses on a closed local port.
        /// </summary>
        public async Task funcSetQuickRunAsync()
        {
            await funcSetParamAsync("TaskRunInterval", "", "0.05");
            await funcSetParamAsync("LoggerType", "U1", "LOGDET");
            foreach (string varDocType in new[] { "NFe", "CTe" }) await funcSetParamAsync("DFE-DIST-URL-" + varDocType, "", "http://127.0.0.1:9/");
        }

        /// <summary>
        /// The connection list of this run's registry (as clsDbaConStr stores it).
        /// </summary>
        public void funcSetDbaList(List<DbaConStrModel> pList)
        {
            // Same folder layout that funcSc exposes through MONO_REGISTRY_PATH, so the service
            // sees this file as its machine registry. Each call overwrites the whole list.
            string varFolder = Path.Combine(DataFolder, "reg", "LocalMachine", "software", "fiscal.io");
            Directory.CreateDirectory(varFolder);
            new XElement("values", new XElement("value", new XAttribute("name", "DbaConStrList"), new XAttribute("type", "string"), JsonConvert.SerializeObject(pList)))
                .Save(Path.Combine(varFolder, "values.xml"));
        }

        /// <summary>
        /// Output is read to the end before WaitForExit, so a full stdout pipe cannot block the
        /// child while this process waits for it. Only stdout is captured. The service inherits
        /// these variables, so it finds its data folder, the vendor URL, the registry and a HOME
        /// inside this run, and the PATH puts the scm folder first.
        /// </summary>
        public string funcSc(string pArguments)
        {
            ProcessStartInfo varInfo = new ProcessStartInfo(Path.Combine(ScFolder, "sc.exe"), pArguments) { UseShellExecute = false, RedirectStandardOutput = true };
            varInfo.EnvironmentVariables["FISCALIO_DATA"] = DataFolder;
            varInfo.EnvironmentVariables["FISCALIO_API_URL"] = Vendor.BaseUrl;
            varInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(DataFolder, "reg");
            varInfo.EnvironmentVariables["HOME"] = Path.Combine(DataFolder, "home");
            varInfo.EnvironmentVariables["PATH"] = ScFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            using (Process varProcess = Process.Start(varInfo))
            {
                string varOutput = varProcess.StandardOutput.ReadToEnd();
                varProcess.WaitForExit();
                return varOutput;
            }
        }

        /// <summary>
        /// Installs and starts the service with its start arguments (binPath); sc's answer.
        /// </summary>
        public string funcStart(string pName, string pArguments)
        {
            string varExe = Path.Combine(_Repo, "Service", "bin", "Debug", "Service.exe");
            // A name is created only once per run; a later call with the same name just starts it
            // again and keeps the first binPath, so different arguments need a new name.
            if (!_Services.Contains(pName))
            {
                Assert.Contains("SUCCESS", funcSc("create " + pName + " binPath= \"" + varExe + " " + pArguments + "\""));
                _Services.Add(pName);
            }
            return funcSc("start " + pName);
        }

        /// <summary>
        /// The service reads each KEY=value pair of its binPath; the database is this run's one.
        /// </summary>
        public string funcStartDefault(string pName)
        {
            return funcStart(pName, "WORKPROC=" + pName + " DBATYPE=POSTGRESQL DBACONSTR=" + ConStr + " DBANAME=" + DbaName);
        }

        /// <summary>
        /// Missing log gives an empty string, so polling predicates simply keep waiting. Sharing
        /// ReadWrite and Delete lets the file be read while the running service still has it open.
        /// </summary>
        public string funcLog(string pName)
        {
            string varFile = Path.Combine(DataFolder, "Log", pName + ".log");
            if (!File.Exists(varFile)) return string.Empty;
            using (StreamReader varReader = new StreamReader(new FileStream(varFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                return varReader.ReadToEnd();
        }

        /// <summary>
        /// Matches may overlap, because the next search starts one character after the last hit;
        /// "aaa" holds "aa" twice.
        /// </summary>
        public static int funcCount(string pText, string pPart)
        {
            int varCount = 0;
            for (int i = pText.IndexOf(pPart); i >= 0; i = pText.IndexOf(pPart, i + 1)) varCount++;
            return varCount;
        }

        /// <summary>
        /// Checks the condition before any delay, so an already true condition returns at once.
        /// Polls every 300 ms. The time the condition itself takes counts toward pSeconds, and the
        /// timeout is checked only after a failed poll.
        /// </summary>
        public static async Task funcWaitAsync(Func<Task<bool>> pCondition, string pWhat, int pSeconds = 60)
        {
            Stopwatch varWatch = Stopwatch.StartNew();
            while (!await pCondition())
            {
                if (varWatch.Elapsed.TotalSeconds > pSeconds) throw new TimeoutException("Não ocorreu em " + pSeconds + " s: " + pWhat);
                await Task.Delay(300);
            }
        }

        /// <summary>
        /// Services are stopped before being deleted, and the vendor is closed before the database
        /// is dropped.
        /// </summary>
        public void Dispose()
        {
            foreach (string varName in _Services)
            {
                funcSc("stop " + varName);
                funcSc("delete " + varName);
            }
            Vendor.Dispose();
            // The stopped services' processes may still hold their connections for a moment.
            for (int i = 0; i < 20; i++)
            {
                // Clears this process's pooled Npgsql connections, which would otherwise keep the
                // database open and make the drop fail; up to 20 tries half a second apart.
                Npgsql.NpgsqlConnection.ClearAllPools();
                if (!Task.Run(() => Database.funcDeleteDataBaseAsync()).Result.HasError) break;
                System.Threading.Thread.Sleep(500);
            }
            // Leftover files or locks in the folder are ignored so that cleanup never fails a
            // test.
            try { Directory.Delete(DataFolder, true); } catch (Exception) { }
        }
    }

    public class ServiceTests
    {
        /// <summary>
        /// Nine timers whose _Tick entries in the log count as activity.
        /// </summary>
        private static readonly string[] consTimers = { "NFeScan", "NFCeScan", "CTeScan", "MDFeScan", "CFeScan", "NFSeScan", "TaskUser", "TaskSyst", "Guardian" };

        /// <summary>
        /// Sum of all timer tick entries in the log; it only grows while the log grows, so tests
        /// compare it before and after an action.
        /// </summary>
        private static int funcTicks(string pLog)
        {
            return consTimers.Sum(t => SvcRun.funcCount(pLog, "timerCheck" + t + "_Tick"));
        }

        /// <summary>
        /// Starts with no tables. A service whose WORKPROC has no row logs an error yet stays
        /// RUNNING and creates the schema. After a row for this machine and the quick parameters
        /// are added, a second service runs all nine timers. It also records its stop and pause
        /// stamps with the same value, writes a start-up softerror entry, and posts to the vendor's
        /// licence endpoint.
        /// </summary>
        [Fact]
        public async Task S1_StartedThroughScmConnectsCreatesTablesStoresItsStartAndRunsItsTimers()
        {
            using (SvcRun varRun = new SvcRun(false))
            {
                // A WORKPROC not in the database: the error is logged and the service keeps running.
                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-NONE"));
                // The start marker appears only after start-up has finished, so the error line is
                // already written when it is checked.
                await SvcRun.funcWaitAsync(() => Task.FromResult(varRun.funcLog("SVC-NONE").Contains("Zalsaria-Started")), "start sem WorkProc");
                Assert.Contains("ERROR SVC-NONE WorkProc (SVC-NONE) não encontrado", varRun.funcLog("SVC-NONE"));
                Assert.Contains("4  RUNNING", varRun.funcSc("query SVC-NONE"));
                List<string> varTables = (await varRun.Database.funcGetTablesAsync()).Select(t => t.TableName).ToList();
                Assert.Contains("workproc", varTables);
                Assert.Contains("taskaction", varTables);
                Assert.Contains("1  STOPPED", varRun.funcSc("stop SVC-NONE"));

                // srvname is this machine, which the second start needs; the first service is
                // stopped beforehand.
                await varRun.funcAddWorkProcAsync("S1", "SVC-S1", varRun.Machine, "4");
                await varRun.funcSetQuickRunAsync();
                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-S1"));

                await SvcRun.funcWaitAsync(() => Task.FromResult(consTimers.All(t => varRun.funcLog("SVC-S1").Contains("timerCheck" + t + "_Tick"))), "os nove timers");
                string varLog = varRun.funcLog("SVC-S1");
                Assert.Contains("WARN SVC-S1 Zalsaria-Started", varLog);
                Assert.DoesNotContain("não encontrado via", varLog);

                Assert.NotEqual("", await varRun.funcScalarAsync("SELECT dtckstop FROM workproc WHERE ident = @p0", "S1"));
                Assert.Equal(await varRun.funcScalarAsync("SELECT dtckstop FROM workproc WHERE ident = @p0", "S1"), await varRun.funcScalarAsync("SELECT dtckpause FROM workproc WHERE ident = @p0", "S1"));
                string varStartUp = await varRun.funcScalarAsync("SELECT errtext FROM softerror WHERE errsource = @p0 AND errtext LIKE @p1 ORDER BY errdate DESC", "Fiscal.io Server", "%Abrindo o banco de dados%");
                Assert.Contains("Conexão com o banco de dados realizada com sucesso", varStartUp);
                Assert.Contains("Licença de uso não concedida (REFUSED)", varStartUp);
                Assert.Contains(varRun.Vendor.Received, r => r.Method == "POST" && r.Path.StartsWith("v1/license/"));
            }
        }

        /// <summary>
        /// The row names another machine, yet the timers still tick. Pausing halts all ticks for
        /// eight seconds, which is longer than the three-second interval, continuing brings at
        /// least nine new ones within 20 s, and stopping logs its marker.
        /// </summary>
        [Fact]
        public async Task S5_PauseStopsTheTimersContinueStartsThemStopLogs()
        {
            using (SvcRun varRun = new SvcRun())
            {
                await varRun.funcAddWorkProcAsync("S5", "SVC-S5", "OUTRA-MAQUINA", "4");
                await varRun.funcSetQuickRunAsync();
                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-S5"));
                await SvcRun.funcWaitAsync(() => Task.FromResult(funcTicks(varRun.funcLog("SVC-S5")) >= consTimers.Length), "primeiros ticks");

                // Paused between two rounds of ticks, so that no tick is running.
                int varTicks = -1;
                // Each poll compares the tick total with the one seen 700 ms earlier. The first
                // poll compares with -1, so it can never pass, and the wait ends only after one
                // whole window with no new tick.
                await SvcRun.funcWaitAsync(async () => { int varNow = funcTicks(varRun.funcLog("SVC-S5")); bool varQuiet = varNow == varTicks; varTicks = varNow; await Task.Delay(700); return varQuiet; }, "intervalo sem ticks");
                Assert.Contains("7  PAUSED", varRun.funcSc("pause SVC-S5"));
                Assert.Contains("Zalsaria-OnPause", varRun.funcLog("SVC-S5"));
                varTicks = funcTicks(varRun.funcLog("SVC-S5"));
                await Task.Delay(8000);
                Assert.Equal(varTicks, funcTicks(varRun.funcLog("SVC-S5")));

                Assert.Contains("4  RUNNING", varRun.funcSc("continue SVC-S5"));
                Assert.Contains("Zalsaria-OnContinue", varRun.funcLog("SVC-S5"));
                await SvcRun.funcWaitAsync(() => Task.FromResult(funcTicks(varRun.funcLog("SVC-S5")) >= varTicks + consTimers.Length), "ticks depois de continuar", 20);

                Assert.Contains("1  STOPPED", varRun.funcSc("stop SVC-S5"));
                Assert.Contains("Zalsaria-Stopped", varRun.funcLog("SVC-S5"));
            }
        }

        /// <summary>
        /// funcGetValue is private, so it is reached through reflection. The value runs from the
        /// key to the next space, and a key that is missing gives "".
        /// </summary>
        [Theory]
        [InlineData("WORKPROC=SRV1", "WORKPROC=", "SRV1")]
        [InlineData("WORKPROC=SRV1 DBAGUID=X", "WORKPROC=", "SRV1")]
        [InlineData("DBATYPE=POSTGRESQL", "DBANAME=", "")]
        public void FuncGetValue_ReadsTheValueOfOneKeyAmongSeveral(string pArgument, string pKey, string pValue)
        {
            MethodInfo varMethod = typeof(FiscalService).GetMethod("funcGetValue", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(pValue, varMethod.Invoke(new FiscalService(), new object[] { pArgument, pKey }));
        }

        /// <summary>
        /// Calls the static handler directly with a null sender and a terminating argument. Swaps
        /// the shared static logger for one that writes SVC-CRASH.log, and restores it in finally
        /// so other tests keep the old one.
        /// </summary>
        [Fact]
        public void UnhandledExceptionIsLoggedBeforeTheHandlerReturns()
        {
            // The runtime ends the process as soon as the handler returns.
            TestDb.funcUse();
            clsObjectBuffer.funcResetBuffer();
            NLog.ILogger varOld = FiscalService.varclsLogger;
            FiscalService.varclsLogger = new srv.fiscal.io.clsLogService().funcGetLogger("SVC-CRASH");
            try
            {
                FiscalService.CurrentDomain_UnhandledException(null, new UnhandledExceptionEventArgs(new InvalidOperationException("falha fatal"), true));
                // Flushed before reading, so any buffered NLog target has written the line.
                NLog.LogManager.Flush();
                string varFile = Path.Combine(new clsFileManager().funcGetDataFolder(), "Log", "SVC-CRASH.log");
                Assert.Contains("falha fatal", File.Exists(varFile) ? File.ReadAllText(varFile) : "");
            }
            finally { FiscalService.varclsLogger = varOld; }
        }

        /// <summary>
        /// Four services, each with a fresh name so every one gets its own binPath, and the
        /// registry list is rewritten before each start. A matching DBAGUID wins. Next comes a
        /// stored entry whose connection string equals DBACONSTR. Otherwise the first stored entry
        /// is used, and with no stored list, the arguments. DBANAME=fiscal_test never decides,
        /// since every expected name differs from it.
        /// </summary>
        [Fact]
        public async Task OnStart_PicksTheConnectionByDbaGuidThenDbaConStrThenStoredThenArguments()
        {
            using (SvcRun varRun = new SvcRun(false))
            {
                // Each connection names a database of its own that does not exist: the open error
                // the service logs tells which one it took.
                Func<string, DbaConStrModel> varEntry = pName =>
                {
                    DbaConStrModel varModel = TestDb.funcModel("fiscal_pick_" + pName);
                    varModel.DbaGuid = "pick-" + pName;
                    return varModel;
                };
                DbaConStrModel varGuid = varEntry("guid"), varConStr = varEntry("constr");
                string varArgConStr = clsDataGeral.funcGetDbaStrCon(TestDb.funcModel("fiscal_pick_args"));
                List<DbaConStrModel> varStored = new List<DbaConStrModel> { varGuid, varConStr };

                var varCases = new[]
                {
                    new { Name = "PICK-1", List = varStored, Args = "DBAGUID=pick-guid DBACONSTR=" + varConStr.DbaConStr, Dba = "fiscal_pick_guid" },
                    new { Name = "PICK-2", List = varStored, Args = "DBAGUID=nenhum DBACONSTR=" + varConStr.DbaConStr, Dba = "fiscal_pick_constr" },
                    new { Name = "PICK-3", List = varStored, Args = "DBACONSTR=" + varArgConStr, Dba = "fiscal_pick_guid" },
                    new { Name = "PICK-4", List = new List<DbaConStrModel>(), Args = "DBACONSTR=" + varArgConStr, Dba = "fiscal_pick_args" }
                };
                foreach (var varCase in varCases)
                {
                    varRun.funcSetDbaList(varCase.List);
                    varRun.funcStart(varCase.Name, "WORKPROC=" + varCase.Name + " DBATYPE=POSTGRESQL " + varCase.Args + " DBANAME=fiscal_test");
                    // The wait ends on any "does not exist" line; the assert that follows checks
                    // that the quoted database is the expected one.
                    await SvcRun.funcWaitAsync(() => Task.FromResult(varRun.funcLog(varCase.Name).Contains("does not exist")), "erro de abertura de " + varCase.Name);
                    Assert.Contains("\"" + varCase.Dba + "\" does not exist", varRun.funcLog(varCase.Name));
                    varRun.funcSc("stop " + varCase.Name);
                }
            }
        }
    }
}
