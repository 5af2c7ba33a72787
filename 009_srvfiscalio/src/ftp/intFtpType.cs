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
    }
}
