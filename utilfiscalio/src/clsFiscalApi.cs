using System;

namespace util.fiscal.io
{
    /// <summary>
    /// Base dos serviços web do fabricante: o endereço vem de um só ajuste, a variável de ambiente
    /// FISCALIO_API_URL (vazio = serviço não configurado).
    /// </summary>
    public class clsFiscalApi
    {
        public const string consApiUrlSetting = "FISCALIO_API_URL";

        public static string funcGetBaseUrl()
        {
            var varUrl = clsFunction.funcGetValue(Environment.GetEnvironmentVariable(consApiUrlSetting), "").Trim();
            if (clsFunction.IsEmpty(varUrl) || varUrl.EndsWith("/")) { return varUrl; }
            return varUrl + "/";
        }
    }
}
