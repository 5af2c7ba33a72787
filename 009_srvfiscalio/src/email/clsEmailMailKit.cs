using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using data.fiscal.io;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;
using util.fiscal.io;

namespace srv.fiscal.io.email
{
    /// <summary>
    /// IMAP, POP3 and SMTP through MailKit: Email_*In is the receiving server, Email_*Out the
    /// sending one; Ssl is TLS from the start, Tls is STARTTLS. With OAuth 2.0 (Email_OAuth20 or
    /// Email_OAuthPublic) the sign-in is clsOAuthService's and the server is UrlEndpoint when none
    /// is given.
    /// </summary>
    public class clsEmailMailKit : intEmailType
    {
        private readonly Channel _Channel;
        private readonly clsTraceService _Tracer;
        private readonly List<ChannelScope> _ScopeList;

        public clsEmailMailKit(Channel pChannel, clsTraceService pTracer, List<ChannelScope> pScopeList)
        {
            _Channel = pChannel;
            _Tracer = pTracer;
            _ScopeList = pScopeList;
        }

        public async Task<clsReturn> funcTestConnectionAsync()
        {
            clsReturn varclsReturn = new clsReturn();
            string varProtocol = clsFunction.funcGetValue(_Channel.Email_Protocol, "IMAP").ToUpper();
            bool varOut = varProtocol == "SMTP";
            bool varOAuth = !clsFunction.IsEmpty(_Channel.Email_OAuth20) || !clsFunction.IsEmpty(_Channel.Email_OAuthPublic);
            string varServer = clsFunction.funcGetValue(varOut ? _Channel.Email_ServerOut : _Channel.Email_ServerIn).Trim();
            if (varOAuth && clsFunction.IsEmpty(varServer)) varServer = clsFunction.funcGetValue(_Channel.UrlEndpoint).Trim();
            int varPort = clsFunction.funcConvStrToInt(varOut ? _Channel.Email_PortOut : _Channel.Email_PortIn);
            SecureSocketOptions varSecure = !clsFunction.IsEmpty(varOut ? _Channel.Email_SslOut : _Channel.Email_SslIn) ? SecureSocketOptions.SslOnConnect
                : !clsFunction.IsEmpty(varOut ? _Channel.Email_TlsOut : _Channel.Email_TlsIn) ? SecureSocketOptions.StartTls : SecureSocketOptions.None;

            try
            {
                using (MailService varClient = varOut ? new SmtpClient() : varProtocol == "POP3" ? (MailService)new Pop3Client() : new ImapClient())
                {
                    await varClient.ConnectAsync(varServer, varPort, varSecure);
                    if (varOAuth)
                    {
                        varclsReturn = await new clsOAuthService(_Channel.ID, _Channel.ClientId, _Channel.TenantId, _ScopeList).funcSignInAsync();
                        if (varclsReturn.HasError) return varclsReturn;
                        await varClient.AuthenticateAsync(new SaslMechanismOAuth2(varclsReturn.GetValue("OAuth20UserName"), varclsReturn.GetValue("OAuth20UserToken")));
                    }
                    else
                    {
                        await varClient.AuthenticateAsync(_Channel.Email_UserId, _Channel.Email_Password);
                    }
                    await varClient.DisconnectAsync(true);
                }
                funcTrace(varProtocol + " " + varServer + ":" + varPort + ": conexão com sucesso.");
            }
            catch (Exception ex)
            {
                string varMessage = "Falha na conexão " + varProtocol + " com " + varServer + ":" + varPort + " (" + ex.Message + ")";
                varclsReturn.AddMessage(new clsMessage("E", "EMAIL-CONNECT", varMessage, ex, "EMAILCONNECT"));
                funcTrace(varMessage);
            }
            return varclsReturn;
        }

        private void funcTrace(string pMessage)
        {
            if (!clsFunction.IsEmpty(_Channel.Trace_Active)) _Tracer?.funcAddTrace("EMAIL " + _Channel.ID, pMessage);
        }
    }
}
