using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    /// <summary>
    /// A channel's FTP connection (one class per protocol of clsFtpFactory).
    /// </summary>
    public interface intFtpType
    {
        Task<clsReturn> funcTestConnectionAsync();
        Task<clsReturn> funcTestDirectoryAsync(string pFolder);
        /// <summary>
        /// Hands each file of the folder to pRead (name, content); one it takes is then deleted
        /// (DELE) or moved to the folder's [Processados] (MOVE), or kept (KEEP).
        /// </summary>
        Task<clsReturn> funcReceiveAsync(string pFolder, string pAction, Func<string, byte[], Task<bool>> pRead);
    }
}
