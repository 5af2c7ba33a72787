using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// What the service and the manager ask about settings and companies, the lists of the
    /// screens, the company's certificate and the maker's web service.
    /// </summary>
    public static class clsSrvGeral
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
            return !clsTaskManager.funcTryGetDate(pLastSync, out varLast) || DateTimeOffset.Now >= varLast.AddMinutes(pMinutes);
        }

        public const string consServerMachine = "ZALSARIA_SERVER";

        /// <summary>
        /// The frequency types of a task (FreqType); Frequency counts units of the type.
        /// </summary>
        public static List<clsObjectType> funcGetFrequencylList()
        {
            return new List<clsObjectType>
            {
                new clsObjectType { Value = "MINUTE", Name = "Minuto(s)" },
                new clsObjectType { Value = "HOURLY", Name = "Hora(s)" },
                new clsObjectType { Value = "DAILY", Name = "Dia(s)" },
                new clsObjectType { Value = "WEEKLY", Name = "Semana(s)" },
                new clsObjectType { Value = "MONTHLY", Name = "Mês(es)" },
                new clsObjectType { Value = "ONETIME", Name = "Uma única vez" }
            };
        }

        /// <summary>
        /// Where a task or channel runs: the fiscal server, this machine, the machines of the
        /// program's services and the given machine.
        /// </summary>
        public static async Task<List<clsObjectType>> funcGetMachineListAsync(string pMachine)
        {
            List<clsObjectType> varList = new List<clsObjectType> { new clsObjectType { Value = consServerMachine, Name = "Fiscal.io Server" } };
            List<string> varMachineList = (await new clsDataWorkProc().funcGetListAsync()).Select(r => r.SrvName).OrderBy(r => r).ToList();
            foreach (string varMachine in new[] { Environment.MachineName }.Concat(varMachineList).Concat(new[] { pMachine }))
            {
                if (clsFunction.IsEmpty(varMachine) || varMachine == "." || varList.Any(r => clsFunction.IsEqual(r.Value, varMachine, true))) continue;
                varList.Add(new clsObjectType { Value = varMachine, Name = varMachine });
            }
            return varList;
        }

        /// <summary>
        /// The database types of a connection: the program's database or an external system's.
        /// </summary>
        public static List<clsObjectType> funcGetExtSystDbaTypeList(bool pAddLocal, bool pAddPostgreSql)
        {
            List<clsObjectType> varList = new List<clsObjectType> { new clsObjectType { Value = "SQLSRV", Name = "Microsoft SQL Server" } };
            if (pAddLocal) varList.Add(new clsObjectType { Value = "SQLSRVLOC", Name = "Microsoft SQL Server LocalDB (local)" });
            if (pAddPostgreSql) varList.Add(new clsObjectType { Value = "POSTGRESQL", Name = "PostgreSQL" });
            return varList;
        }

        /// <summary>
        /// The media of a channel for its proposal: marketplaces only receive, Questor only
        /// receives what is sent to it.
        /// </summary>
        public static List<clsObjectType> funcGetChannelTypeList(string pProposal)
        {
            bool varSender = clsFunction.IsEqual(pProposal, "SENDER");
            List<clsObjectType> varList = new List<clsObjectType>
            {
                new clsObjectType { Value = "FOLDER", Name = "Diretório" },
                new clsObjectType { Value = "FTP", Name = "FTP" },
                new clsObjectType { Value = "EMAIL", Name = "E-mail" },
                new clsObjectType { Value = "APIWEB", Name = "API Web (HTTP)" },
                new clsObjectType { Value = "APISOC", Name = "API Socket" },
                new clsObjectType { Value = "PLUGIN", Name = "Plugin" }
            };
            if (varSender) varList.Add(new clsObjectType { Value = "QUESTOR", Name = "Questor" });
            varList.Add(new clsObjectType { Value = "OMIE", Name = "Omie" });
            if (!varSender)
            {
                varList.Add(new clsObjectType { Value = "MLIVRE", Name = "Mercado Livre" });
                varList.Add(new clsObjectType { Value = "BLING", Name = "Bling" });
            }
            varList.Add(new clsObjectType { Value = "CDRIVE", Name = "Cloud Drive" });
            return varList;
        }

        /// <summary>
        /// The loaded A1 certificate (with its private key) whose serial is the company's
        /// Certificado, or null; pRefresh loads the stored certificates again, pOnlyValid leaves
        /// out an expired one.
        /// </summary>
        public static async Task<X509Certificate2> funcGetCertificateAsync(FilialView pclsFilial, bool pRefresh, bool pOnlyValid)
        {
            if (pclsFilial == null || clsFunction.IsEmpty(pclsFilial.Certificado)) return null;
            return (await clsSingleCertificates.Instance.funcGetListAsync(CancellationToken.None,
                r => clsFunction.IsEqual(r.SerialNumber, pclsFilial.Certificado.Trim(), true) && (!pOnlyValid || r.NotAfter > DateTime.Now), pRefresh))
                .FirstOrDefault();
        }

        /// <summary>
        /// GET on the maker's web service (clsFiscalApi base URL): the JSON answered, null when the
        /// service does not know the path (404). Throws when the service is not set or fails.
        /// </summary>
        internal static async Task<JObject> funcApiGetAsync(string pApiPath)
        {
            HttpClient varClient = clsHttpClientManager.Get("fiscal.io.api", new HttpClientHandler());
            using (HttpResponseMessage varResponse = await varClient.GetAsync(funcApiUri(pApiPath)))
            {
                if (varResponse.StatusCode == HttpStatusCode.NotFound) return null;
                string varBody = await varResponse.Content.ReadAsStringAsync();
                if (!varResponse.IsSuccessStatusCode)
                    throw new HttpRequestException(pApiPath + ": " + (int)varResponse.StatusCode + " " + varBody);
                return JObject.Parse(varBody);
            }
        }

        /// <summary>
        /// POST of a JSON body to the maker's web service; the caller reads the answer.
        /// </summary>
        internal static Task<HttpResponseMessage> funcApiPostAsync(string pApiPath, string pJson)
        {
            return clsHttpClientManager.Get("fiscal.io.api", new HttpClientHandler()).PostAsync(funcApiUri(pApiPath), new StringContent(pJson, Encoding.UTF8, "application/json"));
        }

        private static Uri funcApiUri(string pApiPath)
        {
            string varBaseUrl = clsFiscalApi.funcGetBaseUrl();
            if (clsFunction.IsEmpty(varBaseUrl))
                throw new InvalidOperationException("URL do serviço não configurada (" + clsFiscalApi.consApiUrlSetting + ").");
            return new Uri(new Uri(varBaseUrl), pApiPath);
        }
    }
}
