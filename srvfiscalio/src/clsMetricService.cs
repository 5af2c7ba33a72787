using System;
using System.Net.Http;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The licence of this install at the maker's licence service (clsFiscalApi base URL). What
    /// the service answered is kept in the global parameter LICENSE-STATUS, ERROR (not granted)
    /// without an answer; an install without a licence goes on working as unlicensed.
    /// </summary>
    public class clsMetricService
    {
        public const string consApiLicense = "v1/license/";
        public const string consLicenseOk = "OK";

        /// <summary>
        /// Asks for the licence of this install. A refusal or an unreachable service (the licence
        /// not granted) is a warning, or an error with pRaiseError; ActionDone only on an answer.
        /// </summary>
        public async Task<clsReturn> funcSyncAsync(bool pRaiseError)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            string varType = pRaiseError ? "E" : "W";
            try
            {
                Configuration varConfig = await new clsDataConfig().funcGetItemByKeyAsync("", true);
                string varInstallId = clsFunction.IsEmpty(varConfig?.InstallId) ? clsFingerPrint.Get() : varConfig.InstallId;
                string varBody = JsonConvert.SerializeObject(new { InstallId = varInstallId, Machine = Environment.MachineName, Product = "SERVER" });
                using (HttpResponseMessage varResponse = await clsSrvGeral.funcApiPostAsync(consApiLicense + Uri.EscapeDataString(varInstallId), varBody))
                {
                    string varText = await varResponse.Content.ReadAsStringAsync();
                    JObject varJson = JObject.Parse(varText);
                    string varResult = clsFunction.funcGetValue((string)varJson["result"], "ERROR");

                    await new clsDataParameter().funcSetAsync("LICENSE-STATUS", varResult, true, false);

                    if (clsFunction.IsEqual(varResult, consLicenseOk, true))
                        varclsReturnFunc.AddMessage(new clsMessage("I", "", "Licença de uso ativa.", null));
                    else
                        varclsReturnFunc.AddMessage(new clsMessage(varType, "LICENSE", "Licença de uso não concedida (" + varResult + "): " + (string)varJson["message"], null));
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage(varType, "LICENSE", "Licença de uso não concedida (ERROR): serviço de licenças indisponível: " + ex.Message, ex, ""));
                try { await new clsDataParameter().funcSetAsync("LICENSE-STATUS", "ERROR", true, false); }
                catch (Exception exSet) { varclsReturnFunc.AddException(exSet); }
            }
            return varclsReturnFunc;
        }
    }
}
