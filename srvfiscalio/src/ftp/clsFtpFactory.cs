using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    public class clsFtpFactory
    {
        /// <summary>
        /// The class of the channel's protocol (Ftp_Protocol): FTP (FluentFTP), SSH (SSH.NET SFTP)
        /// or WCP-* (WinSCP).
        /// </summary>
        public intFtpType funcGetClass(Configuration pConfig, Channel pChannel, clsTraceService pTracer)
        {
            string varProtocol = clsFunction.funcGetValue(pChannel.Ftp_Protocol, "FTP");
            if (clsFunction.IsEqual(varProtocol, "SSH")) return new clsFtpSshNet(pChannel, pTracer);
            if (varProtocol.StartsWith("WCP")) return new clsFtpWinScp(pChannel, pTracer);
            return new clsFtpFluent(pChannel, pTracer);
        }
    }
}
