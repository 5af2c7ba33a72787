using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The document scan (BUSCA-DOCS-90-DIAS) of the service's timers, one document type a pass.
    /// </summary>
    public partial class clsTaskManager
    {
        /// <summary>
        /// Runs the due tasks of the code and document type of the companies of the list ('A','B'):
        /// each company's documents come from the distribution service with its A1 certificate. A
        /// company that fails gives its errors (with its CNPJ) and the others are still scanned;
        /// each task run moves its NextRun on.
        /// </summary>
        public async Task<clsReturn> funcExecuteByServerAsync(string pTaskCode, string pDocType, string pCnpjInList)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                clsDataTaskAction varclsDataTask = new clsDataTaskAction();
                clsDFeDistInService varclsDistIn = new clsDFeDistInService();
                List<string> varCnpjList = funcGetCnpjList(pCnpjInList);
                DateTimeOffset varNow = DateTimeOffset.Now;

                foreach (TaskAction varTask in (await varclsDataTask.funcGetListByActionAsync(pTaskCode))
                    .Where(t => varCnpjList.Contains(t.CNPJ) && clsFunction.IsEqual(t.DocType, pDocType, true) && funcIsThisMachine(t) && funcIsDue(t, varNow)))
                {
                    clsReturn varclsReturnTask = new clsReturn();
                    try
                    {
                        varclsReturnTask = await funcScanDocAsync(varclsDistIn, pDocType, varTask.CNPJ);
                    }
                    catch (Exception ex)
                    {
                        varclsReturnTask.AddException(ex);
                    }

                    funcSetNextRun(varTask, varNow);
                    varTask.LastResult = varclsReturnTask.HasError ? "E " + varclsReturnTask.FirstErrorMessage()
                        : varclsReturnTask.GetObject("Docs") == null ? "W " + varclsReturnTask.FirstWarningMessage()
                        : "OK " + varclsReturnTask.GetValue("Docs") + " doc(s), " + varclsReturnTask.GetValue("Events") + " evento(s)";
                    await varclsDataTask.funcUpdateAsync(varTask);

                    _Tracer?.funcAddTrace(pTaskCode, pDocType + " " + varTask.CNPJ + ": " + varTask.LastResult);
                    varclsReturnFunc.AddRange(varclsReturnTask.Messages.Select(m => new clsMessage(m.Type, m.Number, pDocType + " " + varTask.CNPJ + ": " + m.Message, m.Exception, varTask.CNPJ)));
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// One company: its documents of the type after its last NSU. A type the national
        /// distribution does not serve (NFCe, MDFe, CFe, NFSe) gives a warning only, which the tick logs.
        /// </summary>
        private async Task<clsReturn> funcScanDocAsync(clsDFeDistInService pclsDistIn, string pDocType, string pCNPJ)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (!pclsDistIn.funcHasService(pDocType))
            {
                varclsReturnFunc.AddMessage(new clsMessage("W", "", "sem serviço de distribuição de " + pDocType + " para buscar.", null));
                return varclsReturnFunc;
            }

            FilialView varclsFilial = await new clsDataFilial().funcGetItemAsync(false, pCNPJ);
            X509Certificate2 varCertificate = await clsSrvGeral.funcGetCertificateAsync(varclsFilial, false, false);
            if (varCertificate == null)
            {
                varclsReturnFunc.AddError("9999", "certificado A1 da empresa não encontrado.", null);
                return varclsReturnFunc;
            }

            varclsReturnFunc = await pclsDistIn.funcScanAsync(pDocType, pCNPJ, varclsFilial.Estado, varCertificate);
            varclsReturnFunc.AddMessage(new clsMessage("I", "", varclsReturnFunc.GetValue("Docs") + " documento(s) e " + varclsReturnFunc.GetValue("Events") + " evento(s) novos.", null));
            return varclsReturnFunc;
        }
    }
}
