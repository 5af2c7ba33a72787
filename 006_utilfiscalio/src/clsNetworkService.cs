using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace util.fiscal.io
{
    /// <summary>
    /// Connects to a network share with the given credentials. Dispose, or the finalizer, cancels
    /// that connection.
    /// </summary>
    public class clsNetworkService : IDisposable
    {
        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2")]
        private static extern int WNetAddConnection2(NetResource netResource,
            string password, string username, int flags);

        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
        private static extern int WNetCancelConnection2(string name, int flags,
                bool force);

        private readonly ConcurrentDictionary<string, NetResource> _serverCache = new ConcurrentDictionary<string, NetResource>();

        private string _networkName;

        public clsNetworkService(string pNetworkName, string pUserId, string pPassword)
        {
            NetResource v_server = new NetResource();
            bool v_bExists = _serverCache.TryGetValue(pNetworkName, out v_server);

            if (v_bExists == true)
            {
                _networkName = pNetworkName;
                return;
            }

            NetResource v_newServer = new NetResource()
            {
                Scope = ResourceScope.GlobalNetwork,
                ResourceType = ResourceType.Disk,
                DisplayType = ResourceDisplaytype.Share,
                RemoteName = pNetworkName
            };

            // Flags value 0 is passed to WNetAddConnection2.
            int v_intReturnCode = WNetAddConnection2(v_newServer, pPassword, pUserId, 0);
            // Named only once the log-on has answered: a call that throws (here mpr.dll itself is
            // missing) leaves no name, and the finalizer no connection to cancel.
            _networkName = pNetworkName;

            // Code 1219 and any code of zero or below are not treated as errors. Every other code
            // throws a Win32Exception that carries it.
            if (v_intReturnCode == 1219 || v_intReturnCode <= 0)
            {
                _serverCache.TryGetValue(pNetworkName, out v_server);
            }
            else if (v_intReturnCode != 0)
            {
                throw new Win32Exception(v_intReturnCode, string.Format("Error connecting to remote share {0}. Error {1}", pNetworkName, v_intReturnCode));
            }
            else
            {
                _serverCache.TryAdd(_networkName, v_newServer);
            }
        }

        /// <summary>
        /// Cancels the connection even when Dispose was never called.
        /// </summary>
        ~clsNetworkService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            if (!clsFunction.IsEmpty(_networkName))
            {
                _serverCache.TryRemove(_networkName, out NetResource v_server);
            }

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!clsFunction.IsEmpty(_networkName))
            {
                // Forced cancel, so the share is disconnected even if files on it are still open.
                WNetCancelConnection2(_networkName, 0, true);
                _serverCache.TryRemove(_networkName, out NetResource v_server);
            }
        }
    }
}
