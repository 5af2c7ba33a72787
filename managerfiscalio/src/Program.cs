using System;
using System.Linq;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    static class Program
    {
        /// <summary>
        /// The manager: works as the user of its profile, sets its start at logon (clsManGeral) and
        /// opens the server manager, or with /scan the search of past documents.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            clsManGeral.funcSetProcessUserAsync().GetAwaiter().GetResult();
            clsManGeral.funcSetAutoStartupAsync().GetAwaiter().GetResult();

            Application.Run(args.Contains("/scan", StringComparer.OrdinalIgnoreCase) ? (Form)new frmScanManager() : new frmServerManager());
        }
    }
}
