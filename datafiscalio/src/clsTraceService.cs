using System;
using System.IO;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// Rastreabilidade: what the tasks and channels did, one text file a day in the trace folder
    /// of the program's data folder.
    /// </summary>
    public class clsTraceService
    {
        private static readonly object _Sync = new object();

        public string funcGetFolder()
        {
            string varFolder = Path.Combine(new clsFileManager().funcGetDataFolder(), "Trace");
            Directory.CreateDirectory(varFolder);
            return varFolder;
        }

        public void funcAddTrace(string pSource, string pMessage)
        {
            string varLine = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + " [" + pSource + "] " + pMessage + Environment.NewLine;
            lock (_Sync)
            {
                File.AppendAllText(Path.Combine(funcGetFolder(), DateTime.Now.ToString("yyyyMMdd") + ".log"), varLine);
            }
        }
    }
}
