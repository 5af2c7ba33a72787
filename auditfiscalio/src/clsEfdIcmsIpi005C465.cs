/*
 * Checks one C465 ledger line against the stored electronic document its key points to.
 * funcGetDocLine reads the key from field 2 and derives the model from the key itself, and
 * funcExecuteAsync goes on only when clsFunction.funcIsCFeSat accepts that model. It then loads
 * the stored document, runs the base duplicate check and saves the document link, gathering each
 * result in one clsReturn. No number, series or date comparison is made for this record.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

using audit.fiscal.io;
using data.fiscal.io;
using util.fiscal.io;

namespace audit.fiscal.io
{
    public class clsEfdIcmsIpi005C465: clsAbsEfdIcmsIpiRoles, intValRole
    {
        public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos)
        {
            var varReturn = new clsReturn();
            try
            {
                // Set first so funcLinePos reports this line, not one handled by an earlier call
                // on the same instance.
                _LinePos = pLinePos.ToString();
                strDocLine varDocLine = funcGetDocLine(pDocLine);
                if (!clsFunction.funcIsCFeSat(varDocLine.DocModel)) return varReturn;
                // The existence check's result replaces the empty varReturn, so its messages are
                // kept and later steps append to it.
                varReturn = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
                Document varDoc = varReturn.GetObject<Document>("DocHeader");
                // Without a stored header there is nothing to check, so the existence check's own
                // result is returned as is.
                if (varDoc == null) return varReturn;
                List<DocItem> varItens = varReturn.GetObject<List<DocItem>>("ItemList");
                if (varItens == null) varItens = new List<DocItem>();
                // DUPLICIDADE
                varReturn.AddRange(await this.funcAbsCheckDocDuplicateAsync(pclsFisc, varDoc, string.Empty));
                // SALVA VÍNCULO DO BLOCO C ATUAL, COM BLOCO D DO DOCUMENTO ORIGINADOR (SE DISPONÍVEL)
                varReturn.AddRange(await this.funcAbsSaveDocLinkAsync(pclsFisc, varDoc, string.Empty));
                return varReturn;
            }
            catch (Exception ex)
            {
                // A failure in any step is recorded instead of thrown; results gathered before it
                // stay in varReturn.
                varReturn.AddException(ex);
                return varReturn;
            }
        }

        public string funcGetProposal()
        {
            return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
        }

        public bool funcIsMine(string pDocPart)
        {
            return pDocPart.Equals(funcObjPart());
        }

        protected override string funcObjPart()
        {
            return "C465";
        }

        protected override string funcLinePos()
        {
            return this._LinePos;
        }

        private string _LinePos = string.Empty;

        protected struct strDocLine
        {
            public string DocModel;
            public string DocKey;
        }
        private strDocLine funcGetDocLine(string pLine)
        {
            strDocLine varReturn;
            varReturn.DocKey = clsAuditGeral.funcGetValue(pLine, 2);
            // The model comes from the key, not from a field of its own, so the skip test in
            // funcExecuteAsync depends on the key alone.
            varReturn.DocModel = clsFunction.funcGetDFeModel(varReturn.DocKey);
            return varReturn;
        }
    }
}
