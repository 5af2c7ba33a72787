using System;
using System.Diagnostics;
using System.Threading.Tasks;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Links of the maker's help centre (under the vendor base URL, clsFiscalApi), opened with the
    /// system's browser.
    /// </summary>
    public static class clsHelpService
    {
        private const string consHelpCenter = "help/center";
        private const string consHelpTaskCustom = "help/tasks/custom";

        /// <summary>
        /// The address of a help topic, "" when the vendor URL is not set.
        /// </summary>
        private static string funcGetHelpUrl(string pTopic)
        {
            string varBaseUrl = clsFiscalApi.funcGetBaseUrl();
            return clsFunction.IsEmpty(varBaseUrl) ? string.Empty : varBaseUrl + pTopic;
        }

        public static Task funcCallHelpCenterAsync()
        {
            return Task.Run(() => funcOpenHelp(consHelpCenter));
        }

        public static void funcCallTaskCustom()
        {
            funcOpenHelp(consHelpTaskCustom);
        }

        private static void funcOpenHelp(string pTopic)
        {
            string varUrl = funcGetHelpUrl(pTopic);
            if (clsFunction.IsEmpty(varUrl)) return;
            try
            {
                Process.Start(new ProcessStartInfo(varUrl) { UseShellExecute = true });
            }
            catch (Exception) { /* sem navegador: nada a abrir */ }
        }
    }
}
