/*
 * Signs a channel in with OAuth 2.0 and returns the account name and an access token.
 * funcSignInAsync first tries the refresh token stored for the channel through funcPostTokenAsync.
 * When that is refused, funcSignInBrowserAsync runs the authorization-code flow with PKCE through
 * a one-shot loopback listener. The refresh token from either path is written back to the same
 * parameter. funcGetUserName reads the account from the id_token payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// OAuth 2.0 sign-in of a channel (e-mail, cloud drive) at the identity platform (setting
    /// FISCALIO_OAUTH_URL, else the public one): the refresh token kept in the parameter
    /// "&lt;channel&gt;-OAuth20TokenCache" signs in silently; without it the browser opens the sign-in
    /// page (authorization code with PKCE, answered on a loopback address of this machine).
    /// </summary>
    public class clsOAuthService
    {
        public const string consOAuthUrlSetting = "FISCALIO_OAUTH_URL";
        private const string consOAuthUrl = "https://login.microsoftonline.com/";
        /// <summary>
        /// How long the browser sign-in may take before a TimeoutException.
        /// </summary>
        private static readonly TimeSpan consSignInTimeout = TimeSpan.FromMinutes(5);

        private readonly string _ChannelId;
        private readonly string _ClientId;
        private readonly string _Authority;
        private readonly string _Scopes;

        public clsOAuthService(string pChannelId, string pClientId, string pTenantId, List<ChannelScope> pScopeList)
        {
            // The base URL is trimmed of trailing slashes and given exactly one.
            string varBaseUrl = clsFunction.funcGetValue(Environment.GetEnvironmentVariable(consOAuthUrlSetting), consOAuthUrl).TrimEnd('/') + "/";
            _ChannelId = pChannelId;
            _ClientId = pClientId;
            // With no tenant this is the base URL followed by "common/oauth2/v2.0/"; "authorize"
            // and "token" are appended to it later.
            _Authority = varBaseUrl + (clsFunction.IsEmpty(pTenantId) ? "common" : pTenantId.Trim()) + "/oauth2/v2.0/";
            // Scopes are joined with spaces; a null list gives an empty scope string.
            _Scopes = string.Join(" ", (pScopeList ?? new List<ChannelScope>()).Select(s => s.Scope));
        }

        /// <summary>
        /// Signs in: values OAuth20UserName (the account) and OAuth20UserToken (the access token).
        /// </summary>
        public async Task<clsReturn> funcSignInAsync()
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                clsDataParameter varclsDataParam = new clsDataParameter();
                string varCacheKey = _ChannelId + "-OAuth20TokenCache";
                string varRefresh = await varclsDataParam.funcGetAsync(varCacheKey, false);

                JObject varToken = null;
                // A refused refresh gives null and falls through to the browser; network failures
                // still throw to the catch below.
                if (!clsFunction.IsEmpty(varRefresh))
                    varToken = await funcPostTokenAsync(new Dictionary<string, string> { { "grant_type", "refresh_token" }, { "refresh_token", varRefresh } }, false);
                if (varToken == null)
                    varToken = await funcSignInBrowserAsync();

                // A new refresh token replaces the stored one; an answer without one keeps the old
                // value. A failed sign-in never reaches this line, so the stored value stays
                // unchanged.
                await varclsDataParam.funcSetAsync(varCacheKey, (string)varToken["refresh_token"] ?? varRefresh);
                varclsReturn.AddValue("OAuth20UserName", funcGetUserName((string)varToken["id_token"]));
                varclsReturn.AddValue("OAuth20UserToken", (string)varToken["access_token"]);
            }
            catch (Exception ex)
            {
                // Every failure, including a browser timeout or refusal, becomes one error
                // message; no token values are returned.
                varclsReturn.AddMessage(new clsMessage("E", "OAUTH-SIGNIN", "Falha na autenticação OAuth 2.0 (" + ex.Message + ")", ex, "OAUTH20"));
            }
            return varclsReturn;
        }

        private async Task<JObject> funcSignInBrowserAsync()
        {
            // Binding port 0 lets the system pick a free loopback port; the listener is stopped so
            // HttpListener can take that port.
            TcpListener varFree = new TcpListener(IPAddress.Loopback, 0);
            varFree.Start();
            int varPort = ((IPEndPoint)varFree.LocalEndpoint).Port;
            varFree.Stop();

            string varRedirect = "http://127.0.0.1:" + varPort + "/";
            // Two GUIDs give 32 random bytes, which make a 43-character base64url verifier; its
            // SHA-256 gives the 43-character S256 challenge.
            string varVerifier = funcBase64Url(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
            // A random state value; the reply must return it unchanged.
            string varState = Guid.NewGuid().ToString("N");
            string varChallenge;
            using (SHA256 varSha = SHA256.Create()) { varChallenge = funcBase64Url(varSha.ComputeHash(Encoding.ASCII.GetBytes(varVerifier))); }

            using (HttpListener varListener = new HttpListener())
            {
                varListener.Prefixes.Add(varRedirect);
                varListener.Start();
                clsHelpService.funcStartBrowser(_Authority + "authorize?client_id=" + Uri.EscapeDataString(_ClientId) + "&response_type=code&redirect_uri=" + Uri.EscapeDataString(varRedirect) +
                    "&scope=" + Uri.EscapeDataString(_Scopes) + "&state=" + varState + "&code_challenge=" + varChallenge + "&code_challenge_method=S256");

                Task<HttpListenerContext> varWait = varListener.GetContextAsync();
                // Only the first request to the loopback address is taken; no answer within the
                // timeout throws.
                if (await Task.WhenAny(varWait, Task.Delay(consSignInTimeout)) != varWait)
                    throw new TimeoutException("o login no navegador não foi concluído.");
                HttpListenerContext varContext = varWait.Result;
                string varCode = varContext.Request.QueryString["code"];
                string varError = varContext.Request.QueryString["error_description"] ?? varContext.Request.QueryString["error"];
                // The browser is answered before the checks below, so the page closes the request
                // either way.
                byte[] varPage = Encoding.UTF8.GetBytes("<html><body>" + (varCode != null ? "Login concluído. Pode fechar esta janela." : "Login recusado.") + "</body></html>");
                varContext.Response.ContentType = "text/html; charset=utf-8";
                varContext.Response.OutputStream.Write(varPage, 0, varPage.Length);
                varContext.Response.Close();

                // A missing code or a different state throws, with the provider's error
                // description when it sent one.
                if (varCode == null || varContext.Request.QueryString["state"] != varState)
                    throw new InvalidOperationException(varError ?? "login recusado.");
                // The exchange raises on refusal, so a bad code surfaces as an exception.
                return await funcPostTokenAsync(new Dictionary<string, string> { { "grant_type", "authorization_code" }, { "code", varCode }, { "redirect_uri", varRedirect }, { "code_verifier", varVerifier } }, true);
            }
        }

        /// <summary>
        /// The token endpoint's answer; null when a refresh is refused (pRaise false).
        /// </summary>
        private async Task<JObject> funcPostTokenAsync(Dictionary<string, string> pForm, bool pRaise)
        {
            // client_id and scope are added to the caller's dictionary itself.
            pForm["client_id"] = _ClientId;
            pForm["scope"] = _Scopes;
            HttpClient varClient = clsHttpClientManager.Get("fiscal.io.oauth", new HttpClientHandler());
            using (HttpResponseMessage varResponse = await varClient.PostAsync(_Authority + "token", new FormUrlEncodedContent(pForm)))
            {
                string varBody = await varResponse.Content.ReadAsStringAsync();
                // On a non-success status, pRaise chooses between returning null and throwing with
                // the status and body.
                if (varResponse.IsSuccessStatusCode) return JObject.Parse(varBody);
                if (!pRaise) return null;
                throw new HttpRequestException((int)varResponse.StatusCode + " " + varBody);
            }
        }

        // The account of the id_token (JWT: header.payload.signature).
        private static string funcGetUserName(string pIdToken)
        {
            // The payload is the second dot-separated part; fewer than two parts give "".
            string[] varParts = clsFunction.funcGetValue(pIdToken).Split('.');
            if (varParts.Length < 2) return string.Empty;
            // Base64url is turned back into base64 and padded to a multiple of 4: a length of 10
            // gets two "=" to make 12, and a length of 12 gets none.
            string varPayload = varParts[1].Replace('-', '+').Replace('_', '/');
            JObject varClaims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(varPayload.PadRight(varPayload.Length + (4 - varPayload.Length % 4) % 4, '='))));
            // preferred_username comes first, then email, then "".
            return (string)varClaims["preferred_username"] ?? (string)varClaims["email"] ?? string.Empty;
        }

        private static string funcBase64Url(byte[] pData)
        {
            // Base64url without padding, as PKCE requires; 32 bytes give 43 characters.
            return Convert.ToBase64String(pData).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
