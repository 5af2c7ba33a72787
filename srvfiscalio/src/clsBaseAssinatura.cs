using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace srv.fiscal.io
{
    /// <summary>
    /// The holder of an ICP-Brasil certificate as its subject name gives it ("CN=NOME:CNPJ" for an
    /// e-CNPJ, "CN=NOME:CPF" for an e-CPF) and whether it has expired.
    /// </summary>
    public class clsBaseAssinatura
    {
        public string Titular { get; private set; }
        public string ECNPJ { get; private set; }
        public string ECPF { get; private set; }
        public bool Expired { get; private set; }

        public void funcGetData(X509Certificate2 pCertificate)
        {
            Match varName = Regex.Match(pCertificate.GetNameInfo(X509NameType.SimpleName, false) ?? "", @"^(.*?)(?::(\d{11}|\d{14}))?$");
            Titular = varName.Groups[1].Value.Trim();
            ECNPJ = varName.Groups[2].Value.Length == 14 ? varName.Groups[2].Value : string.Empty;
            ECPF = varName.Groups[2].Value.Length == 11 ? varName.Groups[2].Value : string.Empty;
            Expired = pCertificate.NotAfter < DateTime.Now;
        }
    }
}
