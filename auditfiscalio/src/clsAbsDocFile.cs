using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
    /// <summary>
    /// Audits a bookkeeping file. Its first line is the header that gives the DocFiscal; it is
    /// stored with its DocId (the same one when the file was audited before, whose findings and
    /// links are then cleared). Each following line is offered to the roles whose funcIsMine takes
    /// its record; the findings go to the database (DocAudit) and come back in "DocAuditList",
    /// those marked PosExec only when the rest of the file did not link their main record.
    /// </summary>
    public abstract class clsAbsDocFile
    {
        public event EventHandler<EventDocFileSrvEventArgs> EventDocFileSrv;

        protected abstract List<intValRole> funcGetRoles();
        protected abstract Task<clsReturn> funcLoadDocHeaderAsync(string pDocLine);

        /// <summary>
        /// The same file again (type, branch and period) has the same identity.
        /// </summary>
        protected string funcGetIdentity(DocFiscal pDocFiscal)
        {
            return pDocFiscal.DocType + "." + pDocFiscal.Filial + "." + pDocFiscal.DocDate;
        }

        /// <summary>
        /// The branch data of the header line (0000: NOME and UF).
        /// </summary>
        protected async Task<clsReturn> funcGetFilialDataAsync(string pDocLine)
        {
            clsReturn varReturn = new clsReturn();
            varReturn.AddValue("FilialNome", clsAuditGeral.funcGetValue(pDocLine, 6));
            varReturn.AddValue("FilialUF", clsAuditGeral.funcGetValue(pDocLine, 9));
            return varReturn;
        }

        public async Task<clsReturn> funcExecuteAsync(string pFilePath)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                // SPED files are written in ISO-8859-1 (Latin-1).
                using (StreamReader varReader = new StreamReader(pFilePath, Encoding.GetEncoding("ISO-8859-1")))
                {
                    string varLine = await varReader.ReadLineAsync();
                    if (!clsFunction.IsEqual(clsAuditGeral.funcGetValue(varLine, 1), "0000"))
                    {
                        varReturn.AddMessage(new clsMessage("E", "0000", "Arquivo sem o registro 0000 na primeira linha: " + Path.GetFileName(pFilePath)));
                        return varReturn;
                    }
                    varReturn.AddRange(await funcLoadDocHeaderAsync(varLine));
                    DocFiscal varDocFiscal = varReturn.GetObject<DocFiscal>("DocFiscal");
                    if (varReturn.HasError || varDocFiscal == null)
                    {
                        return varReturn;
                    }

                    List<intValRole> varRoles = funcGetRoles();
                    clsDataDocFiscal varDataFiscal = new clsDataDocFiscal();
                    DocFiscal varOld = await varDataFiscal.funcGetItemByDocIdntAsync(varDocFiscal.DocIdnt);
                    if (varOld == null)
                    {
                        varDocFiscal.DocId = Guid.NewGuid().ToString("N");
                        await varDataFiscal.funcInsertAsync(varDocFiscal);
                    }
                    else
                    {
                        // Audited before: the findings and links of that run give way to this one.
                        varDocFiscal.DocId = varOld.DocId;
                        foreach (intValRole varRole in varRoles)
                        {
                            varReturn.AddRange((await varRole.funcResetAudit(varDocFiscal)).Messages);
                        }
                        await new clsDataDocFiscLink().funcDeleteByDocFiscAsync(varDocFiscal.DocId);
                    }

                    long varLinePos = 1;
                    string varProposal = string.Empty;
                    while ((varLine = await varReader.ReadLineAsync()) != null)
                    {
                        varLinePos++;
                        string varDocPart = clsAuditGeral.funcGetValue(varLine, 1);
                        foreach (intValRole varRole in varRoles.Where(r => r.funcIsMine(varDocPart)))
                        {
                            if (varProposal != varRole.funcGetProposal())
                            {
                                varProposal = varRole.funcGetProposal();
                                EventDocFileSrv?.Invoke(this, new EventDocFileSrvEventArgs { ReturnFunc = varReturn, RetMessage = varProposal });
                            }
                            varReturn.AddRange((await varRole.funcExecuteAsync(varDocFiscal, varLine, varLinePos)).Messages);
                        }
                    }

                    clsDataDocAudit varDataAudit = new clsDataDocAudit();
                    List<DocAudit> varAuditList = await varDataAudit.funcGetListByDocIdAsync(varDocFiscal.DocId);
                    // Second look: a document cited before its main record (C100, D100 or C800) is
                    // no longer missing when this run linked the key by that record further on.
                    List<DocFiscLink> varLinks = await new clsDataDocFiscLink().funcGetListByDocFiscAsync(varDocFiscal.DocId);
                    foreach (DocAudit varAudit in varAuditList.Where(r => clsFunction.funcConvStrToBool(r.PosExec) && r.AudRole == "DOC-REFR-WHT-MAIN" &&
                        varLinks.Any(l => l.DocKey == r.DocKey && clsFunction.IsEqual(l.DocPart, "C100", "D100", "C800"))).ToList())
                    {
                        await varDataAudit.funcDeleteAsync(varAudit);
                        varAuditList.Remove(varAudit);
                    }
                    varDocFiscal.TErrors = varAuditList.Count(r => r.StaType == "E").ToString();
                    varDocFiscal.TWarnin = varAuditList.Count(r => r.StaType == "W").ToString();
                    await varDataFiscal.funcUpdateAsync(varDocFiscal);
                    varReturn.AddValue("DocAuditList", varAuditList);
                    varReturn.AddMessage(new clsMessage("I", "", "Auditoria concluída: " + varDocFiscal.TErrors + " erro(s), " + varDocFiscal.TWarnin + " aviso(s)."));
                    varReturn.ActionDone = true;
                }
            }
            catch (Exception ex)
            {
                varReturn.AddException(ex);
            }
            return varReturn;
        }
    }
}
