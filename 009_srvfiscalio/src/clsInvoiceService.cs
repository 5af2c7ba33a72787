using System;
using System.IO;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The documents (invoices) of a profile (null: the process's user).
    /// </summary>
    public class clsInvoiceService
    {
        public clsInvoiceService(Configuration pProfile)
        {
        }

        /// <summary>
        /// The lock files (Lock folder of the temporary folder) of this machine that a run which
        /// ended without releasing them left: a starting service holds none, so all go.
        /// </summary>
        public async Task funcCheckInvoiceLockerAsync()
        {
            string varFolder = Path.Combine(new clsFileManager().funcGetTemporaryFolder(), "Lock");
            if (!Directory.Exists(varFolder)) return;
            foreach (string varFile in Directory.GetFiles(varFolder, "*.lock"))
            {
                try { File.Delete(varFile); }
                catch (IOException) { }
            }
        }
    }
}
