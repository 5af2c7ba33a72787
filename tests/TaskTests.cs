/*
 * Tests the task scheduler, the guardian and the system tasks, both through a running service and
 * by calling the scheduling helpers directly. The service tests use SvcRun: they insert taskaction
 * and filialview rows due at a fixed past instant, start SVC-M, and poll columns until the
 * scheduler has changed them. The other tests call clsTaskManager, clsSrvGeral, clsWorkProcService
 * and clsTaskFunction on in-memory TaskAction, WorkProc and FilialView objects. Together they
 * cover how the next run is chosen, how the remaining count (Times) falls, when syncing is due,
 * and how companies are spread over services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    public class TaskTests
    {
        /// <summary>
        /// A fixed instant in the past, so every task inserted with it is due on the first tick.
        /// </summary>
        private const string consPast = "2020-01-01T00:00:00+00:00";

        private static Task funcAddTaskAsync(SvcRun pRun, string pId, string pCnpj, string pKind, string pCommand, string pFreqType, string pFrequency, string pTimes)
        {
            return pRun.funcExecAsync("INSERT INTO taskaction (taskid, action, proctype, cnpj, doctype, machine, dockey, cmdstr, freqtype, frequency, nextrun, times) " +
                "VALUES (@p0, 'CUSTOM', 'USUARIO', @p1, @p0, '', @p2, @p3, @p4, @p5, @p6, @p7)", pId, pCnpj, pKind, pCommand, pFreqType, pFrequency, consPast, pTimes);
        }

        /// <summary>
        /// The CNPJ is also used as the company name.
        /// </summary>
        private static Task funcAddFilialAsync(SvcRun pRun, string pCnpj, string pCertifType, string pWorkProc)
        {
            return pRun.funcExecAsync("INSERT INTO filialview (cnpj, nome, certiftype, workprocident) VALUES (@p0, @p0, @p1, @p2)", pCnpj, pCertifType, pWorkProc);
        }

        /// <summary>
        /// Three company tasks on SVC-M: T-SQL with five runs every 30 minutes, T-CMD with five
        /// daily runs writing cmd.txt, and T-ERR with one run exiting with code 3. Each runs once
        /// and moves on. A task with no company waits while another service name sorts after SVC-M.
        /// </summary>
        [Fact]
        public async Task S3_UserTasksRunOnTheTickMoveOnAndTheGenericOnesRunOnTheLastName()
        {
            using (SvcRun varRun = new SvcRun())
            {
                string varFile = Path.Combine(varRun.DataFolder, "cmd.txt");
                await varRun.funcAddWorkProcAsync("M", "SVC-M", varRun.Machine, "4");
                await varRun.funcAddWorkProcAsync("Z", "SVC-Z", "OUTRA-MAQUINA", "4");
                await funcAddFilialAsync(varRun, "11111111000191", "A1", "M");
                await varRun.funcSetQuickRunAsync();
                await varRun.funcSetParamAsync("S3-MARK", "", "antes");
                await funcAddTaskAsync(varRun, "T-SQL", "11111111000191", "SQL", "UPDATE parameter SET parvalue = 'sql' WHERE parkey = 'S3-MARK'", "MINUTE", "30", "5");
                await funcAddTaskAsync(varRun, "T-CMD", "11111111000191", "CMD", "echo feito > \"" + varFile + "\"", "DAILY", "1", "5");
                await funcAddTaskAsync(varRun, "T-ERR", "11111111000191", "CMD", "exit 3", "ONETIME", "1", "1");
                await funcAddTaskAsync(varRun, "T-GEN", "", "SQL", "UPDATE parameter SET parvalue = 'generica' WHERE parkey = 'S3-MARK'", "HOURLY", "1", "");

                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-M"));
                Func<string, string, Task<string>> varField = (pId, pField) => varRun.funcScalarAsync("SELECT " + pField + " FROM taskaction WHERE taskid = @p0", pId);
                // Three lastrun stamps mean each company task has run once; T-GEN has no CNPJ, so
                // it is not counted.
                await SvcRun.funcWaitAsync(async () => await varRun.funcScalarAsync("SELECT COUNT(*) FROM taskaction WHERE lastrun <> '' AND cnpj = '11111111000191' AND action = 'CUSTOM'") == "3", "tarefas da empresa");

                Assert.Equal("sql", await varRun.funcScalarAsync("SELECT parvalue FROM parameter WHERE parkey = 'S3-MARK'"));
                Assert.Equal("feito", File.ReadAllText(varFile).Trim());
                // Five runs minus the one just made leave four, and nextrun moves past now instead
                // of staying in the past.
                Assert.Equal("4", await varField("T-SQL", "times"));
                Assert.True(DateTimeOffset.Parse(await varField("T-SQL", "nextrun")) > DateTimeOffset.Now);
                Assert.Equal("OK", await varField("T-CMD", "lastresult"));
                Assert.StartsWith("E Comando CMD terminou com o código 3", await varField("T-ERR", "lastresult"));
                // A failed one-time run still uses up its count: one becomes zero.
                Assert.Equal("0", await varField("T-ERR", "times"));

                // SVC-Z sorts after SVC-M: the task of no company waits until SVC-M is the last name.
                Assert.Equal("", await varField("T-GEN", "lastrun"));
                await varRun.funcExecAsync("DELETE FROM workproc WHERE ident = 'Z'");
                await SvcRun.funcWaitAsync(async () => await varField("T-GEN", "lastrun") != "", "tarefa genérica");
                Assert.Equal("generica", await varRun.funcScalarAsync("SELECT parvalue FROM parameter WHERE parkey = 'S3-MARK'"));
                // Still four after the generic task ran, so T-SQL has not run again within its 30
                // minutes.
                Assert.Equal("4", await varField("T-SQL", "times"));
            }
        }

        /// <summary>
        /// Three A1 companies and one A3 company start on M, while Z claims to run here but was
        /// never installed. A guardian round puts two A1 companies on M and one on Z and leaves the
        /// A3 company on M. It creates eighteen scan tasks, six for each A1 company and none for
        /// A3, and logs the missing service and the refused licence.
        /// </summary>
        [Fact]
        public async Task S4_GuardianSpreadsTheCompaniesSyncsTheirScanTasksAndRecordsTheLicenceRefusal()
        {
            using (SvcRun varRun = new SvcRun())
            {
                await varRun.funcAddWorkProcAsync("M", "SVC-M", varRun.Machine, "4");
                // Said to be running here, but not installed: the guardian reports it.
                await varRun.funcAddWorkProcAsync("Z", "SVC-Z", varRun.Machine, "4");
                foreach (string varCnpj in new[] { "11111111000191", "22222222000191", "33333333000191" })
                    await funcAddFilialAsync(varRun, varCnpj, "A1", "M");
                await funcAddFilialAsync(varRun, "44444444000191", "A3", "M");
                await varRun.funcSetQuickRunAsync();

                Assert.Contains("4  RUNNING", varRun.funcStartDefault("SVC-M"));
                // The guardian writes TimeToSyncLicense, so a non-empty value shows that one round
                // has finished.
                await SvcRun.funcWaitAsync(async () => await varRun.funcScalarAsync("SELECT parvalue FROM parameter WHERE parkey = 'TimeToSyncLicense'") != "", "guardião");

                Assert.Equal("2", await varRun.funcScalarAsync("SELECT COUNT(*) FROM filialview WHERE certiftype = 'A1' AND workprocident = 'M'"));
                Assert.Equal("1", await varRun.funcScalarAsync("SELECT COUNT(*) FROM filialview WHERE certiftype = 'A1' AND workprocident = 'Z'"));
                Assert.Equal("M", await varRun.funcScalarAsync("SELECT workprocident FROM filialview WHERE cnpj = '44444444000191'"));
                Assert.NotEqual("", await varRun.funcScalarAsync("SELECT parvalue FROM parameter WHERE parkey = 'TimeToSyncWorkLoad'"));

                Assert.Equal("18", await varRun.funcScalarAsync("SELECT COUNT(*) FROM taskaction WHERE action = @p0 AND cnpj <> '44444444000191'", clsTaskManager.consScanTask));
                Assert.Equal("0", await varRun.funcScalarAsync("SELECT COUNT(*) FROM taskaction WHERE action = @p0 AND cnpj = '44444444000191'", clsTaskManager.consScanTask));

                Assert.Equal("REFUSED", await varRun.funcScalarAsync("SELECT parvalue FROM parameter WHERE parkey = 'LICENSE-STATUS'"));
                await SvcRun.funcWaitAsync(() => Task.FromResult(varRun.funcLog("SVC-M").Contains("GUARDIAN - Serviço SVC-Z")), "relato do guardião");
                Assert.Contains("nesta máquina Não instalado (0)", varRun.funcLog("SVC-M"));
                Assert.Contains("Licença de uso não concedida (REFUSED)", varRun.funcLog("SVC-M"));
            }
        }

        /// <summary>
        /// Runs the two system tasks in this process against the database chosen by TestDb.funcUse.
        /// The backup message carries the file path after a fixed prefix, and the prefix is removed
        /// to check that the file is not empty.
        /// </summary>
        [Fact]
        public async Task SystemTasks_BackupAndReindexRunWhatTheEngineOffers()
        {
            TestDb.funcUse();
            clsTaskFunction varclsTask = new clsTaskFunction(new clsTraceService());

            clsReturn varBackup = await varclsTask.funcExecuteAsync(new TaskAction { Action = clsTaskScheduler.consBackupDbaTask });
            Assert.False(varBackup.HasError, varBackup.funcGetAllMessageResult(true));
            string varFile = varBackup.FirstMessage().Message.Replace("Cópia de segurança: ", "");
            Assert.True(new FileInfo(varFile).Length > 0);

            clsReturn varReindex = await varclsTask.funcExecuteAsync(new TaskAction { Action = clsTaskScheduler.consReindexTask });
            Assert.False(varReindex.HasError, varReindex.funcGetAllMessageResult(true));
            Assert.StartsWith("Índices reconstruídos", varReindex.FirstMessage().Message);
        }

        private static TaskAction funcTask(string pFreqType, string pFrequency, string pNextRun, string pTimes = "")
        {
            return new TaskAction { FreqType = pFreqType, Frequency = pFrequency, NextRun = pNextRun, Times = pTimes };
        }

        /// <summary>
        /// Each case is due at now, moves to the first step after now, lowers Times from three to
        /// two, and is then not due at that same now. MINUTE 30 from 08:00 at 10:20 steps 08:30 …
        /// 10:00, 10:30, so 10:30. HOURLY 2 from 09:00 gives 11:00. DAILY from 23:00 two days back
        /// gives 23:00 today. WEEKLY due exactly at now moves a week. MONTHLY from a 31st keeps day
        /// 31 two months on.
        /// </summary>
        [Theory]
        [InlineData("MINUTE", "30", "2026-03-10T08:00:00-03:00", "2026-03-10T10:20:00-03:00", "2026-03-10T10:30:00-03:00")]
        [InlineData("HOURLY", "2", "2026-03-10T09:00:00-03:00", "2026-03-10T10:20:00-03:00", "2026-03-10T11:00:00-03:00")]
        [InlineData("DAILY", "1", "2026-03-08T23:00:00-03:00", "2026-03-10T10:20:00-03:00", "2026-03-10T23:00:00-03:00")]
        [InlineData("WEEKLY", "1", "2026-03-10T10:20:00-03:00", "2026-03-10T10:20:00-03:00", "2026-03-17T10:20:00-03:00")]
        [InlineData("MONTHLY", "1", "2026-01-31T10:00:00-03:00", "2026-03-10T10:20:00-03:00", "2026-03-31T10:00:00-03:00")]
        public void NextRun_MovesByTheFrequencyToTheFirstTimeAfterTheRun(string pFreqType, string pFrequency, string pNextRun, string pNow, string pExpected)
        {
            TaskAction varTask = funcTask(pFreqType, pFrequency, pNextRun, "3");
            DateTimeOffset varNow = DateTimeOffset.Parse(pNow);
            Assert.True(clsTaskManager.funcIsDue(varTask, varNow));
            clsTaskManager.funcSetNextRun(varTask, varNow);
            Assert.Equal(DateTimeOffset.Parse(pExpected), DateTimeOffset.Parse(varTask.NextRun));
            Assert.Equal("2", varTask.Times);
            Assert.False(clsTaskManager.funcIsDue(varTask, varNow));
        }

        [Fact]
        public void DueTime_RunsLeftNextRunAndOnce()
        {
            DateTimeOffset varNow = DateTimeOffset.Now;
            Assert.True(clsTaskManager.funcIsDue(funcTask("MINUTE", "30", ""), varNow));
            Assert.False(clsTaskManager.funcIsDue(funcTask("MINUTE", "30", varNow.AddMinutes(1).ToString(clsTaskManager.consDateFormat)), varNow));
            Assert.False(clsTaskManager.funcIsDue(funcTask("MINUTE", "30", consPast, "0"), varNow));

            TaskAction varOnce = funcTask("ONETIME", "1", consPast, "5");
            clsTaskManager.funcSetNextRun(varOnce, varNow);
            Assert.Equal("0", varOnce.Times);
            Assert.False(clsTaskManager.funcIsDue(varOnce, varNow.AddDays(1)));

            TaskAction varLast = funcTask("DAILY", "1", consPast, "1");
            clsTaskManager.funcSetNextRun(varLast, varNow);
            Assert.False(clsTaskManager.funcIsDue(varLast, varNow.AddDays(2)));
        }

        [Fact]
        public void TimeToSync_EmptyOrPastThePeriodIsDue()
        {
            string varTwoHoursAgo = DateTimeOffset.Now.AddHours(-2).ToString(clsTaskManager.consDateFormat);
            Assert.True(clsSrvGeral.funcIsTimeToSyncWorkLoad(""));
            Assert.True(clsSrvGeral.funcIsTimeToSyncLicense(null));
            Assert.False(clsSrvGeral.funcIsTimeToSyncWorkLoad(DateTimeOffset.Now.ToString(clsTaskManager.consDateFormat)));
            Assert.True(clsSrvGeral.funcIsTimeToSyncWorkLoad(varTwoHoursAgo));
            Assert.False(clsSrvGeral.funcIsTimeToSyncLicense(varTwoHoursAgo));
        }

        /// <summary>
        /// Moves are pairs of company (Key) and target service (Value), applied here by hand. Six
        /// companies on three services give two each: A keeps two of its five, so three leave A,
        /// and the company on the unknown X moves too, four moves in all. Counts of 1, 1, 2 are
        /// already as even as four allow. Two unassigned companies go to two different services.
        /// With no services nothing moves.
        /// </summary>
        [Fact]
        public void LoadBalance_SpreadsEvenlyAndMovesAsFewAsItCan()
        {
            List<WorkProc> varServices = new List<WorkProc> { new WorkProc { Ident = "A", Name = "SRV-A" }, new WorkProc { Ident = "B", Name = "SRV-B" }, new WorkProc { Ident = "C", Name = "SRV-C" } };
            Func<string[], List<FilialView>> varFiliais = pLinks => pLinks.Select((l, i) => new FilialView { CNPJ = "C" + i, WorkProcIdent = l }).ToList();
            Func<List<FilialView>, Dictionary<string, int>> varCount = pList => pList.GroupBy(f => f.WorkProcIdent).ToDictionary(g => g.Key, g => g.Count());

            // Five companies on A, one on a service that is gone: A keeps two, B and C get two each.
            List<FilialView> varList = varFiliais(new[] { "A", "A", "A", "A", "A", "X" });
            var varMoves = clsWorkProcService.funcGetLoadBalance(varServices, varList, f => f.WorkProcIdent);
            Assert.Equal(4, varMoves.Count);
            foreach (var varMove in varMoves) varMove.Key.WorkProcIdent = varMove.Value.Ident;
            Assert.Equal(new Dictionary<string, int> { { "A", 2 }, { "B", 2 }, { "C", 2 } }, varCount(varList));

            // Already even: nothing moves; one service more than companies: one stays empty.
            Assert.Empty(clsWorkProcService.funcGetLoadBalance(varServices, varFiliais(new[] { "C", "A", "B", "B" }), f => f.WorkProcIdent));
            varList = varFiliais(new[] { "", "" });
            foreach (var varMove in clsWorkProcService.funcGetLoadBalance(varServices, varList, f => f.WorkProcIdent)) varMove.Key.WorkProcIdent = varMove.Value.Ident;
            Assert.Equal(2, varCount(varList).Count);
            Assert.Empty(clsWorkProcService.funcGetLoadBalance(new List<WorkProc>(), varList, f => f.WorkProcIdent));
        }
    }
}
