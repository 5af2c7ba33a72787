/*
 * Checks a C176 line, which can name two documents: one read from the leading fields (model at 2,
 * key at 10) and one from fields 20 to 23, whose model is derived from its key. Each reference
 * whose model passes clsFunction.funcIsNFe is loaded by key. If it is found, it goes through the
 * duplicate, value, inbound-manifest, outbound-link and link-saving steps, and every result merges
 * into one clsReturn. Value mismatches, and a missing C100 link for issued documents, are recorded
 * through funcAddAuditAsync. _LinePos holds the current line's position for funcLinePos.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
    public class clsEfdIcmsIpi004C176: clsAbsEfdIcmsIpiRoles, intValRole
    {
        /// <summary>
        /// Position of the line under check, as text. It is overwritten at the start of each
        /// funcExecuteAsync call.
        /// </summary>
        private string _LinePos = string.Empty;

        public clsEfdIcmsIpi004C176()
        {
        }

        /// <summary>
        /// One parsed document reference. DocNum is padded to nine characters and DocSerie to three
        /// when they are filled, matching the padding used in funcCheckDocValuesAsync.
        /// </summary>
        protected struct strDocLine
        {
            public string DocKey;
            public string DocSerie;
            public string DocNum;
            public string CodPart;
            public string DocModel;
        }

        protected override string funcObjPart()
        {
            return "C176";
        }

        protected override string funcLinePos()
        {
            return _LinePos;
        }

        /// <summary>
        /// Unlike the other records, a missing first document does not stop the run: the second
        /// reference is still checked. The returned result gathers those of every step that ran.
        /// </summary>
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine,
            long pLinePos)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Set first so funcLinePos reports this line for both references.
                _LinePos = pLinePos.ToString();

                // First reference: model, number, series, participant and key come from the
                // leading fields.
                strDocLine varDocLineUlti = funcGetDocLineUltim(pDocLine);

                // A first reference of another model is skipped, and varclsReturnFunc stays empty
                // for the second block to add to.
                if (clsFunction.funcIsNFe(varDocLineUlti.DocModel))
                {
                    // Assigned, not added, because nothing earlier has produced entries. The
                    // second block must keep using AddRange, or its results would replace these.
                    varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLineUlti.DocKey);
                    Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");

                    List<DocItem> varclsItemList =
                        varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
                    if (varclsItemList == null)
                    {
                        varclsItemList = new List<DocItem>();
                    }

                    // A missing first document skips only its own steps; execution continues to
                    // the second reference.
                    if (varclsDoc != null)
                    {
                        varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, ""));

                        varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLineUlti));

                        varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));

                        varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLineUlti));

                        varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, ""));

                    }
                }

                // Second reference: the model comes from the key through
                // clsFunction.funcGetDFeModel, since no model field is read for it.
                strDocLine varDocLineReten = funcGetDocLineReten(pDocLine);

                if (clsFunction.funcIsNFe(varDocLineReten.DocModel))
                {
                    // Kept in a separate result and then added, so the first reference's entries
                    // stay in varclsReturnFunc.
                    clsReturn varclsReturnReten = await funcAbsCheckDocExistAsync(pclsFisc, varDocLineReten.DocKey);
                    Document varclsDoc = varclsReturnReten.GetObject<Document>("DocHeader");
                    varclsReturnFunc.AddRange(varclsReturnReten);

                    List<DocItem> varclsItemList = varclsReturnReten.GetObject<List<DocItem>>("ItemList");
                    if (varclsItemList == null)
                    {
                        varclsItemList = new List<DocItem>();
                    }
               

                   if (varclsDoc != null)
                   {
                       varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, ""));

                       varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLineReten));

                        varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));

                       varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLineReten));

                       varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, ""));
                   }
                }

            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        public string funcGetProposal()
        {
            // Progress text, for example "Validando conteúdo do Bloco C176 ...".
            return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
        }

        public bool funcIsMine(string pDocPart)
        {
            // Exact, case-sensitive match against "C176". A null pDocPart throws.
            return (pDocPart.Equals(funcObjPart()));
        }

        /// <summary>
        /// Shared by both references. Each mismatch adds its own audit and does not stop the
        /// comparisons after it.
        /// </summary>
        private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Stored number padded to nine digits to match the line value, so "1520" becomes
                // "000001520".
                string varDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(9, '0');
                if (!(clsFunction.IsEqual(pDocLine.DocNum, varDocNum)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum, false);
                }

                // Series padded to three, so a stored "1" matches a line value of "1" or "001",
                // since both become "001".
                string varDocSerie = clsFunction.funcGetValue(pclsDoc.Serie, "").PadLeft(3, '0');
                if (!(clsFunction.IsEqual(pDocLine.DocSerie, varDocSerie)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, varDocSerie, false);
                }

                // Participant code compared as-is with the document's EmitID, without padding.
                if (!(clsFunction.IsEqual(pDocLine.CodPart, pclsDoc.EmitID)))
                {
                    await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-PARTNER", pDocLine.CodPart, pclsDoc.EmitID,
                        false);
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
                // Only documents with Emitida set are checked for a C100 link.
                if (clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    return varclsReturnFunc;
                }

                // Any C100 link for this key ends the check. Only its absence is audited, under
                // the line's key for this reference.
                var varclsFiscalLink =
                    await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "", "");

                if (varclsFiscalLink != null)
                {
                    return varclsReturnFunc;
                }

                await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
            }
            catch (Exception Exc)
            {
                varclsReturnFunc.AddException(Exc);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Leading fields: model at 2, number at 3 (padded to nine), series at 4 (padded to three),
        /// participant at 6 and key at 10.
        /// </summary>
        private strDocLine funcGetDocLineUltim(string pLine)
        {
            strDocLine varReturnGetDocLine = new strDocLine();
            varReturnGetDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 2);
            varReturnGetDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 3);
            varReturnGetDocLine.DocNum = varReturnGetDocLine.DocNum.PadLeft(9, '0');
            varReturnGetDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 4);
            varReturnGetDocLine.DocSerie = varReturnGetDocLine.DocSerie.PadLeft(3, '0');
            varReturnGetDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 6);
            varReturnGetDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 10);
            return varReturnGetDocLine;
        }

        /// <summary>
        /// Later fields: key at 20, participant at 21, series at 22 and number at 23. They are
        /// padded the same way as the first reference so funcCheckDocValuesAsync can serve both.
        /// </summary>
        private strDocLine funcGetDocLineReten(string pLine)
        {
            strDocLine varReturnGetDocLine = new strDocLine();
            varReturnGetDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 20);
            varReturnGetDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 22);
            varReturnGetDocLine.DocSerie = varReturnGetDocLine.DocSerie.PadLeft(3, '0');
            varReturnGetDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 23);
            varReturnGetDocLine.DocNum = varReturnGetDocLine.DocNum.PadLeft(9, '0');
            varReturnGetDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 21);
            varReturnGetDocLine.DocModel = clsFunction.funcGetDFeModel(varReturnGetDocLine.DocKey);
            return varReturnGetDocLine;
        }
    }

}
