using System;
using System.IO;

namespace util.fiscal.io
{
    /// <summary>
    /// The program's folders on this machine. They are machine-wide (not per user), so the manager,
    /// the service and the installer see the same files. FISCALIO_DATA, when set, replaces the base.
    /// </summary>
    public class clsFileManager
    {
        public string funcGetDataFolder()
        {
            string varFolder = Environment.GetEnvironmentVariable("FISCALIO_DATA");
            if (clsFunction.IsEmpty(varFolder))
                varFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "fiscal.io");
            Directory.CreateDirectory(varFolder);
            return varFolder;
        }

        /// <summary>
        /// Where the data layer writes its buffer files (Configuration_*.bin).
        /// </summary>
        public string funcGetTemporaryFolder()
        {
            string varFolder = Path.Combine(funcGetDataFolder(), "Temp");
            Directory.CreateDirectory(varFolder);
            return varFolder;
        }

        /// <summary>
        /// The profile folder of a company (SLFProfile\CNPJ digits under the data folder).
        /// </summary>
        public string funcGetFolderPath(string pCNPJ)
        {
            return Path.Combine(funcGetDataFolder(), "SLFProfile", clsFunction.funcClearSpecialCaracter(pCNPJ).Replace(" ", ""));
        }

        /// <summary>
        /// A small file of the program (fiscal.io.txt in the data folder, written when missing),
        /// copied to a folder to test that it can be written.
        /// </summary>
        public string funcGetFiscalFile()
        {
            string varFile = Path.Combine(funcGetDataFolder(), "fiscal.io.txt");
            if (!File.Exists(varFile)) File.WriteAllText(varFile, "fiscal.io");
            return varFile;
        }

        #region [STARTUP]

        /// <summary>
        /// Atalho da pasta Inicializar do usuário (vazia quando a máquina não tem essa pasta).
        /// </summary>
        private static string funcGetStartUpLink()
        {
            string varFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            return clsFunction.IsEmpty(varFolder) ? string.Empty : Path.Combine(varFolder, clsStartUpManager.consAppName + ".url");
        }

        public static void AddApplicationToStartup()
        {
            string varLink = funcGetStartUpLink();
            if (clsFunction.IsEmpty(varLink)) { return; }
            File.WriteAllText(varLink, "[InternetShortcut]\r\nURL=" + new Uri(System.Windows.Forms.Application.ExecutablePath).AbsoluteUri + "\r\n");
        }

        public static void RemoveApplicationFromStartup()
        {
            string varLink = funcGetStartUpLink();
            if (!clsFunction.IsEmpty(varLink) && File.Exists(varLink)) { File.Delete(varLink); }
        }

        /// <summary>
        /// Remove o atalho antigo das áreas de trabalho.
        /// </summary>
        public static void funcRemoveOldDesktopLink()
        {
            foreach (var varFolder in new[] { Environment.SpecialFolder.Desktop, Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolder.CommonDesktopDirectory })
            {
                string varPath = Environment.GetFolderPath(varFolder);
                if (clsFunction.IsEmpty(varPath)) { continue; }
                string varLink = Path.Combine(varPath, "Monitor de Documentos Fiscais.lnk");
                if (File.Exists(varLink)) { File.Delete(varLink); }
            }
        }

        #endregion
    }
}
