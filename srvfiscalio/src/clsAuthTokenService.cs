using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The maker's marketplace sign-in service (Mercado Livre, Bling): it sends the access
    /// invitation or gives the sign-in page, and keeps the token granted to each channel
    /// (AuthGuid). Answers go in the value "Object" (AuthTokenResponseModel).
    /// </summary>
    public class clsAuthTokenService
    {
        private static readonly ConcurrentDictionary<string, AuthTokenResponseModel> _Buffer = new ConcurrentDictionary<string, AuthTokenResponseModel>();

        public void funcResetBuffer()
        {
            _Buffer.Clear();
        }

        /// <summary>
        /// Sends the request (an invitation when Invite is "X").
        /// </summary>
        public async Task<clsReturn> funcRequest(AuthTokenRequestModel pRequest)
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                using (HttpResponseMessage varResponse = await clsSrvGeral.funcApiPostAsync("v1/authtoken/request/", JsonConvert.SerializeObject(pRequest)))
                {
                    string varBody = await varResponse.Content.ReadAsStringAsync();
                    if (!varResponse.IsSuccessStatusCode)
                    {
                        string varMessage = varBody;
                        try { varMessage = (string)JObject.Parse(varBody)["message"] ?? varBody; } catch (JsonException) { }
                        varclsReturn.AddMessage(new clsMessage("E", ((int)varResponse.StatusCode).ToString(), varMessage, null, "AUTHTOKEN"));
                        return varclsReturn;
                    }
                    AuthTokenResponseModel varResult = JsonConvert.DeserializeObject<AuthTokenResponseModel>(varBody);
                    _Buffer[clsFunction.funcGetValue(pRequest.AuthGuid)] = varResult;
                    varclsReturn.AddValue("Object", varResult);
                }
            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }
            return varclsReturn;
        }

        /// <summary>
        /// The sign-in state of the channel (ClientUserId and TokenAccess once granted); no
        /// "Object" when the service knows no request of it.
        /// </summary>
        public async Task<clsReturn> funcGetAsync(string pAuthGuid, bool pUseBuffer)
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                AuthTokenResponseModel varResult;
                if (!pUseBuffer || !_Buffer.TryGetValue(pAuthGuid, out varResult))
                {
                    varResult = (await clsSrvGeral.funcApiGetAsync("v1/authtoken/" + Uri.EscapeDataString(pAuthGuid)))?.ToObject<AuthTokenResponseModel>();
                    if (varResult != null) _Buffer[pAuthGuid] = varResult;
                }
                if (varResult != null) varclsReturn.AddValue("Object", varResult);
            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }
            return varclsReturn;
        }
    }
}
