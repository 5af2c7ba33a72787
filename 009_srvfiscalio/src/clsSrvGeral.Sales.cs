using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    public static partial class clsSrvGeral
    {
        /// <summary>
        /// GET on the maker's web service (clsFiscalApi base URL): the JSON answered, null when the
        /// service does not know the path (404). Throws when the service is not set or fails.
        /// </summary>
        internal static async Task<JObject> funcApiGetAsync(string pApiPath)
        {
            string varBaseUrl = clsFiscalApi.funcGetBaseUrl();
            if (clsFunction.IsEmpty(varBaseUrl))
                throw new InvalidOperationException("URL do serviço não configurada (" + clsFiscalApi.consApiUrlSetting + ").");

            HttpClient varClient = clsHttpClientManager.Get("fiscal.io.api", new HttpClientHandler());
            using (HttpResponseMessage varResponse = await varClient.GetAsync(new Uri(new Uri(varBaseUrl), pApiPath)))
            {
                if (varResponse.StatusCode == HttpStatusCode.NotFound) return null;
                string varBody = await varResponse.Content.ReadAsStringAsync();
                if (!varResponse.IsSuccessStatusCode)
                    throw new HttpRequestException(pApiPath + ": " + (int)varResponse.StatusCode + " " + varBody);
                return JObject.Parse(varBody);
            }
        }
    }
}
