// Stand-in for the maker's licence service: every licence request of an install is refused (no
// paid plan); the requests of each install are counted.
using System;
using System.Collections.Generic;

namespace vendor
{
    public class clsLicenseRoutes
    {
        private readonly Dictionary<string, int> _Requests = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["POST v1/license/"] = funcLicense;
        }

        private clsVendorAnswer funcLicense(clsVendorRequest pRequest)
        {
            string varId = pRequest.Arg.Trim('/');
            if (varId.Length == 0)
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "id da instalação ausente" }, 400);

            int varCount;
            lock (_Requests)
            {
                _Requests.TryGetValue(varId, out varCount);
                _Requests[varId] = ++varCount;
            }
            return clsVendorAnswer.funcJson(new
            {
                result = "REFUSED",
                id = varId,
                licensed = false,
                requests = varCount,
                message = "instalação sem plano pago: licença recusada"
            });
        }
    }
}
