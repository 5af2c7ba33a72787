/*
 * Checks one C116 line against the stored electronic document it names, and acts only when
 * clsFunction.funcIsCFeSat accepts the line's model. funcExecuteAsync parses the line into
 * strDocLine and loads the document by its key through funcAbsCheckDocExistAsync. It then runs the
 * duplicate, value, inbound-manifest, outbound-link and link-saving steps in that order, merging
 * each step's clsReturn into one result. Mismatches are recorded through funcAddAuditAsync rather
 * than returned as values. _LinePos is set at the start of every run and read back through
 * funcLinePos, so one instance tracks the line it is currently checking.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
    public class clsEfdIcmsIpi003C116: clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Position of the line under check, as text. It is empty until funcExecuteAsync runs and
        /// is overwritten on each call, so overlapping calls on one instance would report each
        /// other's position.
        /// </summary>
        private string _LinePos = string.Empty;

        public clsEfdIcmsIpi003C116()
        {
        }

        /// <summary>
        /// Raw text fields of one line, filled by funcGetDocLine. DocNum is zero-padded to six
        /// characters at parse time so it compares directly with the padded stored number.
        /// </summary>
        protected struct strDocLine
        {
            public string DocModel;
            public string NumSrSat;
            public string DocSerie;
        public string DocNum;
            public string DocKey;
            public string DocDate;
        }

        /// <summary>
        /// Record identifier used both by funcIsMine and in the progress message.
        /// </summary>
        protected override string funcObjPart()
        {
            return "C116";
        }

        protected override string funcLinePos()
        {
            return _LinePos;
        }

        /// <summary>
        /// Same order as the other records. The returned result gathers those of every step that ran.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine,
            long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Stored before parsing so funcLinePos reports this line while the steps below
                // run.
                _LinePos = pLinePos.ToString();

                strDocLine varDocLine = funcGetDocLine(pDocLine);

                // Lines of any other model are skipped and produce an empty result, not an error.
                if (!(clsFunction.funcIsCFeSat(varDocLine.DocModel)))
                {
                    return varclsReturnFunc;
                }

                // The existence check's own result becomes the base result, keeping its entries
                // and the DocHeader and ItemList objects it carries.
                varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");

                // A key with no stored document ends the run with only the existence result.
                if (varclsDoc == null)
                {
                    return varclsReturnFunc;
                }

                List<DocItem> varclsItemList =
                    varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                if (varclsItemList == null)
                {
                    varclsItemList = new List<DocItem>();
                }

                varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, ""));

                varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));

                varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));

                // This record looks for a C800 link, not the C100 or D100 link used by the other
                // records.
                varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));

                varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, ""));
            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        public string funcGetProposal()
        {
            // Progress text, for example "Validando conteúdo do Bloco C116 ...".
            return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
        }

        public bool funcIsMine(string pDocPart)
        {
            // Exact, case-sensitive match against "C116". A null pDocPart throws, since Equals is
            // called on it.
            return (pDocPart.Equals(funcObjPart()));
        }

        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Stored number padded to six digits to match the padded line value: a Num of
                // "4521" becomes "004521".
                string varDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(6, '0');
                if (!(clsFunction.IsEqual(pDocLine.DocNum, varDocNum)))
                {
                    // Audits are recorded against the line's key, with the line value first and
                    // the stored value second.
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum, false);
                }

                // Without XML the date check is skipped, so only the number is compared.
                if (clsFunction.IsEmpty(pclsDoc.HasXml))
                {
                    return varclsReturnFunc;
                }

                // Both dates are reduced to yyyy-MM-dd text, so any time of day is ignored and
                // only the calendar day counts.
                string varDocDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
                string varDocDtEmi = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
                if (!(clsFunction.IsEqual(varDocDate, varDocDtEmi)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", varDocDate, varDocDtEmi, false);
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
                // Only documents with Emitida set need a matching link.
                if (clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    return varclsReturnFunc;
                }

                // Any C800 link for the same key means nothing is audited.
                var varclsFiscalLink =
                    await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C800", "", "");

                if (varclsFiscalLink != null)
                {
                    return varclsReturnFunc;
                }

                // With no C800 link, DOC-REFR-WHT-MAIN is recorded against the line's key with
                // empty values.
                await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Fields are read by position: model at 2, serial number at 3, key at 4, document number
        /// at 5 and date at 6. DocSerie is left unset.
        /// </summary>
        private strDocLine funcGetDocLine(string pLine)
        {
            strDocLine varReturnGetDocLine = new strDocLine();
            varReturnGetDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 2);
            varReturnGetDocLine.NumSrSat = clsAuditGeral.funcGetValue(pLine, 3);
            varReturnGetDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 4);
            varReturnGetDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 5);
            varReturnGetDocLine.DocNum = varReturnGetDocLine.DocNum.PadLeft(6, '0');
            varReturnGetDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 6);
            return varReturnGetDocLine;
        }
    }
}
