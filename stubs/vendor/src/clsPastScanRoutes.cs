// Stand-in for the maker's search of past documents (NF-e/CT-e of earlier months fetched at the
// tax authority on request): a request is registered with its price (months x document types x
// the unit price below) and, the customer being unpaid, waits for payment; its state is queried
// by its id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace vendor
{
    public class clsPastScanRoutes
    {
        public const decimal consUnitPrice = 9.90m;
        private static readonly CultureInfo _Culture = new CultureInfo("pt-BR");
        private static readonly string[] _DocTypes = { "NFe", "CTe" };

        // The registered requests by id (BtsId).
        private readonly Dictionary<string, JObject> _Requests = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);

        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["GET v1/pastscan/price"] = r => clsVendorAnswer.funcJson(new { unitprice = consUnitPrice.ToString("N2", _Culture), doctypes = _DocTypes });
            pServer.Routes["POST v1/pastscan/"] = funcRequest;
            pServer.Routes["GET v1/pastscan/"] = funcState;
        }

        private static clsVendorAnswer funcRefused(string pMessage)
        {
            return clsVendorAnswer.funcJson(new { result = "REFUSED", message = pMessage }, 400);
        }

        private clsVendorAnswer funcRequest(clsVendorRequest pRequest)
        {
            JObject varBody = JObject.Parse(pRequest.Body);
            string varId = (string)varBody["btsid"];
            string varCnpj = new string(((string)varBody["btscomidnt"] ?? "").Where(char.IsDigit).ToArray());
            string[] varTypes = ((string)varBody["btsdoctype"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToArray();
            DateTime varBegin, varEnd;
            if (string.IsNullOrEmpty(varId)) return funcRefused("id da solicitação ausente");
            if (varCnpj.Length != 14 && varCnpj.Length != 11) return funcRefused("CNPJ/CPF inválido: " + varBody["btscomidnt"]);
            if (varTypes.Length == 0 || varTypes.Any(t => !_DocTypes.Contains(t))) return funcRefused("tipo de documento inválido: " + varBody["btsdoctype"]);
            if (!DateTime.TryParseExact((string)varBody["btsbegindate"], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out varBegin) ||
                !DateTime.TryParseExact((string)varBody["btsenddate"], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out varEnd) || varBegin > varEnd)
                return funcRefused("período inválido: " + varBody["btsbegindate"] + " a " + varBody["btsenddate"]);
            if (string.IsNullOrEmpty((string)varBody["certcontent"]) || string.IsNullOrEmpty((string)varBody["certpassword"]))
                return funcRefused("certificado digital ou senha ausente");

            int varMonths = (varEnd.Year * 12 + varEnd.Month) - (varBegin.Year * 12 + varBegin.Month) + 1;
            decimal varAmount = varMonths * varTypes.Length * consUnitPrice;
            JObject varState = new JObject
            {
                ["btsid"] = varId,
                ["btsstcode"] = "WAITING-PAYMENT",
                ["btsstdesc"] = "Aguardando pagamento",
                ["btstotamount"] = varAmount.ToString("N2", _Culture),
                ["btstotdocsxml"] = "0",
                ["btstotdocsdfe"] = "0",
                ["btsdownperc"] = "0",
                ["months"] = varMonths,
                ["email"] = varBody["email"]
            };
            lock (_Requests) { _Requests[varId] = varState; }
            JObject varAnswer = (JObject)varState.DeepClone();
            varAnswer["result"] = "WAITING-PAYMENT";
            varAnswer["message"] = "solicitação registrada: " + varMonths + " mês(es) x " + varTypes.Length + " tipo(s) x R$ " + consUnitPrice.ToString("N2", _Culture) + ", aguardando pagamento";
            return new clsVendorAnswer { Text = varAnswer.ToString() };
        }

        private clsVendorAnswer funcState(clsVendorRequest pRequest)
        {
            string varId = pRequest.Arg.Trim('/');
            JObject varState;
            lock (_Requests) { _Requests.TryGetValue(varId, out varState); }
            if (varState == null)
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "solicitação desconhecida: " + varId }, 404);
            return new clsVendorAnswer { Text = varState.ToString() };
        }
    }
}
