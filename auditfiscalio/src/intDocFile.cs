using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace audit.fiscal.io
{
    /// <summary>
    /// A kind of bookkeeping file that can be audited.
    /// </summary>
    public interface intDocFile
    {
        event EventHandler<EventDocFileSrvEventArgs> EventDocFileSrv;
        Task<clsReturn> funcExecuteAsync(string pFilePath);
        string funcGetTarget(string pTarget);
    }
}
