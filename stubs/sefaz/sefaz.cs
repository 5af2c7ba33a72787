// Stand-in for the tax authority's DF-e distribution web services of the Ambiente Nacional:
// NFeDistribuicaoDFe (nfeDistDFeInteresse) and CTeDistribuicaoDFe (cteDistDFeInteresse), SOAP 1.2
// or 1.1 over plain HTTP on 127.0.0.1, any path. It serves the document XML files of a folder,
// read anew for every request: to the CNPJ/CPF of distDFeInt, the documents of that service
// (nfeProc, resNFe, procEventoNFe, resEvento / cteProc, cteOSProc, procEventoCTe) that name it as
// a party (emit, dest, autXML, transporta, rem, exped, receb, toma; events and summaries take the
// parties of the document with the same access key), numbered by NSU 1, 2, ... in file-name
// order. distNSU gives up to 50 after ultNSU, consNSU the one asked, consChNFe the document (not
// its events) with that key; each gzip + base64 in docZip with its NSU and schema, with cStat 138,
// or 137 when there is none.
// Usage: sefaz <port> <folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace sefaz
{
    static class clsSefaz
    {
        #region [CONSTANTS]
        const int consMaxDocs = 50;

        // Root element of a distributed document -> name of its schema (before "_v<versao>.xsd").
        static readonly Dictionary<string, string> consSchemas = new Dictionary<string, string>
        {
            { "nfeProc", "procNFe" }, { "resNFe", "resNFe" }, { "procEventoNFe", "procEventoNFe" }, { "resEvento", "resEvento" },
            { "cteProc", "procCTe" }, { "cteOSProc", "procCTeOS" }, { "procEventoCTe", "procEventoCTe" },
        };

        // Groups whose CNPJ/CPF is a party the document is distributed to.
        static readonly HashSet<string> consParties = new HashSet<string>
        {
            "emit", "dest", "autXML", "transporta", "rem", "exped", "receb", "toma", "toma4", "infEvento", "resNFe", "resEvento",
        };
        #endregion

        static string varFolder;

        #region [Main]
        static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int varPort) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: sefaz <port> <folder of document XML files>");
                return 2;
            }
            varFolder = Path.GetFullPath(args[1]);

            var varListener = new HttpListener();
            // The server listens over plain HTTP with no client certificate, so any CNPJ/CPF can
            // be queried. The tax authority's DF-e distribution service is reached only over HTTPS
            // with an ICP-Brasil client certificate.
            varListener.Prefixes.Add("http://127.0.0.1:" + varPort + "/");
            varListener.Start();
            Console.WriteLine("sefaz: http://127.0.0.1:" + varPort + "/ serving " + varFolder);

            while (true)
            {
                HttpListenerContext varContext = varListener.GetContext();
                Task.Run(() => funcAnswer(varContext));
            }
        }
        #endregion

        #region [funcAnswer]
        static void funcAnswer(HttpListenerContext pContext)
        {
            try
            {
                XDocument varRequest;
                using (var varReader = new StreamReader(pContext.Request.InputStream, Encoding.UTF8))
                    varRequest = XDocument.Parse(varReader.ReadToEnd());
                XElement varDist = varRequest.Descendants().First(e => e.Name.LocalName == "distDFeInt");
                XNamespace varNs = varDist.Name.Namespace;
                string varKind = varNs == "http://www.portalfiscal.inf.br/cte" ? "CTe" : "NFe";
                XNamespace varWsdl = varNs.NamespaceName + "/wsdl/" + varKind + "DistribuicaoDFe";
                XNamespace varSoap = varRequest.Root.Name.Namespace;

                XElement varRet = funcGetRet(varDist, varNs);
                string varMethod = varKind.ToLowerInvariant() + "DistDFeInteresse";
                var varEnvelope = new XDocument(new XElement(varSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", varSoap),
                    new XElement(varSoap + "Body",
                        new XElement(varWsdl + (varMethod + "Response"), new XElement(varWsdl + (varMethod + "Result"), varRet)))));

                byte[] varBody = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + varEnvelope.ToString(SaveOptions.DisableFormatting));
                pContext.Response.ContentType = (varSoap == "http://www.w3.org/2003/05/soap-envelope" ? "application/soap+xml" : "text/xml") + "; charset=utf-8";
                pContext.Response.OutputStream.Write(varBody, 0, varBody.Length);
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + varKind + " " + (string)varDist.Element(varNs + "CNPJ") + (string)varDist.Element(varNs + "CPF")
                    + " " + string.Join(" ", varDist.Elements().Where(e => e.HasElements).Select(e => e.Name.LocalName + "=" + e.Value))
                    + " -> " + (string)varRet.Element(varNs + "cStat") + ", " + varRet.Descendants(varNs + "docZip").Count() + " doc(s), ultNSU " + (string)varRet.Element(varNs + "ultNSU"));
            }
            catch (Exception e)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + "bad request: " + e.Message);
                pContext.Response.StatusCode = 400;
            }
            pContext.Response.Close();
        }
        #endregion

        #region [funcGetRet]
        /// <summary>Builds retDistDFeInt for one distDFeInt request from the folder.</summary>
        static XElement funcGetRet(XElement pDist, XNamespace pNs)
        {
            string varParty = ((string)pDist.Element(pNs + "CNPJ") ?? (string)pDist.Element(pNs + "CPF") ?? "").Trim();
            List<clsDoc> varDocs = funcLoadDocs(pNs).Where(d => d.Parties.Contains(varParty)).ToList();
            for (int i = 0; i < varDocs.Count; i++)
                varDocs[i].NSU = i + 1;
            long varMax = varDocs.Count, varAsked = 0;

            List<clsDoc> varFound = null;
            XElement varDistNSU = pDist.Element(pNs + "distNSU"), varConsNSU = pDist.Element(pNs + "consNSU"), varConsCh = pDist.Element(pNs + "consChNFe");
            // Every request is answered at once. The tax authority's service rejects queries
            // repeated too soon with cStat 656 (consumo indevido), which this stub never returns.
            if (varDistNSU != null && long.TryParse((string)varDistNSU.Element(pNs + "ultNSU"), out varAsked))
                varFound = varDocs.Where(d => d.NSU > varAsked).Take(consMaxDocs).ToList();
            else if (varConsNSU != null && long.TryParse((string)varConsNSU.Element(pNs + "NSU"), out varAsked))
                varFound = varDocs.Where(d => d.NSU == varAsked).ToList();
            else if (varConsCh != null)
                varFound = varDocs.Where(d => !d.Schema.Contains("Evento") && d.Key == ((string)varConsCh.Element(pNs + "chNFe") ?? "").Trim()).ToList();

            // verAplic is a fixed string here, whereas the tax authority's service reports the
            // version of its own application.
            var varRet = new XElement(pNs + "retDistDFeInt", new XAttribute("versao", (string)pDist.Attribute("versao") ?? "1.01"),
                new XElement(pNs + "tpAmb", (string)pDist.Element(pNs + "tpAmb") ?? "1"),
                new XElement(pNs + "verAplic", "stub_1.00"));
            if (varParty.Length == 0 || varFound == null)
                return funcStatus(varRet, pNs, "215", "Rejeição: Falha no schema XML");

            funcStatus(varRet, pNs, varFound.Count > 0 ? "138" : "137", varFound.Count > 0 ? "Documento(s) localizado(s)" : "Nenhum documento localizado");
            varRet.Add(new XElement(pNs + "ultNSU", (varFound.Count > 0 ? varFound.Last().NSU : Math.Max(varAsked, varMax)).ToString("D15")),
                new XElement(pNs + "maxNSU", varMax.ToString("D15")));
            if (varFound.Count > 0)
                varRet.Add(new XElement(pNs + "loteDistDFeInt", varFound.Select(d => new XElement(pNs + "docZip",
                    new XAttribute("NSU", d.NSU.ToString("D15")), new XAttribute("schema", d.Schema), funcZip(d.File)))));
            return varRet;
        }

        static XElement funcStatus(XElement pRet, XNamespace pNs, string pStat, string pMotivo)
        {
            pRet.Add(new XElement(pNs + "cStat", pStat), new XElement(pNs + "xMotivo", pMotivo),
                new XElement(pNs + "dhResp", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));
            return pRet;
        }

        static string funcZip(string pFile)
        {
            using (var varOut = new MemoryStream())
            {
                using (var varZip = new GZipStream(varOut, CompressionMode.Compress))
                {
                    byte[] varBytes = File.ReadAllBytes(pFile);
                    varZip.Write(varBytes, 0, varBytes.Length);
                }
                return Convert.ToBase64String(varOut.ToArray());
            }
        }
        #endregion

        #region [funcLoadDocs]
        class clsDoc
        {
            public string File, Schema, Key;
            public HashSet<string> Parties;
            public long NSU;
        }

        /// <summary>The folder's documents of one service (namespace), in file-name order.</summary>
        static List<clsDoc> funcLoadDocs(XNamespace pNs)
        {
            var varDocs = new List<clsDoc>();
            foreach (string varFile in Directory.GetFiles(varFolder, "*.xml").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
            {
                XElement varRoot;
                try { varRoot = XDocument.Load(varFile).Root; }
                catch (Exception) { continue; }
                if (varRoot.Name.Namespace != pNs || !consSchemas.TryGetValue(varRoot.Name.LocalName, out string varSchema))
                    continue;

                // The access key: the Id of infNFe/infCte ("NFe" + key), else the chNFe/chCTe of a
                // summary or of an event's infEvento.
                string varKey = varRoot.Descendants().Where(e => e.Name.LocalName == "infNFe" || e.Name.LocalName == "infCte")
                    .Select(e => (string)e.Attribute("Id") ?? "").Where(i => i.Length > 44).Select(i => i.Substring(i.Length - 44)).FirstOrDefault()
                    ?? varRoot.Descendants().Where(e => (e.Name.LocalName == "chNFe" || e.Name.LocalName == "chCTe") && (e.Parent == varRoot || e.Parent.Name.LocalName == "infEvento"))
                    .Select(e => e.Value.Trim()).FirstOrDefault() ?? "";
                varDocs.Add(new clsDoc
                {
                    File = varFile,
                    Schema = varSchema + "_v" + ((string)varRoot.Attribute("versao") ?? "1.00") + ".xsd",
                    Key = varKey,
                    Parties = new HashSet<string>(varRoot.Descendants().Where(e => (e.Name.LocalName == "CNPJ" || e.Name.LocalName == "CPF") && consParties.Contains(e.Parent.Name.LocalName)).Select(e => e.Value.Trim())),
                });
            }
            foreach (var varGroup in varDocs.Where(d => d.Key.Length > 0).GroupBy(d => d.Key))
            {
                var varAll = new HashSet<string>(varGroup.SelectMany(d => d.Parties));
                foreach (clsDoc varDoc in varGroup)
                    varDoc.Parties = varAll;
            }
            return varDocs;
        }
        #endregion
    }
}
