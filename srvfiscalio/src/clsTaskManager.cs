using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Runs the scheduled tasks (TaskAction) of the service. A task is due while it has runs left
    /// (Times empty: no limit) and its NextRun has come; each run counts one of Times and moves
    /// NextRun on by Frequency units of FreqType (ONETIME: no more runs).
    /// </summary>
    public partial class clsTaskManager
    {
        public const string consScanTask = "BUSCA-DOCS-90-DIAS";
        public const string consDateFormat = "yyyy-MM-ddTHH:mm:sszzz";

        private readonly clsTraceService _Tracer;

        public clsTaskManager(clsTraceService pTracer)
        {
            _Tracer = pTracer;
        }

        #region [RULES]

        public static bool funcIsDue(TaskAction pTask, DateTimeOffset pNow)
        {
            if (!clsFunction.IsEmpty(pTask.Times) && clsFunction.funcConvStrToLong(pTask.Times) <= 0) return false;
            DateTimeOffset varNext;
            return !funcTryGetDate(pTask.NextRun, out varNext) || varNext <= pNow;
        }

        /// <summary>
        /// True when the task runs here: any server (""/"."/ZALSARIA_SERVER) or this machine.
        /// </summary>
        public static bool funcIsThisMachine(TaskAction pTask)
        {
            return clsFunction.IsEqual(pTask.Machine, "", ".", clsSrvGeral.consServerMachine, true) || clsFunction.IsEqual(pTask.Machine, Environment.MachineName, true);
        }

        /// <summary>
        /// Counts the run done at pNow and moves NextRun to the first time of its schedule after pNow.
        /// </summary>
        public static void funcSetNextRun(TaskAction pTask, DateTimeOffset pNow)
        {
            pTask.LastRun = pNow.ToString(consDateFormat, CultureInfo.InvariantCulture);
            if (!clsFunction.IsEmpty(pTask.Times))
                pTask.Times = Math.Max(0, clsFunction.funcConvStrToLong(pTask.Times) - 1).ToString();

            if (clsFunction.IsEqual(pTask.FreqType, "ONETIME", true))
            {
                pTask.Times = "0";
                return;
            }

            DateTimeOffset varStart, varNext;
            if (!funcTryGetDate(pTask.NextRun, out varStart)) varStart = pNow;
            double varFrequency = Math.Max(clsFunction.funcConvStrToDouble(pTask.Frequency), 1d / 60);
            string varType = clsFunction.funcGetValue(pTask.FreqType).ToUpper();

            // The times of the schedule are counted from its first one (Jan 31 monthly: Feb 28, Mar 31).
            double varCount = varType == "MINUTE" ? Math.Max(0, Math.Floor((pNow - varStart).TotalMinutes / varFrequency)) : 0;
            for (varNext = varStart; varNext <= pNow;)
            {
                varCount++;
                switch (varType)
                {
                    case "HOURLY": varNext = varStart.AddHours(varFrequency * varCount); break;
                    case "DAILY": varNext = varStart.AddDays(varFrequency * varCount); break;
                    case "WEEKLY": varNext = varStart.AddDays(7 * varFrequency * varCount); break;
                    case "MONTHLY": varNext = varStart.AddMonths(Math.Max(1, (int)varFrequency) * (int)varCount); break;
                    default: varNext = varStart.AddMinutes(varFrequency * varCount); break;
                }
            }
            pTask.NextRun = varNext.ToString(consDateFormat, CultureInfo.InvariantCulture);
        }

        public static bool funcTryGetDate(string pValue, out DateTimeOffset pDate)
        {
            return DateTimeOffset.TryParse(clsFunction.funcGetValue(pValue), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out pDate);
        }

        /// <summary>
        /// The CNPJs of a list in the SQL shape 'A','B'.
        /// </summary>
        public static List<string> funcGetCnpjList(string pCnpjInList)
        {
            return clsFunction.funcGetValue(pCnpjInList).Split(',').Select(c => c.Trim().Trim('\'').Trim()).Where(c => !clsFunction.IsEmpty(c)).ToList();
        }

        #endregion

        /// <summary>
        /// The system task definitions: the document scan tasks of each company and the reindex of
        /// the database.
        /// </summary>
        public async Task<clsReturn> funcCreateMainTasksAsync(bool pHasFiscalServer)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                clsTaskScheduler varclsTaskScheduler = new clsTaskScheduler();
                foreach (FilialView varclsFilial in await new clsDataFilial().funcGetListAsync(false, false))
                    varclsReturnFunc.AddRange(await varclsTaskScheduler.funcSyncTaskToScanDocAsync(varclsFilial, pHasFiscalServer));

                if (await new clsDataTaskAction().funcGetItemAsync(false, clsTaskScheduler.consReindexTask) == null)
                    await varclsTaskScheduler.funcAddTaskToReindexDatabaseAsync();
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Runs the due tasks of the kind of the companies of the list ('A','B'; "": the tasks of no
        /// company), scan tasks aside. A task that fails is recorded on its row and in the trace;
        /// the others still run.
        /// </summary>
        public async Task<clsReturn> funcExecuteByServerAsync(clsDataTaskAction.enProcType pProcType, string pCnpjInList)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                clsDataTaskAction varclsDataTask = new clsDataTaskAction();
                DateTimeOffset varNow = DateTimeOffset.Now;

                foreach (TaskAction varTask in (await varclsDataTask.funcGetListByProcTypeAsync(pProcType, funcGetCnpjList(pCnpjInList)))
                    .Where(t => !clsFunction.IsEqual(t.Action, consScanTask) && funcIsThisMachine(t) && funcIsDue(t, varNow)))
                {
                    clsReturn varclsReturnTask;
                    try
                    {
                        varclsReturnTask = await new clsTaskFunction(_Tracer).funcExecuteAsync(varTask);
                    }
                    catch (Exception ex)
                    {
                        varclsReturnTask = new clsReturn();
                        varclsReturnTask.AddException(ex);
                    }

                    funcSetNextRun(varTask, varNow);
                    varTask.LastResult = varclsReturnTask.HasError ? "E " + varclsReturnTask.FirstErrorMessage() : (clsFunction.IsEmpty(varclsReturnTask.GetValue("LastResult")) ? "OK" : varclsReturnTask.GetValue("LastResult"));
                    await varclsDataTask.funcUpdateAsync(varTask);
                    if (clsFunction.IsEqual(varTask.Action, clsTaskScheduler.consMigrationTask))
                        await new clsBatchService().funcDefinePercAsync(varTask.DocType);

                    _Tracer?.funcAddTrace(varTask.Action, varTask.TaskId + " " + clsFunction.funcGetValue(varTask.DocType) + " " + clsFunction.funcGetValue(varTask.CNPJ) + ": " + varTask.LastResult);
                    varclsReturnFunc.AddRange(varclsReturnTask);
                }
                // The add-ons' tasks are tasks of no company: only the run of those runs them.
                if (pProcType == clsDataTaskAction.enProcType.SISTEMA && clsFunction.IsEmpty(pCnpjInList)) varclsReturnFunc.AddRange(await new clsPluginService().funcExecuteTasksAsync());
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
    }
}
