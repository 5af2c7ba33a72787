using System;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    /// <summary>
    /// SFTP (SSH) through SSH.NET.
    /// </summary>
    public class clsFtpSshNet : clsFtpBase
    {
        public clsFtpSshNet(Channel pChannel, clsTraceService pTracer) : base(pChannel, pTracer) { }

        private SftpClient funcGetClient()
        {
            return new SftpClient(funcGetServer(), funcGetPort(22), _Channel.Ftp_UserId, _Channel.Ftp_Password);
        }

        public override async Task<clsReturn> funcTestConnectionAsync()
        {
            try
            {
                using (SftpClient varClient = funcGetClient())
                {
                    await Task.Run(() => varClient.Connect());
                    funcTrace("Conectado em " + varClient.ConnectionInfo.ServerVersion);
                    varClient.Disconnect();
                }
                return new clsReturn();
            }
            catch (Exception ex)
            {
                return funcConnectError(ex);
            }
        }

        public override async Task<clsReturn> funcTestDirectoryAsync(string pFolder)
        {
            try
            {
                using (SftpClient varClient = funcGetClient())
                {
                    await Task.Run(() => varClient.Connect());
                    if (!varClient.Exists(pFolder) || !varClient.Get(pFolder).IsDirectory) return funcFolderError(pFolder);
                    await Task.Run(() => varClient.ListDirectory(pFolder));
                    varClient.Disconnect();
                }
                return new clsReturn();
            }
            catch (Exception ex)
            {
                return funcFolderError(pFolder, ex);
            }
        }

        public override async Task<clsReturn> funcReceiveAsync(string pFolder, string pAction, Func<string, byte[], Task<bool>> pRead)
        {
            using (SftpClient varClient = funcGetClient())
            {
                try
                {
                    await Task.Run(() => varClient.Connect());
                }
                catch (Exception ex)
                {
                    return funcConnectError(ex);
                }
                if (!varClient.Exists(pFolder) || !varClient.Get(pFolder).IsDirectory) return funcFolderError(pFolder);
                foreach (SftpFile varFile in (await Task.Run(() => varClient.ListDirectory(pFolder))).Where(f => f.IsRegularFile).ToList())
                {
                    if (!await pRead(varFile.Name, await Task.Run(() => varClient.ReadAllBytes(varFile.FullName)))) continue;
                    if (clsFunction.IsEqual(pAction, "DELE")) varClient.DeleteFile(varFile.FullName);
                    else if (clsFunction.IsEqual(pAction, "MOVE"))
                    {
                        string varTarget = funcGetProcessedFolder(pFolder) + "/" + varFile.Name;
                        if (!varClient.Exists(funcGetProcessedFolder(pFolder))) varClient.CreateDirectory(funcGetProcessedFolder(pFolder));
                        if (varClient.Exists(varTarget)) varClient.DeleteFile(varTarget);
                        varFile.MoveTo(varTarget);
                    }
                }
                varClient.Disconnect();
            }
            return new clsReturn();
        }
    }
}
