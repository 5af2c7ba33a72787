using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using data.fiscal.io;
using NLog;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The services of the program (WorkProc) as Windows services of their machines, through the
    /// service control manager's command line (sc): the service of a WorkProc is the program's
    /// Service.exe (beside the manager) registered under the WorkProc's name.
    /// </summary>
    public class clsWorkProcService
    {
        private static readonly string[] consStateDesc = { "Não instalado", "Parado", "Iniciando", "Parando", "Em execução", "Continuando", "Pausando", "Pausado" };

        #region [SC]

        /// <summary>
        /// Runs sc with the arguments; its output and exit code.
        /// </summary>
        private static string funcRunSc(string pArguments, out int pExitCode)
        {
            ProcessStartInfo varInfo = new ProcessStartInfo("sc.exe", pArguments) { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
            using (Process varProcess = Process.Start(varInfo))
            {
                string varOutput = varProcess.StandardOutput.ReadToEnd();
                varProcess.WaitForExit();
                pExitCode = varProcess.ExitCode;
                return varOutput;
            }
        }

        /// <summary>
        /// The service with the state (StatCode, StatDesc) that this machine's service manager
        /// gives it now: the STATE number, "0" when it is not installed.
        /// </summary>
        public WorkProc funcGetStatus(WorkProc pclsWorkProc)
        {
            WorkProc varclsWorkProc = pclsWorkProc.GetClone();
            int varExitCode;
            Match varState = Regex.Match(funcRunSc("query \"" + pclsWorkProc.Name + "\"", out varExitCode), @"STATE\s*:\s*(\d+)");
            varclsWorkProc.StatCode = varState.Success ? varState.Groups[1].Value : "0";
            int varCode = clsFunction.funcConvStrToInt(varclsWorkProc.StatCode);
            varclsWorkProc.StatDesc = varCode >= 0 && varCode < consStateDesc.Length ? consStateDesc[varCode] : varclsWorkProc.StatCode;
            return varclsWorkProc;
        }

        #endregion

        /// <summary>
        /// Spreads the companies evenly over the services (pGetLink: the service a company is
        /// linked to): each service keeps its companies up to its share, the services with more
        /// companies getting the larger shares so that fewer move; the others go, in order, to the
        /// services below their share. The companies that move and their new service.
        /// </summary>
        public static List<KeyValuePair<FilialView, WorkProc>> funcGetLoadBalance(List<WorkProc> pServiceList, List<FilialView> pFilialList, Func<FilialView, string> pGetLink)
        {
            List<KeyValuePair<FilialView, WorkProc>> varMoveList = new List<KeyValuePair<FilialView, WorkProc>>();
            if (pServiceList.Count == 0) return varMoveList;

            int varBase = pFilialList.Count / pServiceList.Count, varExtra = pFilialList.Count % pServiceList.Count, varOrder = 0;
            Dictionary<string, int> varShare = new Dictionary<string, int>();
            foreach (WorkProc varclsWorkProc in pServiceList.OrderByDescending(w => pFilialList.Count(f => pGetLink(f) == w.Ident)).ThenBy(w => w.Name))
                varShare[varclsWorkProc.Ident] = varBase + (varOrder++ < varExtra ? 1 : 0);

            List<FilialView> varFreeList = new List<FilialView>();
            foreach (FilialView varclsFilial in pFilialList)
            {
                string varIdent = pGetLink(varclsFilial);
                if (varShare.ContainsKey(varIdent) && varShare[varIdent] > 0) varShare[varIdent]--;
                else varFreeList.Add(varclsFilial);
            }

            foreach (FilialView varclsFilial in varFreeList)
            {
                WorkProc varclsWorkProc = pServiceList.First(w => varShare[w.Ident] > 0);
                varShare[varclsWorkProc.Ident]--;
                varMoveList.Add(new KeyValuePair<FilialView, WorkProc>(varclsFilial, varclsWorkProc));
            }
            return varMoveList;
        }

        /// <summary>
        /// Spreads the A1 companies (placeholders aside) over the services of the type
        /// (funcGetLoadBalance) and stores the links that change.
        /// </summary>
        public async Task<clsReturn> funcExecuteLoadBalance(string pSrvType)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                bool varIsServer = clsFunction.IsEqual(pSrvType, "Server");
                clsDataFilial varclsDataFilial = new clsDataFilial();

                List<WorkProc> varServiceList = await new clsDataWorkProc().funcGetListByTypeAsync(pSrvType);
                if (varServiceList.Count == 0)
                {
                    varclsReturnFunc.AddMessage(new clsMessage("W", "9999", "Nenhum serviço do tipo " + pSrvType + " cadastrado.", null));
                    return varclsReturnFunc;
                }

                List<FilialView> varFilialList = (await varclsDataFilial.funcGetListByCertifTypeAsync("A1")).Where(f => !clsSrvGeral.funcIsDummnyFilial(f)).ToList();
                foreach (KeyValuePair<FilialView, WorkProc> varMove in funcGetLoadBalance(varServiceList, varFilialList, f => clsFunction.funcGetValue(varIsServer ? f.WorkProcIdent : f.WorkProcLocal)))
                {
                    if (varIsServer) varMove.Key.WorkProcIdent = varMove.Value.Ident;
                    else varMove.Key.WorkProcLocal = varMove.Value.Ident;
                    await varclsDataFilial.funcUpdateAsync(varMove.Key);
                    varclsReturnFunc.AddMessage(new clsMessage("I", "", "Empresa " + varMove.Key.CNPJ + " -> serviço " + varMove.Value.Name, null));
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
        /// Checks that each other service of the type on this machine is in the state its row says;
        /// those that are not are reported (and logged).
        /// </summary>
        public async Task<clsReturn> funcGuardianCheckAsync(ILogger pLogger, string pSrvType, string pServiceName)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                foreach (WorkProc varclsWorkProc in (await new clsDataWorkProc().funcGetListByTypeAsync(pSrvType))
                    .Where(w => funcIsCurrentMachine(w) && !clsFunction.IsEqual(w.Name, pServiceName, true)))
                {
                    WorkProc varclsLive = funcGetStatus(varclsWorkProc);
                    if (clsFunction.IsEqual(varclsLive.StatCode, clsFunction.funcGetValue(varclsWorkProc.StatCode, "0"))) continue;

                    string varMessage = "Serviço " + varclsWorkProc.Name + ": cadastrado como " + clsFunction.funcGetValue(varclsWorkProc.StatDesc, varclsWorkProc.StatCode)
                        + ", nesta máquina " + varclsLive.StatDesc + " (" + varclsLive.StatCode + ").";
                    pLogger?.Warn(varMessage);
                    varclsReturnFunc.AddMessage(new clsMessage("W", "GUARDIAN", varMessage, null));
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        private const string consServiceExe = "Service.exe";

        #region [RECORDS]

        public bool funcIsCurrentMachine(WorkProc pclsWorkProc)
        {
            return clsFunction.IsEqual(pclsWorkProc.SrvName, Environment.MachineName, true);
        }

        /// <summary>
        /// The ident of a new service: one above the highest of all services (Ident is the key of
        /// both types), as "001".
        /// </summary>
        public async Task<string> funcGetNextAsync(string pSrvType)
        {
            long varMax = (await new clsDataWorkProc().funcGetListAsync()).Select(r => clsFunction.funcConvStrToLong(r.Ident)).DefaultIfEmpty(0).Max();
            return (varMax + 1).ToString("000");
        }

        /// <summary>
        /// The Windows service name: FISCAL-WORK-ident (Server) or FISCAL-USER-ident (Local), the
        /// names that the installer restarts after an upgrade.
        /// </summary>
        public string funcGetServiceName(string pSrvType, string pIdent)
        {
            return (clsFunction.IsEqual(pSrvType, "Server") ? "FISCAL-WORK-" : "FISCAL-USER-") + pIdent;
        }

        public Task funcResetBufferAsync()
        {
            return new clsDataWorkProc().funcResetBufferAsync();
        }

        /// <summary>
        /// False when the Windows service of the name was installed for another database (its
        /// DBAGUID= is not the one in use); a service not installed is related.
        /// </summary>
        public bool funcIsRelatedToThisDba(WorkProc pclsWorkProc)
        {
            int varExitCode;
            Match varBinPath = Regex.Match(funcRunSc("qc \"" + pclsWorkProc.Name + "\"", out varExitCode), @"BINARY_PATH_NAME\s*:\s*(.*)");
            if (!varBinPath.Success) return true;
            Match varGuid = Regex.Match(varBinPath.Groups[1].Value, @"DBAGUID=(\S*)");
            return clsFunction.IsEqual(varGuid.Groups[1].Value, new clsDbaFactory().funcGetDbaGuid(), true);
        }

        #endregion

        #region [ACTIONS]

        /// <summary>
        /// Registers the service (automatic start) with the arguments of the database in use.
        /// </summary>
        public clsReturn funcInstall(WorkProc pclsWorkProc)
        {
            clsDbaFactory varclsDbaFactory = new clsDbaFactory();
            string varBinPath = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, consServiceExe) + "\" WORKPROC=" + pclsWorkProc.Name
                + " DBAGUID=" + varclsDbaFactory.funcGetDbaGuid() + " DBADESC=\"" + varclsDbaFactory.funcGetDbaDesc() + "\" DBATYPE=" + varclsDbaFactory.funcGetDbaType()
                + " DBACONSTR=" + new clsSecurity().funcEncryptTextSymetric(varclsDbaFactory.funcGetDbaCStr(), false) + " DBANAME=" + varclsDbaFactory.funcGetDbaName();
            return funcRunAction(pclsWorkProc, "create \"" + pclsWorkProc.Name + "\" binPath= \"" + varBinPath.Replace("\"", "\\\"") + "\" start= auto DisplayName= \"Fiscal.io " + pclsWorkProc.Name + "\"", "instalar");
        }

        public clsReturn funcUninstall(WorkProc pclsWorkProc) { return funcRunAction(pclsWorkProc, "delete \"" + pclsWorkProc.Name + "\"", "remover"); }
        public clsReturn funcStart(WorkProc pclsWorkProc) { return funcRunAction(pclsWorkProc, "start \"" + pclsWorkProc.Name + "\"", "iniciar"); }
        public clsReturn funcStop(WorkProc pclsWorkProc) { return funcRunAction(pclsWorkProc, "stop \"" + pclsWorkProc.Name + "\"", "parar"); }
        public clsReturn funcPause(WorkProc pclsWorkProc) { return funcRunAction(pclsWorkProc, "pause \"" + pclsWorkProc.Name + "\"", "pausar"); }
        public clsReturn funcContinue(WorkProc pclsWorkProc) { return funcRunAction(pclsWorkProc, "continue \"" + pclsWorkProc.Name + "\"", "continuar"); }

        /// <summary>
        /// Runs sc; a failure is an error with sc's number and text. The record takes the state
        /// that the service has afterwards.
        /// </summary>
        private clsReturn funcRunAction(WorkProc pclsWorkProc, string pArguments, string pAction)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                int varExitCode;
                string varOutput = funcRunSc(pArguments, out varExitCode);
                Match varFailed = Regex.Match(varOutput, @"FAILED (\d+):\s*(.*)");
                if (varFailed.Success || varExitCode != 0)
                    varclsReturnFunc.AddMessage(new clsMessage("E", varFailed.Success ? varFailed.Groups[1].Value : varExitCode.ToString(),
                        "Não foi possível " + pAction + " o serviço " + pclsWorkProc.Name + ": " + (varFailed.Success ? varFailed.Groups[2].Value.Trim() : varOutput.Trim()), null, ""));
                else
                    varclsReturnFunc.ActionDone = true;

                WorkProc varclsStatus = funcGetStatus(pclsWorkProc);
                pclsWorkProc.StatCode = varclsStatus.StatCode;
                pclsWorkProc.StatDesc = varclsStatus.StatDesc;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        #endregion

        /// <summary>
        /// True when some service of the type ("Server"/"Local") is registered; with pOnThisMachine,
        /// one of this machine.
        /// </summary>
        private async Task<bool> funcHasWorkProcAsync(string pSrvType, bool pOnThisMachine)
        {
            return (await new clsDataWorkProc().funcGetListByTypeAsync(pSrvType))
                .Any(r => !pOnThisMachine || funcIsCurrentMachine(r));
        }

        public Task<bool> funcHasFiscalServerAsync() { return funcHasWorkProcAsync("Server", false); }
        public Task<bool> funcIsFiscalServerAsync() { return funcHasWorkProcAsync("Server", true); }
        public Task<bool> funcHasFiscalLocalAsync() { return funcHasWorkProcAsync("Local", false); }
        public Task<bool> funcIsFiscalLocalAsync() { return funcHasWorkProcAsync("Local", true); }

        /// <summary>
        /// True when a service of this machine (a WorkProc of its name) starts with the connection
        /// (DBAGUID= in its command line, as the service manager gives it).
        /// </summary>
        public async Task<bool> funcHasServiceLinkedAsync(string pDbaGuid)
        {
            if (clsFunction.IsEmpty(pDbaGuid)) return false;
            try
            {
                int varExitCode;
                return (await new clsDataWorkProc().funcGetListAsync()).Where(funcIsCurrentMachine).Any(w =>
                    clsFunction.IsEqual(Regex.Match(funcRunSc("qc \"" + w.Name + "\"", out varExitCode), @"BINARY_PATH_NAME\s*:.*DBAGUID=(\S*)").Groups[1].Value, pDbaGuid, true));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
