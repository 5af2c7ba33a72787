using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataCertificate : clsAbsData<Certificate>
    {
        /// <summary>
        /// The certificate of the serial (and of the company, when given), or null.
        /// </summary>
        public async Task<Certificate> funcGetItemByKeyAsync(string pSerial, string pCNPJ = "")
        {
            Dictionary<string, object> varParams = new Dictionary<string, object> { { "serial", clsFunction.funcGetValue(pSerial, "") } };
            if (!clsFunction.IsEmpty(pCNPJ)) varParams["cnpj"] = pCNPJ;
            return (await funcGetListWhereAsync("crtserial = @serial" + (clsFunction.IsEmpty(pCNPJ) ? "" : " AND crtcnpj = @cnpj"), varParams)).FirstOrDefault();
        }
    }
}
