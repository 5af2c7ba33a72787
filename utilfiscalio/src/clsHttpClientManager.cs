using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Windows.Forms;

namespace util.fiscal.io
{
    /// <summary>
    /// Process-wide registry of HttpClient instances keyed by client id, so callers reuse one
    /// client per id instead of creating one per request.
    /// </summary>
    public static class clsHttpClientManager
    {
        private static readonly ConcurrentDictionary<string, HttpClient> _HttpClientList = new ConcurrentDictionary<string, HttpClient>();

        #region [GET METHODS]

        /// <summary>
        /// Returns null when no client is registered for the id, and never creates one.
        /// </summary>
        public static HttpClient Get(string pClientId)
        {
            HttpClient v_HttpClient = null;
            _HttpClientList.TryGetValue(pClientId, out v_HttpClient);

            // Replaces the process-wide certificate callback on every call. The new callback
            // accepts a server certificate only when it has no policy errors, and this applies to
            // every HTTPS connection in the process.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(
                (sender, certificate, chain, errors) => errors == SslPolicyErrors.None
            );

            // This setting is process-wide too, not specific to the returned client.
            ServicePointManager.Expect100Continue = true;

            return v_HttpClient;
        }

        /// <summary>
        /// Invoca um HTTPCLIENT já existente
        /// Ou cria um HTTPCLIENT novo
        /// Registrando no conjunto de HttpClients em memória do ambiente
        /// </summary>
        /// <param name="pClientId">Id da aplicação</param>
        /// <param name="pHttpHandler">Objeto HttpClientHandler</param>
        public static HttpClient Get(string pClientId, HttpMessageHandler pHttpHandler)
        {
            HttpClient v_HttpClient = null;
            _HttpClientList.TryGetValue(pClientId, out v_HttpClient);

            if (v_HttpClient == null)
            {
                // If two threads reach this point for the same id, GetOrAdd keeps the first client
                // registered and returns it to both threads; the other client is disposed.
                HttpClient v_NewClient = CreateCore(pHttpHandler);

                // Sent on every request made through this client; set before it is registered, so
                // once and by this thread only.
                v_NewClient.DefaultRequestHeaders.Add("ProductVersion", Application.ProductVersion);

                v_HttpClient = GetOrAddCore(pClientId, v_NewClient);

                if (v_HttpClient != v_NewClient) SafeDispose(v_NewClient);
            }

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(
                (sender, certificate, chain, errors) => errors == SslPolicyErrors.None
            );

            ServicePointManager.Expect100Continue = true;

            return v_HttpClient;
        }

        #endregion

        /// <summary>
        /// Limpa HTTPCLIENTs registrados
        /// Usar o clear é opcional, isso não compromete em nada o uso dos HTTPCLIENTs
        /// </summary>
        public static void Clear()
        {
            // Disposed clients are also removed. Callers still holding one of them must not use it
            // afterwards.
            lock (_HttpClientList)
            {
                foreach (var v_HttpClient in _HttpClientList.Values)
                {
                    SafeDispose(v_HttpClient);
                }
                _HttpClientList.Clear();
            }
        }

        /// <summary>
        /// Verifica se HTTPCLIENT existe
        /// </summary>
        /// <param name="pClientId">Id da aplicação</param>
        private static bool Exists(string pClientId)
        {
            if (string.IsNullOrEmpty(pClientId))
                return false;
            else
                return _HttpClientList.ContainsKey(pClientId);
        }

        /// <summary>
        /// Remove HTTPCLIENT selecionado
        /// </summary>
        /// <param name="pClientId">Id da aplicação</param>
        public static void Remove(string pClientId)
        {
            if (string.IsNullOrEmpty(pClientId))
                return;

            // Only a registered client is disposed. An unknown id does nothing.
            if (_HttpClientList.TryRemove(pClientId, out HttpClient v_HttpClient))
            {
                SafeDispose(v_HttpClient);
            }
        }

        /// <summary>
        /// Cria um novo objeto HttpClient a partir de um HttpClientHandler
        /// </summary>
        /// <param name="pHttpHandler">HttpClientHandler da aplicação</param>
        private static HttpClient CreateCore(HttpMessageHandler pHttpHandler)
        {
            // With no handler, HttpClient creates its own default handler. A handler that is
            // passed in gets disposed along with the client.
            if (pHttpHandler == null)
                return new HttpClient();
            else
                return new HttpClient(pHttpHandler);
        }

        /// <summary>
        /// Inclui um novo HTTPCLIENT na memória
        /// </summary>
        /// <param name="pClientId">Id da aplicação</param>
        /// <param name="pHttpClient">HTTPCLIENT a ser incluso na memória</param>
        private static HttpClient GetOrAddCore(string pClientId, HttpClient pHttpClient)
        {
            return _HttpClientList.GetOrAdd(pClientId, pHttpClient);
        }

        /// <summary>
        /// Dispose errors are swallowed so Clear and Remove always finish.
        /// </summary>
        private static void SafeDispose(HttpClient pHttpClient)
        {
            try
            {
                pHttpClient?.Dispose();
            }
            catch
            {
                // fail-safe: nunca derruba o fluxo por erro no cleanup/dispose
            }
        }
    }
}
