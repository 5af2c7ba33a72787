/*
 * Validates one E531 record line against the stored fiscal document named by its key, filing each
 * difference as an audit entry. Unlike an empty-key test, the gate here is clsFunction.funcIsNFe:
 * only keys it accepts go on to the document lookup. After the base class loads the document, the
 * duplicate, value, inbound and outbound manifest checks run in sequence, and then the base saves
 * the document link. _LinePos carries the current line position to funcLinePos for the duration of
 * a run. The outbound manifest lookup here names only part code C100.
 */
namespace audit.fiscal.io
{
    using data.fiscal.io;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using util.fiscal.io;

    /// <summary>
    /// All part-specific text comes from funcObjPart, which returns "E531".
    /// </summary>
    public class clsEfdIcmsIpi011E531 : clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Reset at the start of every run, so it always reflects the last line passed to
        /// funcExecuteAsync.
        /// </summary>
        private string _LinePos = string.Empty;

        protected override string funcObjPart() => "E531";

        protected override string funcLinePos() => this._LinePos;

        /// <summary>
        /// Each step adds its messages to the result, so the returned value reflects every step;
        /// mismatches are recorded as audit entries along the way.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Assigned before the base calls so that funcLinePos gives this line's position
                // while they run.
                this._LinePos = pLinePos.ToString();
                strDocLine varDocLine = this.funcGetDocLine(pDocLine);
                // Keys that clsFunction.funcIsNFe rejects, an empty one included if it is
                // rejected, end the run with an empty result.
                if (!clsFunction.funcIsNFe(varDocLine.DocKey))
                {
                    return varclsReturnFunc;
                }
                // The existence check's result replaces the empty one and carries the header and
                // item list read next.
                varclsReturnFunc = await base.funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
                // No stored header: the run stops and returns whatever the existence check
                // reported.
                if (varclsDoc == null)
                {
                    return varclsReturnFunc;
                }
                List<DocItem> varLstItemDoc = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                if (varLstItemDoc == null)
                {
                    varLstItemDoc = new List<DocItem>();
                }
                // Executed in this fixed order. An exception in any step is caught below, skipping
                // the remaining steps while keeping the messages already gathered.
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, string.Empty));
                varclsReturnFunc.AddRange(await this.funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
                varclsReturnFunc.AddRange(await this.funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
                // Saved only once all checks above have run.
                varclsReturnFunc.AddRange(await base.funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, string.Empty));
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        public string funcGetProposal() => ("Validando conteúdo do Bloco " + this.funcObjPart() + " ...");

        /// <summary>
        /// string.Equals(string) compares ordinally, so the match is case-sensitive and exact; a
        /// null pDocPart throws NullReferenceException.
        /// </summary>
        public bool funcIsMine(string pDocPart) => pDocPart.Equals(this.funcObjPart());

        /// <summary>
        /// Stored number and series are left padded with zeros to 9 and 3 characters, e.g. number
        /// 57 becomes 000000057; the line series is padded the same way.
        /// </summary>
        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Model, number and series are always compared; each difference is filed with the
                // line value before the stored value.
                if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
                {
                    await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
                }
                // PadLeft does not truncate, so values already 9 characters or longer are compared
                // unchanged.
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
                // The date comparison is skipped entirely when HasXml is empty.
                if (!clsFunction.IsEmpty(pclsDoc.HasXml))
                {
                    DateTime varDtEmitLine = clsFunction.funcGetDate(pDocLine.DocDate);
                    DateTime varDtEmitDoc = clsAuditGeral.funcGetDate(pclsDoc.DtEmi);
                    // Comparing yyyy-MM-dd text makes two timestamps on the same day equal.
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
                // Documents with an empty Emitida value skip the link check.
                if (!clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    // Only part code C100 is given, with the other two codes empty, and the lookup
                    // uses the stored Chave rather than the line's key.
                    DocFiscLink varDocLink = await base.varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "", "");
                    if (varDocLink == null)
                    {
                        // A missing link is filed under the line's key with empty values and the
                        // last flag true.
                        await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The caught exception becomes this step's only message; the audit entries written
                // before it stay recorded.
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Positions read: 2 participant, 3 model, 4 series, 6 number, 7 date, 10 key; positions 5,
        /// 8 and 9 are ignored. Zero padding gives series "1" as "001" and number "57" as
        /// "000000057", the widths used for stored values.
        /// </summary>
        private strDocLine funcGetDocLine(string pLine)
        {
            // A struct local used without new must have all fields assigned before it is returned,
            // so a field added to strDocLine must be filled here.
            strDocLine varDocLine;
            varDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 2);
            varDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 3);
            varDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 4).PadLeft(3, '0');
            varDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 6);
            varDocLine.DocNum = varDocLine.DocNum.PadLeft(9, '0');
            varDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 7);
            varDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 10);
            return varDocLine;
        }

        /// <summary>
        /// Parsed text of one line; apart from padding the series and number, the values are kept
        /// exactly as read.
        /// </summary>
        protected struct strDocLine
        {
            public string CodPart;
            public string DocModel;
            public string DocSerie;
            public string DocNum;
            public string DocDate;
            /// <summary>
            /// DocKey is what funcIsNFe tests before any lookup happens.
            /// </summary>
            public string DocKey;
        }
    }
}
