using System;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    static class Program
    {
        /// <summary>
        /// The manager: sets its start at logon (clsManGeral) and opens the server manager.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            clsManGeral.funcSetAutoStartupAsync().GetAwaiter().GetResult();

            Application.Run(new frmServerManager());
        }
    }
}
