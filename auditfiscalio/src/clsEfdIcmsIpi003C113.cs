using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace audit.fiscal.io
{
  /// <summary>
  /// Complemento de Documento de Entrada de Mercadoria
  /// </summary>
  public class clsEfdIcmsIpi003C113 : clsAbsEfdIcmsIpiRoles, intValRole
  {
    /// <summary>
    ///   Nome da Linha ou Parte do Objeto em Questão
    /// </summary>
    /// <returns>C113</returns>
    protected override string funcObjPart()
    {
      return "C113";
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
    ///   Validar Documentos do Bloco C113 – Documento Fiscal Referenciado
    /// </summary>
    /// <param name="pclsFisc">Dados Fiscais do Documento Fiscal</param>
    /// <param name="pDocLine">Linha de Detalhamento do Documento Fiscal</param>
    /// <returns>Retorna os dados dos Documentos e seus Itens em Objetos de Linha a serem salvos no banco de dados</returns>
    public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, Int64 pLinePos)
    {
      clsReturn varclsReturnFunc = new clsReturn();
      try
      {
        _LinePos = pLinePos.ToString();

        strDocLine varDocLine = funcGetDocLine(pDocLine);

        // Only NF-e and NFC-e models are checked; any other model returns an empty result.
        bool varIsNFe = false;
        if (clsFunction.funcIsNFe(varDocLine.DocModel))
        {
          varIsNFe = true;
        }
        else if (clsFunction.funcIsNFCe(varDocLine.DocModel))
        {
          varIsNFe = true;
        }
        else
        {
          varIsNFe = false;
        }

        if (!varIsNFe)
        {
          return varclsReturnFunc;
        }

        // Each step below adds its messages to varclsReturnFunc, so every step's result reaches
        // the caller.
        varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);

        Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");

        if (varclsDoc == null)
        {
          return varclsReturnFunc;
        }

        List<DocItem> varclsItemList = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");

        if (varclsItemList == null)
        {
          varclsItemList = new List<DocItem>();
        }

        // An empty situation is passed because this line has no situation field.
        varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, string.Empty));

        varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));

        varclsReturnFunc.AddRange(await funcAbsCheckDocOperEmitAsync(pclsFisc, varclsDoc, varDocLine.IndOper, varDocLine.IndEmit));
        varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
        varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
        varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, ""));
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
                                                        , strDocLine pDocLine)
    {
      clsReturn varclsReturnFunc = new clsReturn();

      try
      {
        // Number is padded to nine digits and series to three, matching the padding in
        // funcGetDocLine; for example "45" becomes "000000045".
        string varDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(9, '0');
        if (!clsFunction.IsEqual(pDocLine.DocNum, varDocNum))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum, false);
        }

        string varSerie = clsFunction.funcGetValue(pclsDoc.Serie, "").PadLeft(3, '0');
        if (!clsFunction.IsEqual(pDocLine.DocSerie, varSerie))
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, varSerie, false);
        }

        // Without XML only the number and series are compared; the issue date is skipped.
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
      }
      catch (Exception varException)
      {
        varclsReturnFunc.AddException(varException);
      }

      return varclsReturnFunc;
    }

    private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
    {
      clsReturn varclsReturnFunc = new clsReturn();

      try
      {
        // The link check applies only to documents marked as issued; others return without
        // findings.
        if (pclsDoc.Emitida.IsEmpty())
        {
          return varclsReturnFunc;
        }

        // An issued document cited here must also appear as its own C100 line; without that link a
        // finding is recorded with no compared values.
        DocFiscLink varclsDocFiscLink = await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "", "");

        if (varclsDocFiscLink == null)
        {
          await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", "", "", true);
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

      varStrHeader.IndOper = clsAuditGeral.funcGetValue(pLine, 2);
      varStrHeader.IndEmit = clsAuditGeral.funcGetValue(pLine, 3);
      varStrHeader.CodPart = clsAuditGeral.funcGetValue(pLine, 4);
      varStrHeader.DocModel = clsAuditGeral.funcGetValue(pLine, 5);
      varStrHeader.DocSerie = clsAuditGeral.funcGetValue(pLine, 6);
      varStrHeader.DocSerie = varStrHeader.DocSerie.PadLeft(3, '0');
      // Field 7 is not read; the number comes from field 8.
      varStrHeader.DocNum = clsAuditGeral.funcGetValue(pLine, 8);
      varStrHeader.DocNum = varStrHeader.DocNum.PadLeft(9, '0');
      varStrHeader.DocDate = clsAuditGeral.funcGetValue(pLine, 9);
      varStrHeader.DocKey = clsAuditGeral.funcGetValue(pLine, 10);

      return varStrHeader;
    }

    /// <summary>
    /// Protected Element Variables
    /// </summary>
    private string _LinePos = string.Empty;
    /// <summary>
    /// Public Constructor
    /// </summary>
    public clsEfdIcmsIpi003C113() : base()
    {
    }
    /// <summary>
    /// Estrutura Cabeçalho da Nota Fiscal Eletrônica
    /// </summary>
    protected struct strDocLine
    {
      /// <summary>
      /// Tipo do Documento
      /// </summary>
      public string IndOper;
      /// <summary>
      /// Tipo do Emitente
      /// </summary>
      public string IndEmit;
      /// <summary>
      /// Código do Participante na Aquisição / Devolução
      /// </summary>
      public string CodPart;
      /// <summary>
      /// Modelo do Documento Fiscal
      /// </summary>
      public string DocModel;
      /// <summary>
      /// Série do Documento
      /// </summary>
      public string DocSerie;
      /// <summary>
      /// Número do Documento
      /// </summary>
      public string DocNum;
      /// <summary>
      ///  Chave do Documento
      /// </summary>
      public string DocKey;
      /// <summary>
      /// Data de Emissão
      /// </summary>
      public string DocDate;
    }
  }
}
