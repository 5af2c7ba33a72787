using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// What the service asks about its settings and companies.
    /// </summary>
    public static partial class clsSrvGeral
    {
        public const int consWorkLoadSyncMinutes = 60;
        public const int consLicenseSyncMinutes = 1440;
        public const string consDefaultTaskRunInterval = "5";

        /// <summary>
        /// The interval (minutes) of the server's timers, TaskRunInterval, gets its default when
        /// it is not set.
        /// </summary>
        public static async Task funcDefinenServerTimerScan()
        {
            clsDataParameter varclsDataParam = new clsDataParameter();
            if (clsFunction.IsEmpty(await varclsDataParam.funcGetAsync("TaskRunInterval", false, true, false)))
                await varclsDataParam.funcSetAsync("TaskRunInterval", consDefaultTaskRunInterval, true, false);
        }

        /// <summary>
        /// With ParallelProcess on, the thread pool keeps at least ParallelThreads threads ready.
        /// </summary>
        public static async Task funcTryToSetParallelProcessAsync()
        {
            clsDataParameter varclsDataParam = new clsDataParameter();
            string varActive = await varclsDataParam.funcGetAsync("ParallelProcess", true, true, false);
            int varThreads = clsFunction.funcConvStrToInt(await varclsDataParam.funcGetAsync("ParallelThreads", true, true, false));
            if (clsFunction.IsEqual(varActive, "", "N", "0", true) || varThreads <= 0) return;

            int varWorkers, varPorts;
            ThreadPool.GetMinThreads(out varWorkers, out varPorts);
            ThreadPool.SetMinThreads(Math.Max(varWorkers, varThreads), varPorts);
        }

        public static bool funcIsDummnyFilial(FilialView pclsFilial)
        {
            return pclsFilial == null || clsDataGeral.funcIsFilialDummny(pclsFilial.CNPJ);
        }

        /// <summary>
        /// True when the company's certificate is A3 (token or card: no unattended use); pRefresh
        /// reads the company again from the database.
        /// </summary>
        public static async Task<bool> funcIsA3CertAsync(FilialView pclsFilial, bool pRefresh)
        {
            FilialView varclsFilial = pRefresh ? (await new clsDataFilial().funcGetItemAsync(false, pclsFilial.CNPJ) ?? pclsFilial) : pclsFilial;
            return clsFunction.IsEqual(varclsFilial.CertifType, "A3", true);
        }

        public static bool funcIsTimeToSyncWorkLoad(string pLastSync)
        {
            return funcIsTimeTo(pLastSync, consWorkLoadSyncMinutes);
        }

        public static bool funcIsTimeToSyncLicense(string pLastSync)
        {
            return funcIsTimeTo(pLastSync, consLicenseSyncMinutes);
        }

        /// <summary>
        /// Due when the last time (yyyy-MM-ddTHH:mm:sszzz) is empty, unreadable or the minutes
        /// have passed since it.
        /// </summary>
        private static bool funcIsTimeTo(string pLastSync, int pMinutes)
        {
            DateTimeOffset varLast;
            if (!DateTimeOffset.TryParseExact(clsFunction.funcGetValue(pLastSync).Trim(), "yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out varLast))
                return true;
            return DateTimeOffset.Now >= varLast.AddMinutes(pMinutes);
        }
    }
}
