/*
 * Checks a B020 line against the stored electronic document that its key points to. The line is
 * first split into a struct, and lines whose model is neither NFe nor NFCe are skipped. Otherwise
 * the document header and items are loaded through the base class. Duplicate and status checks run
 * for any document found. Value, emitter, inbound and outbound manifest checks and the link save
 * run only when the situation is outside 02–05. Mismatches are written as audit entries through
 * funcAddAuditAsync. The line position is kept in _LinePos and exposed through funcLinePos.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
	public class clsEfdIcmsIpi001B020 : clsAbsEfdIcmsIpiRoles, intValRole
	{
		/// <summary>
		/// Record code shared by funcIsMine and funcGetProposal, so both follow this value.
		/// </summary>
		protected override String funcObjPart()
		{
			return "B020";
		}
		protected override String funcLinePos()
		{
			return _LinePos;
		}
		/// <summary>
		/// Holds the fields of one B020 line as raw text, except series and number, which are
		/// zero-padded so they compare directly with the stored document.
		/// </summary>
		private struct strDocLine
		{
			public String IndOper;
			public String IndEmit;
			public String CodPart;
			public String DocModel;
			public String DocSitua;
			public String DocSerie;
			public String DocNum;
			public String DocKey;
			public String DocDate;
			public String DocValue;
		}
		/// <summary>
		/// The return value gathers the messages of every check run; findings are written as audit
		/// entries.
		/// </summary>
		public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, String pDocLine, Int64 pLinePos)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				// Set before any check runs, so audits raised for this line report its position;
				// one instance holds one position at a time.
				_LinePos = pLinePos.ToString();
				strDocLine varDocLine = funcGetDocLine(pDocLine);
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
				// Any model other than NFe or NFCe ends here with an empty result, so no lookup or
				// audit happens.
				if (varIsNFe == false)
				{
					return varclsReturnFunc;
				}
				// This replaces the empty result, so its messages and stored objects become the
				// base to which later steps append.
				varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
				Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
				// With no stored header for the key there is nothing to compare, and only the
				// lookup's own messages are returned.
				if (varclsDoc == null)
				{
					return varclsReturnFunc;
				}
				List<DocItem> varclsItemList = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
				if (varclsItemList == null)
				{
					varclsItemList = new List<DocItem>();
				}
				// Duplicate and status checks run before the situation filter, so cancelled or
				// denied-style lines (02–05) are still checked for them.
				varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
				varclsReturnFunc.AddRange(await funcAbsCheckDocStatusAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
				// Lines with situation 02/03 or 04/05 stop here and skip value, emitter, manifest
				// and link steps, including the link save.
				if (clsFunction.IsEqual(varDocLine.DocSitua, "02", "03", false))
				{
					return varclsReturnFunc;
				}
				if (clsFunction.IsEqual(varDocLine.DocSitua, "04", "05", false))
				{
					return varclsReturnFunc;
				}
				varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varDocLine));
				varclsReturnFunc.AddRange(await funcAbsCheckDocOperEmitAsync(pclsFisc, varclsDoc, varDocLine.IndOper, varDocLine.IndEmit));
				varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
				varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
				// Saving the link comes last, so it happens only after every check above has run
				// without throwing.
				varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
			}
			catch (Exception lEx)
			{
				// Failures are turned into messages rather than rethrown; messages already added
				// by earlier steps stay in the result.
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		public String funcGetProposal()
		{
			return "Validando conteúdo do Bloco " + funcObjPart() + " ...";
		}
		public bool funcIsMine(String pDocPart)
		{
			return pDocPart.Equals(funcObjPart());
		}
		/// <summary>
		/// Compares header fields of the line with the stored document and records each mismatch as
		/// a separate audit; a mismatch never stops the later comparisons.
		/// </summary>
		private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
				}
				// The stored number is padded to 9 digits like the line's, so "123" becomes
				// "000000123" on both sides; longer values are not cut.
				String lDocNum = clsFunction.funcGetValue(pclsDoc.Num, "").PadLeft(9, '0');
				if (!clsFunction.IsEqual(pDocLine.DocNum, lDocNum))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, lDocNum, false);
				}
				String lDocSerie = clsFunction.funcGetValue(pclsDoc.Serie, "").PadLeft(3, '0');
				if (!clsFunction.IsEqual(pDocLine.DocSerie, lDocSerie))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, lDocSerie, false);
				}
				// Without XML content the date and total are not compared, since only model,
				// number and series are then checked.
				if (clsFunction.IsEmpty(pclsDoc.HasXml))
				{
					return varclsReturnFunc;
				}
				// Both dates are reduced to yyyy-MM-dd text so that different source formats
				// compare equal when the day matches.
				String lDocDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
				String lDocDtEmi = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
				if (!clsFunction.IsEqual(lDocDate, lDocDtEmi))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", lDocDate, lDocDtEmi, false);
				}
				// Totals are compared as numbers, so "100" and "100.00" do not raise
				// FISC-ERROR-DOCVAL.
				if (!clsFunction.IsEqualDouble(pDocLine.DocValue, pclsDoc.Valor))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCVAL", pDocLine.DocValue, pclsDoc.Valor, false);
				}
			}
			catch (Exception lEx)
			{
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		/// <summary>
		/// Flags documents issued by the filer whose recorded manifest code is a disagreement or
		/// unknown operation, unless a C113 link already exists for the key.
		/// </summary>
		private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				// Only documents marked as issued take part; others return an empty result.
				if (clsFunction.IsEmpty(pclsDoc.Emitida))
				{
					return varclsReturnFunc;
				}
				String varAudRole = String.Empty;
				String varDocValue = String.Empty;
				String varFisValue = String.Empty;
				// The branches are tried in order and the first matching code sets the role and
				// texts; no match leaves the role empty and ends the check.
				if (varclsDFeCodes.IsNFeDisagree(pclsDoc.ManifCode))
				{
					varAudRole = "DOC-PROPR-NFE-DISAGR";
					varDocValue = "Operação não realizada";
					varFisValue = "Regular";
				}
				else if (varclsDFeCodes.IsNFeUnknow(pclsDoc.ManifCode))
				{
					varAudRole = "DOC-PROPR-NFE-UNKNOW";
					varDocValue = "Operação desconhecida";
					varFisValue = "Regular";
				}
				else if (varclsDFeCodes.IsCTeDisagree(pclsDoc.ManifCode))
				{
					varAudRole = "DOC-PROPR-CTE-DISAGR";
					varDocValue = "Desacordo do Serviço";
					varFisValue = "Regular";
				}
				if (clsFunction.IsEmpty(varAudRole))
				{
					return varclsReturnFunc;
				}
				// An existing C113 link for this document key suppresses the audit.
				DocFiscLink lDocFiscLink = await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C113", "", "");
				if (lDocFiscLink != null)
				{
					return varclsReturnFunc;
				}
				// Here the fixed "Regular" text goes in the line-value position and the manifest
				// text in the document-value position, and the final flag is true, unlike the
				// value audits.
				await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varAudRole, varFisValue, varDocValue, true);
			}
			catch (Exception lEx)
			{
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		/// <summary>
		/// Because every field of this struct is assigned here, varDocLine can be returned without
		/// default(); adding a field without assigning it would stop the code from compiling.
		/// </summary>
		private strDocLine funcGetDocLine(String pLine)
		{
			strDocLine varDocLine;
			// Fields are taken by position: 2–10 and 12 are read, position 11 is not.
			varDocLine.IndOper = clsAuditGeral.funcGetValue(pLine, 2);
			varDocLine.IndEmit = clsAuditGeral.funcGetValue(pLine, 3);
			varDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 4);
			varDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 5);
			varDocLine.DocSitua = clsAuditGeral.funcGetValue(pLine, 6);
			varDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 7);
			// Series is padded to 3 characters to match the padding applied to the stored series.
			varDocLine.DocSerie = varDocLine.DocSerie.PadLeft(3, '0');
			varDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 8);
			varDocLine.DocNum = varDocLine.DocNum.PadLeft(9, '0');
			varDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 9);
			varDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 10);
			varDocLine.DocValue = clsAuditGeral.funcGetValue(pLine, 12);
			return varDocLine;
		}
		/// <summary>
		/// Empty until funcExecuteAsync sets it from the caller's position.
		/// </summary>
		private String _LinePos = String.Empty;
	}
}
