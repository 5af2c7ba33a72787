using System.Threading.Tasks;
using data.fiscal.io;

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
        /// Releases the invoice locks that a run which ended without releasing them left. No part
        /// of this program takes such locks yet, so there is none to release.
        /// </summary>
        public Task funcCheckInvoiceLockerAsync()
        {
            return Task.CompletedTask;
        }
    }
}
