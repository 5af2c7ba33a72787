// Stand-in for the cloud drive provider and its OAuth 2.0 sign-in, on 127.0.0.1: the identity
// platform's authorize and token endpoints (authorization code with PKCE, refresh token) under
// <tenant>/oauth2/v2.0/, where the one user of the stand-in is already signed in and consents, and
// the drive's v1.0/me, which tells the user of an access token.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

namespace clouddrive
{
    public class clsCloudDriveServer : IDisposable
    {
        private class clsGrant
        {
            public string ClientId, RedirectUri, Challenge, Scope, Tenant;
        }

        private readonly HttpListener _Listener = new HttpListener();
        private readonly string _User;
        private readonly Dictionary<string, clsGrant> _Codes = new Dictionary<string, clsGrant>();
        private readonly Dictionary<string, clsGrant> _Refresh = new Dictionary<string, clsGrant>();
        private readonly HashSet<string> _Access = new HashSet<string>();

        public string BaseUrl { get; }

        public clsCloudDriveServer(int pPort, string pUser)
        {
            _User = pUser;
            BaseUrl = "http://127.0.0.1:" + pPort + "/";
            _Listener.Prefixes.Add(BaseUrl);
        }

        public void funcStart()
        {
            _Listener.Start();
            Task.Run(async () =>
            {
                while (_Listener.IsListening)
                {
                    HttpListenerContext varContext;
                    try { varContext = await _Listener.GetContextAsync(); }
                    catch { break; }
                    lock (_Codes) { funcAnswer(varContext); }
                }
            });
        }

        private void funcAnswer(HttpListenerContext pContext)
        {
            HttpListenerRequest varRequest = pContext.Request;
            string[] varPath = varRequest.Url.AbsolutePath.Trim('/').Split('/');
            int varStatus = 200;
            object varBody;
            if (varPath.Length == 4 && varPath[1] == "oauth2" && varPath[3] == "authorize")
            {
                varBody = funcAuthorize(varPath[0], varRequest.QueryString, out string varLocation);
                if (varLocation != null) { pContext.Response.Redirect(varLocation); pContext.Response.Close(); return; }
                varStatus = 400;
            }
            else if (varPath.Length == 4 && varPath[1] == "oauth2" && varPath[3] == "token" && varRequest.HttpMethod == "POST")
            {
                string varForm;
                using (StreamReader varReader = new StreamReader(varRequest.InputStream)) varForm = varReader.ReadToEnd();
                varBody = funcToken(varPath[0], HttpUtility.ParseQueryString(varForm));
                if (varBody is string) { varBody = new { error = "invalid_grant", error_description = varBody }; varStatus = 400; }
            }
            else if (varRequest.Url.AbsolutePath == "/v1.0/me")
            {
                string varToken = (varRequest.Headers["Authorization"] ?? "").Replace("Bearer ", "");
                varBody = _Access.Contains(varToken) ? (object)new { userPrincipalName = _User, mail = _User, displayName = _User.Split('@')[0] }
                    : new { error = new { code = "InvalidAuthenticationToken", message = "token de acesso inválido" } };
                if (!_Access.Contains(varToken)) varStatus = 401;
            }
            else
            {
                varBody = new { error = "not_found", error_description = varRequest.Url.AbsolutePath };
                varStatus = 404;
            }
            byte[] varBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(varBody));
            pContext.Response.StatusCode = varStatus;
            pContext.Response.ContentType = "application/json; charset=utf-8";
            pContext.Response.OutputStream.Write(varBytes, 0, varBytes.Length);
            pContext.Response.Close();
        }

        // The signed-in user consents: back to the loopback redirect with a one-time code.
        private object funcAuthorize(string pTenant, NameValueCollection pQuery, out string pLocation)
        {
            pLocation = null;
            string varRedirect = pQuery["redirect_uri"] ?? "";
            if (pQuery["response_type"] != "code" || string.IsNullOrEmpty(pQuery["client_id"]) || pQuery["code_challenge_method"] != "S256" || string.IsNullOrEmpty(pQuery["code_challenge"]))
                return new { error = "invalid_request", error_description = "response_type=code, client_id e PKCE (S256) são obrigatórios" };
            if (!varRedirect.StartsWith("http://127.0.0.1:") && !varRedirect.StartsWith("http://localhost:"))
                return new { error = "invalid_request", error_description = "redirect_uri deve ser um endereço local: " + varRedirect };

            string varCode = Guid.NewGuid().ToString("N");
            _Codes[varCode] = new clsGrant { ClientId = pQuery["client_id"], RedirectUri = varRedirect, Challenge = pQuery["code_challenge"], Scope = pQuery["scope"], Tenant = pTenant };
            pLocation = varRedirect + (varRedirect.Contains("?") ? "&" : "?") + "code=" + varCode + "&state=" + Uri.EscapeDataString(pQuery["state"] ?? "");
            return null;
        }

        // Tokens for a code (checked against its client, redirect and PKCE verifier) or a refresh
        // token; the error text when refused.
        private object funcToken(string pTenant, NameValueCollection pForm)
        {
            clsGrant varGrant;
            if (pForm["grant_type"] == "authorization_code")
            {
                if (!_Codes.TryGetValue(pForm["code"] ?? "", out varGrant)) return "código desconhecido ou já usado";
                _Codes.Remove(pForm["code"]);
                string varChallenge;
                using (SHA256 varSha = SHA256.Create())
                    varChallenge = funcBase64Url(varSha.ComputeHash(Encoding.ASCII.GetBytes(pForm["code_verifier"] ?? "")));
                if (varGrant.ClientId != pForm["client_id"] || varGrant.RedirectUri != pForm["redirect_uri"] || varGrant.Challenge != varChallenge)
                    return "client_id, redirect_uri ou code_verifier não conferem com o pedido";
            }
            else if (pForm["grant_type"] == "refresh_token")
            {
                if (!_Refresh.TryGetValue(pForm["refresh_token"] ?? "", out varGrant) || varGrant.ClientId != pForm["client_id"]) return "refresh_token inválido";
                _Refresh.Remove(pForm["refresh_token"]);
            }
            else return "grant_type não suportado: " + pForm["grant_type"];

            string varAccess = Guid.NewGuid().ToString("N"), varRefresh = Guid.NewGuid().ToString("N");
            _Access.Add(varAccess);
            _Refresh[varRefresh] = varGrant;
            string varClaims = JsonConvert.SerializeObject(new { aud = varGrant.ClientId, tid = pTenant, preferred_username = _User });
            return new
            {
                token_type = "Bearer",
                scope = varGrant.Scope,
                expires_in = 3600,
                access_token = varAccess,
                refresh_token = varRefresh,
                id_token = funcBase64Url(Encoding.UTF8.GetBytes("{\"alg\":\"none\"}")) + "." + funcBase64Url(Encoding.UTF8.GetBytes(varClaims)) + "."
            };
        }

        private static string funcBase64Url(byte[] pData)
        {
            return Convert.ToBase64String(pData).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public void Dispose()
        {
            try { _Listener.Close(); } catch { }
        }
    }
}
