/*
 * Posts an empty body to one resource of the service whose base URL the base class provides. It
 * tries each web protocol clsSrvGeral lists for that URL until one of them returns any HTTP
 * response. Nothing is thrown out of the method: a missing base URL, a non-success status or the
 * last transport error all come back as messages in the clsReturn.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using util.fiscal.io;

namespace WIXSetupCustomAction
{
    /// <summary>
    /// Chamadas à API do fabricante feitas pelo instalador, pelos clientes HTTP de clsSrvGeral.
    /// </summary>
    public class clsFiscalApi : util.fiscal.io.clsFiscalApi
    {
        ///----------------------------------------------------------------------------------
        // POST em <url base><pApiPath><pId>; tenta cada protocolo até obter resposta.
        protected async Task<clsReturn> funcApiPostAsync(string pApiPath, string pId)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // With no base URL configured, no request is made, and the error names the setting
                // the URL is read from.
                string varBaseUrl = funcGetBaseUrl();
                if (clsFunction.IsEmpty(varBaseUrl))
                {
                    varclsReturnFunc.AddMessage(new clsMessage("E", "API-URL", "URL do serviço não configurada (" + consApiUrlSetting + ")."));
                    return varclsReturnFunc;
                }

                // System.Uri joins the parts. For a base path /api/, path doc/ and id a b give
                // /api/doc/a%20b. A base path /api without the final slash gives /doc/a%20b,
                // because its last segment is replaced. The id is escaped, so a slash or space in
                // it stays inside one segment.
                string varUrl = new Uri(new Uri(varBaseUrl), pApiPath + Uri.EscapeDataString(pId)).AbsoluteUri;
                Exception varLastEx = null;
                // Only an HttpRequestException moves on to the next protocol; any other exception
                // ends the loop in the outer catch.
                foreach (var varProtoc in clsSrvGeral.funcGetWebProtList(varUrl))
                {
                    try
                    {
                        HttpClient varClient = await clsSrvGeral.funcGetHttpClientAsync(varUrl, varProtoc, true);
                        using (HttpResponseMessage varResponse = await varClient.PostAsync(varUrl, new StringContent(string.Empty)))
                        {
                            // Any response, success or not, ends the attempt. A non-success status
                            // is recorded with its code and body, and no other protocol is tried.
                            if (!varResponse.IsSuccessStatusCode)
                            {
                                string varBody = await varResponse.Content.ReadAsStringAsync();
                                varclsReturnFunc.AddMessage(new clsMessage("E", ((int)varResponse.StatusCode).ToString(), pApiPath + " " + pId + ": " + varBody));
                            }
                            return varclsReturnFunc;
                        }
                    }
                    catch (HttpRequestException ex)
                    {
                        varLastEx = ex;
                    }
                }
                // Reached only when every protocol failed at the transport level; the last of
                // those exceptions is the one reported.
                varclsReturnFunc.AddException(varLastEx);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
    }
}
