using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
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
            string varProtocol = clsFunction.funcGetValue(_Channel.Email_Protocol, "IMAP").ToUpper();
            using (MailService varClient = varProtocol == "SMTP" ? new SmtpClient() : varProtocol == "POP3" ? (MailService)new Pop3Client() : new ImapClient())
            {
                clsReturn varclsReturn = await funcConnectAsync(varClient, varProtocol);
                if (!varclsReturn.HasError) await varClient.DisconnectAsync(true);
                return varclsReturn;
            }
        }

        /// <summary>
        /// Connects and signs in the client of the protocol; the errors say why not.
        /// </summary>
        private async Task<clsReturn> funcConnectAsync(MailService pClient, string pProtocol)
        {
            clsReturn varclsReturn = new clsReturn();
            bool varOut = pProtocol == "SMTP";
            bool varOAuth = !clsFunction.IsEmpty(_Channel.Email_OAuth20) || !clsFunction.IsEmpty(_Channel.Email_OAuthPublic);
            string varServer = clsFunction.funcGetValue(varOut ? _Channel.Email_ServerOut : _Channel.Email_ServerIn).Trim();
            if (varOAuth && clsFunction.IsEmpty(varServer)) varServer = clsFunction.funcGetValue(_Channel.UrlEndpoint).Trim();
            int varPort = clsFunction.funcConvStrToInt(varOut ? _Channel.Email_PortOut : _Channel.Email_PortIn);
            SecureSocketOptions varSecure = !clsFunction.IsEmpty(varOut ? _Channel.Email_SslOut : _Channel.Email_SslIn) ? SecureSocketOptions.SslOnConnect
                : !clsFunction.IsEmpty(varOut ? _Channel.Email_TlsOut : _Channel.Email_TlsIn) ? SecureSocketOptions.StartTls : SecureSocketOptions.None;

            try
            {
                await pClient.ConnectAsync(varServer, varPort, varSecure);
                if (varOAuth)
                {
                    varclsReturn = await new clsOAuthService(_Channel.ID, _Channel.ClientId, _Channel.TenantId, _ScopeList).funcSignInAsync();
                    if (varclsReturn.HasError) return varclsReturn;
                    await pClient.AuthenticateAsync(new SaslMechanismOAuth2(varclsReturn.GetValue("OAuth20UserName"), varclsReturn.GetValue("OAuth20UserToken")));
                }
                else
                {
                    await pClient.AuthenticateAsync(_Channel.Email_UserId, _Channel.Email_Password);
                }
                funcTrace(pProtocol + " " + varServer + ":" + varPort + ": conexão com sucesso.");
            }
            catch (Exception ex)
            {
                string varMessage = "Falha na conexão " + pProtocol + " com " + varServer + ":" + varPort + " (" + ex.Message + ")";
                varclsReturn.AddMessage(new clsMessage("E", "EMAIL-CONNECT", varMessage, ex, "EMAILCONNECT"));
                funcTrace(varMessage);
            }
            return varclsReturn;
        }

        public async Task<clsReturn> funcReceiveAsync(string pAction, Func<string, byte[], Task<bool>> pRead)
        {
            string varProtocol = clsFunction.funcGetValue(_Channel.Email_Protocol, "IMAP").ToUpper();
            bool varDelete = clsFunction.IsEqual(pAction, "DELE"), varMove = clsFunction.IsEqual(pAction, "MOVE");
            using (MailService varClient = varProtocol == "POP3" ? (MailService)new Pop3Client() : new ImapClient())
            {
                clsReturn varclsReturn = await funcConnectAsync(varClient, varProtocol);
                if (varclsReturn.HasError) return varclsReturn;

                if (varClient is Pop3Client varPop3)
                {
                    for (int i = 0, varCount = varPop3.Count; i < varCount; i++)
                        if (await funcReadMessageAsync(await varPop3.GetMessageAsync(i), pRead, varclsReturn) && varDelete) await varPop3.DeleteMessageAsync(i);
                }
                else
                {
                    ImapClient varImap = (ImapClient)varClient;
                    await varImap.Inbox.OpenAsync(FolderAccess.ReadWrite);
                    List<UniqueId> varTaken = new List<UniqueId>();
                    foreach (UniqueId varUid in await varImap.Inbox.SearchAsync(SearchQuery.All))
                        if (await funcReadMessageAsync(await varImap.Inbox.GetMessageAsync(varUid), pRead, varclsReturn)) varTaken.Add(varUid);
                    if (varTaken.Count > 0 && varDelete)
                    {
                        await varImap.Inbox.AddFlagsAsync(varTaken, MessageFlags.Deleted, true);
                        await varImap.Inbox.ExpungeAsync();
                    }
                    else if (varTaken.Count > 0 && varMove)
                    {
                        IMailFolder varRoot = varImap.GetFolder(varImap.PersonalNamespaces[0]);
                        IMailFolder varProcessed = (await varRoot.GetSubfoldersAsync()).FirstOrDefault(f => f.Name == clsChannelManager.consProcessed)
                            ?? await varRoot.CreateAsync(clsChannelManager.consProcessed, true);
                        await varImap.Inbox.MoveToAsync(varTaken, varProcessed);
                    }
                }
                await varClient.DisconnectAsync(true);
                return varclsReturn;
            }
        }

        /// <summary>
        /// True when the message has XML attachments and pRead took them all; one without is
        /// reported and left.
        /// </summary>
        private async Task<bool> funcReadMessageAsync(MimeMessage pMessage, Func<string, byte[], Task<bool>> pRead, clsReturn pclsReturn)
        {
            List<MimePart> varXmlList = pMessage.Attachments.OfType<MimePart>().Where(a => clsFunction.funcGetValue(a.FileName).EndsWith(".xml", StringComparison.OrdinalIgnoreCase)).ToList();
            if (varXmlList.Count == 0)
                pclsReturn.AddMessage(new clsMessage("W", "", "Canal " + _Channel.Name + ": e-mail \"" + pMessage.Subject + "\" deixado: sem anexo XML."));
            bool varTaken = varXmlList.Count > 0;
            foreach (MimePart varPart in varXmlList)
            {
                using (MemoryStream varStream = new MemoryStream())
                {
                    await varPart.Content.DecodeToAsync(varStream);
                    varTaken &= await pRead(varPart.FileName, varStream.ToArray());
                }
            }
            return varTaken;
        }

        private void funcTrace(string pMessage)
        {
            if (!clsFunction.IsEmpty(_Channel.Trace_Active)) _Tracer?.funcAddTrace("EMAIL " + _Channel.ID, pMessage);
        }
    }
}
