/*
 * Hands out HttpClient instances cached per host and security protocol, and works out which
 * protocols to try for a URL. funcGetHttpClientAsync lets one caller at a time through a one-slot
 * semaphore, builds a key from host and protocol, and asks clsHttpClientManager for a cached
 * client, creating one with the system proxy on a miss. funcGetWebProtList returns a protocol
 * remembered for the host in _ProtocList when one is present, otherwise the list
 * funcGetProtocolTypeList builds from SystemDefault.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;
using util.fiscal.io;

namespace WIXSetupCustomAction
{
    public static class clsSrvGeral
    {
        /// <summary>
        /// One slot, so client lookup and creation never overlap between callers.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private static ConcurrentDictionary<string, string> _ProtocList = new ConcurrentDictionary<string, string>();

        public static async System.Threading.Tasks.Task<HttpClient> funcGetHttpClientAsync(string pUrl, System.Net.SecurityProtocolType pProtoc, bool pUseBuffer)
        {
            HttpClient varHttpClient = null;
            try
            {
                //** Permitir um único acesso por vez para evitar erros na memória *//
                while (true)
                {
                    // The poll only waits while the slot is taken; WaitAsync below is what
                    // actually holds it, and it queues if another caller gets in between.
                    var varFreeCount = _semaphore.CurrentCount;
                    if (varFreeCount <= 0)
                    {
                        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
                        continue;
                    }//if (varFreeCount<=0)

                    await _semaphore.WaitAsync();
                    break;
                }//while (true)



                //Buscar e/ou Criar HttpClient
                var varUri = new Uri(pUrl);
                var varHost = varUri.Host;

                // Host nfe.host with Tls12 gives the key nfe.host-Tls12, so one host gets a
                // separate client per protocol.
                var varKey = string.Format("{0}-{1}", varHost, pProtoc);

                // With pUseBuffer false the cached client is evicted first, forcing a new one to
                // be built below.
                if (pUseBuffer == false)
                {
                    clsHttpClientManager.Remove(varKey);
                }//if (pUseBuffer == false)


                varHttpClient = clsHttpClientManager.Get(varKey);
                // On a miss the process-wide ServicePointManager protocol is set to pProtoc, which
                // affects every connection in the process, and a handler using the system proxy
                // with the current user's default credentials is passed in; the client then gets a
                // 120-second timeout.
                if (varHttpClient == null)
                {
                    //Timeout 2 minutos/120 segundos
                    System.Net.ServicePointManager.SecurityProtocol = pProtoc;
                    var varwProxy = System.Net.WebRequest.GetSystemWebProxy();
                    varwProxy.Credentials = System.Net.CredentialCache.DefaultCredentials; //Autenticacao da proxy
                    var varwHandler = new HttpClientHandler { Proxy = varwProxy };
                    varHttpClient = clsHttpClientManager.Get(varKey, varwHandler);
                    varHttpClient.Timeout = TimeSpan.FromSeconds(120);
                }//if (varHttpClient==null)


            }
            finally
            {
                // Runs even when the URL fails to parse, so the slot is handed back.
                _semaphore.Release();//Liberar para nova execucao
            }//try

            return varHttpClient;
        }


        public static List<System.Net.SecurityProtocolType> funcGetWebProtList(string pUrlService, bool pUserBuffer = true)
        {
            var varUri = new Uri(pUrlService);
            var varHost = varUri.Host;
            var varWebProtoc = string.Empty;
            var varProtocList = new List<System.Net.SecurityProtocolType>();
            var varKey = "API-PROTOCOL-" + varHost;


            try
            {
                //Ler Protocolo utilizado anteriormente em buffer
                if (pUserBuffer)
                {
                    // A miss leaves varWebProtoc null, which funcGetValue below receives with an
                    // empty default.
                    _ProtocList.TryGetValue(varKey, out varWebProtoc);
                }//if (pUserBuffer)

            }
            catch { varWebProtoc = string.Empty; }

            varWebProtoc = clsFunction.funcGetValue(varWebProtoc, "");
            if (clsFunction.IsEmpty(varWebProtoc) == false)
            {
                // The stored text is the enum's integer, for example 3072 parses to Tls12;
                // non-numeric text makes int.Parse throw out of the method.
                varProtocList.Add((System.Net.SecurityProtocolType)int.Parse(varWebProtoc));
            }//if (clsFunction.IsEmpty(varWebProtoc)==false)


            // A remembered protocol returns a one-item list and skips the fallback.
            if (varProtocList.Count > 0)
            {
                return varProtocList;
            }//if (varProtocList.Count>0)


            // Clearing the string here means the check below does not take its branch, so the
            // protocol stays SystemDefault.
            varWebProtoc = string.Empty;


            var varProtocol = System.Net.SecurityProtocolType.SystemDefault;
            //Desligado para pegar pelas regras do ZalsaRia Protocol
            if (clsFunction.IsEmpty(varWebProtoc) == false)
            {
                varProtocol = (System.Net.SecurityProtocolType)int.Parse(varWebProtoc);
            }//if (clsFunction.IsEmpty(varWebProtoc)==false)



            // The fallback list comes entirely from funcGetProtocolTypeList for SystemDefault.
            varProtocList = clsFunction.funcGetProtocolTypeList(varProtocol);
            return varProtocList;
        }
    }
}
