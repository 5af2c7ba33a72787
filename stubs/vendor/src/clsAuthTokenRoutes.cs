// Stand-in for the maker's marketplace sign-in service (Mercado Livre, Bling): it checks each
// request, keeps it per channel (AuthGuid) and, for a customer without a paid plan, refuses both
// the e-mailed invitation and the sign-in; a channel's state then shows no token granted.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace vendor
{
    public class clsAuthTokenRoutes
    {
        private static readonly Dictionary<string, string> _Services = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "mercadolivre", "Mercado Livre" }, { "bling", "Bling" }
        };

        // AuthGuid -> the last request of the channel.
        private readonly Dictionary<string, JObject> _Requests = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);

        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["POST v1/authtoken/request/"] = funcRequest;
            pServer.Routes["GET v1/authtoken/"] = funcState;
        }

        private clsVendorAnswer funcRequest(clsVendorRequest pRequest)
        {
            JObject varBody = JObject.Parse(pRequest.Body);
            Func<string, string> varField = n => ((string)varBody[n] ?? "").Trim();
            bool varInvite = varField("Invite") == "X";
            string varServiceName;
            _Services.TryGetValue(varField("Service"), out varServiceName);

            List<string> varMissing = new[] { "AuthGuid", "InsId", "Filial" }.Where(n => varField(n) == "").ToList();
            if (varServiceName == null) varMissing.Add("Service");
            if (varInvite && !varField("Email").Contains("@")) varMissing.Add("Email");
            if (varMissing.Count > 0)
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "pedido incompleto: " + string.Join(", ", varMissing) }, 400);

            lock (_Requests) { _Requests[varField("AuthGuid")] = varBody; }
            string varRefused = varInvite ? "O convite para " + varField("Email") + " não foi enviado" : "O login não foi liberado";
            return clsVendorAnswer.funcJson(new
            {
                result = "REFUSED",
                message = varRefused + ": a integração " + varServiceName + " da empresa " + varField("Filial") + " exige um plano pago, e a instalação " + varField("InsId") + " não tem nenhum."
            }, 402);
        }

        private clsVendorAnswer funcState(clsVendorRequest pRequest)
        {
            string varGuid = pRequest.Arg.Trim('/');
            JObject varRequest;
            lock (_Requests) { _Requests.TryGetValue(varGuid, out varRequest); }
            if (varRequest == null)
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "nenhum pedido de login para " + varGuid }, 404);

            // Nothing was granted: no user, no token.
            return clsVendorAnswer.funcJson(new { AuthGuid = varGuid, Service = (string)varRequest["Service"], RequestUrl = "", ClientUserId = "", TokenAccess = "" });
        }
    }
}
