using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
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

        /// <summary>
        /// The help of a channel of the proposal and medium (e.g. help/channel/receiv/folder).
        /// </summary>
        public static void funcCallIntegrationHelp(string pProposal, string pTypeInt)
        {
            funcOpenHelp("help/channel/" + Uri.EscapeDataString(clsFunction.funcGetValue(pProposal, "").ToLower()) + "/" + Uri.EscapeDataString(clsFunction.funcGetValue(pTypeInt, "").ToLower()));
        }

        public static void funcCallOmieIntegration()
        {
            funcOpenHelp("help/integration/omie");
        }

        public static void funcCallMercadoLivreIntegration()
        {
            funcOpenHelp("help/integration/mercadolivre");
        }

        /// <summary>
        /// Opens a page of the links of the screens (pOwner): an address under the vendor base URL
        /// when it is relative, with the link's ids in its query (where the click came from).
        /// </summary>
        public static void funcOpenUrl(string pUrl, string pTrackId, Form pOwner, string pTrackName)
        {
            string varUrl = Uri.IsWellFormedUriString(pUrl, UriKind.Absolute) ? pUrl : funcGetHelpUrl(pUrl);
            if (clsFunction.IsEmpty(varUrl)) return;
            funcOpenBrowser(varUrl + (varUrl.Contains("?") ? "&" : "?") + "utm_source=manager&utm_campaign=" + Uri.EscapeDataString(pTrackId ?? "") +
                "&utm_content=" + Uri.EscapeDataString(pTrackName ?? ""));
        }

        private static void funcOpenHelp(string pTopic)
        {
            funcOpenBrowser(funcGetHelpUrl(pTopic));
        }

        private static void funcOpenBrowser(string pUrl)
        {
            if (clsFunction.IsEmpty(pUrl)) return;
            try
            {
                funcStartBrowser(pUrl);
            }
            catch (Exception) { /* sem navegador: nada a abrir */ }
        }

        internal static void funcStartBrowser(string pUrl)
        {
            // Mono's shell execute finds no browser, so elsewhere the desktop's opener runs.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(new ProcessStartInfo(pUrl) { UseShellExecute = true });
            else
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + pUrl + "\"") { UseShellExecute = false });
        }
    }
}
