// Stand-in for the maker's web services (licence and metrics, market, feature plans, ...): an HTTP
// server on 127.0.0.1 that answers as an unpaid, unlicensed customer. Each route is one entry of
// the table Routes ("METHOD path/"); what follows the route's path is the request's argument.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace vendor
{
    public class clsVendorRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string Arg { get; set; }
        public string Body { get; set; }
    }

    public class clsVendorAnswer
    {
        public int Status { get; set; } = 200;
        public string Text { get; set; }
        public static clsVendorAnswer funcJson(object pBody, int pStatus = 200)
        {
            return new clsVendorAnswer { Status = pStatus, Text = JsonConvert.SerializeObject(pBody) };
        }
    }

    public class clsVendorServer : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();

        public string BaseUrl { get; }
        public Dictionary<string, Func<clsVendorRequest, clsVendorAnswer>> Routes { get; } = new Dictionary<string, Func<clsVendorRequest, clsVendorAnswer>>();
        // Every request received, in order.
        public List<clsVendorRequest> Received { get; } = new List<clsVendorRequest>();
        public event Action<clsVendorRequest, clsVendorAnswer> Answered;

        public clsVendorServer(int pPort)
        {
            BaseUrl = "http://127.0.0.1:" + pPort + "/";
            _Listener.Prefixes.Add(BaseUrl);
            new clsMarketRoutes().funcRegister(this);
            new clsFeatureRoutes().funcRegister(this);
            new clsAuthTokenRoutes().funcRegister(this);
            new clsLicenseRoutes().funcRegister(this);
            new clsPastScanRoutes().funcRegister(this);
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
                    funcAnswer(varContext);
                }
            });
        }

        private void funcAnswer(HttpListenerContext pContext)
        {
            var varRequest = new clsVendorRequest
            {
                Method = pContext.Request.HttpMethod,
                Path = Uri.UnescapeDataString(pContext.Request.Url.AbsolutePath.TrimStart('/'))
            };
            using (var varReader = new StreamReader(pContext.Request.InputStream, Encoding.UTF8))
            {
                varRequest.Body = varReader.ReadToEnd();
            }
            lock (Received) { Received.Add(varRequest); }

            // The longest route that the request's "METHOD path" starts with.
            string varKey = varRequest.Method + " " + varRequest.Path;
            string varRoute = Routes.Keys.Where(r => varKey.StartsWith(r, StringComparison.OrdinalIgnoreCase)).OrderByDescending(r => r.Length).FirstOrDefault();
            clsVendorAnswer varAnswer;
            try
            {
                if (varRoute == null)
                {
                    varAnswer = clsVendorAnswer.funcJson(new { result = "ERROR", message = "rota desconhecida: " + varKey }, 404);
                }
                else
                {
                    varRequest.Arg = varKey.Substring(varRoute.Length);
                    varAnswer = Routes[varRoute](varRequest);
                }
            }
            catch (Exception ex)
            {
                varAnswer = clsVendorAnswer.funcJson(new { result = "ERROR", message = ex.Message }, 500);
            }

            byte[] varBytes = Encoding.UTF8.GetBytes(varAnswer.Text ?? string.Empty);
            pContext.Response.StatusCode = varAnswer.Status;
            pContext.Response.ContentType = "application/json; charset=utf-8";
            pContext.Response.ContentLength64 = varBytes.Length;
            pContext.Response.OutputStream.Write(varBytes, 0, varBytes.Length);
            pContext.Response.Close();
            Answered?.Invoke(varRequest, varAnswer);
        }

        public void Dispose()
        {
            try { _Listener.Close(); } catch { }
        }
    }
}
