using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    /// <summary>
    /// The WinSCP protocols (WCP-SFTP, WCP-FTP, WCP-SCP, WCP-WDAV, WCP-AS3) through WinSCP's
    /// console program (WinSCP.com), a Windows program: where it is not installed the test says so.
    /// </summary>
    public class clsFtpWinScp : clsFtpBase
    {
        public clsFtpWinScp(Channel pChannel, clsTraceService pTracer) : base(pChannel, pTracer) { }

        public override Task<clsReturn> funcTestConnectionAsync()
        {
            return funcRunAsync(null);
        }

        public override Task<clsReturn> funcTestDirectoryAsync(string pFolder)
        {
            return funcRunAsync(pFolder);
        }

        private static string funcGetProgram()
        {
            return new[] { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles }
                .Select(f => Path.Combine(Environment.GetFolderPath(f), "WinSCP", "WinSCP.com")).FirstOrDefault(File.Exists);
        }

        /// <summary>
        /// The session URL, e.g. sftp://user:password@server:22/.
        /// </summary>
        private string funcGetUrl()
        {
            bool varSsl = !clsFunction.IsEmpty(_Channel.Ftp_Ssl), varTls = !clsFunction.IsEmpty(_Channel.Ftp_Tls);
            string varScheme;
            switch (_Channel.Ftp_Protocol)
            {
                case "WCP-SFTP": varScheme = "sftp"; break;
                case "WCP-SCP": varScheme = "scp"; break;
                case "WCP-WDAV": varScheme = varSsl || varTls ? "davs" : "dav"; break;
                case "WCP-AS3": varScheme = "s3"; break;
                default: varScheme = varSsl ? "ftps" : varTls ? "ftpes" : "ftp"; break;
            }
            int varPort = funcGetPort(0);
            return varScheme + "://" + Uri.EscapeDataString(clsFunction.funcGetValue(_Channel.Ftp_UserId)) + ":" + Uri.EscapeDataString(clsFunction.funcGetValue(_Channel.Ftp_Password)) +
                "@" + funcGetServer() + (varPort > 0 ? ":" + varPort : "") + "/";
        }

        /// <summary>
        /// Opens the session (and lists the folder, when given) in one run of WinSCP.com.
        /// </summary>
        private async Task<clsReturn> funcRunAsync(string pFolder)
        {
            string varProgram = funcGetProgram();
            if (varProgram == null)
            {
                Exception varEx = new FileNotFoundException("O protocolo " + _Channel.Ftp_Protocol + " usa o programa WinSCP (WinSCP.com), do Windows, que não está instalado nesta máquina.");
                return pFolder == null ? funcConnectError(varEx) : funcFolderError(pFolder, varEx);
            }

            string varHostKey = _Channel.Ftp_Protocol == "WCP-SFTP" || _Channel.Ftp_Protocol == "WCP-SCP" ? " -hostkey=*" : "";
            string[] varCommands = pFolder == null
                ? new[] { "open " + funcGetUrl() + varHostKey, "exit" }
                : new[] { "open " + funcGetUrl() + varHostKey, "ls \"" + pFolder + "\"", "exit" };
            ProcessStartInfo varStart = new ProcessStartInfo(varProgram, "/ini=nul /command " + string.Join(" ", varCommands.Select(c => "\"" + c.Replace("\"", "\"\"") + "\"")))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
            using (Process varProcess = Process.Start(varStart))
            {
                string varOutput = await varProcess.StandardOutput.ReadToEndAsync();
                varProcess.WaitForExit();
                if (varProcess.ExitCode == 0) return new clsReturn();
                Exception varEx = new Exception(varOutput.Trim());
                return pFolder == null ? funcConnectError(varEx) : funcFolderError(pFolder, varEx);
            }
        }
    }
}
