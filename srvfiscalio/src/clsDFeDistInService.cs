/*
 * Runs the national document distribution for one document type and one branch ID. funcScanAsync
 * reads the last stored NSU and calls funcRequestAsync page after page. funcRequestAsync builds
 * the SOAP request, posts it with the certificate's HTTP client and unpacks each docZip with
 * funcUnzip. funcScanAsync hands each unpacked XML to funcSaveDocAsync, which stores either an
 * event or a document header (read by funcReadHeader) with its items. The NSU is saved after each
 * page, so the next scan continues from the last finished page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// One document of a distribution answer (docZip unpacked).
    /// </summary>
    public class clsDFeDocZip
    {
        /// <summary>
        /// The NSU attribute of the docZip element, as text; funcSaveDocAsync stores it with the
        /// document or event.
        /// </summary>
        public string Nsu { get; set; }
        /// <summary>
        /// The docZip's schema attribute as given; storing decides by the XML's root name, not by
        /// this value.
        /// </summary>
        public string Schema { get; set; }
        /// <summary>
        /// The XML text that funcUnzip unpacked from the docZip content.
        /// </summary>
        public string Xml { get; set; }
    }

    /// <summary>
    /// The national distribution of the documents of interest of a CNPJ (DistribuicaoDFe): asks
    /// from the last stored NSU, page after page, with the branch's A1 certificate as the client
    /// certificate, and stores each document, its items and its events. Only NF-e and CT-e (with
    /// CT-e OS) have this service; the URL of each is the parameter DFE-DIST-URL-{type}.
    /// (Namespace srv.fiscal.io: frmConfig imports only that one.)
    /// </summary>
    public class clsDFeDistInService
    {
        /// <summary>
        /// The full parameter name adds the document type, such as "DFE-DIST-URL-NFe"; an empty
        /// value falls back to the URL in _ServiceList.
        /// </summary>
        public const string consUrlParam = "DFE-DIST-URL-";
        /// <summary>
        /// The full name adds the type, a hyphen and the branch ID, so each type and branch keeps
        /// its own position.
        /// </summary>
        public const string consNsuParam = "DFE-ULTNSU-";
        /// <summary>
        /// The cStat values funcScanAsync tests: 137 ends the scan without an error, 138 means the
        /// page holds documents, and any other value ends the scan with an error.
        /// </summary>
        public const string consNoDocs = "137";
        public const string consDocsFound = "138";

        /// <summary>
        /// Per-type request data: Url is the default endpoint, WsdlNs and Operation name the SOAP
        /// operation and its action, DocNs and Versao build distDFeInt, DadosMsg wraps it.
        /// </summary>
        private class clsDistService
        {
            public string Url, WsdlNs, DocNs, Versao, Operation, DadosMsg;
        }

        /// <summary>
        /// Lookups here ignore case, while the parameter names elsewhere use pDocType exactly as
        /// passed; the indexer throws KeyNotFoundException for a type not listed, so callers check
        /// funcHasService first.
        /// </summary>
        private static readonly Dictionary<string, clsDistService> _ServiceList = new Dictionary<string, clsDistService>(StringComparer.OrdinalIgnoreCase)
        {
            { "NFe", new clsDistService { Url = "https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx",
                WsdlNs = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", DocNs = "http://www.portalfiscal.inf.br/nfe",
                Versao = "1.01", Operation = "nfeDistDFeInteresse", DadosMsg = "nfeDadosMsg" } },
            { "CTe", new clsDistService { Url = "https://www1.cte.fazenda.gov.br/CTeDistribuicaoDFe/CTeDistribuicaoDFe.asmx",
                WsdlNs = "http://www.portalfiscal.inf.br/cte/wsdl/CTeDistribuicaoDFe", DocNs = "http://www.portalfiscal.inf.br/cte",
                Versao = "1.00", Operation = "cteDistDFeInteresse", DadosMsg = "cteDadosMsg" } }
        };

        private readonly clsDataParameter _clsDataParam = new clsDataParameter();
        private readonly clsDFeCodes _clsDFeCodes = new clsDFeCodes();

        #region [SETTINGS]

        // The scan's window (HH:mm to HH:mm) and channel, kept by the settings window.
        public const string consScanBeginParam = "DFeScanBegin";
        public const string consScanEndOfParam = "DFeScanEndOf";
        public const string consScanChannelParam = "DFeScanChannel";

        /// <summary>
        /// The channels the document scan runs through: the national distribution.
        /// </summary>
        public List<clsObjectType> funcGetScanChannelList()
        {
            // One channel only, with value "AN".
            return new List<clsObjectType> { new clsObjectType { Value = "AN", Name = "Ambiente Nacional (Distribuição DF-e)" } };
        }

        /// <summary>
        /// True for the document types the national distribution serves (NFe, CTe).
        /// </summary>
        public bool funcHasService(string pDocType)
        {
            // Case is ignored, so "nfe" counts as served too.
            return _ServiceList.ContainsKey(clsFunction.funcGetValue(pDocType));
        }

        /// <summary>
        /// The service URL of a served type: the stored parameter, else the national service.
        /// </summary>
        public async Task<string> funcGetUrlAsync(string pDocType)
        {
            string varUrl = await _clsDataParam.funcGetAsync(consUrlParam + pDocType, false);
            // The indexer throws for a type missing from _ServiceList even when a URL parameter is
            // stored.
            return clsFunction.IsEmpty(varUrl) ? _ServiceList[pDocType].Url : varUrl;
        }

        public async Task<string> funcGetLastNsuAsync(string pDocType, string pCnpj)
        {
            string varNsu = await _clsDataParam.funcGetAsync(consNsuParam + pDocType + "-" + pCnpj, false);
            // With nothing stored, 15 zeros are returned, so the first scan asks from the
            // beginning of the distribution.
            return clsFunction.IsEmpty(varNsu) ? new string('0', 15) : varNsu;
        }

        public async Task funcSetLastNsuAsync(string pDocType, string pCnpj, string pNsu)
        {
            // Stored zero-padded to 15 digits, so "1234" becomes "000000000001234" and every
            // stored value has the same width.
            await _clsDataParam.funcSetAsync(consNsuParam + pDocType + "-" + pCnpj, clsFunction.funcConvStrToLong(pNsu).ToString("D15"));
        }

        #endregion

        #region [REQUEST]

        /// <summary>
        /// One page: the documents after pUltNsu. Values: cStat, xMotivo, ultNSU, maxNSU and
        /// DocList (List of clsDFeDocZip).
        /// </summary>
        public async Task<clsReturn> funcRequestAsync(string pDocType, string pCnpj, string pUFCode, X509Certificate2 pCertificate, string pUltNsu)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                // An unserved type throws here; the catch below returns it as an exception
                // message.
                clsDistService varService = _ServiceList[pDocType];
                XNamespace varSoap = "http://www.w3.org/2003/05/soap-envelope";
                XNamespace varWsdl = varService.WsdlNs;
                XNamespace varDoc = varService.DocNs;

                // The ID goes under CPF when it has 11 characters, otherwise under CNPJ; ultNSU is
                // padded to 15 digits, so "42" is sent as "000000000000042".
                XElement varDistDFeInt = new XElement(varDoc + "distDFeInt", new XAttribute("versao", varService.Versao),
                    new XElement(varDoc + "tpAmb", "1"),
                    new XElement(varDoc + "cUFAutor", pUFCode),
                    new XElement(varDoc + (clsFunction.funcGetValue(pCnpj).Length == 11 ? "CPF" : "CNPJ"), pCnpj),
                    new XElement(varDoc + "distNSU", new XElement(varDoc + "ultNSU", clsFunction.funcConvStrToLong(pUltNsu).ToString("D15"))));

                // A SOAP 1.2 envelope: the operation element wraps the DadosMsg element, which
                // carries distDFeInt.
                XDocument varEnvelope = new XDocument(new XElement(varSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap12", varSoap.NamespaceName),
                    new XElement(varSoap + "Body", new XElement(varWsdl + varService.Operation, new XElement(varWsdl + varService.DadosMsg, varDistDFeInt)))));

                // One client per certificate, which its handler presents to the service.
                string varClientId = "DFE-DIST-" + (pCertificate?.Thumbprint ?? pCnpj);
                // Clients are reused by this ID. A handler is built only when none is registered
                // yet, and it carries the certificate only when one is given. Without a
                // certificate the ID falls back to the branch ID.
                HttpClient varHttpClient = clsHttpClientManager.Get(varClientId);
                if (varHttpClient == null)
                {
                    HttpClientHandler varHandler = new HttpClientHandler { ClientCertificateOptions = ClientCertificateOption.Manual };
                    if (pCertificate != null) varHandler.ClientCertificates.Add(pCertificate);
                    varHttpClient = clsHttpClientManager.Get(varClientId, varHandler);
                }

                // The SOAP 1.2 action goes as a quoted parameter of the content type: WsdlNs, a
                // slash, then Operation.
                StringContent varContent = new StringContent(varEnvelope.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "application/soap+xml");
                varContent.Headers.ContentType.Parameters.Add(new System.Net.Http.Headers.NameValueHeaderValue("action", "\"" + varService.WsdlNs + "/" + varService.Operation + "\""));

                // The URL is read on every request, so a changed parameter applies from the next
                // page on.
                using (HttpResponseMessage varResponse = await varHttpClient.PostAsync(await funcGetUrlAsync(pDocType), varContent))
                {
                    string varBody = await varResponse.Content.ReadAsStringAsync();
                    // Any non-success status returns error 9999 with the status code and reason;
                    // the body is not parsed.
                    if (!varResponse.IsSuccessStatusCode)
                    {
                        varclsReturnFunc.AddError("9999", "DistribuicaoDFe " + pDocType + " " + pCnpj + ": HTTP " + (int)varResponse.StatusCode + " " + varResponse.ReasonPhrase, null);
                        return varclsReturnFunc;
                    }

                    // The answer is searched at any depth by local name, so the envelope and
                    // namespaces do not matter; a body that is not XML throws and is caught below.
                    XElement varRet = XDocument.Parse(varBody).Descendants().FirstOrDefault(e => e.Name.LocalName == "retDistDFeInt");
                    if (varRet == null)
                    {
                        varclsReturnFunc.AddError("9999", "DistribuicaoDFe " + pDocType + " " + pCnpj + ": resposta sem retDistDFeInt", null);
                        return varclsReturnFunc;
                    }

                    // Missing elements become empty strings through funcText, so the caller sees
                    // "" rather than a missing value.
                    varclsReturnFunc.AddValue("cStat", funcText(varRet, "cStat"));
                    varclsReturnFunc.AddValue("xMotivo", funcText(varRet, "xMotivo"));
                    varclsReturnFunc.AddValue("ultNSU", funcText(varRet, "ultNSU"));
                    varclsReturnFunc.AddValue("maxNSU", funcText(varRet, "maxNSU"));
                    // Every docZip is unpacked in document order; one bad base64 or gzip content
                    // throws and turns the whole page into an exception.
                    varclsReturnFunc.AddValue("DocList", varRet.Descendants().Where(e => e.Name.LocalName == "docZip")
                        .Select(e => new clsDFeDocZip { Nsu = (string)e.Attribute("NSU"), Schema = (string)e.Attribute("schema"), Xml = funcUnzip(e.Value) }).ToList());
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// A docZip: base64 of the gzip of the XML.
        /// </summary>
        public static string funcUnzip(string pDocZip)
        {
            // Surrounding whitespace is trimmed before the base64 decode; the gunzipped bytes are
            // read as UTF-8.
            using (GZipStream varZip = new GZipStream(new MemoryStream(Convert.FromBase64String(pDocZip.Trim())), CompressionMode.Decompress))
            using (StreamReader varReader = new StreamReader(varZip, Encoding.UTF8))
            {
                return varReader.ReadToEnd();
            }
        }

        #endregion

        #region [SCAN]

        /// <summary>
        /// Every document of interest of the CNPJ after the last stored NSU: asks page after page
        /// until ultNSU reaches maxNSU or the service has no documents (137), storing each page
        /// and then its NSU. Values: Docs and Events (how many were new).
        /// </summary>
        public async Task<clsReturn> funcScanAsync(string pDocType, string pCnpj, string pUFCode, X509Certificate2 pCertificate)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            // Counts of newly stored documents and events; saves of already stored items do not
            // count.
            int varDocs = 0, varEvents = 0;

            try
            {
                // The scan starts after the last NSU stored for this type and branch.
                long varUltNsu = clsFunction.funcConvStrToLong(await funcGetLastNsuAsync(pDocType, pCnpj));
                long varMaxNsu;

                // For example, stored 100, then a page answers ultNSU 150 and maxNSU 300: 150 is
                // stored and the loop goes on; the next page answers 300, which is stored, and the
                // loop ends.
                do
                {
                    clsReturn varReturnPage = await funcRequestAsync(pDocType, pCnpj, pUFCode, pCertificate, varUltNsu.ToString());
                    // Request errors are copied and the scan stops with the stored NSU unchanged.
                    if (varReturnPage.HasError)
                    {
                        varclsReturnFunc.AddRange(varReturnPage);
                        break;
                    }

                    string varStat = varReturnPage.GetValue("cStat");
                    // 137 ends the scan quietly; Docs and Events keep what earlier pages counted.
                    if (clsFunction.IsEqual(varStat, consNoDocs)) break;
                    if (!clsFunction.IsEqual(varStat, consDocsFound))
                    {
                        varclsReturnFunc.AddError("9999", "DistribuicaoDFe " + pDocType + " " + pCnpj + ": " + varStat + " - " + varReturnPage.GetValue("xMotivo"), null);
                        break;
                    }

                    // Each document is saved on its own; its warnings and exceptions are gathered,
                    // but they do not stop the page or the scan.
                    foreach (clsDFeDocZip varDocZip in varReturnPage.GetObject<List<clsDFeDocZip>>("DocList"))
                    {
                        clsReturn varReturnSave = await funcSaveDocAsync(pDocType, pCnpj, varDocZip.Nsu, varDocZip.Xml);
                        varclsReturnFunc.AddRange(varReturnSave.Messages);
                        // Only new items count, split by IsEvent into events or documents.
                        if (varReturnSave.GetObject<bool>("New"))
                        {
                            if (varReturnSave.GetObject<bool>("IsEvent")) varEvents++; else varDocs++;
                        }
                    }

                    long varPageNsu = clsFunction.funcConvStrToLong(varReturnPage.GetValue("ultNSU"));
                    varMaxNsu = clsFunction.funcConvStrToLong(varReturnPage.GetValue("maxNSU"));
                    // If the answer does not move the NSU forward, the loop stops instead of
                    // asking for the same page again.
                    if (varPageNsu <= varUltNsu) break;
                    varUltNsu = varPageNsu;
                    // Saved only after all of the page's documents, so a failure before this line
                    // repeats the page on the next scan; funcSaveDocAsync then skips what is
                    // already stored.
                    await funcSetLastNsuAsync(pDocType, pCnpj, varUltNsu.ToString());
                }
                while (varUltNsu < varMaxNsu);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            // Added even after an error or exception, so partial progress is still reported.
            varclsReturnFunc.AddValue("Docs", varDocs);
            varclsReturnFunc.AddValue("Events", varEvents);
            return varclsReturnFunc;
        }

        #endregion

        #region [STORE]

        /// <summary>
        /// Stores one distributed XML for the branch: a document (procNFe, procCTe, procCTeOS or
        /// the resNFe summary) with its items, or an event (procEvento*, resEvento), which also
        /// marks the stored document (cancellation, the branch's own manifest). What is stored
        /// already is left as it is, except a summary that the whole document replaces. Values:
        /// New, IsEvent.
        /// </summary>
        public async Task<clsReturn> funcSaveDocAsync(string pDocType, string pCnpj, string pNsu, string pXml)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            bool varNew = false, varIsEvent = false;

            try
            {
                // XML that does not parse throws and is returned as an exception, with New false.
                XElement varRoot = XDocument.Parse(pXml).Root;
                string varRootName = varRoot.Name.LocalName;
                clsDataDoc varclsDataDoc = new clsDataDoc();

                // Events are recognised only by the root name: any procEvento* root, or resEvento.
                if (varRootName.StartsWith("procEvento") || varRootName == "resEvento")
                {
                    varIsEvent = true;
                    // A resEvento holds its fields on the root; a procEvento* holds them in its
                    // first infEvento.
                    XElement varInf = varRootName == "resEvento" ? varRoot : varRoot.Descendants().First(e => e.Name.LocalName == "infEvento");
                    // The key is chNFe, else chCTe, and the author is CNPJ, else CPF, of the
                    // event's infEvento. cStat is the last cStat in document order anywhere in the
                    // XML, or "" when there is none.
                    DocEvent varEvent = new DocEvent
                    {
                        Chave = funcFirst(varInf, "chNFe", "chCTe"),
                        TpEvento = funcText(varInf, "tpEvento"),
                        NSeqEvento = funcText(varInf, "nSeqEvento"),
                        Filial = pCnpj,
                        AutorID = funcFirst(varInf, "CNPJ", "CPF"),
                        DhEvento = funcDate(funcText(varInf, "dhEvento")),
                        cStat = varRoot.Descendants().LastOrDefault(e => e.Name.LocalName == "cStat")?.Value ?? "",
                        Nsu = pNsu,
                        XmlContent = pXml
                    };

                    clsDataDocEvent varclsDataEvent = new clsDataDocEvent();
                    // The event is stored once (its key has no branch); each branch's copy of the document gets its effect.
                    if (await varclsDataEvent.funcGetItemAsync(false, varEvent.Chave, varEvent.TpEvento, varEvent.NSeqEvento) == null)
                    {
                        await varclsDataEvent.funcInsertAsync(varEvent);
                        varNew = true;
                    }

                    // The effect is applied even when the event was already stored, so each
                    // branch's copy is marked. When the branch has no document with this key,
                    // nothing is marked, and a document stored later does not replay the event.
                    Document varDocEvt = await varclsDataDoc.funcGetItemByKeyAsync(pCnpj, varEvent.Chave);
                    if (varDocEvt != null)
                    {
                        // A cancellation sets Canceled to "X" and cStat to "101"; a manifest
                        // counts only when its author is this branch; other types rewrite the
                        // document unchanged.
                        if (clsFunction.IsEqual(varEvent.TpEvento, clsDFeCodes.consCancel)) { varDocEvt.Canceled = "X"; varDocEvt.cStat = "101"; }
                        else if (_clsDFeCodes.IsManifest(varEvent.TpEvento) && clsFunction.IsEqual(varEvent.AutorID, pCnpj)) varDocEvt.ManifCode = varEvent.TpEvento;
                        await varclsDataDoc.funcUpdateAsync(varDocEvt);
                    }
                    // Events end here; no items are read.
                    return varclsReturnFunc;
                }

                Document varDoc = funcReadHeader(varRoot);
                // Roots other than resNFe, or those without infNFe or infCte, give null and only a
                // warning, so the scan continues.
                if (varDoc == null)
                {
                    varclsReturnFunc.AddMessage(new clsMessage("W", "9999", "NSU " + pNsu + ": documento " + varRootName + " não tratado", null));
                    return varclsReturnFunc;
                }

                varDoc.Filial = pCnpj;
                varDoc.DocType = pDocType;
                varDoc.Nsu = pNsu;
                // Emitida is "X" when the emitter is this branch.
                varDoc.Emitida = clsFunction.IsEqual(varDoc.EmitID, pCnpj) ? "X" : "";

                Document varStored = await varclsDataDoc.funcGetItemByKeyAsync(pCnpj, varDoc.Chave);
                // Kept as stored when the stored copy has XML, or when the incoming one is a
                // summary. So a summary followed by the full document is replaced, while a full
                // document followed by a summary stays.
                if (varStored != null && (!clsFunction.IsEmpty(varStored.HasXml) || clsFunction.IsEmpty(varDoc.HasXml))) return varclsReturnFunc;

                if (varStored == null)
                {
                    await varclsDataDoc.funcInsertAsync(varDoc);
                    varNew = true;
                }
                else
                {
                    // A summary being replaced keeps its stored cancellation, if any, otherwise
                    // the one read from the new XML, and always its stored manifest code.
                    varDoc.Canceled = clsFunction.IsEmpty(varStored.Canceled) ? varDoc.Canceled : varStored.Canceled;
                    varDoc.ManifCode = varStored.ManifCode;
                    await varclsDataDoc.funcUpdateAsync(varDoc);
                }

                clsDataDocItem varclsDataItem = new clsDataDocItem();
                // Summaries have no det, so only full documents add items. An item already stored
                // under the same key and nItem is skipped, even when the header was just replaced.
                foreach (DocItem varItem in funcReadItems(varRoot, varDoc.Chave))
                {
                    if (await varclsDataItem.funcGetItemAsync(false, varItem.Chave, varItem.NItem) == null)
                        await varclsDataItem.funcInsertAsync(varItem);
                }
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddException(e);
            }
            finally
            {
                // In finally, so New and IsEvent are present on every path, including the early
                // returns and exceptions.
                varclsReturnFunc.AddValue("New", varNew);
                varclsReturnFunc.AddValue("IsEvent", varIsEvent);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// The header of a document or of its summary (resNFe), or null for other XML.
        /// </summary>
        public Document funcReadHeader(XElement pRoot)
        {
            // resNFe goes to the summary reader; every other root is tried as a full document.
            return pRoot.Name.LocalName == "resNFe" ? funcReadSummary(pRoot) : funcReadDocument(pRoot);
        }

        /// <summary>
        /// The header of a whole document (nfeProc, cteProc, cteOSProc), or null for other XML.
        /// </summary>
        private Document funcReadDocument(XElement pRoot)
        {
            // The first infNFe or infCte at any depth; a root with neither is not handled.
            XElement varInf = pRoot.Descendants().FirstOrDefault(e => e.Name.LocalName == "infNFe" || e.Name.LocalName == "infCte");
            if (varInf == null) return null;

            // The status comes from the protocol's infProt; it is empty when there is no protocol.
            string varStat = funcText(pRoot.Descendants().FirstOrDefault(e => e.Name.LocalName == "infProt"), "cStat");
            // The key keeps only the digits of the Id attribute, so a letter prefix is dropped.
            // cStat 101 sets Canceled "X", 110 or 301 to 303 set "D", and anything else sets "".
            Document varDoc = new Document
            {
                Chave = new string(((string)varInf.Attribute("Id") ?? "").Where(char.IsDigit).ToArray()),
                Model = funcText(varInf, "ide/mod"),
                Serie = funcText(varInf, "ide/serie"),
                DtEmi = funcDate(funcText(varInf, "ide/dhEmi")),
                cStat = varStat,
                Canceled = clsFunction.IsEqual(varStat, "101") ? "X" : clsFunction.IsEqual(varStat, "110", "301", "302", "303") ? "D" : "",
                HasXml = "X",
                EmitID = funcFirst(funcNode(varInf, "emit"), "CNPJ", "CPF"),
                DestinID = funcFirst(funcNode(varInf, "dest"), "CNPJ", "CPF"),
                XmlContent = pRoot.ToString(SaveOptions.DisableFormatting)
            };

            if (varInf.Name.LocalName == "infNFe")
            {
                // A missing total/ICMSTot gives null, and funcText turns each total into "".
                XElement varTot = funcNode(varInf, "total/ICMSTot");
                varDoc.Num = funcText(varInf, "ide/nNF");
                varDoc.TpDoc = funcText(varInf, "ide/tpNF");
                varDoc.FinNFe = funcText(varInf, "ide/finNFe");
                varDoc.ModFrete = funcText(varInf, "transp/modFrete");
                // CRT 1 or 2 sets the Simples Nacional flag.
                varDoc.IndSimplesNac = clsFunction.IsEqual(funcText(varInf, "emit/CRT"), "1", "2") ? "X" : "";
                varDoc.Valor = funcText(varTot, "vNF");
                varDoc.BaseICMS = funcText(varTot, "vBC");
                varDoc.ValorICMS = funcText(varTot, "vICMS");
                varDoc.VlrBCST = funcText(varTot, "vBCST");
                varDoc.VlrTotST = funcText(varTot, "vST");
                varDoc.VlrTotProd = funcText(varTot, "vProd");
                varDoc.VlrTotDesc = funcText(varTot, "vDesc");
                varDoc.VlrTotFrete = funcText(varTot, "vFrete");
                varDoc.VlrTotSeg = funcText(varTot, "vSeg");
                varDoc.VlrTotOutro = funcText(varTot, "vOutro");
                varDoc.VlrTotIPI = funcText(varTot, "vIPI");
                varDoc.VlrTotIPIDevol = funcText(varTot, "vIPIDevol");
            }
            else
            {
                // The ICMS child group changes with the tax situation, so its values are found at
                // any depth with funcFind.
                XElement varIcms = funcNode(varInf, "imp/ICMS");
                varDoc.Num = funcText(varInf, "ide/nCT");
                // For a CT-e, both TpDoc and FinNFe take tpCTe.
                varDoc.TpDoc = varDoc.FinNFe = funcText(varInf, "ide/tpCTe");
                varDoc.RemeteID = funcFirst(funcNode(varInf, "rem"), "CNPJ", "CPF");
                varDoc.Valor = funcText(varInf, "vPrest/vTPrest");
                varDoc.BaseICMS = funcFind(varIcms, "vBC");
                varDoc.ValorICMS = funcFind(varIcms, "vICMS");
                varDoc.BaseICMSOutraUF = funcFind(varIcms, "vBCOutraUF");
                varDoc.ValorICMSOutraUF = funcFind(varIcms, "vICMSOutraUF");
                varDoc.IndSimplesNac = clsFunction.IsEqual(funcFind(varIcms, "indSN"), "1") ? "X" : "";

                // Taker: toma3/toma4 of the CT-e (0 sender, 1 shipper, 2 receiver, 3 recipient).
                XElement varToma4 = funcNode(varInf, "ide/toma4");
                // toma3/toma is tried first, then toma/toma.
                string varToma = funcFirst(funcNode(varInf, "ide"), "toma3/toma", "toma/toma");
                string varTomaPart = varToma == "0" ? "rem" : varToma == "1" ? "exped" : varToma == "2" ? "receb" : varToma == "3" ? "dest" : "";
                // toma4 carries its own ID. Otherwise the code picks the part; an unknown code
                // gives an empty path, which matches no element, so TomaID becomes "".
                varDoc.TomaID = varToma4 != null ? funcFirst(varToma4, "CNPJ", "CPF") : funcFirst(funcNode(varInf, varTomaPart), "CNPJ", "CPF");
            }

            return varDoc;
        }

        /// <summary>
        /// The summary of an NF-e (resNFe): the branch has no XML of it yet (HasXml empty).
        /// </summary>
        private Document funcReadSummary(XElement pRoot)
        {
            // The key and status come from direct children of resNFe.
            string varChave = funcText(pRoot, "chNFe");
            string varSit = funcText(pRoot, "cSitNFe");
            // For a 44-character key, characters 23 to 25 give Serie and 26 to 34 give Num; any
            // other length leaves both empty. cSitNFe 3 sets "X", 2 sets "D". The empty HasXml is
            // what lets the full document replace this summary later.
            return new Document
            {
                Chave = varChave,
                Model = clsFunction.funcGetDFeModel(varChave),
                Serie = varChave.Length == 44 ? varChave.Substring(22, 3) : "",
                Num = varChave.Length == 44 ? varChave.Substring(25, 9) : "",
                DtEmi = funcDate(funcText(pRoot, "dhEmi")),
                EmitID = funcFirst(pRoot, "CNPJ", "CPF"),
                TpDoc = funcText(pRoot, "tpNF"),
                Valor = funcText(pRoot, "vNF"),
                Canceled = varSit == "3" ? "X" : varSit == "2" ? "D" : "",
                HasXml = ""
            };
        }

        /// <summary>
        /// One DocItem per det at any depth, numbered by its nItem attribute. The item's ICMS
        /// values are searched at any depth, since their group varies.
        /// </summary>
        private List<DocItem> funcReadItems(XElement pRoot, string pChave)
        {
            return pRoot.Descendants().Where(e => e.Name.LocalName == "det").Select(d => new DocItem
            {
                Chave = pChave,
                NItem = (string)d.Attribute("nItem"),
                CProd = funcText(d, "prod/cProd"),
                XProd = funcText(d, "prod/xProd"),
                NCM = funcText(d, "prod/NCM"),
                CFOP = funcText(d, "prod/CFOP"),
                QCom = funcText(d, "prod/qCom"),
                vProd = funcText(d, "prod/vProd"),
                ICMSBase = funcFind(funcNode(d, "imposto/ICMS"), "vBC"),
                ICMSValor = funcFind(funcNode(d, "imposto/ICMS"), "vICMS"),
                ICMSCredSnValor = funcFind(funcNode(d, "imposto/ICMS"), "vCredICMSSN")
            }).ToList();
        }

        #endregion

        #region [XML]

        // The child reached by a path of local names ("ide/mod"), or null.
        private static XElement funcNode(XElement pNode, string pPath)
        {
            // Each segment steps one level down to the first direct child with that local name,
            // ignoring namespaces; once a step finds nothing, the node stays null to the end.
            foreach (string varName in pPath.Split('/'))
                pNode = pNode?.Elements().FirstOrDefault(e => e.Name.LocalName == varName);
            return pNode;
        }

        private static string funcText(XElement pNode, string pPath)
        {
            // A missing node or path gives "" rather than null, so callers can test or concatenate
            // without checks.
            return funcNode(pNode, pPath)?.Value ?? string.Empty;
        }

        // The first path of the list that has text.
        private static string funcFirst(XElement pNode, params string[] pPathList)
        {
            // For example, funcFirst(emit, "CNPJ", "CPF") gives the CNPJ when it has text,
            // otherwise the CPF, and "" when both are empty.
            return pPathList.Select(p => funcText(pNode, p)).FirstOrDefault(v => !clsFunction.IsEmpty(v)) ?? string.Empty;
        }

        // The first descendant of the name at any depth (the ICMS group varies by tax situation).
        private static string funcFind(XElement pNode, string pName)
        {
            // A null start node gives "".
            return pNode?.Descendants().FirstOrDefault(e => e.Name.LocalName == pName)?.Value ?? string.Empty;
        }

        // Dates as stored: "yyyy-MM-ddTHH:mm:ss" (the time zone of the XML is dropped).
        private static string funcDate(string pDate)
        {
            // A 25-character value with an offset keeps its first 19 characters; shorter values,
            // including "", pass unchanged.
            return pDate.Length > 19 ? pDate.Substring(0, 19) : pDate;
        }

        #endregion
    }
}
