/*
 * Runs audit rules that compare a document's state as declared in a fiscal bookkeeping file
 * (DocFiscal plus situation and indicator codes) with the stored electronic document (Document)
 * and records each mismatch as a DocAudit row. Subclasses supply the object part and line position
 * that stamp every row, and the same part is used to clear, insert and look up rows. A typical
 * check reads the document with funcAbsCheckDocExistAsync, runs the status, manifest, operation
 * and duplicate checks, then saves a link. Every method catches its exceptions into the clsReturn
 * it gives back instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using data.fiscal.io;
using util.fiscal.io;
using srv.fiscal.io;

namespace audit.fiscal.io
{
    public abstract class clsAbsEfdIcmsIpiRoles
    {
        /// <summary>
        /// Tag for the section of the file a subclass audits. funcResetAudit, funcAddAuditAsync,
        /// funcAbsCheckDocDuplicateAsync and funcAbsSaveDocLinkAsync all use it, so deletes and
        /// duplicate lookups only touch rows of the same part.
        /// </summary>
        protected abstract string funcObjPart();
        /// <summary>
        /// Position label copied into every audit row this instance writes.
        /// </summary>
        protected abstract string funcLinePos();

        /// <summary>
        /// Data-access objects shared by every check on this instance; each instance creates its
        /// own set.
        /// </summary>
        protected clsDataDoc varclsDataDoc = new clsDataDoc();
        protected clsDataDocItem varclsDataDocItem = new clsDataDocItem();
        protected clsDataDocAudit varclsDataDocAudit = new clsDataDocAudit();
        protected clsDataDocFiscLink varclsDataDocFiscLink = new clsDataDocFiscLink();
        protected clsDataAuditRole varclsDataAuditRole = new clsDataAuditRole();
        protected clsDFeCodes varclsDFeCodes = new clsDFeCodes();

        /// <summary>
        /// Deletes the audit rows stored for this DocId under this part, so that running the checks
        /// again starts from an empty set instead of adding to rows from an earlier run.
        /// </summary>
        public async Task<clsReturn> funcResetAudit(DocFiscal pclsFisc)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                await varclsDataDocAudit.funcDeleteByDocIdObjPartAsync(pclsFisc.DocId, funcObjPart());
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Central writer for every audit row. It reads the rule by key, stamps the row with the
        /// part, position and the rule's AudType, and inserts it. pFisValue is the value taken from
        /// the fiscal file and pDocValue the one found on the stored document. Callers here do not
        /// read the returned clsReturn, so a failed insert does not stop the later checks.
        /// </summary>
        protected async Task<clsReturn> funcAddAuditAsync(DocFiscal pclsFisc, string pObjKey, string pAudRole, string pFisValue, string pDocValue, bool pPosExec = false)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                AuditRole varclsAuditRole = varclsDataAuditRole.funcGetItemByKey(pAudRole);
                // An unknown rule key throws inside the try, so nothing is inserted and the
                // exception ends up in the returned clsReturn.
                if (varclsAuditRole == null)
                {
                    throw new Exception("Regra não encontrada. " + pAudRole);
                }
                string varIssuedDoc = string.Empty;
                // A row is marked as issued when the key text contains the branch identifier.
                // Otherwise Emitida stays empty.
                if (pObjKey.Contains(pclsFisc.Filial))
                {
                    varIssuedDoc = "X";
                }
                DocAudit varclsAudit = new DocAudit()
                {
                    DocId = pclsFisc.DocId,
                    DocPart = this.funcObjPart(),
                    AudRole = pAudRole,
                    DocKey = pObjKey,
                    StaType = varclsAuditRole.AudType,
                    LinePos = this.funcLinePos(),
                    PosExec = clsFunction.funcConvBoolToStr(pPosExec),
                    FisValue = pFisValue,
                    DocValue = pDocValue,
                    Emitida = varIssuedDoc
                };
                await varclsDataDocAudit.funcInsertAsync(varclsAudit);
            }
            catch (Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }
        
        /// <summary>
        /// Compares the situation code declared in the file with the stored document's state. That
        /// state is read from the Canceled flag or, as an alternative, from cStat. Inside each
        /// situation group the first matching branch wins. When both sides agree, for example
        /// situation "00" with cStat "100", no branch matches and nothing is recorded. A document
        /// is recorded once per call, except under "06", which can also add the complementary
        /// check.
        /// </summary>
        protected async Task<clsReturn> funcAbsCheckDocStatusAsync(DocFiscal pclsFisc, Document pclsDoc, string pDocSitua)
        {
            clsReturn varclsReturnFunc = new clsReturn();
                        
            try
            {
                // Situations "00", "01" and "08" are treated as approved in the file. Example:
                // Canceled "X", or cStat "101", records DOC-CANC-FISC-APRV with "Aprovado" against
                // "Cancelado".
                if (clsFunction.IsEqual(pDocSitua, "00", "01", "08"))
                {
                    // Canceled is tested together with cStat in one OR. Either source alone
                    // triggers the branch, and the checks run in the order cancelled, voided,
                    // denied, rejected.
                    if (clsFunction.IsEqual(pclsDoc.Canceled, "X") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "101"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-CANC-FISC-APRV", "Aprovado", "Cancelado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "I") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "102"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-INUT-FISC-APRV", "Aprovado", "Inutilizado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "D") || 
                        clsFunction.IsEqual(pclsDoc.cStat, "110") || 
                        clsFunction.IsEqual(pclsDoc.cStat, "301") || 
                        clsFunction.IsEqual(pclsDoc.cStat, "302"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DENE-FISC-APRV", "Aprovado", "Denegado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "R"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REJE-FISC-APRV", "Aprovado", "Rejeitado");
                    }
                }
                else if (clsFunction.IsEqual(pDocSitua, "02", "03"))
                {
                    if (clsFunction.IsEqual(pclsDoc.Canceled, "") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "100"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-APRV-FISC-CANC", "Cancelado", "Aprovado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "I") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "102"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-INUT-FISC-CANC", "Cancelado", "Inutilizado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "D") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "110") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "301") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "302"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DENE-FISC-CANC", "Cancelado", "Denegado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "R"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REJE-FISC-CANC", "Cancelado", "Rejeitado");
                    }
                }
                else if (clsFunction.IsEqual(pDocSitua, "04"))
                {
                    if (clsFunction.IsEqual(pclsDoc.Canceled, "") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "100"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-APRV-FISC-DENE", "Denegado", "Aprovado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "I") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "102"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-INUT-FISC-DENE", "Denegado", "Inutilizado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "X") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "101"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-CANC-FISC-DENE", "Denegado", "Cancelado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "R"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REJE-FISC-DENE", "Denegado", "Rejeitado");
                    }
                }
                else if (clsFunction.IsEqual(pDocSitua, "05"))
                {
                    if (clsFunction.IsEqual(pclsDoc.Canceled, "") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "100"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-APRV-FISC-INUT", "Inutilizado", "Aprovado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "X") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "101"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-CANC-FISC-INUT", "Inutilizado", "Cancelado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "D") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "110") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "301") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "302"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DENE-FISC-INUT", "Inutilizado", "Denegado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "R"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REJE-FISC-INUT", "Inutilizado", "Rejeitado");
                    }
                }
                else if (clsFunction.IsEqual(pDocSitua, "06"))
                {
                    if (clsFunction.IsEqual(pclsDoc.Canceled, "X") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "101"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-CANC-FISC-APRV", "Aprovado", "Cancelado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "I") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "102"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-INUT-FISC-APRV", "Aprovado", "Inutilizado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "D") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "110") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "301") ||
                        clsFunction.IsEqual(pclsDoc.cStat, "302"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DENE-FISC-APRV", "Aprovado", "Denegado");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.Canceled, "R"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-REJE-FISC-APRV", "Aprovado", "Rejeitado");
                    }

                    // The purpose check only runs when the document has XML. For NF-e and NFC-e
                    // any FinNFe other than "2" counts as normal, and for CT-e any value other
                    // than "1" does. Example: an NF-e with FinNFe "1" records DOC-NORM-FISC-COMP.
                    if (!clsFunction.IsEmpty(pclsDoc.HasXml))
                    {
                        if (clsFunction.funcIsNFe(pclsDoc.Model) && !clsFunction.IsEqual(pclsDoc.FinNFe, "2"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-NORM-FISC-COMP", "Complementar", "Normal");
                        }
                        else if (clsFunction.funcIsNFCe(pclsDoc.Model) && !clsFunction.IsEqual(pclsDoc.FinNFe, "2"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-NORM-FISC-COMP", "Complementar", "Normal");
                        }
                        else if (clsFunction.funcIsCTe(pclsDoc.Model) && !clsFunction.IsEqual(pclsDoc.FinNFe, "1"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-NORM-FISC-COMP", "Complementar", "Normal");
                        }
                    }
                }
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Checks the recipient's manifestation recorded on a third-party document and writes at
        /// most one rule, picked in the order NF-e disagreement, NF-e unknown operation, CT-e
        /// service disagreement.
        /// </summary>
        protected async Task<clsReturn> funcAbsCheckDocInManifestAsync(DocFiscal pclsFisc, Document pclsDoc)
        {
            clsReturn varclsReturnFunc = new clsReturn();
                        
            try
            {
                // Documents marked as issued by the branch skip this check and return an empty
                // result.
                if (!clsFunction.IsEmpty(pclsDoc.Emitida))
                {
                    return varclsReturnFunc;
                }
                if (varclsDFeCodes.IsNFeDisagree(pclsDoc.ManifCode))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-TERC-NFE-DISAGR", "Regular", "Operação não realizada");
                }
                else if (varclsDFeCodes.IsNFeUnknow(pclsDoc.ManifCode))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-TERC-NFE-UNKNOW", "Regular", "Operação desconhecida");
                }
                else if (varclsDFeCodes.IsCTeDisagree(pclsDoc.ManifCode))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-TERC-CTE-DISAGR", "Regular", "Desacordo do Serviço");
                }
                
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Checks the operation and issuer indicators declared in the file against the parties on
        /// the document. The transport, invoice and issuer tests are independent of each other, so
        /// one call can record more than one row, such as a party mismatch plus an issuer mismatch.
        /// </summary>
        protected async Task<clsReturn> funcAbsCheckDocOperEmitAsync(DocFiscal pclsFisc, Document pclsDoc, string pIndOper, string pIndEmit)
        {
            clsReturn varclsReturnFunc = new clsReturn();
                        
            try
            {
                // For CT-e and CT-e OS the branch as service taker must be declared with pIndOper
                // "0" and the branch as issuer with "1". The taker test runs first, so when the
                // branch is both, only the taker rule can fire.
                if (clsFunction.funcIsCTe(pclsDoc.Model) || 
                    clsFunction.funcIsCTeOs(pclsDoc.Model))
                {
                    if (clsFunction.IsEqual(pclsDoc.TomaID, pclsFisc.Filial) &&
                        !clsFunction.IsEqual(pIndOper, "0"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-TOMAD-FISC-PREST", "1 - Prestação", "0 - Aquisição");
                    }
                    else if (clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) &&
                        !clsFunction.IsEqual(pIndOper, "1"))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-PREST-FISC-TOMAD", "0 - Aquisição", "1 - Prestação");
                    }
                    // When the branch is neither taker nor issuer, the transport document is
                    // recorded as related only, with empty values.
                    if (!clsFunction.IsEqual(pclsDoc.TomaID, pclsFisc.Filial) &&
                        !clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial))
                    {
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DFE-NOTE-RELATED", "", "");
                    }

                }
                // The invoice models (NF-e, NFC-e and CF-e SAT) are judged by issuer, recipient
                // and TpDoc. Checking for "neither party" first means that the inner branches
                // always have the branch as issuer or as recipient.
                if (clsFunction.funcIsNFe(pclsDoc.Model) || 
                    clsFunction.funcIsNFCe(pclsDoc.Model) ||
                    clsFunction.funcIsCFeSat(pclsDoc.Model))
                {
                    if (!clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) &&
                        !clsFunction.IsEqual(pclsDoc.DestinID, pclsFisc.Filial))
                    {
                        // nota emitida por terceiros
                        await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DFE-NOTE-RELATED", "", "");
                    }
                    else if (clsFunction.IsEqual(pIndOper, "1"))
                    {
                        if (!clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial))
                        {
                            // nota fiscal saida emitida por terceiros
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-ENTRA-FISC-SAIDA", "1 - Saida", "0 - Entrada");
                        }
                        else if (clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) && 
                            clsFunction.IsEqual(pclsDoc.TpDoc, "0"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-ENTRA-FISC-SAIDA", "1 - Saida", "0 - Entrada");
                        }
                    }
                    else if (clsFunction.IsEqual(pIndOper, "0"))
                    {
                        if (clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) &&
                            !clsFunction.IsEqual(pclsDoc.DestinID, pclsFisc.Filial, string.Empty, false) &&
                            clsFunction.IsEqual(pclsDoc.TpDoc, "1"))
                        {
                            // nota de entrada da emissora
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-SAIDA-FISC-ENTRA", "0 - Entrada", "1 - Saída");
                        }
                        else if (clsFunction.IsEqual(pclsDoc.DestinID, pclsFisc.Filial) && 
                            clsFunction.IsEqual(pclsDoc.TpDoc, "0"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DFE-FORN-ENTRADA", "0 - Entrada", "0 - Entrada");
                        }
                        else if (clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) && 
                            clsFunction.IsEqual(pclsDoc.TpDoc, "1"))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-SAIDA-FISC-ENTRA", "0 - Entrada", "1 - Saida"); 
                        }
                        else if (!clsFunction.IsEqual(pclsDoc.EmitID, pclsFisc.Filial) &&
                            !clsFunction.IsEqual(pclsDoc.DestinID, pclsFisc.Filial,string.Empty, false))
                        {
                            await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DFE-NOTE-RELATED", "", "");
                        }
                    }
                }

                // The issuer check runs for every model. Example: Emitida empty (a third-party
                // document) while pIndEmit "0" declares own issue records DOC-TERCR-FISC-PROPR.
                // Emitida set with pIndEmit "1" records the reverse rule.
                if (clsFunction.IsEmpty(pclsDoc.Emitida) &&
                    clsFunction.IsEqual(pIndEmit, "0"))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-TERCR-FISC-PROPR", "0 - Emissão própria", "1 - Terceiros");
                }
                else if (!clsFunction.IsEmpty(pclsDoc.Emitida) &&
                    clsFunction.IsEqual(pIndEmit, "1"))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-PROPR-FISC-TERCR", "1 - Terceiros", "0 - Emissão própria");
                }
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Loads the stored document for the key within the branch and records the problems found
        /// on the way. On success the result carries "DocHeader" and "ItemList" values for the
        /// later checks. An empty key, or a document that is not found, returns without those
        /// values, so callers have to test for them.
        /// </summary>
        protected async Task<clsReturn> funcAbsCheckDocExistAsync(DocFiscal pclsFisc, string pDocKey)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            
            clsDFeNumService varclsDFeNumService = new clsDFeNumService();
            try
            {
                if (string.IsNullOrEmpty(pDocKey))
                {
                    // ignorar... efd CT-e sem NF-e de transporte 
                    return varclsReturnFunc;
                }
                // A bad check digit is recorded, but the lookup still goes ahead with the same
                // key.
                if (!varclsDFeNumService.funcIsDigitOk(pDocKey))
                {
                    await funcAddAuditAsync(pclsFisc, pDocKey, "FISC-ERROR-DOCKEY", string.Empty, string.Empty);
                }
                Document varclsDoc = await varclsDataDoc.funcGetItemByKeyAsync(pclsFisc.Filial, pDocKey);
                if (varclsDoc == null)
                {
                    await funcAddAuditAsync(pclsFisc, pDocKey, "DOC-NOT-FOUND", string.Empty, string.Empty);
                    return varclsReturnFunc;
                }
                else if (!clsFunction.IsEmpty(varclsDoc.XmlError) &&
                    clsFunction.IsEmpty(varclsDoc.FisIoApi))
                {
                    await funcAddAuditAsync(pclsFisc, pDocKey, "DOC-ERROR-XMLJUR", string.Empty, string.Empty);
                }
                if (clsFunction.IsEmpty(varclsDoc.HasXml))
                {
                    await funcAddAuditAsync(pclsFisc, pDocKey, "XML-NOT-FOUND", string.Empty, string.Empty);
                }
                // Items are only loaded for documents with the Simples Nacional indicator.
                // Otherwise the list is empty, which matches funcSimplesIcmsData returning empty
                // values for such documents.
                List<DocItem> varclsItemList = new List<DocItem>();
                if (!clsFunction.IsEmpty(varclsDoc.IndSimplesNac))
                {
                    varclsItemList = await varclsDataDocItem.funcGetListByChaveAsync(varclsDoc.Chave);
                }
                varclsReturnFunc.AddValue(new clsValue("DocHeader", varclsDoc));
                varclsReturnFunc.AddValue(new clsValue("ItemList", varclsItemList));
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Looks for stored links with the same key, part and situation. A link carrying the
        /// current DocId records DOC-DUPLIC-CURRENT, and any other link records DOC-DUPLIC-OTHERS.
        /// If the lookup returns links saved by funcAbsSaveDocLinkAsync, this check has to run
        /// before that save for the same document, or the document would match its own link.
        /// </summary>
        protected async Task<clsReturn> funcAbsCheckDocDuplicateAsync(DocFiscal pclsFisc, Document pclsDoc, string pDocSitua)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                List<DocFiscLink> varclsList = await this.varclsDataDocFiscLink.funcGetListAsync(pclsFisc, pclsDoc.Chave, this.funcObjPart(), pDocSitua);
                if (varclsList.Any(r => clsFunction.IsEqual(r.DocFisc, pclsFisc.DocId)))
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DUPLIC-CURRENT", string.Empty, string.Empty);
                }
                else if (varclsList.Count > 0)
                {
                    await funcAddAuditAsync(pclsFisc, pclsDoc.Chave, "DOC-DUPLIC-OTHERS", string.Empty, string.Empty);
                }

            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Stores the link between the document key and this fiscal file, stamped with the part and
        /// situation, which is what funcAbsCheckDocDuplicateAsync later looks up. It uses a local
        /// data object instead of the shared field.
        /// </summary>
        protected async Task<clsReturn> funcAbsSaveDocLinkAsync(DocFiscal pclsFisc, Document pclsDoc, string pDocSitua)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                clsDataDocFiscLink varclsData = new clsDataDocFiscLink();
                DocFiscLink varclsLink = new DocFiscLink()
                {
                    DocKey = pclsDoc.Chave,
                    DocFisc = pclsFisc.DocId,
                    Filial = pclsFisc.Filial,
                    DocType = pclsFisc.DocType,
                    DocDate = pclsFisc.DocDate,
                    DocPart = this.funcObjPart(),
                    DocStat = pDocSitua
                };
                await varclsData.funcInsertAsync(varclsLink);
            }
            catch(Exception e)
            {
                varclsReturnFunc.AddException(e);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Simples Nacional ICMS totals returned as text. Both properties stay empty when the
        /// document has no indicator.
        /// </summary>
        protected class clsSimplesIcms
        {
            public string IcmsBase { get; set; } = string.Empty;
            public string IcmsValor { get; set; } = string.Empty;
        }
        /// <summary>
        /// Adds up the Simples Nacional credit and its base over the items. Items without a
        /// positive credit are skipped entirely, base included, and an item whose base is not
        /// positive uses vProd as its base. Example: items with credit 10, base 0, vProd 100, then
        /// credit 0, then credit 5, base 50 give a base of 150 and a value of 15.
        /// </summary>
        protected clsSimplesIcms funcSimplesIcmsData(Document pclsDoc, List<DocItem> pclsItemList)
        {
            clsSimplesIcms varclsSimples = new clsSimplesIcms();
            double varBaseIcms = 0;
            double varValorIcms = 0;
            if (clsFunction.IsEmpty(pclsDoc.IndSimplesNac))
            {
                return varclsSimples;
            }
            foreach(DocItem varclsItem in pclsItemList)
            {
                double varValorItemCredSN = clsFunction.funcConvStrToDouble(varclsItem.ICMSCredSnValor, false);
                if (varValorItemCredSN <= 0)
                {
                    continue;
                }
                varValorIcms += varValorItemCredSN;
                double varBaseItemSN = clsFunction.funcConvStrToDouble(varclsItem.ICMSBase, false);
                if (varBaseItemSN <= 0)
                {
                    varBaseItemSN = clsFunction.funcConvStrToDouble(varclsItem.vProd, false);
                }
                varBaseIcms += varBaseItemSN;
            }
            // double.ToString() formats with the current culture, so the decimal separator depends
            // on it.
            varclsSimples.IcmsBase = varBaseIcms.ToString();
            varclsSimples.IcmsValor = varValorIcms.ToString();
            return varclsSimples;
        }
    }
}
