using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace util.fiscal.io
{
    /// <summary>
    /// Connects to a network share with the given credentials. Dispose, or the finalizer, of the
    /// last instance that uses that connection cancels it.
    /// </summary>
    public class clsNetworkService : IDisposable
    {
        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2")]
        private static extern int WNetAddConnection2(NetResource netResource,
            string password, string username, int flags);

        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
        private static extern int WNetCancelConnection2(string name, int flags,
                bool force);

        // The shares this process connected, and how many instances use each one.
        private static readonly ConcurrentDictionary<string, NetResource> _serverCache = new ConcurrentDictionary<string, NetResource>();
        private static readonly ConcurrentDictionary<string, int> _serverUsers = new ConcurrentDictionary<string, int>();

        private string _networkName;

        public clsNetworkService(string pNetworkName, string pUserId, string pPassword)
        {
            NetResource v_server;

            if (_serverCache.TryGetValue(pNetworkName, out v_server))
            {
                _serverUsers.AddOrUpdate(pNetworkName, 1, (k, n) => n + 1);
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

            // Code 1219 (connected already with other credentials) and any code below zero are not
            // treated as errors, but that connection is not this instance's to cancel. Every other
            // code but zero throws a Win32Exception that carries it.
            if (v_intReturnCode == 1219 || v_intReturnCode < 0)
            {
                _serverCache.TryGetValue(pNetworkName, out v_server);
            }
            else if (v_intReturnCode != 0)
            {
                throw new Win32Exception(v_intReturnCode, string.Format("Error connecting to remote share {0}. Error {1}", pNetworkName, v_intReturnCode));
            }
            else
            {
                // Named only once the log-on has connected: a call that throws (here mpr.dll itself
                // is missing) or fails leaves no name, and the finalizer no connection to cancel.
                _networkName = pNetworkName;
                _serverCache.TryAdd(_networkName, v_newServer);
                _serverUsers.AddOrUpdate(_networkName, 1, (k, n) => n + 1);
            }
        }

        /// <summary>
        /// Ends this instance's use of the connection (the last user cancels it) even when Dispose
        /// was never called.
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
            if (!clsFunction.IsEmpty(_networkName) && _serverUsers.AddOrUpdate(_networkName, 0, (k, n) => n - 1) <= 0)
            {
                // The last user cancels it, not forced: files still open on the share keep it.
                WNetCancelConnection2(_networkName, 0, false);
                _serverCache.TryRemove(_networkName, out NetResource v_server);
            }
        }
    }
}
