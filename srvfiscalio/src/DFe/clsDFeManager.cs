/*
 * Moves listed stored documents from the company each is held under to a target company, together
 * with that company's events of the same access key. Each document is first checked: it must exist
 * under the company its list item names, not already belong to the target, and have no copy at the
 * target. A failed check adds a message and the loop goes on to the next document. An exception
 * stops the loop and is added to the result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io.DFe
{
    /// <summary>
    /// Operations on the stored documents of the companies.
    /// </summary>
    public class clsDFeManager
    {
        /// <summary>
        /// Moves the stored documents, with their events, to the company. The items follow by
        /// themselves (they are stored by access key). Each document that cannot move gives a
        /// message; the others move.
        /// </summary>
        public async Task<clsReturn> funcTransferDocsAsync(List<Document> pDocList, FilialView pclsFilial)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Without a target CNPJ nothing is read and only this error is returned.
                if (pclsFilial == null || clsFunction.IsEmpty(pclsFilial.CNPJ))
                {
                    varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Empresa de destino não informada."));
                    return varclsReturnFunc;
                }

                clsDataDoc varclsDataDoc = new clsDataDoc();
                clsDataDocEvent varclsDataEvent = new clsDataDocEvent();

                foreach (Document varclsDoc in pDocList)
                {
                    // The lookup uses the company written in the caller's list item, so an item
                    // whose Filial is out of date is reported as not found.
                    Document varclsStored = await varclsDataDoc.funcGetItemByKeyAsync(varclsDoc.Filial, varclsDoc.Chave);
                    if (varclsStored == null)
                    {
                        varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Documento " + varclsDoc.Chave + " não encontrado na empresa " + varclsDoc.Filial + "."));
                        continue;
                    }
                    if (clsFunction.IsEqual(varclsStored.Filial, pclsFilial.CNPJ))
                    {
                        // A document already at the target is only a warning, since there is
                        // nothing to move.
                        varclsReturnFunc.AddMessage(new clsMessage("W", "999", "Documento " + varclsDoc.Chave + " já pertence à empresa " + pclsFilial.CNPJ + "."));
                        continue;
                    }
                    // Refusing here keeps the target from holding two documents under one access
                    // key.
                    if (await varclsDataDoc.funcGetItemByKeyAsync(pclsFilial.CNPJ, varclsDoc.Chave) != null)
                    {
                        varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Documento " + varclsDoc.Chave + " já existe na empresa " + pclsFilial.CNPJ + "."));
                        continue;
                    }

                    string varFilialOld = varclsStored.Filial;
                    // The old key is kept apart before Filial changes, so the update can find the
                    // row by its old company while writing the new one.
                    Document varclsKeyOld = new Document { Filial = varFilialOld, Chave = varclsStored.Chave };
                    varclsStored.Filial = pclsFilial.CNPJ;
                    await varclsDataDoc.funcUpdateAsync(varclsKeyOld, varclsStored);

                    foreach (DocEvent varclsEvent in await varclsDataEvent.funcGetListByChaveAsync(varclsDoc.Chave))
                    {
                        // Events are listed by access key across all companies; only those of the
                        // old company move.
                        if (!clsFunction.IsEqual(varclsEvent.Filial, varFilialOld)) continue;
                        varclsEvent.Filial = pclsFilial.CNPJ;
                        await varclsDataEvent.funcUpdateAsync(varclsEvent);
                    }

                    // The caller's list item is updated as well, so it matches the stored
                    // document.
                    varclsDoc.Filial = pclsFilial.CNPJ;
                }
            }
            catch (Exception ex)
            {
                // Documents moved before the exception stay moved.
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
    }
}
