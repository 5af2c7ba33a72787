/*
 * Checks one E240 record line against the stored fiscal document it names by key, and records each
 * mismatch as an audit entry. funcExecuteAsync drives the run. funcGetDocLine splits the line into
 * a strDocLine, and the base class loads the stored document. Then the duplicate, value, inbound
 * and outbound manifest checks run, and finally the base saves a document link. The field _LinePos
 * is set at the start of each run and read back through funcLinePos. The two private checks catch
 * their own exceptions into their own clsReturn, and the caller's result takes them in through
 * AddRange.
 */
namespace audit.fiscal.io
{
    using data.fiscal.io;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using util.fiscal.io;

    /// <summary>
    /// The part code returned by funcObjPart is what both funcIsMine and funcGetProposal are built
    /// on.
    /// </summary>
    public class clsEfdIcmsIpi009E240 : clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Empty until the first funcExecuteAsync call; after that it holds, as text, the position
        /// of the line most recently run.
        /// </summary>
        private string _LinePos = string.Empty;

        protected override string funcObjPart() => "E240";

        protected override string funcLinePos() => this._LinePos;

        /// <summary>
        /// Every step adds its messages to the result object, so each step's outcome reaches the
        /// caller; comparison findings are stored by the audit calls.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Assigned before any base call, so funcLinePos reports this line's position while
                // the later steps run.
                this._LinePos = pLinePos.ToString();
                strDocLine varDocLine = this.funcGetDocLine(pDocLine);
                // A line with no document key ends here with an empty result; nothing is loaded,
                // audited or saved.
                if (clsFunction.IsEmpty(varDocLine.DocKey))
                {
                    return varclsReturnFunc;
                }
                // The result object is replaced by the existence check's own result, which carries
                // the loaded header under "DocHeader" and the items under "ItemList".
                varclsReturnFunc = await base.funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
                // With no stored header there is nothing to compare, so the existence check's
                // messages are returned as they are.
                if (varclsDoc == null)
                {
                    return varclsReturnFunc;
                }
                List<DocItem> varLstItemDoc = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                if (varLstItemDoc == null)
                {
                    varLstItemDoc = new List<DocItem>();
                }
                // The steps run in this order. If one of them throws, the catch below skips the
                // rest, but the messages already added stay in the result.
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, string.Empty));
                varclsReturnFunc.AddRange(await this.funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));
                varclsReturnFunc.AddRange(await base.funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
                varclsReturnFunc.AddRange(await this.funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
                // Saving the link comes only after every check has added its messages.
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
        /// string.Equals(string) is ordinal and case-sensitive, so "e240" does not match, and a
        /// null pDocPart throws NullReferenceException.
        /// </summary>
        public bool funcIsMine(string pDocPart) => pDocPart.Equals(this.funcObjPart());

        /// <summary>
        /// Stored number and series are padded to 9 and 3 characters, e.g. 8 becomes 000000008 and
        /// 008; the line series is padded the same way.
        /// </summary>
        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Each mismatch is stored with the line's value first and the stored value second;
                // the returned result only ever carries a caught exception.
                if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
                {
                    await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
                }
                // PadLeft never shortens, so a number over 9 characters is compared unchanged on
                // both sides.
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
                if (!clsFunction.IsEmpty(pclsDoc.HasXml))
                {
                    // The line date and the stored date are parsed by two different helpers.
                    DateTime varDtEmitLine = clsFunction.funcGetDate(pDocLine.DocDate);
                    DateTime varDtEmitDoc = clsAuditGeral.funcGetDate(pclsDoc.DtEmi);
                    // Both dates are reduced to yyyy-MM-dd text, so a difference in time of day
                    // alone raises no entry.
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
                // Only documents whose Emitida value is non-empty are required to have a main
                // record link.
                if (!clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    // The lookup uses the stored document's Chave with part codes C100, D100 and
                    // C800, while any finding is filed under the line's key.
                    DocFiscLink varDocLink = await base.varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "D100", "C800");
                    if (varDocLink == null)
                    {
                        // No link was found, so an entry is recorded with empty line and stored
                        // values, and with the last flag true, unlike the value checks.
                        await base.funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
                    }
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Fields are read by position through clsAuditGeral.funcGetValue: 2 participant, 3 model,
        /// 4 series, 6 number, 7 date, 10 key; positions 5, 8 and 9 are not read. Series "1"
        /// becomes "001" and number "57" becomes "000000057", the same widths applied to stored
        /// values.
        /// </summary>
        private strDocLine funcGetDocLine(string pLine)
        {
            // Declared without new, so C# requires every field to be assigned before the return; a
            // field added to strDocLine must also be set here.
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
        /// Raw text fields of one line; only the series and number are changed, by zero padding in
        /// funcGetDocLine.
        /// </summary>
        protected struct strDocLine
        {
            public string CodPart;
            public string DocModel;
            public string DocSerie;
            public string DocNum;
            public string DocDate;
            /// <summary>
            /// An empty DocKey makes funcExecuteAsync stop before any lookup.
            /// </summary>
            public string DocKey;
        }
    }
}
