/*
 * Compares one G130 record line with the stored fiscal document identified by its key and records
 * every difference as an audit entry. The run goes through funcExecuteAsync: the line is parsed by
 * funcGetDocLine, and keys that clsFunction.funcIsNFe rejects stop it early. Otherwise the base
 * class fetches the document, and the duplicate, value, inbound and outbound manifest checks
 * follow in that order before the base saves the document link. _LinePos ties the run to its line
 * through funcLinePos. Its layout differs from the E-part checkers: an extra leading field shifts
 * model and series by one position.
 */
namespace audit.fiscal.io
{
    using data.fiscal.io;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using util.fiscal.io;

    /// <summary>
    /// "G130" from funcObjPart is the only part code this class claims and reports.
    /// </summary>
    public class clsEfdIcmsIpi012G130 : clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Holds the most recent run's line position as text; it stays empty until funcExecuteAsync
        /// first runs.
        /// </summary>
        private string _LinePos = string.Empty;

        protected override string funcObjPart() => "G130";

        protected override string funcLinePos() => this._LinePos;

        /// <summary>
        /// Steps run in a fixed order and each adds its messages to the result, so the outcome of
        /// every step is returned; findings are recorded through the audit calls, not the result.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Set before the base calls, so funcLinePos answers with this line's position
                // during the run.
                this._LinePos = pLinePos.ToString();
                strDocLine varDocLine = this.funcGetDocLine(pDocLine);
                // Only keys accepted by clsFunction.funcIsNFe continue; for any other key an empty
                // result is returned and nothing is audited.
                if (!clsFunction.funcIsNFe(varDocLine.DocKey))
                {
                    return varclsReturnFunc;
                }
                // The result now belongs to the existence check and holds the "DocHeader" and
                // "ItemList" values read below.
                varclsReturnFunc = await base.funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
                // Without a stored header, the existence check's own messages are the whole
                // result.
                if (varclsDoc == null)
                {
                    return varclsReturnFunc;
                }
                List<DocItem> varLstItemDoc = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                if (varLstItemDoc == null)
                {
                    varLstItemDoc = new List<DocItem>();
                }
                // If one of these calls throws, the catch skips the steps after it; messages added
                // before the throw remain.
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, string.Empty));
                varclsReturnFunc.AddRange(await this.funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
                varclsReturnFunc.AddRange(await this.funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
                // The link is written last, once every comparison has finished.
                varclsReturnFunc.AddRange(await base.funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, string.Empty));
            }
            catch (Exception ex)
            {
                // A failure is reported inside the returned result rather than thrown to the
                // caller.
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        public string funcGetProposal() => ("Validando conteúdo do Bloco " + this.funcObjPart() + " ...");

        /// <summary>
        /// The ordinal, case-sensitive equality means only "G130" matches; passing null throws
        /// NullReferenceException.
        /// </summary>
        public bool funcIsMine(string pDocPart) => pDocPart.Equals(this.funcObjPart());

        /// <summary>
        /// Number and series from the stored invoice are zero padded to 9 and 3 characters before
        /// comparing; number 1234 becomes 000001234. The line's number and series are padded the
        /// same way.
        /// </summary>
        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // A differing model is filed with the line's model first and the stored model
                // second, the same order as the later checks.
                if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
                {
                    await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
                }
                // PadLeft does not cut longer text, so a number beyond 9 characters is compared in
                // full.
                string varDocNumTmp = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(9, '0');
                if (!clsFunction.IsEqual(pDocLine.DocNum, varDocNumTmp))
                {
                    await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNumTmp, false);
                }
                string varDocSerieTmp = clsFunction.funcGetValue(pclsDoc.Serie, "").PadLeft(3, '0');
                if (!clsFunction.IsEqual(pDocLine.DocSerie, varDocSerieTmp))
                {
                    await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, varDocSerieTmp, false);
                }
                // Emission dates are compared only for documents whose HasXml value is non-empty.
                if (!clsFunction.IsEmpty(pclsDoc.HasXml))
                {
                    DateTime varDtEmitLine = clsFunction.funcGetDate(pDocLine.DocDate);
                    DateTime varDtEmitDoc = clsAuditGeral.funcGetDate(pclsDoc.DtEmi);
                    // Both dates are formatted as yyyy-MM-dd before comparing, so differing times
                    // on the same day pass.
                    if (!clsFunction.IsEqual(varDtEmitLine.ToString("yyyy-MM-dd"), varDtEmitDoc.ToString("yyyy-MM-dd")))
                    {
                        await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", varDtEmitLine.ToString("yyyy-MM-dd"), varDtEmitDoc.ToString("yyyy-MM-dd"), false);
                    }
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // The link check is made only when Emitida is non-empty.
                if (!clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    // The stored Chave is looked up under part codes C100 and D100, with the third
                    // code empty; the finding uses the line's key.
                    DocFiscLink varDocLink = await base.varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "D100", "");
                    if (varDocLink == null)
                    {
                        // The entry has no values to show, only the true last flag and the code.
                        await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Caught exceptions are this method's only messages; audit entries already written
                // are not undone.
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Fields are read by position: 2 issuer indicator, 3 participant, 4 model, 5 series, 6
        /// number, 7 key, 8 date. Number and series are padded here.
        /// </summary>
        private strDocLine funcGetDocLine(string pLine)
        {
            // Declared without new, so all fields, IndEmit included, must be assigned before the
            // return; a new strDocLine field needs a line here. Padding turns series "1" into
            // "001" and number "1234" into "000001234".
            strDocLine varDocLine;
            varDocLine.IndEmit = clsAuditGeral.funcGetValue(pLine, 2);
            varDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 3);
            varDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 4);
            varDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 5).PadLeft(3, '0');
            varDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 6);
            varDocLine.DocNum = varDocLine.DocNum.PadLeft(9, '0');
            varDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 7);
            varDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 8);
            return varDocLine;
        }

        /// <summary>
        /// One parsed line as text; IndEmit is read but takes no part in the checks that follow.
        /// </summary>
        protected struct strDocLine
        {
            public string IndEmit;
            public string CodPart;
            public string DocModel;
            public string DocSerie;
            public string DocNum;
            public string DocDate;
            /// <summary>
            /// The key is what funcIsNFe tests and what every audit entry for the line is filed
            /// under.
            /// </summary>
            public string DocKey;
        }
    }
}
