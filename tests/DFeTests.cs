/*
 * Tests the fiscal service's scan of distribution documents from end to end, plus the access-key
 * check digit and model helpers. The scan test writes XML files into a temp folder and starts a
 * local HTTP process from sefaz.exe on that folder. It points the NFe and CTe URL parameters at
 * the process and registers companies with certificates and scan tasks. It then calls the
 * service's private scan method through reflection and checks the document table, the tasks'
 * results and the stored NSUs. The static helpers build the keys and XML strings, and Dispose
 * stops the process and removes the folder after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using data.fiscal.io;
using Service;
using srv.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// The DFe scan of the service (S2) against the tax authority's stand-in, and the rules of the
    /// access key. The A1 certificates of tests/data were made once with openssl (self-signed,
    /// passwords teste1/teste2).
    /// </summary>
    public class DFeTests : IDisposable
    {
        private const string consNFe = "http://www.portalfiscal.inf.br/nfe";
        private const string consCTe = "http://www.portalfiscal.inf.br/cte";
        /// <summary>
        /// A new GUID for each instance keeps the folder unique, so parallel tests or leftovers
        /// from an interrupted run never share files with the process.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "fiscalio-sefaz-" + Guid.NewGuid().ToString("N"));
        private Process _Sefaz;

        public void Dispose()
        {
            // Only a process that is still running is killed, because the scan test may already
            // have killed it.
            if (_Sefaz != null && !_Sefaz.HasExited) _Sefaz.Kill();
            // The delete is recursive and removes the written XML files; the folder exists only
            // once the scan test has created it.
            if (Directory.Exists(_Folder)) Directory.Delete(_Folder, true);
        }

        #region [HELPERS]

        /// <summary>
        /// Joins fixed parts, the emitter CNPJ, the model, series "001", the number padded to nine
        /// digits (7 becomes "000000007"), a "1" and a fixed code, then appends the check digit
        /// that clsDFeNumService computes. With a 14-character CNPJ the number starts at offset 25,
        /// where funcNFe and funcCTe read it back.
        /// </summary>
        internal static string funcKey(string pEmit, string pModel, int pNum)
        {
            string varKey = "35" + "2405" + pEmit + pModel + "001" + pNum.ToString("D9") + "1" + "12345678";
            return varKey + new clsDFeNumService().funcGetDigit(varKey);
        }

        /// <summary>
        /// Starts stubs/sefaz on the folder; its base URL.
        /// </summary>
        private string funcStartSefaz()
        {
            int varPort = TestDb.funcFreePort();
            string varExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sefaz.exe");
            // Under Mono the exe is not started directly but passed, quoted, as the first argument
            // to the mono runner; otherwise the exe gets only the port and the folder.
            bool varMono = Type.GetType("Mono.Runtime") != null;
            _Sefaz = Process.Start(new ProcessStartInfo(varMono ? "mono" : varExe, (varMono ? "\"" + varExe + "\" " : "") + varPort + " \"" + _Folder + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true });
            // ReadLine blocks until the process prints its first line, and that line must start
            // with "sefaz:", so no request is sent before the process is up.
            Assert.StartsWith("sefaz:", _Sefaz.StandardOutput.ReadLine());
            // Drains the rest of the redirected output in the background, so the pipe buffer never
            // fills and stalls the process.
            Task.Run(() => _Sefaz.StandardOutput.ReadToEnd());
            return "http://127.0.0.1:" + varPort + "/";
        }

        private void funcWrite(string pName, string pXml)
        {
            // Each call adds one file, pName.xml, to the folder the process serves; names must be
            // distinct or a later call overwrites the earlier file.
            File.WriteAllText(Path.Combine(_Folder, pName + ".xml"), pXml);
        }

        internal static string funcNFe(string pKey, string pEmit, string pDest, int pItems)
        {
            // Builds one det per item, each worth 10.00 with ICMS of 1.80, so the totals below
            // scale with pItems.
            string varDet = string.Concat(Enumerable.Range(1, pItems).Select(i => "<det nItem=\"" + i + "\"><prod><cProd>P" + i + "</cProd><xProd>ITEM " + i +
                "</xProd><NCM>84713012</NCM><CFOP>5102</CFOP><qCom>1.0000</qCom><vProd>10.00</vProd></prod><imposto><ICMS><ICMS00><CST>00</CST><vBC>10.00</vBC>" +
                "<pICMS>18.00</pICMS><vICMS>1.80</vICMS></ICMS00></ICMS></imposto></det>"));
            // nNF is parsed from the key, so "000000007" becomes 7. With pItems 2, vBC, vProd and
            // vNF are "20.00", and vICMS is 3.6 formatted with the invariant culture as "3.60",
            // never with a comma.
            return "<nfeProc xmlns=\"" + consNFe + "\" versao=\"4.00\"><NFe><infNFe Id=\"NFe" + pKey + "\" versao=\"4.00\"><ide><cUF>35</cUF><mod>55</mod><serie>1</serie>" +
                "<nNF>" + int.Parse(pKey.Substring(25, 9)) + "</nNF><dhEmi>2024-05-10T10:00:00-03:00</dhEmi><tpNF>1</tpNF><finNFe>1</finNFe></ide>" +
                "<emit><CNPJ>" + pEmit + "</CNPJ><xNome>EMITENTE</xNome><CRT>3</CRT></emit><dest><CNPJ>" + pDest + "</CNPJ><xNome>DESTINATARIO</xNome></dest>" + varDet +
                "<total><ICMSTot><vBC>" + (10 * pItems) + ".00</vBC><vICMS>" + (1.8 * pItems).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
                "</vICMS><vProd>" + (10 * pItems) + ".00</vProd><vNF>" + (10 * pItems) + ".00</vNF></ICMSTot></total><transp><modFrete>9</modFrete></transp></infNFe></NFe>" +
                "<protNFe versao=\"4.00\"><infProt><chNFe>" + pKey + "</chNFe><cStat>100</cStat></infProt></protNFe></nfeProc>";
        }

        internal static string funcCancel(string pKey, string pAutor)
        {
            // Builds a cancellation event (tpEvento 110111) for pKey, written by pAutor; its Id
            // joins the event code, the key and sequence "01".
            return "<procEventoNFe xmlns=\"" + consNFe + "\" versao=\"1.00\"><evento versao=\"1.00\"><infEvento Id=\"ID110111" + pKey + "01\"><cOrgao>35</cOrgao>" +
                "<CNPJ>" + pAutor + "</CNPJ><chNFe>" + pKey + "</chNFe><dhEvento>2024-05-11T09:00:00-03:00</dhEvento><tpEvento>110111</tpEvento><nSeqEvento>1</nSeqEvento>" +
                "</infEvento></evento><retEvento versao=\"1.00\"><infEvento><cStat>135</cStat><chNFe>" + pKey + "</chNFe></infEvento></retEvento></procEventoNFe>";
        }

        private static string funcSummary(string pKey, string pEmit)
        {
            // Builds a summary with only the key, emitter and value and no infNFe body; the test
            // expects the row stored from it to have no XML flag.
            return "<resNFe xmlns=\"" + consNFe + "\" versao=\"1.01\"><chNFe>" + pKey + "</chNFe><CNPJ>" + pEmit + "</CNPJ><xNome>EMITENTE</xNome>" +
                "<dhEmi>2024-05-12T08:00:00-03:00</dhEmi><tpNF>1</tpNF><vNF>99.90</vNF><cSitNFe>1</cSitNFe></resNFe>";
        }

        private static string funcManifest(string pKey, string pAutor)
        {
            // Shaped like funcCancel but with event code 210210, which the test expects to become
            // the document's ManifCode.
            return "<procEventoNFe xmlns=\"" + consNFe + "\" versao=\"1.00\"><evento versao=\"1.00\"><infEvento Id=\"ID210210" + pKey + "01\"><cOrgao>91</cOrgao>" +
                "<CNPJ>" + pAutor + "</CNPJ><chNFe>" + pKey + "</chNFe><dhEvento>2024-05-12T09:00:00-03:00</dhEvento><tpEvento>210210</tpEvento><nSeqEvento>1</nSeqEvento>" +
                "</infEvento></evento><retEvento versao=\"1.00\"><infEvento><cStat>135</cStat><chNFe>" + pKey + "</chNFe></infEvento></retEvento></procEventoNFe>";
        }

        private static string funcCTe(string pKey, string pEmit, string pRem, string pDest)
        {
            // Builds a CT-e with an emitter, a sender (rem) and a recipient (dest); the test
            // expects it to be stored for the company named as rem or dest.
            return "<cteProc xmlns=\"" + consCTe + "\" versao=\"4.00\"><CTe><infCte Id=\"CTe" + pKey + "\" versao=\"4.00\"><ide><cUF>35</cUF><mod>57</mod>" +
                "<serie>1</serie><nCT>" + int.Parse(pKey.Substring(25, 9)) + "</nCT><dhEmi>2024-05-10T11:00:00-03:00</dhEmi><tpCTe>0</tpCTe><toma3><toma>3</toma></toma3></ide>" +
                "<emit><CNPJ>" + pEmit + "</CNPJ></emit><rem><CNPJ>" + pRem + "</CNPJ></rem><dest><CNPJ>" + pDest + "</CNPJ></dest><vPrest><vTPrest>50.00</vTPrest></vPrest>" +
                "<imp><ICMS><ICMS00><CST>00</CST><vBC>50.00</vBC><pICMS>12.00</pICMS><vICMS>6.00</vICMS></ICMS00></ICMS></imp></infCte></CTe>" +
                "<protCTe versao=\"4.00\"><infProt><chCTe>" + pKey + "</chCTe><cStat>100</cStat></infProt></protCTe></cteProc>";
        }

        /// <summary>
        /// A company of the service with its certificate stored as the program stores it.
        /// </summary>
        private static async Task<FilialView> funcAddFilialAsync(string pCnpj, string pWorkProc, string pCertifType, string pPfx, string pPassword)
        {
            // A3 companies pass a null file and keep an empty serial, so no certificate row is
            // written for them.
            string varSerial = "";
            if (pPfx != null)
            {
                byte[] varPfx = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", pPfx));
                varSerial = new X509Certificate2(varPfx, pPassword).SerialNumber;
                clsDataCertContent varclsDataCert = new clsDataCertContent();
                // Inserts only when the serial is not stored yet, so a second company using the
                // same pfx shares the first one's row; the password is stored encrypted.
                if (await varclsDataCert.funcGetItemByKeyAsync(varSerial) == null)
                    await varclsDataCert.funcInsertAsync(new CertContent { Serial = varSerial, Content = Convert.ToBase64String(varPfx), Password = new clsSecurity().funcEncryptTextSymetric(pPassword, false) });
            }
            // Estado "35" matches the cUF written into the generated documents.
            FilialView varclsFilial = new FilialView { CNPJ = pCnpj, Nome = "EMPRESA " + pCnpj, Estado = "35", CertifType = pCertifType, Certificado = varSerial, WorkProcIdent = pWorkProc };
            await new clsDataFilial().funcInsertAsync(varclsFilial);
            // Creates the company's scan tasks, which funcMakeDueAsync and the task assertions
            // rely on.
            await new clsTaskScheduler().funcSyncTaskToScanDocAsync(varclsFilial, true);
            return varclsFilial;
        }

        /// <summary>
        /// One tick of the scan timer of the type: FiscalService.funcScanDFeAsync, as the tick
        /// calls it, for the service of the WorkProc.
        /// </summary>
        private static async Task<clsReturn> funcTickAsync(FiscalService pService, string pDocType)
        {
            // The scan method is private and is looked up by name; a rename or a parameter change
            // makes GetMethod return null and Invoke fail.
            MethodInfo varScan = typeof(FiscalService).GetMethod("funcScanDFeAsync", BindingFlags.NonPublic | BindingFlags.Instance);
            // Invoke returns object, so the result is cast to the task type before it is awaited.
            return await (Task<clsReturn>)varScan.Invoke(pService, new object[] { pDocType });
        }

        /// <summary>
        /// The scan tasks of the companies come due again (as when their interval has passed).
        /// </summary>
        private static async Task funcMakeDueAsync(params string[] pCnpjList)
        {
            clsDataTaskAction varclsDataTask = new clsDataTaskAction();
            foreach (string varCnpj in pCnpjList)
                foreach (TaskAction varTask in await varclsDataTask.funcGetListByActionAsync(clsTaskManager.consScanTask, varCnpj))
                {
                    // Sets the time one minute in the past, in the task manager's own date format,
                    // so that funcTryGetDate can parse it back and the task counts as due.
                    varTask.NextRun = DateTimeOffset.Now.AddMinutes(-1).ToString(clsTaskManager.consDateFormat);
                    await varclsDataTask.funcUpdateAsync(varTask);
                }
        }

        private static async Task<int> funcCountAsync(string pFilial, string pDocType)
        {
            // Counts rows straight from the document table, apart from the data classes under
            // test.
            using (intDatabase varDatabase = await new clsDbaFactory().funcGetClassAsync())
                return Convert.ToInt32(await varDatabase.funcEscalarAsync("SELECT COUNT(*) FROM document WHERE filial = @filial AND doctype = @doctype",
                    new Dictionary<string, object> { { "filial", pFilial }, { "doctype", pDocType } }));
        }

        #endregion

        /// <summary>
        /// Writes every document first, then starts the process, registers four companies under one
        /// WorkProc and runs NFe, CTe, unsupported-type and failing ticks in that order, each step
        /// depending on the state the previous one left.
        /// </summary>
        [Fact]
        public async Task S2_ScanTicks_StoreEachCompanysDocumentsOnce()
        {
            TestDb.funcUse();
            Directory.CreateDirectory(_Folder);
            string varWorkProc = "DFE-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // varDummy is cut to 12 characters; the tick is expected to leave it out even though
            // it has a valid certificate.
            string varA = TestDb.funcNewCnpj(), varB = TestDb.funcNewCnpj(), varA3 = TestDb.funcNewCnpj(), varDummy = TestDb.funcNewCnpj().Substring(0, 12);
            string varSupplier = TestDb.funcNewCnpj(), varCarrier = TestDb.funcNewCnpj();

            // 52 NF-e to A (two pages of the service: 50 + 2), the cancellation of the first, one
            // NF-e issued by B, the summary of one that B acknowledged (its manifest event), one
            // NF-e to the A3 company; a CT-e each.
            List<string> varKeysA = Enumerable.Range(1, 52).Select(i => funcKey(varSupplier, "55", i)).ToList();
            // Writes files a000 to a051, each holding a two-item NF-e from the supplier to A.
            for (int i = 0; i < varKeysA.Count; i++) funcWrite("a" + i.ToString("D3"), funcNFe(varKeysA[i], varSupplier, varA, 2));
            funcWrite("b001", funcCancel(varKeysA[0], varSupplier));
            // Number 900 is only ever sent as a summary and a manifest, never as a full NF-e.
            string varKeyB = funcKey(varB, "55", 7), varKeyRes = funcKey(varSupplier, "55", 900);
            funcWrite("b002", funcNFe(varKeyB, varB, varSupplier, 1));
            funcWrite("b003", funcSummary(varKeyRes, varSupplier));
            // This NF-e is addressed to A3, which the tick never scans, so it ends up stored
            // nowhere.
            funcWrite("b004", funcNFe(funcKey(varSupplier, "55", 901), varSupplier, varA3, 1));
            funcWrite("b005", funcManifest(varKeyRes, varB));
            // NF-e 102, issued by A to B, and A's cancellation of it: each company's copy is cancelled.
            string varKeyAB = funcKey(varA, "55", 102);
            funcWrite("b006", funcNFe(varKeyAB, varA, varB, 1));
            funcWrite("b007", funcCancel(varKeyAB, varA));
            funcWrite("c001", funcCTe(funcKey(varCarrier, "57", 1), varCarrier, varA, varSupplier));
            funcWrite("c002", funcCTe(funcKey(varCarrier, "57", 2), varCarrier, varSupplier, varB));
            // The process starts only after all the first tick's files are written.
            string varUrl = funcStartSefaz();

            clsDataParameter varclsDataParam = new clsDataParameter();
            // The endpoint is kept per type under consUrlParam followed by the type name.
            await varclsDataParam.funcSetAsync(clsDFeDistInService.consUrlParam + "NFe", varUrl + "NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx");
            await varclsDataParam.funcSetAsync(clsDFeDistInService.consUrlParam + "CTe", varUrl + "CTeDistribuicaoDFe/CTeDistribuicaoDFe.asmx");

            await funcAddFilialAsync(varA, varWorkProc, "A1", "a1_empresa1.pfx", "teste1");
            await funcAddFilialAsync(varB, varWorkProc, "A1", "a1_empresa2.pfx", "teste2");
            await funcAddFilialAsync(varA3, varWorkProc, "A3", null, null);
            await funcAddFilialAsync(varDummy, varWorkProc, "A1", "a1_empresa1.pfx", "teste1");
            // The certificates must load before any tick signs requests with them.
            Assert.False((await clsSingleCertificates.Instance.funcInitializeAsync(true)).HasError);

            FiscalService varService = new FiscalService();
            // Sets by reflection the private fields that service start-up would set; the WorkProc
            // ident links this service to the companies inserted with it.
            typeof(FiscalService).GetField("varclsWorkProc", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(varService, new WorkProc { Ident = varWorkProc, Name = varWorkProc, SrvType = "Server" });
            typeof(FiscalService).GetField("varclsTraceService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(varService, new clsTraceService());
            // The logger is static, so it is set only when no earlier test has set it.
            if (FiscalService.varclsLogger == null) FiscalService.varclsLogger = new clsLogService().funcGetLogger(varWorkProc);

            // NF-e tick: A and B only (the A3 and the dummy company are left out).
            clsReturn varReturn = await funcTickAsync(varService, "NFe");
            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            // The first message starting with "INICIO" lists the scanned CNPJs, each in quotes.
            string varList = varReturn.Messages.First(m => m.Message.StartsWith("INICIO")).Message;
            Assert.True(varList.Contains("'" + varA + "'") && varList.Contains("'" + varB + "'") && !varList.Contains(varA3) && !varList.Contains(varDummy), varList);
            // 53 for A: the 52 NF-e addressed to it plus NF-e 102 that it issued; cancellations
            // add no rows.
            Assert.Equal(53, await funcCountAsync(varA, "NFe"));
            // 3 for B: its own NF-e, the summary and NF-e 102.
            Assert.Equal(3, await funcCountAsync(varB, "NFe"));
            Assert.Equal(0, await funcCountAsync(varA3, "NFe"));

            clsDataDoc varclsDataDoc = new clsDataDoc();
            Document varFirst = await varclsDataDoc.funcGetItemByKeyAsync(varA, varKeysA[0]);
            // Marked as cancelled by the event in b001.
            Assert.Equal("X", varFirst.Canceled);
            Assert.Equal(varSupplier, varFirst.EmitID);
            // 20.00 because the document was built with two items of 10.00.
            Assert.Equal("20.00", varFirst.Valor);
            Assert.Equal("X", varFirst.HasXml);
            // The last of the 52 documents has its two det lines stored as items.
            Assert.Equal(2, (await new clsDataDocItem().funcGetListByChaveAsync(varKeysA[51])).Count);
            // Emitida marks the NF-e that B issued itself.
            Assert.Equal("X", (await varclsDataDoc.funcGetItemByKeyAsync(varB, varKeyB)).Emitida);
            Assert.Equal("X", (await varclsDataDoc.funcGetItemByKeyAsync(varA, varKeyAB)).Canceled);
            Assert.Equal("X", (await varclsDataDoc.funcGetItemByKeyAsync(varB, varKeyAB)).Canceled);
            Document varSummary = await varclsDataDoc.funcGetItemByKeyAsync(varB, varKeyRes);
            Assert.True(clsFunction.IsEmpty(varSummary.HasXml));
            Assert.Equal("210210", varSummary.ManifCode);
            clsDFeDistInService varclsDistIn = new clsDFeDistInService();
            // The NSUs match the number of files that concern each company: A has 52 + b001 + b006
            // + b007 = 55, and B has b002, b003, b005, b006 and b007 = 5.
            Assert.Equal("000000000000055", await varclsDistIn.funcGetLastNsuAsync("NFe", varA));
            Assert.Equal("000000000000005", await varclsDistIn.funcGetLastNsuAsync("NFe", varB));

            // The task moved on: not due on the next tick, due again after its interval, and then
            // asks from the stored NSU, storing nothing twice.
            TaskAction varTask = (await new clsDataTaskAction().funcGetListByActionAsync(clsTaskManager.consScanTask, varA)).First(t => t.DocType == "NFe");
            // LastResult begins with the count stored by the tick: 53.
            Assert.StartsWith("OK 53 doc(s), ", varTask.LastResult);
            Assert.True(clsTaskManager.funcTryGetDate(varTask.NextRun, out DateTimeOffset varNext) && varNext > DateTimeOffset.Now);
            // Writes NF-e number 53 for A after the first tick, so only a scan that resumes from
            // the stored NSU can find it alone.
            funcWrite("d001", funcNFe(funcKey(varSupplier, "55", 53), varSupplier, varA, 1));
            // Without this step the tasks are not due, and the tick would skip both companies.
            await funcMakeDueAsync(varA, varB);
            varReturn = await funcTickAsync(varService, "NFe");
            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            // 54: the one new document is added and none of the 53 is stored again.
            Assert.Equal(54, await funcCountAsync(varA, "NFe"));
            Assert.Equal(3, await funcCountAsync(varB, "NFe"));
            // 56: one more file now concerns A.
            Assert.Equal("000000000000056", await varclsDistIn.funcGetLastNsuAsync("NFe", varA));

            // CT-e tick: each company's CT-e.
            varReturn = await funcTickAsync(varService, "CTe");
            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            // c001 names A as sender and c002 names B as recipient.
            Assert.Equal(1, await funcCountAsync(varA, "CTe"));
            Assert.Equal(1, await funcCountAsync(varB, "CTe"));

            // The types the distribution does not serve: their tasks and the tick's warning (which
            // the tick logs) say so.
            foreach (string varType in new[] { "NFCe", "MDFe", "CFe", "NFSe" })
            {
                varReturn = await funcTickAsync(varService, varType);
                // For each unsupported type the tick returns a W message for A, and the task's
                // LastResult holds "W " followed by the same text.
                Assert.Contains(varReturn.Messages, m => m.Type == "W" && m.Message == varType + " " + varA + ": sem serviço de distribuição de " + varType + " para buscar.");
                Assert.Equal("W sem serviço de distribuição de " + varType + " para buscar.", (await new clsDataTaskAction().funcGetListByActionAsync(clsTaskManager.consScanTask, varA)).First(t => t.DocType == varType).LastResult);
            }

            // The service unreachable: an error for each company, both scanned.
            _Sefaz.Kill();
            // Waiting for the exit ensures the port is closed before the tick runs.
            _Sefaz.WaitForExit();
            await funcMakeDueAsync(varA, varB);
            varReturn = await funcTickAsync(varService, "NFe");
            // Each company gets its own error tagged with its CNPJ, so a failure for A does not
            // stop B from being tried.
            Assert.Contains(varReturn.Messages, m => m.Type == "E" && m.Tag == varA);
            Assert.Contains(varReturn.Messages, m => m.Type == "E" && m.Tag == varB);
            foreach (string varCnpj in new[] { varA, varB })
                Assert.StartsWith("E ", (await new clsDataTaskAction().funcGetListByActionAsync(clsTaskManager.consScanTask, varCnpj)).First(t => t.DocType == "NFe").LastResult);
            // Still 54: the failed tick stores nothing.
            Assert.Equal(54, await funcCountAsync(varA, "NFe"));
        }

        /// <summary>
        /// Checks the check digit on valid, altered and short keys, then reads the model from a
        /// full key or a bare code.
        /// </summary>
        [Fact]
        public void AccessKey_CheckDigitAndModel()
        {
            clsDFeNumService varclsNum = new clsDFeNumService();
            // The key of the NF-e manual's example.
            Assert.True(varclsNum.funcIsDigitOk("52060433009911002506550120000007800267301615"));
            // Same key with the last digit changed from 5 to 4.
            Assert.False(varclsNum.funcIsDigitOk("52060433009911002506550120000007800267301614"));
            // One character short of 44, so it fails whatever its digits.
            Assert.False(varclsNum.funcIsDigitOk("5206043300991100250655012000000780026730161"));
            // Weights 2..9 from the right, again 2 after 9; 11 - remainder, 10 and 11 give 0.
            Assert.True(varclsNum.funcIsDigitOk(new string('0', 42) + "19"));
            // The key above, 42 zeros and "19", gives a sum of 1×2 = 2 and a digit of 11 − 2 = 9;
            // here 6×2 = 12 leaves remainder 1, and 11 − 1 = 10 becomes 0.
            Assert.True(varclsNum.funcIsDigitOk(new string('0', 42) + "60"));
            // Sum 0, remainder 0, 11 − 0 = 11 becomes 0.
            Assert.True(varclsNum.funcIsDigitOk(new string('0', 44)));
            // The 1 is the ninth body digit from the right, where the weight goes back to 2: sum
            // 2, digit 9.
            Assert.True(varclsNum.funcIsDigitOk(new string('0', 34) + "100000000" + "9"));

            string varNFe = "52060433009911002506550120000007800267301615";
            // The model is read at offsets 20 and 21, which gives "55" for this key.
            Assert.Equal("55", clsFunction.funcGetDFeModel(varNFe));
            // A string too short to be a key yields "".
            Assert.Equal("", clsFunction.funcGetDFeModel("55"));
            // funcIsNFe accepts either a bare model code or a full key.
            Assert.True(clsFunction.funcIsNFe("55") && clsFunction.funcIsNFe(varNFe));
            Assert.False(clsFunction.funcIsNFCe(varNFe) || clsFunction.funcIsNFe("57"));
            Assert.True(clsFunction.funcIsNFCe("65") && clsFunction.funcIsCTe("57") && clsFunction.funcIsCTeOs("67") && clsFunction.funcIsBPe("63") && clsFunction.funcIsCFeSat("59"));
            // Splicing "57" at offset 20 leaves the check digit wrong, yet funcIsCTe still accepts
            // the key, so it checks only the model.
            Assert.True(clsFunction.funcIsCTe(varNFe.Substring(0, 20) + "57" + varNFe.Substring(22)));
        }
    }
}
