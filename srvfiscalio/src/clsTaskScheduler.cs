using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Creates, updates and removes the task definitions (TaskAction) that the service runs.
    /// </summary>
    public class clsTaskScheduler
    {
        public const string consCustomTask = "CUSTOM";
        public const string consReindexTask = "REINDEX-DBA";
        public const string consBackupDbaTask = "BACKUP-DBA";
        public const string consBackupSlfTask = "BACKUP-SLF";
        public const string consMigrationTask = "MIGRATION";
        public static readonly string[] consScanDocTypes = { "NFe", "NFCe", "CTe", "MDFe", "CFe", "NFSe" };

        private readonly clsDataTaskAction _clsDataTask = new clsDataTaskAction();

        private static string funcNow()
        {
            return DateTime.Now.ToString(clsTaskManager.consDateFormat);
        }

        private async Task funcSaveAsync(TaskAction pTask)
        {
            if (await _clsDataTask.funcUpdateAsync(pTask) == 0)
                await _clsDataTask.funcInsertAsync(pTask);
        }

        /// <summary>
        /// The scan tasks (BUSCA-DOCS-90-DIAS, one per document type) of a company: there while a
        /// fiscal server exists and the company is linked to one of its services, not a
        /// placeholder, not A3 and not left out of the automatic scan; their frequency is the
        /// server's TaskRunInterval. Otherwise they go.
        /// </summary>
        public async Task<clsReturn> funcSyncTaskToScanDocAsync(FilialView pclsFilial, bool pHasFiscalServer)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                bool varScan = pHasFiscalServer && !clsFunction.IsEmpty(pclsFilial.WorkProcIdent) && !clsSrvGeral.funcIsDummnyFilial(pclsFilial)
                    && !clsFunction.IsEqual(pclsFilial.CertifType, "A3", true) && clsFunction.IsEmpty(pclsFilial.DisableAutoScan);
                string varFrequency = await new clsDataParameter().funcGetAsync("TaskRunInterval", true, true, false);
                varFrequency = clsFunction.IsEqual(varFrequency, "", "0") ? clsSrvGeral.consDefaultTaskRunInterval : varFrequency;

                List<TaskAction> varList = await _clsDataTask.funcGetListByActionAsync(clsTaskManager.consScanTask, pclsFilial.CNPJ);
                foreach (string varDocType in consScanDocTypes)
                {
                    TaskAction varTask = varList.FirstOrDefault(t => clsFunction.IsEqual(t.DocType, varDocType));
                    if (!varScan)
                    {
                        if (varTask != null) await _clsDataTask.funcDeleteAsync(varTask);
                        continue;
                    }
                    if (varTask == null)
                    {
                        await _clsDataTask.funcInsertAsync(new TaskAction
                        {
                            TaskId = clsTaskManager.consScanTask + "-" + pclsFilial.CNPJ + "-" + varDocType,
                            Action = clsTaskManager.consScanTask,
                            ProcType = clsDataTaskAction.enProcType.SISTEMA.ToString(),
                            CNPJ = pclsFilial.CNPJ,
                            DocType = varDocType,
                            Machine = clsSrvGeral.consServerMachine,
                            FreqType = "MINUTE",
                            Frequency = varFrequency,
                            NextRun = funcNow(),
                            Times = ""
                        });
                    }
                    else if (!clsFunction.IsEqual(varTask.Frequency, varFrequency))
                    {
                        varTask.Frequency = varFrequency;
                        await _clsDataTask.funcUpdateAsync(varTask);
                    }
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Stores a user task of frmTaskItem (a new one gets its TaskId).
        /// </summary>
        public async Task<clsReturn> funcAddTaskCustomAsync(TaskAction pTask)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                if (clsFunction.IsEmpty(pTask.TaskId)) pTask.TaskId = Guid.NewGuid().ToString();
                pTask.Action = consCustomTask;
                pTask.ProcType = clsDataTaskAction.enProcType.USUARIO.ToString();
                await funcSaveAsync(pTask);
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// A migration left to the service ("TABLE" or "FOLDER" pName of batch pBthId), run once:
        /// a folder on this machine, a table on any server.
        /// </summary>
        public async Task<clsReturn> funcCreateTaskToMigrationAsync(string pKind, string pName, string pBthId)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                await _clsDataTask.funcInsertAsync(new TaskAction
                {
                    TaskId = Guid.NewGuid().ToString(),
                    Action = consMigrationTask,
                    ProcType = clsDataTaskAction.enProcType.SISTEMA.ToString(),
                    DocType = pBthId,
                    DocKey = pKind,
                    CmdStr = pName,
                    Machine = clsFunction.IsEqual(pKind, "FOLDER", true) ? Environment.MachineName : clsSrvGeral.consServerMachine,
                    FreqType = "ONETIME",
                    Frequency = "1",
                    NextRun = funcNow(),
                    Times = "1"
                });
                varclsReturnFunc.AddMessage(new clsMessage("I", "", "Migração agendada: " + pKind + " " + pName, null));
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        #region [DATABASE TASKS]

        /// <summary>
        /// A system task of no company with a fixed id, run on pMachine.
        /// </summary>
        private Task funcAddSystemTaskAsync(string pAction, string pFreqType, string pMachine)
        {
            return funcSaveAsync(new TaskAction
            {
                TaskId = pAction,
                Action = pAction,
                ProcType = clsDataTaskAction.enProcType.SISTEMA.ToString(),
                DocType = pAction,
                Machine = pMachine,
                FreqType = pFreqType,
                Frequency = "1",
                NextRun = DateTime.Today.AddDays(1).AddHours(2).ToString(clsTaskManager.consDateFormat),
                Times = ""
            });
        }

        public async Task funcDeleteTaskToBackupDatabaseAndSlfProfileAsync()
        {
            foreach (string varAction in new[] { consBackupDbaTask, consBackupSlfTask })
                foreach (TaskAction varTask in await _clsDataTask.funcGetListByActionAsync(varAction))
                    await _clsDataTask.funcDeleteAsync(varTask);
        }

        /// <summary>
        /// Daily backup of the local database, on this machine.
        /// </summary>
        public Task funcAddTaskToBackupDatabaseLocalDbaAsync()
        {
            return funcAddSystemTaskAsync(consBackupDbaTask, "DAILY", Environment.MachineName);
        }

        /// <summary>
        /// Daily zip of the companies' profile folders, on this machine.
        /// </summary>
        public Task funcAddTaskToBackupSlfProfileUserDataAsync()
        {
            return funcAddSystemTaskAsync(consBackupSlfTask, "DAILY", Environment.MachineName);
        }

        /// <summary>
        /// Weekly reindex of the program's database, on a server.
        /// </summary>
        public Task funcAddTaskToReindexDatabaseAsync()
        {
            return funcAddSystemTaskAsync(consReindexTask, "WEEKLY", clsSrvGeral.consServerMachine);
        }

        #endregion
    }
}
