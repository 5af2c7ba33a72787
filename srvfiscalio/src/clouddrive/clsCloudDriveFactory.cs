using System.Collections.Generic;
using data.fiscal.io;

namespace srv.fiscal.io.clouddrive
{
    public class clsCloudDriveFactory
    {
        /// <summary>
        /// The drive of the channel (OAuth 2.0 sign-in, CloudDriveOAuthType private or public);
        /// pParentWindow is the window that a sign-in opens over (may be null).
        /// </summary>
        public clsCloudDriveBase funcGetClass(Configuration pConfig, Channel pChannel, clsTraceService pTracer, object pParentWindow, List<ChannelScope> pScopeList)
        {
            return new clsCloudDriveGraph(pChannel, pTracer, pScopeList);
        }
    }
}
