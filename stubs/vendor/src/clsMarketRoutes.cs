// Stand-in for the maker's market service: install and uninstall notices, one per install id.
using System;
using System.Collections.Generic;

namespace vendor
{
    public class clsMarketRoutes
    {
        private class clsInstall
        {
            public int Installs;
            public int Uninstalls;
            public string InstallDate;
            public string UninstallDate;
        }

        private readonly Dictionary<string, clsInstall> _Installs = new Dictionary<string, clsInstall>(StringComparer.OrdinalIgnoreCase);

        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["POST v1/market/install/"] = r => funcNotice(r, true);
            pServer.Routes["POST v1/market/uninstall/"] = r => funcNotice(r, false);
        }

        private clsVendorAnswer funcNotice(clsVendorRequest pRequest, bool pInstall)
        {
            string varId = pRequest.Arg.Trim('/');
            if (varId.Length == 0)
            {
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "id da instalação ausente" }, 400);
            }

            lock (_Installs)
            {
                clsInstall varInstall;
                if (!_Installs.TryGetValue(varId, out varInstall)) { _Installs[varId] = varInstall = new clsInstall(); }

                string varNow = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                if (pInstall) { varInstall.Installs++; varInstall.InstallDate = varNow; }
                else { varInstall.Uninstalls++; varInstall.UninstallDate = varNow; }

                return clsVendorAnswer.funcJson(new
                {
                    result = "OK",
                    id = varId,
                    action = pInstall ? "install" : "uninstall",
                    installed = varInstall.Installs > varInstall.Uninstalls,
                    installs = varInstall.Installs,
                    uninstalls = varInstall.Uninstalls,
                    mktinstalldate = varInstall.InstallDate,
                    mktuninstallerdate = varInstall.UninstallDate
                });
            }
        }
    }
}
