using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace audit.fiscal.io
{
  /// <summary>
  ///	Cupom Fiscal Eletrônico - SAT (Código 59)
  /// </summary>
  public class clsEfdIcmsIpi006C800 : clsAbsEfdIcmsIpiRoles, intValRole
  {
    /// <summary>
    ///   Nome da Linha ou Parte do Objeto em Questão
    /// </summary>
    /// <returns>C800</returns>
    protected override string funcObjPart()
    {
      return "C800";
    }

    /// <summary>
    /// Número Sequência da Linha atual
    /// </summary>
    /// <returns></returns>
    protected override string funcLinePos()
    {
      return _LinePos;
    }

    /// <summary>
    ///   Validar Documentos do Bloco C800 – Cupom Fiscal Eletrônico - SAT
    /// </summary>
    /// <param name="pclsFisc">Dados Fiscais do Documento Fiscal</param>
    /// <param name="pDocLine">Linha de Detalhamento do Documento Fiscal</param>
    /// <returns>Retorna os dados dos Documentos e seus Itens em Objetos de Linha a serem salvos no banco de dados</returns>
    public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, Int64 pLinePos)
    {
      clsReturn varclsReturnFunc = new clsReturn();
      try
      {
        // The line position is kept in a field so funcLinePos can report it while the checks below
        // record findings; one instance therefore holds one line's position at a time.
        _LinePos = pLinePos.ToString();

        strDocLine varDocLine = funcGetDocLine(pDocLine);

        // Only receipts whose model passes funcIsCFeSat are checked; any other model returns an
        // empty result with no findings.
        if (!clsFunction.funcIsCFeSat(varDocLine.DocModel))
        {
          return varclsReturnFunc;
        }

        // Each step below adds its messages to varclsReturnFunc, so the caller sees the results
        // and exceptions of every step that ran.
        varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);

        Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");

        // No stored header for this key means there is nothing to compare, so the existence
        // check's result is returned as is.
        if (varclsDoc == null)
        {
          return varclsReturnFunc;
        }

        List<DocItem> varclsItemList = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");

        // An absent item list becomes empty so the Simples ICMS calculation further down always
        // gets a list.
        if (varclsItemList == null)
        {
          varclsItemList = new List<DocItem>();
        }

        // Duplicate and status checks run before the situation filter, so cancelled or denied
        // receipts are still checked for them.
        varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
        varclsReturnFunc.AddRange(await funcAbsCheckDocStatusAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));

        // Situations 02, 03, 04 and 05 stop here: values, manifest and link are skipped, and no
        // link is saved for these receipts.
        if (clsFunction.IsEqual(varDocLine.DocSitua, "02", "03", false))
        {
          return varclsReturnFunc;
        }

        if (clsFunction.IsEqual(varDocLine.DocSitua, "04", "05", false))
        {
          return varclsReturnFunc;
        }

        varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varclsItemList, varDocLine));
        varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
        varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
      }
      catch (Exception varException)
      {
        varclsReturnFunc.AddException(varException);
      }

      return varclsReturnFunc;
    }

    /// <summary>
    /// Mensagem do Executor
    /// </summary>
    /// <returns>String</returns>
    public string funcGetProposal()
    {
      return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
    }

    /// <summary>
    /// É o meu Bloco (Arquivo ou Linha) ?
    /// </summary>
    /// <param name="pDocPart">Nome do Bloco passado por Parâmetro</param>
    /// <returns>true/false</returns>
    public bool funcIsMine(string pDocPart)
    {
      return pDocPart.Equals(funcObjPart());
    }

    private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc
                                                        , Document pclsDoc
                                                        , List<DocItem> pclsItemList
                                                        , strDocLine pDocLine)
    {
      clsReturn varclsReturnFunc = new clsReturn();

      try
      {
        // Both numbers are padded to six digits so that "123" on the line and "000123" stored
        // compare equal.
        string varDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(6, '0');
        if (!clsFunction.IsEqual(pDocLine.DocNum, varDocNum))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum, false);
        }

        // Without XML the stored header is not trusted for date, totals and tax, so only the
        // number is compared.
        if (pclsDoc.HasXml.IsEmpty())
        {
          return varclsReturnFunc;
        }

        string varLineDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
        string varDocDate = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
        
        if (!clsFunction.IsEqual(varLineDate, varDocDate))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", varLineDate, varDocDate, false);
        }

        if (!clsFunction.IsEqualDouble(pDocLine.DocValue, pclsDoc.Valor))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCVAL", pDocLine.DocValue, pclsDoc.Valor, false);
        }

        if (!clsFunction.IsEqualDouble(pDocLine.DestinId, pclsDoc.DestinID))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DESTINID", pDocLine.DestinId, pclsDoc.DestinID, false);
        }

        if (!clsFunction.IsEqualDouble(pDocLine.DocVlrMerc, pclsDoc.VlrTotProd))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRPROD", pDocLine.DocVlrMerc, pclsDoc.VlrTotProd, false);
        }

        if (!clsFunction.IsEqualDouble(pDocLine.DocVlrDesc, pclsDoc.VlrTotDesc))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRDESC", pDocLine.DocVlrDesc, pclsDoc.VlrTotDesc, false);
        }

        if (!clsFunction.IsEqualDouble(pDocLine.DocVlrOutr, pclsDoc.VlrTotOutro))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLROTRS", pDocLine.DocVlrOutr, pclsDoc.VlrTotOutro, false);
        }

        clsSimplesIcms varclsSimplesIcms = funcSimplesIcmsData(pclsDoc, pclsItemList);
        // The declared ICMS passes if it matches the own-state value, the other-state value or the
        // Simples value, in that order; only when all three differ is a finding recorded.
        if (!clsFunction.IsEqualDouble(pDocLine.DocVlrIcms, pclsDoc.ValorICMS))
        {
          if (!clsFunction.IsEqualDouble(pDocLine.DocVlrIcms, pclsDoc.ValorICMSOutraUF))
          {
            if (!clsFunction.IsEqualDouble(pDocLine.DocVlrIcms, varclsSimplesIcms.IcmsValor))
            {
              // The expected value shown in the finding is the own-state ICMS, else the
              // other-state ICMS, else, for Simples Nacional senders, the computed Simples value.
              string varDocValue = (!pclsDoc.ValorICMS.IsEmpty()) ? pclsDoc.ValorICMS : pclsDoc.ValorICMSOutraUF;
              if ((!pclsDoc.IndSimplesNac.IsEmpty()) && (varDocValue.IsEmpty()))
              {
                varDocValue = varclsSimplesIcms.IcmsValor;
              }

              await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRICMS", pDocLine.DocVlrIcms, varDocValue, false);
            }
          }
        }
      }
      catch (Exception varException)
      {
        varclsReturnFunc.AddException(varException);
      }

      return varclsReturnFunc;
    }

    /// <summary>
    /// Criar Uma Estrutura com todos as Informações da Linha
    /// </summary>
    /// <param name="pLine">Linha a ser Preenchida na Estrutura</param>
    /// <returns>Estrutura de Cabeçalho do Documento Fiscal</returns>
    private strDocLine funcGetDocLine(string pLine)
    {
      strDocLine varStrHeader = new strDocLine();

      varStrHeader.DocModel = clsAuditGeral.funcGetValue(pLine, 2);
      varStrHeader.DocSitua = clsAuditGeral.funcGetValue(pLine, 3);
      varStrHeader.DocNum = clsAuditGeral.funcGetValue(pLine, 4);
      // Padding here matches the six-digit padding applied to the stored number in
      // funcCheckDocValuesAsync.
      varStrHeader.DocNum = varStrHeader.DocNum.PadLeft(6, '0');
      varStrHeader.DocDate = clsAuditGeral.funcGetValue(pLine, 5);
      varStrHeader.DocValue = clsAuditGeral.funcGetValue(pLine, 6);
      varStrHeader.DestinId = clsAuditGeral.funcGetValue(pLine, 9);
      varStrHeader.NumSrSat = clsAuditGeral.funcGetValue(pLine, 10);
      varStrHeader.DocKey = clsAuditGeral.funcGetValue(pLine, 11);
      // Field 13 is the goods total and field 12 the discount; the two reads run out of field
      // order on purpose and must not be swapped.
      varStrHeader.DocVlrMerc = clsAuditGeral.funcGetValue(pLine, 13);
      varStrHeader.DocVlrDesc = clsAuditGeral.funcGetValue(pLine, 12);
      varStrHeader.DocVlrOutr = clsAuditGeral.funcGetValue(pLine, 14);
      varStrHeader.DocVlrIcms = clsAuditGeral.funcGetValue(pLine, 15);
      return varStrHeader;
    }

    /// <summary>
    /// Protected Element Variables
    /// </summary>
    private string _LinePos = string.Empty;
    /// <summary>
    /// Public Constructor
    /// </summary>
    public clsEfdIcmsIpi006C800() : base()
    {
    }
    /// <summary>
    /// Estrutura Cabeçalho do Cupom Fiscal Eletrônico
    /// </summary>
    protected struct strDocLine
    {
      /// <summary>
      /// Modelo
      /// </summary>
      public string DocModel;
      /// <summary>
      /// Situação do Documento
      /// </summary>
      public string DocSitua;
      /// <summary>
      /// Número do Documento
      /// </summary>
      public string DocNum;
      /// <summary>
      /// Data de Emissão
      /// </summary>
      public string DocDate;
      /// <summary>
      /// Valor do Documento
      /// </summary>
      public string DocValue;
      /// <summary>
      /// Indicador de Destino
      /// </summary>
      public string DestinId;
      /// <summary>
      /// Número Sequencial do SAT
      /// </summary>
      public string NumSrSat;
      /// <summary>
      /// Chave de Acesso do Documento
      /// </summary>
      public string DocKey;
      /// <summary>
      /// Valor do Desconto
      /// </summary>
      public string DocVlrDesc;
      /// <summary>
      /// Valor Total da Mercadoria
      /// </summary>
      public string DocVlrMerc;
      /// <summary>
      /// Valor das Outras Despesas
      /// </summary>
      public string DocVlrOutr;
      /// <summary>
      /// Valor da Base de Cálculo do Icms (Própria)
      /// </summary>
      public string DocVlrBcIcms;
      /// <summary>
      /// Valor Total do ICMS (Própria)
      /// </summary>
      public string DocVlrIcms { get; set; }
    }
  }
}
