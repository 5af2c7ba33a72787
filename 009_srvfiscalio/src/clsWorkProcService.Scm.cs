using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The manager's actions on the services (frmServerManager): the service of a WorkProc is the
    /// program's Service.exe (beside the manager) registered under the WorkProc's name.
    /// </summary>
    public partial class clsWorkProcService
    {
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
                + " DBAGUID=" + varclsDbaFactory.funcGetDbaGuid() + " DBADESC=" + varclsDbaFactory.funcGetDbaDesc() + " DBATYPE=" + varclsDbaFactory.funcGetDbaType()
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
    }
}
