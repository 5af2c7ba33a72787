using System;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io.ftp
{
    /// <summary>
    /// What the FTP classes share: the channel's server data, the trace and the error messages.
    /// </summary>
    public abstract class clsFtpBase : intFtpType
    {
        protected readonly Channel _Channel;
        private readonly clsTraceService _Tracer;

        protected clsFtpBase(Channel pChannel, clsTraceService pTracer)
        {
            _Channel = pChannel;
            _Tracer = pTracer;
        }

        public abstract Task<clsReturn> funcTestConnectionAsync();
        public abstract Task<clsReturn> funcTestDirectoryAsync(string pFolder);
        public abstract Task<clsReturn> funcReceiveAsync(string pFolder, string pAction, Func<string, byte[], Task<bool>> pRead);

        protected static string funcGetProcessedFolder(string pFolder) { return pFolder.TrimEnd('/') + "/" + clsChannelManager.consProcessed; }

        protected string funcGetServer() { return clsFunction.funcGetValue(_Channel.Ftp_Server).Trim(); }

        protected int funcGetPort(int pDefault)
        {
            int varPort = clsFunction.funcConvStrToInt(_Channel.Ftp_Port);
            return varPort > 0 ? varPort : pDefault;
        }

        protected clsReturn funcConnectError(Exception pException)
        {
            return funcError("FTP-CONNECT", "Falha na conexão com o servidor " + funcGetServer() + ":" + _Channel.Ftp_Port + " (" + pException.Message + ")", pException);
        }

        protected clsReturn funcFolderError(string pFolder, Exception pException = null)
        {
            return funcError("FTP-FOLDER", "O diretório " + pFolder + " não existe no servidor ou não pode ser lido" + (pException == null ? "." : " (" + pException.Message + ")"), pException);
        }

        private clsReturn funcError(string pNumber, string pMessage, Exception pException)
        {
            clsReturn varclsReturn = new clsReturn();
            varclsReturn.AddMessage(new clsMessage("E", pNumber, pMessage, pException, "FTPCONNECT"));
            funcTrace(pMessage);
            return varclsReturn;
        }

        protected void funcTrace(string pMessage)
        {
            if (!clsFunction.IsEmpty(_Channel.Trace_Active)) _Tracer?.funcAddTrace("FTP " + _Channel.ID, pMessage);
        }
    }
}
