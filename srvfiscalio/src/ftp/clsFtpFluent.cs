using System;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using FluentFTP;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    /// <summary>
    /// FTP, or FTPS with Ftp_Ssl (implicit) or Ftp_Tls (explicit), through FluentFTP.
    /// </summary>
    public class clsFtpFluent : clsFtpBase
    {
        public clsFtpFluent(Channel pChannel, clsTraceService pTracer) : base(pChannel, pTracer) { }

        private AsyncFtpClient funcGetClient()
        {
            bool varImplicit = !clsFunction.IsEmpty(_Channel.Ftp_Ssl);
            AsyncFtpClient varClient = new AsyncFtpClient(funcGetServer(), _Channel.Ftp_UserId, _Channel.Ftp_Password, funcGetPort(varImplicit ? 990 : 21));
            varClient.Config.EncryptionMode = varImplicit ? FtpEncryptionMode.Implicit : !clsFunction.IsEmpty(_Channel.Ftp_Tls) ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
            return varClient;
        }

        public override async Task<clsReturn> funcTestConnectionAsync()
        {
            try
            {
                using (AsyncFtpClient varClient = funcGetClient())
                {
                    await varClient.Connect();
                    funcTrace("Conectado em " + varClient.ServerType + " " + varClient.SystemType);
                    await varClient.Disconnect();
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
                using (AsyncFtpClient varClient = funcGetClient())
                {
                    await varClient.Connect();
                    if (!await varClient.DirectoryExists(pFolder)) return funcFolderError(pFolder);
                    await varClient.GetListing(pFolder);
                    await varClient.Disconnect();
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
            using (AsyncFtpClient varClient = funcGetClient())
            {
                try
                {
                    await varClient.Connect();
                }
                catch (Exception ex)
                {
                    return funcConnectError(ex);
                }
                if (!await varClient.DirectoryExists(pFolder)) return funcFolderError(pFolder);
                foreach (FtpListItem varItem in (await varClient.GetListing(pFolder)).Where(i => i.Type == FtpObjectType.File))
                {
                    if (!await pRead(varItem.Name, await varClient.DownloadBytes(varItem.FullName, default(System.Threading.CancellationToken)))) continue;
                    if (clsFunction.IsEqual(pAction, "DELE")) await varClient.DeleteFile(varItem.FullName);
                    else if (clsFunction.IsEqual(pAction, "MOVE"))
                    {
                        await varClient.CreateDirectory(funcGetProcessedFolder(pFolder));
                        await varClient.MoveFile(varItem.FullName, funcGetProcessedFolder(pFolder) + "/" + varItem.Name, FtpRemoteExists.Overwrite);
                    }
                }
                await varClient.Disconnect();
            }
            return new clsReturn();
        }
    }
}
