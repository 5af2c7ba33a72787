// Stand-in for the maker's licence service: every licence request of an install is refused (no
// paid plan).
namespace vendor
{
    public class clsLicenseRoutes
    {
        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["POST v1/license/"] = funcLicense;
        }

        private clsVendorAnswer funcLicense(clsVendorRequest pRequest)
        {
            if (pRequest.Arg.Trim('/').Length == 0)
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "id da instalação ausente" }, 400);
            return clsVendorAnswer.funcJson(new { result = "REFUSED", message = "instalação sem plano pago: licença recusada" });
        }
    }
}
