using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// service control manager's command line (sc).
    /// </summary>
    public partial class clsWorkProcService
    {
        private static readonly string[] consStateDesc = { "Não instalado", "Parado", "Iniciando", "Parando", "Em execução", "Continuando", "Pausando", "Pausado" };

        #region [SC]

        /// <summary>
        /// Runs sc with the arguments; its output and exit code.
        /// </summary>
        protected static string funcRunSc(string pArguments, out int pExitCode)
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
                    .Where(w => clsFunction.IsEqual(w.SrvName, Environment.MachineName, true) && !clsFunction.IsEqual(w.Name, pServiceName, true)))
                {
                    WorkProc varclsLive = funcGetStatus(varclsWorkProc);
                    if (clsFunction.IsEqual(varclsLive.StatCode, clsFunction.funcGetValue(varclsWorkProc.StatCode, "0"))) continue;

                    string varModulo = "Serviço " + varclsWorkProc.Name + ": cadastrado como " + clsFunction.funcGetValue(varclsWorkProc.StatDesc, varclsWorkProc.StatCode)
                        + ", nesta máquina " + varclsLive.StatDesc + " (" + varclsLive.StatCode + ").";
                    pLogger?.Warn(varModulo);
                    varclsReturnFunc.AddMessage(new clsMessage("W", "GUARDIAN", varModulo, null));
                }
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
