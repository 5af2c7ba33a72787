using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The maker's search of past documents (clsFiscalApi base URL): registers a request (one
    /// BatchScan with the certificate and its password, encrypted with the remote key), which the
    /// service prices and carries out once paid, and reads the state of the requests back.
    /// </summary>
    public class clsBatchScanService
    {
        public const string consApiPastScan = "v1/pastscan/";
        private readonly Configuration _Configuration;

        /// <summary>
        /// pConfiguration: the profile whose e-mail the service informs; null takes this install's.
        /// </summary>
        public clsBatchScanService(Configuration pConfiguration)
        {
            _Configuration = pConfiguration;
        }

        /// <summary>
        /// Sends the request. The result carries, under "Object", the request as the service
        /// registered it (state, price, totals); a refusal or no answer is an error.
        /// </summary>
        public async Task<clsReturn> funcSendDataAsync(BatchScan pclsBatchScan, string pCertContent, string pPassword)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            string varDesc = pclsBatchScan.BtsDocType + " " + clsFunction.funcFormatDoc(pclsBatchScan.BtsComIdnt) + " - " + pclsBatchScan.BtsComDesc;
            try
            {
                Configuration varConfig = _Configuration ?? await new clsDataConfig().funcGetItemByKeyAsync("", true);
                JObject varBody = new JObject();
                foreach (PropertyInfo varProp in typeof(BatchScan).GetProperties())
                    varBody[varProp.Name.ToLower()] = (string)varProp.GetValue(pclsBatchScan);
                varBody["certcontent"] = pCertContent;
                varBody["certpassword"] = pPassword;
                varBody["email"] = varConfig?.UserEmail;
                varBody["installid"] = varConfig?.InstallId;

                using (HttpResponseMessage varResponse = await clsSrvGeral.funcApiPostAsync(consApiPastScan, varBody.ToString()))
                {
                    JObject varJson = JObject.Parse(await varResponse.Content.ReadAsStringAsync());
                    if (!varResponse.IsSuccessStatusCode)
                    {
                        varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Busca do passado não registrada (" + varDesc + "): " + (string)varJson["message"]));
                        return varclsReturnFunc;
                    }
                    BatchScan varclsBatchScan = funcSetState((BatchScan)pclsBatchScan.Clone(), varJson);
                    varclsReturnFunc.AddValue("Object", varclsBatchScan);
                    varclsReturnFunc.AddMessage(new clsMessage("I", "", "Busca do passado registrada (" + varDesc + "): R$ " + varclsBatchScan.BtsTotAmount + ", " + varclsBatchScan.BtsStDesc + "."));
                    varclsReturnFunc.ActionDone = true;
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Erro ao enviar a busca do passado (" + varDesc + "): " + ex.Message, ex, ""));
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Reads the state of every stored request from the service and stores it. A request that
        /// the service does not know keeps its state.
        /// </summary>
        public async Task<clsReturn> funcSyncDataAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsDataBatchScan varclsDataBatchScan = new clsDataBatchScan();
            try
            {
                foreach (BatchScan varclsBatchScan in await varclsDataBatchScan.funcGetListAsync())
                {
                    JObject varJson = await clsSrvGeral.funcApiGetAsync(consApiPastScan + Uri.EscapeDataString(varclsBatchScan.BtsId));
                    if (varJson != null)
                        await varclsDataBatchScan.funcUpdateAsync(funcSetState(varclsBatchScan, varJson));
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Erro ao atualizar a situação das buscas do passado: " + ex.Message, ex, ""));
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// The price of one month of one document type, "" without an answer.
        /// </summary>
        public async Task<string> funcGetUnitPriceAsync()
        {
            try
            {
                return clsFunction.funcGetValue((string)(await clsSrvGeral.funcApiGetAsync(consApiPastScan + "price"))?["unitprice"], "");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The request with the fields of the service's answer (state, price, totals) that it has.
        /// </summary>
        private static BatchScan funcSetState(BatchScan pclsBatchScan, JObject pJson)
        {
            foreach (PropertyInfo varProp in typeof(BatchScan).GetProperties().Where(p => pJson[p.Name.ToLower()] != null))
                varProp.SetValue(pclsBatchScan, (string)pJson[varProp.Name.ToLower()]);
            return pclsBatchScan;
        }
    }
}
