using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace srv.fiscal.io.email
{
    /// <summary>
    /// A channel's e-mail connection (IMAP/POP3 to receive, SMTP to send).
    /// </summary>
    public interface intEmailType
    {
        /// <summary>
        /// Connects and signs in; with OAuth 2.0 the values OAuth20UserName and OAuth20UserToken.
        /// </summary>
        Task<clsReturn> funcTestConnectionAsync();
        /// <summary>
        /// Hands the XML attachments of each message of the inbox to pRead (name, content); a
        /// message whose XML were all taken is then deleted (DELE) or moved to the mailbox
        /// [Processados] (MOVE, IMAP), or kept (KEEP).
        /// </summary>
        Task<clsReturn> funcReceiveAsync(string pAction, Func<string, byte[], Task<bool>> pRead);
    }
}
