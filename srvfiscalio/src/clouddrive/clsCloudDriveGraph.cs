/*
 * Asks the Graph API's "me" endpoint, with the bearer token from the base class's sign-in, for the
 * signed-in user's principal name.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io.clouddrive
{
    /// <summary>
    /// The drive of the same identity platform as clsOAuthService, through its Graph API (setting
    /// FISCALIO_CLOUDDRIVE_URL, else the public one).
    /// </summary>
    public class clsCloudDriveGraph : clsCloudDriveBase
    {
        public const string consCloudDriveUrlSetting = "FISCALIO_CLOUDDRIVE_URL";
        private const string consCloudDriveUrl = "https://graph.microsoft.com/";

        public clsCloudDriveGraph(Channel pChannel, clsTraceService pTracer, List<ChannelScope> pScopeList) : base(pChannel, pTracer, pScopeList) { }

        protected override async Task<string> funcGetUserAsync(string pToken)
        {
            string varBaseUrl = clsFunction.funcGetValue(Environment.GetEnvironmentVariable(consCloudDriveUrlSetting), consCloudDriveUrl).TrimEnd('/') + "/";
            HttpClient varClient = clsHttpClientManager.Get("fiscal.io.clouddrive", new HttpClientHandler());
            using (HttpRequestMessage varRequest = new HttpRequestMessage(HttpMethod.Get, varBaseUrl + "v1.0/me"))
            {
                varRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", pToken);
                using (HttpResponseMessage varResponse = await varClient.SendAsync(varRequest))
                {
                    string varBody = await varResponse.Content.ReadAsStringAsync();
                    // A refusal throws with the status code and body, which the base class's
                    // connection test turns into its error message.
                    if (!varResponse.IsSuccessStatusCode) throw new HttpRequestException((int)varResponse.StatusCode + " " + varBody);
                    // When the answer has no userPrincipalName the result is null.
                    return (string)JObject.Parse(varBody)["userPrincipalName"];
                }
            }
        }
    }
}
