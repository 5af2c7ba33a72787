using System;
using System.Collections.Generic;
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
        /// The files of the folder are fetched into a local folder of their own, handed to pRead,
        /// and those taken are removed or moved on the server in a second run.
        /// </summary>
        public override async Task<clsReturn> funcReceiveAsync(string pFolder, string pAction, Func<string, byte[], Task<bool>> pRead)
        {
            string varLocal = Path.Combine(Path.GetTempPath(), "fiscalio-winscp-" + Guid.NewGuid().ToString("N"));
            string varRemote = pFolder.TrimEnd('/') + "/";
            Directory.CreateDirectory(varLocal);
            try
            {
                clsReturn varclsReturn = await funcRunAsync(pFolder, "get -filemask=\"|*/\" \"" + varRemote + "*\" \"" + varLocal + Path.DirectorySeparatorChar + "\"");
                if (varclsReturn.HasError) return varclsReturn;
                List<string> varCommands = new List<string> { "option batch continue", "mkdir \"" + funcGetProcessedFolder(pFolder) + "\"" };
                foreach (string varFile in Directory.GetFiles(varLocal))
                {
                    string varName = Path.GetFileName(varFile);
                    if (!await pRead(varName, File.ReadAllBytes(varFile))) continue;
                    if (clsFunction.IsEqual(pAction, "DELE")) varCommands.Add("rm \"" + varRemote + varName + "\"");
                    else if (clsFunction.IsEqual(pAction, "MOVE")) varCommands.Add("mv \"" + varRemote + varName + "\" \"" + funcGetProcessedFolder(pFolder) + "/\"");
                }
                return varCommands.Count > 2 ? await funcRunAsync(null, varCommands.ToArray()) : varclsReturn;
            }
            finally
            {
                Directory.Delete(varLocal, true);
            }
        }

        /// <summary>
        /// Opens the session (and lists the folder, when given) and runs the commands in one run
        /// of WinSCP.com.
        /// </summary>
        private async Task<clsReturn> funcRunAsync(string pFolder, params string[] pCommands)
        {
            string varProgram = funcGetProgram();
            if (varProgram == null)
            {
                Exception varEx = new FileNotFoundException("O protocolo " + _Channel.Ftp_Protocol + " usa o programa WinSCP (WinSCP.com), do Windows, que não está instalado nesta máquina.");
                return pFolder == null ? funcConnectError(varEx) : funcFolderError(pFolder, varEx);
            }

            string varHostKey = _Channel.Ftp_Protocol == "WCP-SFTP" || _Channel.Ftp_Protocol == "WCP-SCP" ? " -hostkey=*" : "";
            string[] varCommands = (pFolder == null
                ? new[] { "open " + funcGetUrl() + varHostKey }
                : new[] { "open " + funcGetUrl() + varHostKey, "ls \"" + pFolder + "\"" }).Concat(pCommands).Concat(new[] { "exit" }).ToArray();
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
