/*
 * Checks a D100 line against the stored transport document it names, and against a referenced
 * document when the line carries one. funcExecuteAsync parses the line and continues only for
 * models accepted by funcIsCTe, funcIsCTeOs or funcIsBPe. It loads the document by key and runs
 * the duplicate and status checks before the situation code decides whether the remaining checks
 * apply. For the other situations it compares line values with the stored document, checks
 * indicators, manifestation and links, and saves the link. It then handles the referenced key and
 * finally checks the main document for a missing D100 link. Every step returns a clsReturn merged
 * into one result, and mismatches are recorded through funcAddAuditAsync.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
    public class clsEfdIcmsIpi007D100: clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Current line position, set on each run and returned by funcLinePos.
        /// </summary>
        private string _LinePos = string.Empty;

        public clsEfdIcmsIpi007D100()
        {

        }

        /// <summary>
        /// Raw text of one D100 line as read by funcGetDocLine. DocSerie and DocNum are zero-padded
        /// to three and nine characters there; the other fields stay as read.
        /// </summary>
        protected struct strDocLine
        {
            public string IndOper;
            public string IndEmit;
            public string CodPart;
            public string DocModel;
            public string DocSitua;
            public string DocSerie;
            public string DocNum;
            public string DocKey;
            public string DocDate;
            public string DocDtSrv;
            public string TipoDoc;
            public string DocKeyRef;
            public string DocValue;
            public string DocVlrDesc;
            public string DocIndFrt;
            public string DocVlrMerc;
            public string DocVlrBcIcms;
            public string DocVlrIcms;
        }

        protected override string funcObjPart()
        {
            return "D100";
        }

        protected override string funcLinePos()
        {
            return _LinePos;
        }

        /// <summary>
        /// Runs the checks in a fixed order. Each step's result is added to the returned one, so it
        /// gathers every step that ran, and the exception that stopped the run.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine,
            long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // The three model tests are tried in turn, and the first one that accepts stops
                // the rest, so the line passes if any of them accepts its model.
                bool varIsTransport=false;
                _LinePos = pLinePos.ToString();

                strDocLine varDocLine = funcGetDocLine(pDocLine);

                varIsTransport = clsFunction.funcIsCTe(varDocLine.DocModel);
                if  (!(varIsTransport))
                {
                    varIsTransport = clsFunction.funcIsCTeOs(varDocLine.DocModel);
                }
                if  (!(varIsTransport))
                {
                    varIsTransport = clsFunction.funcIsBPe(varDocLine.DocModel);
                }
            
                
                // Any other model ends the run with an empty result.
                if (!(varIsTransport))
                {
                    return varclsReturnFunc;
                }

                // The existence result becomes the base result, so its entries and the DocHeader
                // and ItemList objects are kept.
                varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
                if (varclsDoc == null)
                {
                    return varclsReturnFunc;
                }

                // Defaulted to an empty list so funcCheckDocValuesAsync always hands a non-null
                // list to funcSimplesIcmsData.
                List<DocItem> varclsItemList = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                if (varclsItemList == null)
                {
                    varclsItemList = new List<DocItem>();
                }

                // The duplicate and status checks run for every situation code, before the
                // situation filters below, and both receive the line's code.
                varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));

                varclsReturnFunc.AddRange(await funcAbsCheckDocStatusAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));

                // Situation codes 02, 03, 04 and 05 stop here: their duplicate and status results
                // are returned, but no values, indicators, manifestation or links are checked.
                if (clsFunction.IsEqual(varDocLine.DocSitua, "02", "03", false))
                {
                    return varclsReturnFunc;
                }

                if (clsFunction.IsEqual(varDocLine.DocSitua, "04", "05", false))
                {
                    return varclsReturnFunc;
                }

                // From here on, each step adds its result whether or not an earlier step recorded
                // a mismatch.
                varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varclsItemList, varDocLine));

                varclsReturnFunc.AddRange(await funcAbsCheckDocOperEmitAsync(pclsFisc, varclsDoc, varDocLine.IndOper, varDocLine.IndEmit));

                varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));

                varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));

                // Saves the link with the line's situation code after every check on the main
                // document has run.
                varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));

                // The referenced-key block runs only when field 14 holds a value.
                if (!(string.IsNullOrEmpty(varDocLine.DocKeyRef)))
                {
                    clsReturn varclsReturnRef = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKeyRef);
                    // Added rather than assigned, so the main document's entries are kept.
                    varclsReturnFunc.AddRange(varclsReturnRef);
                    Document varclsDocRef = varclsReturnRef.GetObject<Document>("DocHeader");

                    // An unfound referenced document returns at once, which also skips the final
                    // link check on the main document below.
                    if (varclsDocRef == null)
                    {
                        return varclsReturnFunc;
                    }

                    List<DocItem> varclsItemListRef = varclsReturnRef.GetObject<List<DocItem>>("ItemList");
                    if (varclsItemListRef == null)
                    {
                        varclsItemListRef = new List<DocItem>();
                    }
                    

                    varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDocRef));

                    // For the referenced document, a missing link is audited under that document's
                    // own key, not the line's key.
                    varclsReturnFunc.AddRange(await funcCheckDocOutRefManifestAsync(pclsFisc, varclsDocRef));

                }

                // Last step, reached only when no referenced document was missing: the main
                // document is checked for a D100 link.
                varclsReturnFunc.AddRange(await funcCheckDocOutRefManifestAsync(pclsFisc, varclsDoc));

            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        public string funcGetProposal()
        {
            // Progress text, for example "Validando conteúdo do Bloco D100 ...".
            return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
        }

        public bool funcIsMine(string pDocPart)
        {
            // Exact, case-sensitive match against "D100". A null pDocPart throws.
            return (pDocPart.Equals(funcObjPart()));
        }

        /// <summary>
        /// Compares line fields with the stored document in a fixed order, and each mismatch adds
        /// one audit without stopping later comparisons. Model, number and series are always
        /// compared. Date, value, freight indicator, document type and ICMS figures are compared
        /// only when the document has XML.
        /// </summary>
        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc,
            List<DocItem> pclsItemList, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Model is compared as raw text, without padding.
                if (!(clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
                }

                // Padded to nine digits like the line's number, so "87" becomes "000000087".
                string varDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(9, '0');
                if (!(clsFunction.IsEqual(pDocLine.DocNum, varDocNum)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum, false);
                }

                string varDocSerie = clsFunction.funcGetValue(pclsDoc.Serie, "").PadLeft(3, '0');
                if (!(clsFunction.IsEqual(pDocLine.DocSerie, varDocSerie)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, varDocSerie, false);
                }

                // Stops before the XML-dependent checks.
                if (clsFunction.IsEmpty(pclsDoc.HasXml))
                {
                    return varclsReturnFunc;
                }

                // Both dates are formatted as yyyy-MM-dd, so only the calendar day is compared.
                string varDocDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
                string varDocDtEmi = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
                if (!(clsFunction.IsEqual(varDocDate, varDocDtEmi)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", varDocDate, varDocDtEmi, false);
                }

                // The text values are compared as numbers through IsEqualDouble, not as text.
                if (!(clsFunction.IsEqualDouble(pDocLine.DocValue, pclsDoc.Valor)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCVAL", pDocLine.DocValue, pclsDoc.Valor, false);
                }

                // The freight check has two parts. The first chain tests whether the line's
                // indicator contradicts the parties in the document and sets the error code. The
                // second derives the indicator the parties imply, which is used only as comparison
                // text in the audit.
                string varModFreteError = string.Empty;
                string varModFreteDoc = string.Empty;
                string varModFreteXml = string.Empty;
                // Indicator 0 is wrong when the taker differs from the issuer.
                if ((clsFunction.IsEqual(pDocLine.DocIndFrt, "0")) &&
                    (!(clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.EmitID))))
                {
                    varModFreteError = "FISC-ERROR-MODFRETE";
                    varModFreteDoc = "0 - Por conta do emitente";
                }
                else if ((clsFunction.IsEqual(pDocLine.DocIndFrt, "1")) &&
                         (!(clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.DestinID, pclsDoc.RemeteID, false))))
                {
                    // Indicator 1 is wrong when the IsEqual test of the taker against the receiver
                    // and sender fails.
                    varModFreteError = "FISC-ERROR-MODFRETE";
                    varModFreteDoc = "1 - Por conta do destinatário / remetente;";
                }
                else if ((clsFunction.IsEqual(pDocLine.DocIndFrt, "2")) &&
                    (clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.EmitID, pclsDoc.DestinID, pclsDoc.RemeteID, false)))
                {
                    // Indicator 2 is wrong when the taker passes the IsEqual test against the
                    // issuer, receiver and sender.
                    varModFreteError = "FISC-ERROR-MODFRETE";
                    varModFreteDoc = "2 - Por conta de terceiros";
                }
                else if ((clsFunction.IsEqual(pDocLine.DocIndFrt, "9")) &&
                         (!(clsFunction.IsEmpty(pclsDoc.TomaID))))
                {
                    // Indicator 9 is wrong whenever a taker ID is present. For example, a line
                    // with 9 and a non-empty TomaID gets FISC-ERROR-MODFRETE with "9 - Sem
                    // cobrança de frete" as its line text. Any indicator other than 0, 1, 2 or 9
                    // raises no freight audit.
                    varModFreteError = "FISC-ERROR-MODFRETE";
                    varModFreteDoc = "9 - Sem cobrança de frete";
                }


                // Derived indicator: 0 when the taker equals the issuer, then 1 or 2 by the
                // IsEqual tests below, and 9 when neither selects a value. The texts match those
                // above so both sides of the audit read alike.
                if (clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.EmitID))
                {
                    varModFreteXml = "0 - Por conta do emitente";
                }
                else if (clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.DestinID, pclsDoc.RemeteID, false))
                {
                    varModFreteXml = "1 - Por conta do destinatário / remetente;";
                }
                else if (!(clsFunction.IsEqual(pclsDoc.TomaID, pclsDoc.EmitID, pclsDoc.DestinID, pclsDoc.RemeteID, "")))
                {
                    varModFreteXml = "2 - Por conta de terceiros";
                }
                else
                {
                    varModFreteXml = "9 - Sem cobrança de frete";
                }

                // At most one freight audit is written, with the line's description first and the
                // derived one second.
                if(!(clsFunction.IsEmpty(varModFreteError)))
                {

                   await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varModFreteError, varModFreteDoc, varModFreteXml, false);
                }

                // Document type is compared numerically. On a mismatch, both sides are given as
                // the code plus the description varclsDFeCodes.funcGetTipoDoc returns for the
                // stored model.
                if (!(clsFunction.IsEqualDouble(pDocLine.TipoDoc, pclsDoc.TpDoc)))
                {
                   string  varFiscValue = pDocLine.TipoDoc + " - " +
                        varclsDFeCodes.funcGetTipoDoc(pclsDoc.Model, pDocLine.TipoDoc);
                    string  varDFeValue = pclsDoc.TpDoc + " - " + varclsDFeCodes.funcGetTipoDoc(pclsDoc.Model, pclsDoc.TpDoc);
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-TPDOC", varFiscValue, varDFeValue, false);
                }

                // Computed from the document and its items up front and used only as the fallback
                // for the base and value below.
                clsAbsEfdIcmsIpiRoles.clsSimplesIcms varSimplesIcms = funcSimplesIcmsData(pclsDoc, pclsItemList);
                // The base falls back to BaseICMSOutraUF when BaseICMS is empty.
                string varIcmsBase = (clsFunction.IsEmpty(pclsDoc.BaseICMS)) ? pclsDoc.BaseICMSOutraUF : pclsDoc.BaseICMS;
                // When IndSimplesNac is set and IsEmptyDouble holds for that base, the computed
                // IcmsBase replaces it.
                if ((!(clsFunction.IsEmpty(pclsDoc.IndSimplesNac))) && (clsFunction.IsEmptyDouble(varIcmsBase)))
                {
                    varIcmsBase = varSimplesIcms.IcmsBase;
                }
                if (!(clsFunction.IsEqualDouble(pDocLine.DocVlrBcIcms, varIcmsBase)))
                {
                    // The error code depends only on IndSimplesNac: BASEICSN when it is set,
                    // BASEICMS otherwise, even if the stored base was the one compared.
                    string varRoleError = (clsFunction.IsEmpty(pclsDoc.IndSimplesNac))
                        ? "FISC-ERROR-BASEICMS"
                        : "FISC-ERROR-BASEICSN";
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varRoleError, pDocLine.DocVlrBcIcms,
                        varIcmsBase, false);
                }


                // The ICMS value uses the same chain: ValorICMS, then ValorICMSOutraUF, then the
                // computed IcmsValor for IndSimplesNac documents.
                string varIcmsValue = (clsFunction.IsEmpty(pclsDoc.ValorICMS)) ? pclsDoc.ValorICMSOutraUF : pclsDoc.ValorICMS;
                if ((!(clsFunction.IsEmpty(pclsDoc.IndSimplesNac))) && (clsFunction.IsEmptyDouble(varIcmsValue)))
                {
                    varIcmsValue = varSimplesIcms.IcmsValor;
                }
                if (!(clsFunction.IsEqualDouble(pDocLine.DocVlrIcms, varIcmsValue)))
                {
                    // The code follows the same IndSimplesNac rule as the base check.
                    string varRoleError = (clsFunction.IsEmpty(pclsDoc.IndSimplesNac))
                        ? "FISC-ERROR-VLRICMS"
                        : "FISC-ERROR-VLRICSN";
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varRoleError, pDocLine.DocVlrIcms,
                        varIcmsValue, false);
                }
            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc,
            Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Only documents with Emitida set are checked.
                if (clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    return varclsReturnFunc;
                }

                string varAudRole = string.Empty;
                string varDocValue = string.Empty;
                string varFisValue = string.Empty;

                // Takes the first of the three ManifCode tests that matches, in this order, and
                // sets the audit code and the two texts for it.
                if (varclsDFeCodes.IsNFeDisagree(pclsDoc.ManifCode))
                {
                    varAudRole = "DOC-PROPR-NFE-DISAGR";
                    varDocValue = "Operação não realizada";
                    varFisValue = "Regular";
                }
                else if (varclsDFeCodes.IsNFeUnknow(pclsDoc.ManifCode))
                {
                    varAudRole = "DOC-PROPR-NFE-UNKNOW";
                    varDocValue = "Operação desconhecida";
                    varFisValue = "Regular";
                }
                else if (varclsDFeCodes.IsCTeDisagree(pclsDoc.ManifCode))
                {
                    varAudRole = "DOC-PROPR-CTE-DISAGR";
                    varDocValue = "Desacordo do Serviço";
                    varFisValue = "Regular";
                }

                // Any other ManifCode needs no check and records nothing.
                if (clsFunction.IsEmpty(varAudRole))
                {
                    return varclsReturnFunc;
                }

                // When a D100 link exists for the key, nothing is recorded.
                var varclsFiscalLink =
                    await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "D100", "", "");

                if (varclsFiscalLink != null)
                {
                    return varclsReturnFunc;
                }

                // Unlike the value checks, the fixed text Regular is passed before the
                // manifestation text.
                await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varAudRole, varFisValue, varDocValue, true);

            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Audits a document with Emitida set that has no D100 link, under that document's own key.
        /// It serves both the referenced and the main document.
        /// </summary>
        private async Task<clsReturn> funcCheckDocOutRefManifestAsync(DocFiscal pclsFisc,
            Document pclsDoc)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                if (clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    return varclsReturnFunc;
                }

                var varclsFiscalLink =
                    await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "D100", "", "");

                if (varclsFiscalLink != null)
                {
                    return varclsReturnFunc;
                }

                // Keyed by the document's Chave, not by a line field, so it also works for the
                // referenced document.
                await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REFR-WHT-MAIN", "", "", true);
            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Fields are read by position from 2 to 20, skipping 8. Series and number are zero-padded
        /// as they are read so they match the stored values padded in funcCheckDocValuesAsync.
        /// </summary>
        private strDocLine funcGetDocLine(string pLine)
        {
            strDocLine varReturnGetDocLine = new strDocLine();
            varReturnGetDocLine.IndOper = clsAuditGeral.funcGetValue(pLine, 2);
            varReturnGetDocLine.IndEmit = clsAuditGeral.funcGetValue(pLine, 3);
            varReturnGetDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 4);
            varReturnGetDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 5);
            varReturnGetDocLine.DocSitua = clsAuditGeral.funcGetValue(pLine, 6);
            varReturnGetDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 7);
            varReturnGetDocLine.DocSerie = varReturnGetDocLine.DocSerie.PadLeft(3, '0');
            varReturnGetDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 9);
            varReturnGetDocLine.DocNum = varReturnGetDocLine.DocNum.PadLeft(9, '0');
            varReturnGetDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 10);
            varReturnGetDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 11);
            varReturnGetDocLine.DocDtSrv = clsAuditGeral.funcGetValue(pLine, 12);
            varReturnGetDocLine.TipoDoc = clsAuditGeral.funcGetValue(pLine, 13);
            // Field 14 holds the optional referenced key; when it is empty, funcExecuteAsync skips
            // the reference block.
            varReturnGetDocLine.DocKeyRef = clsAuditGeral.funcGetValue(pLine, 14);
            varReturnGetDocLine.DocValue = clsAuditGeral.funcGetValue(pLine, 15);
            varReturnGetDocLine.DocVlrDesc = clsAuditGeral.funcGetValue(pLine, 16);
            varReturnGetDocLine.DocIndFrt = clsAuditGeral.funcGetValue(pLine, 17);
            varReturnGetDocLine.DocVlrMerc = clsAuditGeral.funcGetValue(pLine, 18);
            varReturnGetDocLine.DocVlrBcIcms = clsAuditGeral.funcGetValue(pLine, 19);
            varReturnGetDocLine.DocVlrIcms = clsAuditGeral.funcGetValue(pLine, 20);
            return varReturnGetDocLine;
        }
    }
}
