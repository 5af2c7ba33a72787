using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io.clouddrive
{
    /// <summary>
    /// A cloud drive reached with the channel's OAuth 2.0 sign-in (clsOAuthService); each
    /// provider says who the signed-in user is.
    /// </summary>
    public abstract class clsCloudDriveBase
    {
        protected readonly Channel _Channel;
        private readonly clsTraceService _Tracer;
        private readonly List<ChannelScope> _ScopeList;

        protected clsCloudDriveBase(Channel pChannel, clsTraceService pTracer, List<ChannelScope> pScopeList)
        {
            _Channel = pChannel;
            _Tracer = pTracer;
            _ScopeList = pScopeList;
        }

        /// <summary>
        /// The user of the access token, as the provider knows it.
        /// </summary>
        protected abstract Task<string> funcGetUserAsync(string pToken);

        /// <summary>
        /// Signs in and asks the drive for the user: values OAuth20UserName and OAuth20UserToken.
        /// </summary>
        public async Task<clsReturn> funcTestConnectionAsync()
        {
            clsReturn varclsReturn = await new clsOAuthService(_Channel.ID, _Channel.CloudDriveClientId, _Channel.CloudDriveTenantId, _ScopeList).funcSignInAsync();
            try
            {
                if (!varclsReturn.HasError)
                    varclsReturn.AddValue("OAuth20UserName", await funcGetUserAsync(varclsReturn.GetValue("OAuth20UserToken")));
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "CLOUDDRIVE-CONNECT", "Falha no acesso ao Cloud Drive (" + ex.Message + ")", ex, "CLOUDDRIVECONNECT"));
            }
            if (!clsFunction.IsEmpty(_Channel.Trace_Active))
                _Tracer?.funcAddTrace("CLOUDDRIVE " + _Channel.ID, varclsReturn.HasError ? varclsReturn.funcGetAllMessageResult(true) : "Conectado: " + varclsReturn.GetValue("OAuth20UserName"));
            return varclsReturn;
        }
    }
}
