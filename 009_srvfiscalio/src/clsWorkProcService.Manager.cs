using System;
using System.Linq;
using Microsoft.Win32;
using util.fiscal.io;

namespace srv.fiscal.io
{
    public partial class clsWorkProcService
    {
        private const string consServicesKey = @"SYSTEM\CurrentControlSet\Services";

        /// <summary>
        /// True when a Windows service of this machine starts with the connection (DBAGUID= in
        /// its command line, as the service control manager keeps it).
        /// </summary>
        public bool funcHasServiceLinked(string pDbaGuid)
        {
            if (clsFunction.IsEmpty(pDbaGuid)) return false;
            try
            {
                using (RegistryKey varServices = Registry.LocalMachine.OpenSubKey(consServicesKey))
                {
                    if (varServices == null) return false;
                    return varServices.GetSubKeyNames().Any(n =>
                    {
                        using (RegistryKey varService = varServices.OpenSubKey(n))
                            return clsFunction.funcGetValue(varService?.GetValue("ImagePath"), "").IndexOf("DBAGUID=" + pDbaGuid, StringComparison.OrdinalIgnoreCase) >= 0;
                    });
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
