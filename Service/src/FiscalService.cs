/*
 * Hosts the document scanning and task work of one server as a Windows service. OnStart reads its
 * settings from the start arguments, picks and opens a database with unbounded retries, and loads
 * the server's WORKPROC record, certificates, plugins and main tasks. It then starts nine timers
 * on one shared interval: six scan a document type each, two run user and system tasks, and one
 * guardian refreshes buffers and settings. Each tick stops its own timer while it works and
 * restarts it in finally. varTimersRunning, varTimersStopped and varclsWorkProc are shared by all
 * ticks, pause, continue and shutdown. Collected messages end up in the logger through
 * funcWriteLogReturnAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceProcess;
using NLog;
using data.fiscal.io;
using util.fiscal.io;
using srv.fiscal.io;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Security.Principal;
using System.Reflection;
using System.IO;
using System.Diagnostics;

namespace Service
{
    /// <summary>
    /// Pause, continue and shutdown are routed here because InitializeComponent switches them on.
    /// </summary>
    public class FiscalService : ServiceBase
    {
        /// <summary>
        /// Shared with the static global exception handlers. It is null until OnStart builds it,
        /// which is why funcHandleGlobalException falls back to the event log. The guardian
        /// replaces it when the logger type changes.
        /// </summary>
        public static ILogger varclsLogger = null;

        /// <summary>
        /// Set from the WORKPROC start argument. It names the logger, finds the WORKPROC record, is
        /// the event log source and decides which server runs the generic tasks. It is separate
        /// from ServiceBase.ServiceName set in InitializeComponent.
        /// </summary>
        public static string varServiceName = string.Empty;

        /// <summary>
        /// One timer for each document type passed to funcScanDFeAsync. Each is created in OnStart,
        /// and its tick turns it off for the length of the scan.
        /// </summary>
        private System.Timers.Timer varTimerNFeScan = null;
        private System.Timers.Timer varTimerNFCeScan = null;
        private System.Timers.Timer varTimerCTeScan = null;
        private System.Timers.Timer varTimerMDFeScan = null;
        private System.Timers.Timer varTimerCFeScan = null;
        private System.Timers.Timer varTimerNFSeScan = null;

        /// <summary>
        /// These drive funcExecOtherTasksAsync with the USUARIO and SISTEMA process types
        /// respectively.
        /// </summary>
        private System.Timers.Timer varTimerTaskUser = null;
        private System.Timers.Timer varTimerTaskSyst = null;

        /// <summary>
        /// Its tick runs funcTaskGuardianAsync. That method may switch the other eight timers back
        /// on, but it never restarts this one.
        /// </summary>
        private System.Timers.Timer varTimerGuardian = null;

        // The timers whose tick is running, and whether the timers are stopped (pause, shutdown):
        // a tick that ends then leaves its timer off, and OnContinue starts them.
        private readonly System.Collections.Concurrent.ConcurrentDictionary<System.Timers.Timer, bool> varTimersRunning = new System.Collections.Concurrent.ConcurrentDictionary<System.Timers.Timer, bool>();
        /// <summary>
        /// Set true by OnPause and OnShutdown before the timers stop, and false by OnContinue
        /// before they start. Each tick's finally and the guardian read it before enabling a timer.
        /// </summary>
        private bool varTimersStopped = false;

        /// <summary>
        /// OnStart replaces this instance with the record looked up by service name, which may be
        /// null. If that lookup throws, the field keeps this empty instance instead. The scan and
        /// task methods return an error while it is null.
        /// </summary>
        WorkProc varclsWorkProc = new WorkProc();

        /// <summary>
        /// Built in OnStart and handed to every clsTaskManager created there and in the ticks. It
        /// stays null if startup fails before it is built.
        /// </summary>
        data.fiscal.io.clsTraceService varclsTraceService = null;

        /// <summary>
        /// Disposed in Dispose. Nothing in this class adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region FiscalService
        /// <summary>
        /// All service settings are fixed in InitializeComponent. The real setup happens in
        /// OnStart.
        /// </summary>
        public FiscalService()
        {
            InitializeComponent();
        }
        #endregion

        #region OnStart
        /// <summary>
        /// This method is async void, so it returns to the service control manager at the first
        /// await that does not complete at once. The remaining startup, including the database
        /// retry loop, then goes on in the background while the service already counts as started.
        /// Every section catches its own exception into varclsReturnFunc, so a failing step does
        /// not stop the steps after it.
        /// </summary>
        protected async override void OnStart(string[] args)
        {
            // Collects the messages from every startup step. They are written to the log in two
            // flushes and finally passed to clsSoftErrorService.
            clsReturn varclsReturnFunc = new clsReturn();

            // Holds only what the start arguments give. The configured list can override it in the
            // database section.
            DbaConStrModel varclsDbaParam = new DbaConStrModel();

            string varModulo = string.Empty;
            string varWindowsIdentity = string.Empty;

            // Both handlers are static and log through funcHandleGlobalException. They are
            // registered before anything else so that failures later in startup are caught too.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Assemblies the runtime cannot find are then looked for next to the assembly that
            // requests them; see CurrentDomain_LoadDependency.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_LoadDependency;

            clsFunction.funcDefineAsService();

            #region Coleta Parametros
            try
            {
                string[] varArgs = null;

                // Parameters given at service start take precedence. Without them the process
                // command line is used, whose first element is the executable path and matches
                // none of the keys.
                if (args.Length != 0)
                {
                    varArgs = args;
                }
                else
                {
                    varArgs = Environment.GetCommandLineArgs();
                }

                // Contains is used rather than StartsWith, so a single argument string can carry
                // several KEY=value pairs. funcGetValue pulls each one out. The check is
                // case-sensitive, and a later argument with the same key overwrites an earlier
                // one.
                foreach (var param in varArgs)
                {
                    // The inner catch keeps one bad argument from skipping the ones after it.
                    try
                    {
                        if (param.Contains("WORKPROC"))
                        {
                            FiscalService.varServiceName = funcGetValue(param, "WORKPROC=");
                        }
                        if (param.Contains("DBAGUID"))
                        {
                            varclsDbaParam.DbaGuid = funcGetValue(param, "DBAGUID=");
                        }
                        if (param.Contains("DBADESC"))
                        {
                            varclsDbaParam.DbaDesc = funcGetValue(param, "DBADESC=");
                        }
                        if (param.Contains("DBATYPE"))
                        {
                            varclsDbaParam.DbaType = funcGetValue(param, "DBATYPE=");
                        }
                        if (param.Contains("DBACONSTR"))
                        {
                            varclsDbaParam.DbaConStr = funcGetValue(param, "DBACONSTR=");
                        }
                        if (param.Contains("DBANAME"))
                        {
                            varclsDbaParam.DbaName = funcGetValue(param, "DBANAME=");
                        }
                    }
                    catch (Exception e)
                    {
                        // The logger does not exist yet, so parse errors are only collected here
                        // and written after it is created.
                        varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
                    }
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            #region Configura LOG
            try
            {
                try
                {
                    // The account is logged for diagnosis only. If it cannot be read, an empty
                    // name is logged.
                    varWindowsIdentity = WindowsIdentity.GetCurrent().Name;
                }
                catch
                {
                    varWindowsIdentity = string.Empty;
                }

                // The logger can only be built now, because its name comes from the WORKPROC
                // argument parsed above.
                varclsLogger = new clsLogService().funcGetLogger(FiscalService.varServiceName);

                // Writes the argument errors collected before the logger existed. The same
                // varclsReturnFunc is flushed again near the end of OnStart, so these messages can
                // appear twice.
                if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
                {
                    funcWriteLogReturnAsync(varclsReturnFunc);
                }

                varclsLogger.Warn("ServiceName=" + FiscalService.varServiceName);
                
                varclsLogger.Warn("DbaGuid=" + varclsDbaParam.DbaGuid);
                varclsLogger.Warn("DbaDesc=" + varclsDbaParam.DbaDesc);
                varclsLogger.Warn("DbaType=" + varclsDbaParam.DbaType);
                // Only "***" or an empty value is logged, so the connection string itself never
                // reaches the log.
                varclsLogger.Warn("DbaConStr=" + (clsFunction.IsEmpty(varclsDbaParam.DbaConStr) ? "" : "***"));
                varclsLogger.Warn("DbaName=" + varclsDbaParam.DbaName);

                varclsLogger.Warn("WindowsIdentity=" + varWindowsIdentity);

                varclsLogger.Warn("DateTime Before Set Culture=" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            #region Configura Cultura
            try
            {
                // Assigning the culture affects only the thread running this part of OnStart. The
                // log lines before and after show the clock around the change.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("pt-BR");
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("pt-BR");

                varclsLogger.Warn("DateTime After Set Culture==" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            // Declared outside the try so that the finally of the license section can dispose it.
            intDatabase varclsDataBase = null;
            
            #region Configura Conexão com o Banco de Dados
            try
            {
                varModulo = "Definindo a conexão do banco de dados ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                // The configured database entries. Lines below choose one by an ordered fallback.
                var varDbaList = new clsDbaConStr().funcLoadDbaConfigBuffer();

                DbaConStrModel varDbaParam = null;

                // Fallback order: first the entry whose DbaGuid matches the argument, then the
                // entry whose connection string matches the argument, then the first entry that
                // has a connection string at all.
                if (!clsFunction.IsEmpty(varclsDbaParam.DbaGuid))
                {
                    varDbaParam = varDbaList.FirstOrDefault(r => clsFunction.IsEqual(r.DbaGuid, varclsDbaParam.DbaGuid));
                }
                if (varDbaParam == null)
                {
                    varDbaParam = varDbaList.FirstOrDefault(r => clsFunction.IsEqual(r.DbaConStr, varclsDbaParam.DbaConStr));
                }
                if (varDbaParam == null)
                {
                    varDbaParam = varDbaList.FirstOrDefault(r => !clsFunction.IsEmpty(r.DbaConStr));
                }
                if (varDbaParam == null)
                {
                    // This step is reached only when no entry has a connection string. The single
                    // entry it picks therefore lacks one, and the check below swaps it for the
                    // argument values.
                    if (varDbaList.Count == 1)
                    {
                        varDbaParam = varDbaList.FirstOrDefault();
                    }
                }
                // Whatever was chosen, an entry without a connection string gives way to the
                // values parsed from the arguments.
                if (varDbaParam == null)
                {
                    varDbaParam = varclsDbaParam;
                }
                else if (clsFunction.IsEmpty(varDbaParam.DbaConStr))
                {
                    varDbaParam = varclsDbaParam;
                }

                if (varDbaParam == null)
                {
                    varDbaParam = new DbaConStrModel();
                }

                clsDbaFactory varclsDbaFactory = new clsDbaFactory();
                // The choice is handed to the factory, and funcGetClassAsync builds the database
                // object from it.
                varclsDbaFactory.funcSetDbaCStr(varDbaParam);

                bool varHasConnec = false;
                int varRetries = 0;

                clsReturn varReturn = null;

                // There is no retry limit: the loop ends only on a successful open. An exception
                // from the factory or from the open leaves the loop and falls into the catch
                // below, so the service goes on without a database.
                while (!varHasConnec)
                {
                    varRetries += 1;

                    varModulo = string.Format("Abrindo o banco de dados. Tentativa {0}...", varRetries);

                    varclsLogger.Warn(varModulo);

                    varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                    varclsDataBase = await varclsDbaFactory.funcGetClassAsync();

                    varReturn = await varclsDataBase.funcOpenAsync();

                    // A failed open is logged, and the next attempt starts after 5 seconds. For
                    // example, a database reachable only on attempt 4 is opened after three pauses
                    // of 5 seconds each, plus the time the attempts themselves take.
                    if (varReturn.HasError)
                    {
                        varclsLogger.Error(varReturn.funcGetAllMessageResult(true));

                        await Task.Delay(TimeSpan.FromSeconds(5));

                        varHasConnec = false;

                        continue;
                    }

                    // Only the messages from the successful attempt are kept. Failed attempts go
                    // to the log and nowhere else.
                    varclsReturnFunc.AddRange(varReturn.Messages);

                    varHasConnec = true;

                    break;
                }

                varModulo = "Conexão com o banco de dados realizada com sucesso ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                varModulo = "Configurando objetos de dados ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                // The two false flags are passed through to the database's own initialization,
                // which is not shown here.
                clsReturn varResult = await varclsDataBase.funcInitializeAsync(false, false);

                varclsReturnFunc.AddRange(varResult.Messages);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion
            
            #region Busca WORKPROC
            try
            {
                varModulo = "Procurando configurações do serviço ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                clsDataConfig varclsDataConfig = new clsDataConfig();

                // The record for this service is found by its name. Everything that follows, and
                // every tick, depends on it.
                varclsWorkProc = await new clsDataWorkProc().funcGetItemByNameAsync(FiscalService.varServiceName);

                // A missing record is recorded as an error, but startup continues. The scan and
                // task methods then return this error on each tick.
                if (varclsWorkProc == null)
                {
                    varModulo = "WorkProc (" + FiscalService.varServiceName + ") não encontrado via função clsDataWorkProc().funcGetItemByName";

                    varclsLogger.Error(varModulo);

                    varclsReturnFunc.AddError("9999", varModulo, null);
                }

                // When the record has no service user, the ID of the default configuration item
                // (empty key) is used instead.
                if (varclsWorkProc != null && clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                {
                    Configuration varclsUser = await varclsDataConfig.funcGetItemByKeyAsync("", true);

                    varclsWorkProc.SrvUser = varclsUser?.ID;
                }

                // The config and parameter readers below run with this user. A missing record
                // gives them null.
                varclsDataConfig.funcSetUserName(varclsWorkProc?.SrvUser);

                await clsSrvGeral.funcDefinenServerTimerScan();

                clsDataParameter varclsDataParam = new clsDataParameter();
                varclsDataParam.funcSetUserName(varclsWorkProc?.SrvUser);

                // The SQL tracer is switched on when the SQL-TRACE-ACTIVE parameter has a value
                // and off when it is empty.
                if (clsFunction.IsEmpty(await varclsDataParam.funcGetAsync("SQL-TRACE-ACTIVE", true, false, false)))
                {
                    clsFunction.funcDisableSqlTracer();
                }
                else
                {
                    clsFunction.funcEnableSqlTracer();
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            #region Configura Timeout
            try
            {
                clsDataParameter varclsDataParam = new clsDataParameter();

                string varDbTimeOut = await varclsDataParam.funcGetAsync("DbaCommandTimeOut", false, true, false);

                // An empty parameter falls back to "86400", which is then converted to an int for
                // the command timeout.
                varDbTimeOut = clsFunction.IsEmpty(varDbTimeOut) ? "86400" : varDbTimeOut;

                clsFunction.funcSetDbaCommandTimeout(clsFunction.funcConvStrToInt(varDbTimeOut));

                await clsSrvGeral.funcTryToSetParallelProcessAsync();
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            #region Faz verificação de Tabelas / Procedimentos
            try
            {					
                varModulo = "Iniciando o serviço de rastreabilidade...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                // One instance is shared with every clsTaskManager created from here on, through
                // varclsTraceService.
                varclsTraceService = new clsTraceService();

                varModulo = "Carregando certificados digitais...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                var varTaskLoadCert = clsSingleCertificates.Instance.funcInitializeAsync(false);

                // Waits at most 30 seconds. On timeout an error is recorded and startup continues
                // without the certificate messages. Otherwise the finished task's messages are
                // added.
                if (!await varTaskLoadCert.WaitAsync(TimeSpan.FromSeconds(30)))
                {
                    varclsReturnFunc.AddError("9999", "Tempo de procura dos certificados superior a 30 segundos.", null);
                }
                else
                {
                    varclsReturnFunc.AddRange(varTaskLoadCert.Result);
                }
                                
                varModulo = "Carregando plugins instalados ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                // Plugins are synced before the task manager is built, and their messages join the
                // startup result.
                clsReturn varPluginsLoad = await new clsPluginService().funcSyncAsync();
                varclsReturnFunc.AddRange(varPluginsLoad);

                varModulo = "Definindo tarefas a serem gerenciadas...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                clsTaskManager varclsTaskManager = new clsTaskManager(varclsTraceService);

                await new clsInvoiceService(null).funcCheckInvoiceLockerAsync();

                // Creates the main tasks through the manager, which shares the trace service. Its
                // messages are collected like the others.
                clsReturn varRetTaskMain = await varclsTaskManager.funcCreateMainTasksAsync(true);

                varclsReturnFunc.AddRange(varRetTaskMain);

                // The process priority comes from ServerThreadPrior, with Normal when the value
                // cannot be used. The guardian applies the same parameter again on every run.
                var varServerThreadPrior = await new clsDataParameter().funcGetAsync("ServerThreadPrior", true, false, false);
                clsFunction.funcSetProcessPriority(varServerThreadPrior, ProcessPriorityClass.Normal);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion
            
            #region Configura Timers
            // Default of 300000 ms, kept if reading or converting the parameter below throws.
            double varTaskRunIntervalMs = 300000d;

            try
            {
                clsDataParameter varclsDataParam = new clsDataParameter();

                string varTaskRunInterval = await varclsDataParam.funcGetAsync("TaskRunInterval", true, true, false);
                // TaskRunInterval is in minutes. Both an empty value and "0" become 5.
                if (clsFunction.IsEqual(varTaskRunInterval, "", "0"))
                {
                    varTaskRunInterval = "5";
                }

                // Minutes converted to milliseconds: "5" gives 300000 and "10" gives 600000. All
                // nine timers share this value.
                varTaskRunIntervalMs = (clsFunction.funcConvStrToDouble(varTaskRunInterval) * 60000);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            
            try
            {
                varModulo = "Iniciando os processos de busca de documentos...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));
                
                // Every timer first fires one interval after this point, so no scan runs at
                // startup itself. The ticks come on thread-pool threads and may run at the same
                // time as each other.
                varTimerNFeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerNFeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckNFeScan_Tick);
                varTimerNFeScan.Enabled = true;
                varTimerNFeScan.Start();

                varTimerNFCeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerNFCeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckNFCeScan_Tick);
                varTimerNFCeScan.Enabled = true;
                varTimerNFCeScan.Start();

                varTimerCTeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerCTeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckCTeScan_Tick);
                varTimerCTeScan.Enabled = true;
                varTimerCTeScan.Start();

                varTimerMDFeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerMDFeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckMDFeScan_Tick);
                varTimerMDFeScan.Enabled = true;
                varTimerMDFeScan.Start();

                varTimerCFeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerCFeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckCFeScan_Tick);
                varTimerCFeScan.Enabled = true;
                varTimerCFeScan.Start();

                varTimerNFSeScan = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerNFSeScan.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckNFSeScan_Tick);
                varTimerNFSeScan.Enabled = true;
                varTimerNFSeScan.Start();

                // The user and system task timers follow the same pattern as the scan timers, with
                // their own ticks.
                varTimerTaskUser = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerTaskUser.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckTaskUser_Tick);
                varTimerTaskUser.Enabled = true;
                varTimerTaskUser.Start();

                varTimerTaskSyst = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerTaskSyst.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckTaskSyst_Tick);
                varTimerTaskSyst.Enabled = true;
                varTimerTaskSyst.Start();

                // The guardian runs on the same interval as the scans. The scans stop themselves
                // while running, and the guardian restarts them if they stay off (a tick that comes
                // while its scan still runs leaves it be).
                varTimerGuardian = new System.Timers.Timer(varTaskRunIntervalMs);
                varTimerGuardian.Elapsed += new System.Timers.ElapsedEventHandler(timerCheckGuardian_Tick);
                varTimerGuardian.Enabled = true;
                varTimerGuardian.Start();
                
                // This start marker is logged once all timers exist. OnStop, OnPause, OnContinue
                // and OnShutdown write matching markers.
                varclsLogger.Warn("Zalsaria-Started");
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            #region Configura Monitoramento de Licença de Uso
            try
            {
                varModulo = "Obtendo informações sobre licenças de uso ...";

                varclsLogger.Warn(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                clsReturn varReturn = await new clsMetricService().funcSyncAsync(false);

                varclsReturnFunc.AddRange(varReturn);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            finally
            {
                // Disposes the database object opened for startup. The null check covers a
                // connection section that threw before assigning it.
                varclsDataBase?.Dispose();
            }
            #endregion

            // Second flush of everything collected so far. Errors from the start-record section
            // below are not part of it and reach only clsSoftErrorService.
            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }

            //Grava o inicio da execução no banco de dados para a primeira vez
            #region Grava Informações de Log no Banco de Dados - Inicio
            try
            {
                if (varclsWorkProc != null)
                {
                    // A clone is changed, so the in-memory varclsWorkProc keeps its loaded values.
                    // DtCkStop and DtCkPause both get the current local time, in ISO form without
                    // an offset.
                    WorkProc varclsWorkProcNew = varclsWorkProc.GetClone();
                    varclsWorkProcNew.DtCkStop = varclsWorkProcNew.DtCkPause = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    // The clone is passed as both arguments to the update.
                    await new clsDataWorkProc().funcUpdateAsync(varclsWorkProcNew, varclsWorkProcNew);
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }
            #endregion

            // The full startup result is handed over last, after every section has added its
            // messages.
            new clsSoftErrorService().funcCreateAsync("Fiscal.io Server", varclsReturnFunc);
        }
        #endregion

        #region Timer
        #region timerCheckNFeScan_Tick
        /// <summary>
        /// Scans NFe documents. The pattern here is shared by all nine ticks: a guard through
        /// varTimersRunning, the timer stopped, the work awaited, then the guard released and the
        /// timer restarted unless paused. Any leftover errors and warnings are logged afterwards.
        /// </summary>
        private async void timerCheckNFeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            // A tick that comes while the previous one still runs (its timer started again
            // meanwhile) leaves it be, so that no two scans of one type overlap.
            if (!varTimersRunning.TryAdd(varTimerNFeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckNFeScan_Tick");

                varTimerNFeScan.Enabled = false;
                varTimerNFeScan.Stop();

                // An exception thrown before this assignment is added to the initial empty result.
                // Otherwise the scan's own result replaces it.
                varclsReturnFunc = await funcScanDFeAsync("NFe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerNFeScan, out _);

                // Restarted in finally so the timer runs again even after an exception in the
                // scan, unless the service was paused meanwhile. The next scan then comes one full
                // interval after this one ends.
                if (!varTimersStopped)
                {
                    varTimerNFeScan.Enabled = true;
                    varTimerNFeScan.Start();
                }
            }

            // Logging happens after finally, so a slow log write does not delay the timer restart.
            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckNFCeScan_Tick
        /// <summary>
        /// Scans NFCe documents with the same guard, stop, scan and restart steps as the NFe tick.
        /// </summary>
        private async void timerCheckNFCeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerNFCeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckNFCeScan_Tick");

                varTimerNFCeScan.Enabled = false;
                varTimerNFCeScan.Stop();

                varclsReturnFunc = await funcScanDFeAsync("NFCe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerNFCeScan, out _);

                if (!varTimersStopped)
                {
                    varTimerNFCeScan.Enabled = true;
                    varTimerNFCeScan.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckCTeScan_Tick
        /// <summary>
        /// Scans CTe documents. It has its own guard key and timer, so a CTe scan can overlap scans
        /// of other types.
        /// </summary>
        private async void timerCheckCTeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerCTeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckCTeScan_Tick");

                varTimerCTeScan.Enabled = false;
                varTimerCTeScan.Stop();

                varclsReturnFunc = await funcScanDFeAsync("CTe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerCTeScan, out _);

                if (!varTimersStopped)
                {
                    varTimerCTeScan.Enabled = true;
                    varTimerCTeScan.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckMDFeScan_Tick
        /// <summary>
        /// Scans MDFe documents, following the NFe tick's sequence with the MDFe timer.
        /// </summary>
        private async void timerCheckMDFeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerMDFeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckMDFeScan_Tick");

                varTimerMDFeScan.Enabled = false;
                varTimerMDFeScan.Stop();

                varclsReturnFunc = await funcScanDFeAsync("MDFe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerMDFeScan, out _);

                if (!varTimersStopped)
                {
                    varTimerMDFeScan.Enabled = true;
                    varTimerMDFeScan.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckCFeScan_Tick
        /// <summary>
        /// Scans CFe documents, following the NFe tick's sequence with the CFe timer.
        /// </summary>
        private async void timerCheckCFeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerCFeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckCFeScan_Tick");

                varTimerCFeScan.Enabled = false;
                varTimerCFeScan.Stop();

                varclsReturnFunc = await funcScanDFeAsync("CFe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerCFeScan, out _);

                if (!varTimersStopped)
                {
                    varTimerCFeScan.Enabled = true;
                    varTimerCFeScan.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckNFSeScan_Tick
        /// <summary>
        /// Scans NFSe documents, the last of the six document types, with the same sequence.
        /// </summary>
        private async void timerCheckNFSeScan_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerNFSeScan, true)) return;

            try
            {
                varclsLogger.Info("timerCheckNFSeScan_Tick");

                varTimerNFSeScan.Enabled = false;
                varTimerNFSeScan.Stop();

                varclsReturnFunc = await funcScanDFeAsync("NFSe");
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerNFSeScan, out _);

                if (!varTimersStopped)
                {
                    varTimerNFSeScan.Enabled = true;
                    varTimerNFSeScan.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region funcGetFilialListStr
        /// <summary>
        /// Builds the SQL-style list of branch CNPJs assigned to this server's WORKPROC. Each CNPJ
        /// is quoted and followed by a comma, and the string is then passed through funcClearEnd
        /// with the comma. For two branches A and B the loop yields "'A','B',". A null WORKPROC or
        /// no branch left gives an empty string, which makes both callers skip their task call.
        /// </summary>
        private async Task<string> funcGetFilialListStrAsync(WorkProc pclsWorkProc, bool pOnlyA1, bool pNotDummy)
        {
            clsDataFilial varclsDataFilial = new clsDataFilial();

            string varFilialListStr = string.Empty;

            if (pclsWorkProc == null) return varFilialListStr;

            var varFilialList = await varclsDataFilial.funcGetListByWorkProcAsync("Server", pclsWorkProc.Ident);

            foreach (var varclsFilial in varFilialList)
            {
                // With pNotDummy set, branches that funcIsDummnyFilial flags are left out.
                if (pNotDummy && clsSrvGeral.funcIsDummnyFilial(varclsFilial))
                {
                    continue;
                }

                // With pOnlyA1 set, only branches for which funcIsA3CertAsync returns false are
                // listed. The scans ask for this, while the user and system tasks take every
                // branch.
                if (pOnlyA1)
                {
                    if (!await clsSrvGeral.funcIsA3CertAsync(varclsFilial, false))
                    {
                        varFilialListStr += "'" + varclsFilial.CNPJ + "',";
                    }
                }
                else
                {
                    varFilialListStr += "'" + varclsFilial.CNPJ + "',";
                }
            }

            varFilialListStr = clsFunction.funcClearEnd(varFilialListStr, ",");

            return varFilialListStr;
        }
        #endregion

        #region funcScanDFeAsync
        /// <summary>
        /// Runs the BUSCA-DOCS-90-DIAS task for one document type over this server's branches. It
        /// logs and records the start and end messages even when the list is empty and the task is
        /// skipped. Exceptions become messages through AddException instead of escaping to the
        /// tick.
        /// </summary>
        private async Task<clsReturn> funcScanDFeAsync(string pDocType)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            string varModulo = string.Empty;

            try
            {
                varclsLogger.Info("backWorkScan" + pDocType + "_DoWork");

                clsTaskManager varclsTaskManager = new clsTaskManager(varclsTraceService);

                // Without a WORKPROC record the method returns only this error, each time a tick
                // calls it.
                if (varclsWorkProc == null)
                {
                    varModulo = "WorkProc (" + FiscalService.varServiceName + ") não cadastrado no banco de dados!!";

                    varclsLogger.Error(varModulo);

                    varclsReturnFunc.AddError("9999", varModulo, null);
                }

                if (varclsReturnFunc.HasError)
                {
                    return varclsReturnFunc;
                }                               

                // Only non-dummy branches with A1-type certificates go into the scan, per the two
                // true flags.
                string varFilialListStr = await funcGetFilialListStrAsync(varclsWorkProc, true, true);
                
                varModulo = "INICIO -> BUSCA-DOCS-90-DIAS -> " + pDocType + " -> " + varFilialListStr;

                varclsLogger.Info(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                if (!clsFunction.IsEmpty(varFilialListStr))
                {
                    // The document type and the quoted CNPJ list are handed to the task manager
                    // for this server.
                    clsReturn varReturnTask = await varclsTaskManager.funcExecuteByServerAsync("BUSCA-DOCS-90-DIAS", pDocType, varFilialListStr);

                    varclsReturnFunc.AddRange(varReturnTask.Messages);
                }

                varModulo = "FIM -> BUSCA-DOCS-90-DIAS -> " + pDocType + " -> " + varFilialListStr;

                varclsLogger.Info(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                // A full collection is forced after each scan. The task methods do the same after
                // their runs.
                GC.Collect();
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }
        #endregion

        #region funcExecOtherTasksAsync
        /// <summary>
        /// Runs the user or system tasks for this server's branches. Then, only on the server whose
        /// name sorts last among the Server-type WORKPROCs, it also runs the generic tasks with an
        /// empty branch list. Without a WORKPROC record it returns an error before doing anything.
        /// </summary>
        private async Task<clsReturn> funcExecOtherTasksAsync(clsDataTaskAction.enProcType pProcType)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            string varModulo = string.Empty;
            string varTaskType = string.Empty;

            try
            {
                if (varclsWorkProc == null)
                {
                    varModulo = "WorkProc (" + FiscalService.varServiceName + ") não cadastrado no banco de dados!!";

                    varclsLogger.Error(varModulo);

                    varclsReturnFunc.AddError("9999", varModulo, null);
                }

                if (varclsReturnFunc.HasError)
                {
                    return varclsReturnFunc;
                }

                clsTaskManager varclsTaskManager = new clsTaskManager(varclsTraceService);

                // The type label is used only in the log and message texts. Any process type other
                // than USUARIO is labelled SISTEMA.
                if (pProcType.Equals(clsDataTaskAction.enProcType.USUARIO))
                {
                    varTaskType = "USUÁRIO";
                }
                else
                {
                    varTaskType = "SISTEMA";
                }

                // Both flags are false, so dummy branches and A3-certificate branches are included
                // here, unlike in the scans.
                string varFilialListStr = await funcGetFilialListStrAsync(varclsWorkProc, false, false);

                varModulo = "INICIO -> OUTRAS TAREFAS DE " + varTaskType + " -> " + varFilialListStr;

                varclsLogger.Info(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));
                
                // An empty list skips the branch-bound tasks. The generic part below still runs.
                if (!clsFunction.IsEmpty(varFilialListStr))
                {
                    clsReturn varReturnTask = await varclsTaskManager.funcExecuteByServerAsync(pProcType, varFilialListStr);

                    varclsReturnFunc.AddRange(varReturnTask.Messages);
                }

                varModulo = "FIM -> OUTRAS TAREFAS DE " + varTaskType + " -> " + varFilialListStr;

                varclsLogger.Info(varModulo);

                varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                GC.Collect();

                // The names are ordered by the default string comparison, and the loop keeps the
                // last one. For servers SRV-A and SRV-B, only SRV-B runs the generic tasks.
                var varServerList = (await new clsDataWorkProc().funcGetListByTypeAsync("Server")).OrderBy(r => { return r.Name; });

                string varLastServerName = string.Empty;
                foreach (var r in varServerList)
                {
                    varLastServerName = r.Name;
                }

                // With no Server records, the last name stays empty, so no server runs the generic
                // tasks.
                if (clsFunction.IsEqual(FiscalService.varServiceName, varLastServerName))
                {
                    varModulo = "INICIO -> OUTRAS TAREFAS DE " + varTaskType + " -> GENERICAS ";

                    varclsLogger.Info(varModulo);

                    varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                    // The empty branch list is what selects the generic, non-branch tasks in the
                    // task manager.
                    clsReturn varReturnTask = await varclsTaskManager.funcExecuteByServerAsync(pProcType, "");
                    
                    varclsReturnFunc.AddRange(varReturnTask.Messages);

                    // What each task did (a channel's reading: files read, stored, left).
                    foreach (clsMessage varMessage in varReturnTask.Messages.Where(m => m.Type == "I")) varclsLogger.Info(varMessage.Message);

                    varModulo = "FIM -> OUTRAS TAREFAS DE " + varTaskType + " -> GENERICAS ";

                    varclsLogger.Info(varModulo);

                    varclsReturnFunc.AddMessage(new clsMessage("I", "", varModulo, null));

                    GC.Collect();
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }

            return varclsReturnFunc;
        }
        #endregion

        #region timerCheckTaskUser_Tick
        /// <summary>
        /// Drives the user tasks through funcExecOtherTasksAsync, with the same guard and restart
        /// steps as the scan ticks.
        /// </summary>
        private async void timerCheckTaskUser_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerTaskUser, true)) return;

            try
            {
                varclsLogger.Info("timerCheckTaskUser_Tick");

                varTimerTaskUser.Enabled = false;
                varTimerTaskUser.Stop();

                varclsReturnFunc = await funcExecOtherTasksAsync(clsDataTaskAction.enProcType.USUARIO);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerTaskUser, out _);

                if (!varTimersStopped)
                {
                    varTimerTaskUser.Enabled = true;
                    varTimerTaskUser.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region timerCheckTaskSyst_Tick
        /// <summary>
        /// Drives the system tasks, with the same guard and restart steps as the user tick.
        /// </summary>
        private async void timerCheckTaskSyst_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerTaskSyst, true)) return;

            try
            {
                varclsLogger.Info("timerCheckTaskSyst_Tick");

                varTimerTaskSyst.Enabled = false;
                varTimerTaskSyst.Stop();

                varclsReturnFunc = await funcExecOtherTasksAsync(clsDataTaskAction.enProcType.SISTEMA);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerTaskSyst, out _);

                if (!varTimersStopped)
                {
                    varTimerTaskSyst.Enabled = true;
                    varTimerTaskSyst.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion
        
        #region timerCheckGuardian_Tick
        /// <summary>
        /// Runs funcTaskGuardianAsync. It is guarded and restarted like the others, so the guardian
        /// itself is never restarted by anything but its own finally or OnContinue.
        /// </summary>
        private async void timerCheckGuardian_Tick(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!varTimersRunning.TryAdd(varTimerGuardian, true)) return;

            try
            {
                varclsLogger.Info("timerCheckGuardian_Tick");

                varTimerGuardian.Enabled = false;
                varTimerGuardian.Stop();

                varclsReturnFunc = await funcTaskGuardianAsync();
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", ex.Message, ex, ""));
            }
            finally
            {
                varTimersRunning.TryRemove(varTimerGuardian, out _);

                if (!varTimersStopped)
                {
                    varTimerGuardian.Enabled = true;
                    varTimerGuardian.Start();
                }
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }

        /// <summary>
        /// Housekeeping run on every guardian tick. It reloads the logger type and process
        /// priority, refreshes the certificates and the cached data buffers, and runs the workload
        /// and license syncs when their parameters say they are due. It also syncs the scan
        /// schedule of every branch and ends with the cluster guardian check. Each step's messages
        /// are collected, and an exception skips the steps after it.
        /// </summary>
        private async Task<clsReturn> funcTaskGuardianAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                clsDataParameter varclsDataParam = new clsDataParameter();

                clsWorkProcService varclsWorkProcServ = new clsWorkProcService();
                clsMetricService varclsMetricService = new clsMetricService();
                clsDataFilial varclsDataFilial = new clsDataFilial();

                // The logger is rebuilt only when the configured type differs from the current
                // one. An empty parameter means LOGRES.
                var varOldLoggerType = clsFunction.funcGetLoggerType();
                var varLoggerType = await new clsDataParameter().funcGetAsync("LoggerType", true, false, false);
                if (String.IsNullOrEmpty(varLoggerType))
                {
                    varLoggerType = "LOGRES";
                }
                clsFunction.funcSetLoggerType(varLoggerType);
                if (!clsFunction.IsEqual(varOldLoggerType, varLoggerType))
                {
                    FiscalService.varclsLogger = new clsLogService().funcGetLogger(FiscalService.varServiceName);
                }

                // Applies ServerThreadPrior again, so a changed priority parameter takes effect
                // without a restart.
                var varServerThreadPrior = await new clsDataParameter().funcGetAsync("ServerThreadPrior", true, false, false);
                clsFunction.funcSetProcessPriority(varServerThreadPrior, ProcessPriorityClass.Normal);

                // Reloads the certificate list with no cancellation. The true flag is passed
                // through to the certificate cache.
                await clsSingleCertificates.Instance.funcGetListAsync(System.Threading.CancellationToken.None, null, true);

                // The buffer resets below make the next reads of branches, channels, headers,
                // workflows, tags and parameters come from the database again.
                await varclsDataFilial.funcResetBufferAsync();

                await new clsDataChannel().funcResetBufferAsync();
                await new clsDataChannelFilial().funcResetBufferAsync();
                await new clsDataChannelHttpHeader().funcResetBufferAsync();

                await new clsWorkFlowService().funcResetBufferAsync();
                await new clsDataTag().funcResetBufferAsync();
                new clsDataParameter().funcResetBuffer();

                // TimeToSyncWorkLoad holds the time of the last workload sync.
                // funcIsTimeToSyncWorkLoad decides from it whether a new sync is due.
                string varTimeToSyncWorkLoad = await varclsDataParam.funcGetAsync("TimeToSyncWorkLoad", false, true, false);

                if (clsSrvGeral.funcIsTimeToSyncWorkLoad(varTimeToSyncWorkLoad))
                {
                    clsReturn varClsClusterReturn = await varclsWorkProcServ.funcExecuteLoadBalance("Server");
                    
                    // Only failures of the load balance are kept. Its other messages are dropped.
                    if (varClsClusterReturn.HasError)
                    {
                        varclsReturnFunc.AddRange(varClsClusterReturn);
                    }

                    // Now is stored in clsTaskManager.consDateFormat, so the next due check
                    // compares against this run.
                    string varLastDateTimeSync = DateTime.Now.ToString(clsTaskManager.consDateFormat);

                    await varclsDataParam.funcSetAsync("TimeToSyncWorkLoad", varLastDateTimeSync, true, false);

                    //Garante apontamentos caso venha a desligar por algum motivo:
                    // (not while the service is paused: OnContinue starts them)
                    if (!varTimerNFeScan.Enabled && !varTimersStopped)
                    {
                        // Restarting the stopped timers happens only inside this due workload
                        // sync, not on every guardian run.
                        varTimerNFeScan.Enabled = true;
                        varTimerNFeScan.Start();
                    }
                    if (!varTimerNFCeScan.Enabled && !varTimersStopped)
                    {
                        varTimerNFCeScan.Enabled = true;
                        varTimerNFCeScan.Start();
                    }
                    if (!varTimerCTeScan.Enabled && !varTimersStopped)
                    {
                        varTimerCTeScan.Enabled = true;
                        varTimerCTeScan.Start();
                    }
                    if (!varTimerMDFeScan.Enabled && !varTimersStopped)
                    {
                        varTimerMDFeScan.Enabled = true;
                        varTimerMDFeScan.Start();
                    }
                    if (!varTimerCFeScan.Enabled && !varTimersStopped)
                    {
                        varTimerCFeScan.Enabled = true;
                        varTimerCFeScan.Start();
                    }
                    if (!varTimerNFSeScan.Enabled && !varTimersStopped)
                    {
                        varTimerNFSeScan.Enabled = true;
                        varTimerNFSeScan.Start();
                    }
                    if (!varTimerTaskUser.Enabled && !varTimersStopped)
                    {
                        varTimerTaskUser.Enabled = true;
                        varTimerTaskUser.Start();
                    }
                    if (!varTimerTaskSyst.Enabled && !varTimersStopped)
                    {
                        varTimerTaskSyst.Enabled = true;
                        varTimerTaskSyst.Start();
                    }
                }

                // The license sync follows the same pattern as the workload sync, with its own
                // parameter and the same date format.
                string varTimeToSyncLicense = await varclsDataParam.funcGetAsync("TimeToSyncLicense", false, true, false);

                if (clsSrvGeral.funcIsTimeToSyncLicense(varTimeToSyncLicense))
                {
                    clsReturn varClsMetricReturn = await varclsMetricService.funcSyncAsync(false);

                    varclsReturnFunc.AddRange(varClsMetricReturn);

                    string varLastDateTimeSync = DateTime.Now.ToString(clsTaskManager.consDateFormat);

                    await varclsDataParam.funcSetAsync("TimeToSyncLicense", varLastDateTimeSync, true, false);
                }

                clsTaskScheduler varclsTaskScheduler = new clsTaskScheduler();

                // Reset again right before the list is read, so the scheduler loop works on fresh
                // branch data.
                await varclsDataFilial.funcResetBufferAsync();

                var varFilialList = await varclsDataFilial.funcGetListAsync(false, false);

                // Each branch in the full list gets its scan-document task synced, with true
                // passed on each call.
                foreach (var itemFilial in varFilialList)
                {
                    clsReturn varclsReturnTaskSched = await varclsTaskScheduler.funcSyncTaskToScanDocAsync(itemFilial, true);

                    varclsReturnFunc.AddRange(varclsReturnTaskSched);
                }

                // The final cluster check gets the current logger, which may have just been
                // replaced above.
                clsReturn varclsReturnCluster = await varclsWorkProcServ.funcGuardianCheckAsync(varclsLogger, "Server", FiscalService.varServiceName);

                varclsReturnFunc.AddRange(varclsReturnCluster);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }

            return varclsReturnFunc;
        }
        #endregion
        #endregion

        #region OnStop
        /// <summary>
        /// Writes only the stop marker. Unlike pause and shutdown, it does not set varTimersStopped
        /// or stop the timers.
        /// </summary>
        protected override void OnStop()
        {
            varclsLogger.Warn("Zalsaria-Stopped");
        }
        #endregion

        #region OnPause
        /// <summary>
        /// Stops all nine timers. A scan already running keeps going until it ends on its own.
        /// </summary>
        protected override void OnPause()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                // The base call comes first, so an exception from it skips setting the flag and
                // stopping the timers.
                base.OnPause();

                // A scan already running when pause arrives leaves its timer off when it ends.
                varTimersStopped = true;
                // The flag is set before the timers stop. A tick ending in between therefore sees
                // it and stays off.
                funcStopProcess();

                varclsLogger.Warn("Zalsaria-OnPause");
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region OnContinue
        /// <summary>
        /// Clears the pause flag and restarts every timer. Each first tick after continuing comes
        /// one full interval later.
        /// </summary>
        protected override void OnContinue()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                base.OnContinue();

                // The flag is cleared before the start, so ticks ending from now on restart their
                // timers again.
                varTimersStopped = false;
                funcStartProcess();

                varclsLogger.Warn("Zalsaria-OnContinue");
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region OnShutdown
        /// <summary>
        /// Same steps as OnPause. Nothing here waits for running scans to finish.
        /// </summary>
        protected override void OnShutdown()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                base.OnShutdown();

                varTimersStopped = true;
                funcStopProcess();

                varclsLogger.Warn("Zalsaria-OnShutdown");
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", e.Message, e, ""));
            }

            if (varclsReturnFunc.HasError || varclsReturnFunc.HasWarning)
            {
                funcWriteLogReturnAsync(varclsReturnFunc);
            }
        }
        #endregion

        #region funcGetValue
        /// <summary>
        /// Pulls the value of a "KEY=" pair out of one start argument. The value ends at the space
        /// before the next "KEY=", or at the end of the string.
        /// </summary>
        private string funcGetValue(string pStrCont, string pParameter)
        {
            // An argument without the key gives an empty value. In OnStart this also covers a key
            // named without "=".
            if (!pStrCont.Contains(pParameter))
            {
                return string.Empty;
            }

            string varValor = string.Empty;

            int varPosic = pStrCont.IndexOf(pParameter);
            // When no other key follows, the match fails and this length is 0. The else branch then
            // takes everything from the key onwards, spaces included (DBADESC=Banco local).
            // Example: "WORKPROC=SRV1 DBAGUID=X" ends before " DBAGUID=", so the result is
            // "WORKPROC=SRV1" and the next step strips the key, leaving "SRV1".
            int varTamCont = System.Text.RegularExpressions.Regex.Match(pStrCont.Substring(varPosic), @"\s\S+=").Index;

            if (varTamCont > 0)
            {
                // The slice starts at the key, so it still includes "KEY=". The Trim drops the
                // space before the next key.
                varValor = pStrCont.Substring(varPosic, varTamCont).Trim();
            }
            else
            {
                varValor = pStrCont.Substring(varPosic).Trim();
            }

            // Replace removes every occurrence of the key text from the slice, not only the
            // leading one.
            varValor = varValor.Replace(pParameter, "");

            return varValor;
        }
        #endregion

        #region funcStopProcess
        /// <summary>
        /// Turns off all nine timers, the guardian included. The Enabled assignment and Stop each
        /// turn a timer off; both are kept.
        /// </summary>
        private void funcStopProcess()
        {
            //Para os timers:
            varTimerNFeScan.Enabled = false;
            varTimerNFeScan.Stop();

            varTimerNFCeScan.Enabled = false;
            varTimerNFCeScan.Stop();

            varTimerCTeScan.Enabled = false;
            varTimerCTeScan.Stop();

            varTimerMDFeScan.Enabled = false;
            varTimerMDFeScan.Stop();

            varTimerCFeScan.Enabled = false;
            varTimerCFeScan.Stop();

            varTimerNFSeScan.Enabled = false;
            varTimerNFSeScan.Stop();

            varTimerTaskUser.Enabled = false;
            varTimerTaskUser.Stop();

            varTimerTaskSyst.Enabled = false;
            varTimerTaskSyst.Stop();

            varTimerGuardian.Enabled = false;
            varTimerGuardian.Stop();
        }
        #endregion

        #region funcStartProcess
        /// <summary>
        /// Turns on all nine timers. Start resets the countdown, so each fires one full interval
        /// after this call.
        /// </summary>
        private void funcStartProcess()
        {
            //Inicializa os timers:
            varTimerNFeScan.Enabled = true;
            varTimerNFeScan.Start();

            varTimerNFCeScan.Enabled = true;
            varTimerNFCeScan.Start();

            varTimerCTeScan.Enabled = true;
            varTimerCTeScan.Start();

            varTimerMDFeScan.Enabled = true;
            varTimerMDFeScan.Start();

            varTimerCFeScan.Enabled = true;
            varTimerCFeScan.Start();

            varTimerNFSeScan.Enabled = true;
            varTimerNFSeScan.Start();

            varTimerTaskUser.Enabled = true;
            varTimerTaskUser.Start();

            varTimerTaskSyst.Enabled = true;
            varTimerTaskSyst.Start();

            varTimerGuardian.Enabled = true;
            varTimerGuardian.Start();
        }
        #endregion

        #region funcWriteLogReturnAsync
        /// <summary>
        /// Writes each message of a result to the logger. It is async void, so callers go on
        /// without waiting for the write.
        /// </summary>
        private async void funcWriteLogReturnAsync(clsReturn pclsReturn)
        {
            try
            {
                // The messages as they are now: the caller goes on adding to its result meanwhile.
                List<clsMessage> varMessages = pclsReturn.Messages.ToList();

                // The default configuration supplies the e-mail written with each message. If it
                // cannot be read, an empty Configuration is used and the write still goes ahead.
                Configuration varDefault = new Configuration();

                try
                {
                    varDefault = await new clsDataConfig().funcGetItemByKeyAsync("", true);
                }
                catch
                {
                    varDefault = new Configuration();
                }

                foreach (clsMessage item in varMessages)
                {
                    // The number, text and type are normalized in place on the message objects,
                    // which the caller still holds.
                    item.Number = clsFunction.funcGetValue(item.Number, "");
                    item.Message = clsFunction.funcGetValue(item.Message, "");
                    item.Type = clsFunction.funcGetValue(item.Type, "");

                    string varMessageInfo = item.Number + " - " + item.Message + Environment.NewLine;

                    varMessageInfo += clsFunction.funcGetExceptionMessage("", item.Exception) + Environment.NewLine;
                    varMessageInfo += clsFunction.funcGetExceptionStackTrace("", item.Exception);

                    // Only type "E" is logged as Error. S, I, W and any other type stay at Warn,
                    // so info messages also pass a Warn threshold.
                    var varLogLevel = NLog.LogLevel.Warn;

                    if (clsFunction.IsEqual(item.Type, "S"))
                    {
                        varLogLevel = NLog.LogLevel.Warn;
                    }
                    else if (clsFunction.IsEqual(item.Type, "I"))
                    {
                        varLogLevel = NLog.LogLevel.Warn;
                    }
                    else if (clsFunction.IsEqual(item.Type, "E"))
                    {
                        varLogLevel = NLog.LogLevel.Error;
                    }
                    else if (clsFunction.IsEqual(item.Type, "W"))
                    {
                        varLogLevel = NLog.LogLevel.Warn;
                    }

                    // Each message is written with its exception text, its stack trace and the
                    // configured user e-mail.
                    varclsLogger.Log(varLogLevel, "Message {0}, Email {1}", varMessageInfo, varDefault.UserEmail);
                }
            }
            catch (Exception ex)
            {
                // A failure while writing goes to the Windows event log instead of the logger.
                EventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Handles exceptions raised on Windows Forms threads.
        /// </summary>
        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Exception ex = null;

            try
            {
                // If reading the exception throws, a new exception built from the event arguments
                // is logged in its place.
                ex = e.Exception;
            }
            catch
            {

                ex = new Exception(e.ToString());
            }

            try
            {
                // The empty catch keeps the handler from throwing while it handles an exception.
                funcHandleGlobalException(ex, "Application_ThreadException");
            }
            catch { }
        }

        /// <summary>
        /// Handles exceptions that no code in the domain caught.
        /// </summary>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = null;

            try
            {
                // ExceptionObject is typed as object. A value that is not an Exception makes the
                // cast throw, and the argument text is wrapped instead.
                ex = (Exception)e.ExceptionObject;
            }
            catch
            {
                ex = new Exception(e.ToString());
            }
            try
            {
                funcHandleGlobalException(ex, "CurrentDomain_UnhandledException");
            }
            catch { }
        }
        #endregion

        #region FunctionsGlobalException
        /// <summary>
        /// Logs through NLog when a logger exists. Before the logger is created, it writes to the
        /// Windows Application log instead. It returns only once written: after an unhandled
        /// exception the process ends as soon as the handler returns.
        /// </summary>
        public static void funcHandleGlobalException(Exception pclsException, string pSource)
        {
            Configuration varDefault = new Configuration();

            try
            {
                // Blocks until the configuration read finishes on a pool thread. Any failure,
                // including one rethrown by Result, leaves an empty Configuration.
                varDefault = Task.Run(() => new clsDataConfig().funcGetItemByKeyAsync("", true)).Result;
            }
            catch
            {
                varDefault = new Configuration();
            }
            try
            {
                // The logger path includes the full exception. The event log path writes the
                // message plus the stack trace of the inner exception.
                if (varclsLogger != null)
                {
                    varclsLogger.Error(pclsException, "Message {0}, Email {1}", pclsException.Message, varDefault.UserEmail);
                }
                else
                {
                    string varMessageInfo = pclsException.Message + Environment.NewLine;
                    varMessageInfo += clsFunction.funcGetExceptionStackTrace("", pclsException.InnerException);
                    funcGetEventLogger().WriteEntry(varMessageInfo, EventLogEntryType.Error);
                }
            }
            catch { }
        }
        #endregion

        #region funcGetEventLogger
        /// <summary>
        /// Writes to the local Application log. The source is the WORKPROC name, or
        /// "ZALSARIA_SERVICE" before that name is known.
        /// </summary>
        private static EventLog funcGetEventLogger()
        {
            // A new EventLog instance is built on each call, and nothing in this class disposes
            // it.
            EventLog varEvtLogger = new EventLog();

            varEvtLogger.Log = "Application";
            // The dot means the local machine.
            varEvtLogger.MachineName = ".";

            if (!String.IsNullOrEmpty(varServiceName))
            {
                varEvtLogger.Source = varServiceName;
            }
            else
            {
                varEvtLogger.Source = clsLogService.consDefaultName;
            }

            return varEvtLogger;
        }
        #endregion

        #region CurrentDomain_LoadDependency
        /// <summary>
        /// Runs when the runtime fails to resolve an assembly. It looks first among the loaded
        /// assemblies, then for a DLL in the folder of the requesting assembly. Returning null lets
        /// the runtime report the failure as usual.
        /// </summary>
        public static Assembly CurrentDomain_LoadDependency(Object sender, ResolveEventArgs args)
        {
            Assembly varAssembly = null;
            string varAssemblyFilePath = string.Empty;

            try
            {
                // Satellite resource lookups are refused at once. Their names contain "resources",
                // which the file probe below would not find.
                if (args.Name.Contains("resources"))
                {
                    return null;
                }

                // Without a requesting assembly there is no folder to look in.
                if (args.RequestingAssembly == null)
                {
                    return null;
                }

                // A match on the full name, including version, returns the assembly already loaded
                // instead of loading it a second time.
                varAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(r => { return r.FullName.Equals(args.Name); });

                if (varAssembly != null)
                {
                    return varAssembly;
                }

                FileInfo varFileInfo = new FileInfo(args.RequestingAssembly.Location);

                string varAssemblyFileNameDll = args.Name.Split(new char[] { ',' })[0] + ".dll";

                varAssemblyFilePath = varFileInfo.Directory.FullName + "\\" + varAssemblyFileNameDll;
                varAssemblyFilePath = clsFunction.funcFixFilePath(varAssemblyFilePath);

                // LoadFrom throws when the file is missing or cannot be loaded. The catch below
                // logs that, and null is returned.
                varAssembly = Assembly.LoadFrom(varAssemblyFilePath);

                // A failed event log write is ignored, so the assembly just loaded is still
                // returned.
                try
                {
                    funcGetEventLogger().WriteEntry("Dependency loaded : " + varAssemblyFilePath, EventLogEntryType.Information);
                }
                catch { }
            }
            catch (Exception e)
            {
                // The path in the message is empty if the failure came before it was built.
                try
                {
                    EventLog varEvtLogger = funcGetEventLogger();
                    string varMessageInfo = "Error on Dependency loaded : " + e.Message + ". " + varAssemblyFilePath;
                    varEvtLogger.WriteEntry(varMessageInfo, EventLogEntryType.Error);
                }
                catch { }
            }

            // This is null on every path except a found or successfully loaded assembly.
            return varAssembly;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Standard dispose pattern: managed components are released only when disposing is true,
        /// then the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// CanPauseAndContinue and CanShutdown are what let OnPause, OnContinue and OnShutdown
        /// receive calls. The fixed ServiceName here is separate from varServiceName.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanHandlePowerEvent = true;
            this.CanHandleSessionChangeEvent = true;
            this.CanPauseAndContinue = true;
            this.CanShutdown = true;
            this.ServiceName = "ZALSARIA_SERVICE";
        }
        #endregion
    }
}
