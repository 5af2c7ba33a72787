using System.Collections.Generic;
using data.fiscal.io;

namespace srv.fiscal.io.email
{
    public class clsEmailFactory
    {
        /// <summary>
        /// The client of the channel's protocol (Email_Protocol IMAP, POP3 or SMTP); pParentWindow
        /// is the window that a sign-in opens over (may be null), pScopeList the OAuth scopes.
        /// </summary>
        public intEmailType funcGetClass(Configuration pConfig, Channel pChannel, clsTraceService pTracer, object pParentWindow, List<ChannelScope> pScopeList)
        {
            return new clsEmailMailKit(pChannel, pTracer, pScopeList);
        }
    }
}
