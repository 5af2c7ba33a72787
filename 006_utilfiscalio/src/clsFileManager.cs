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
    }
}
