using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The company's certificate for the document services.
    /// </summary>
    public static partial class clsSrvGeral
    {
        /// <summary>
        /// The loaded A1 certificate (with its private key) whose serial is the company's
        /// Certificado, or null; pRefresh loads the stored certificates again, pOnlyValid leaves
        /// out an expired one.
        /// </summary>
        public static async Task<X509Certificate2> funcGetCertificateAsync(FilialView pclsFilial, bool pRefresh, bool pOnlyValid)
        {
            if (pclsFilial == null || clsFunction.IsEmpty(pclsFilial.Certificado)) return null;
            return (await clsSingleCertificates.Instance.funcGetListAsync(CancellationToken.None,
                r => clsFunction.IsEqual(r.SerialNumber, pclsFilial.Certificado.Trim(), true) && (!pOnlyValid || r.NotAfter > System.DateTime.Now), pRefresh))
                .FirstOrDefault();
        }

        /// <summary>
        /// The IBGE code of the company's state (Estado holds the code or the abbreviation).
        /// </summary>
        public static async Task<string> funcGetUFCodeAsync(FilialView pclsFilial)
        {
            string varEstado = clsFunction.funcGetValue(pclsFilial?.Estado).Trim();
            if (varEstado.Length == 2 && varEstado.All(char.IsDigit)) return varEstado;
            return (await new clsDataEstado().funcGetListAsync(true)).FirstOrDefault(r => clsFunction.IsEqual(r.Sigla, varEstado, true))?.Code ?? string.Empty;
        }
    }
}
