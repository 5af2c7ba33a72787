/*
 * Checks a C100 line against the stored electronic document named by its key. It follows the same
 * flow as the B020 check: parse the line, skip models other than NFe/NFCe, load the header and
 * items, run the duplicate and status checks, and stop for situations 02–05. Otherwise it runs the
 * value, emitter, manifest and link steps. Its value check also compares freight mode, discount,
 * freight, insurance, other charges, ICMS, ICMS-ST and IPI. Simples Nacional documents draw the
 * ICMS base and value from the items when the header has none. Findings become audit entries, and
 * the line position is kept in _LinePos for funcLinePos.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
	public class clsEfdIcmsIpi002C100 : clsAbsEfdIcmsIpiRoles, intValRole
	{
		protected override String funcObjPart()
		{
			return "C100";
		}
		protected override String funcLinePos()
		{
			return _LinePos;
		}
		/// <summary>
		/// Raw C100 fields, with series and number zero-padded. The auto-properties mean a local
		/// copy must start from default(strDocLine) before they can be set.
		/// </summary>
		protected struct strDocLine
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
			public String DocIndPag;
			public String DocIndFrt;
			public String DocVlrDesc;
			public String DocVlrFrt;
			public String DocVlrSeg;
			public String DocVlrOutr;
			public String DocVlrBcIcms;
			public String DocVlrIcms { get; set; }
			public String DocVlrBcSt { get; set; }
			public String DocVlrTotSt { get; set; }
			public String DocVlrMerc { get; set; }
			public String DocVlrIPI { get; set; }
		}
		/// <summary>
		/// Each check adds its messages to varclsReturnFunc, so the value returned carries those of
		/// every step run; findings are recorded through funcAddAuditAsync rather than through
		/// this return value.
		/// </summary>
		public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, String pDocLine, Int64 pLinePos)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				// Stored before parsing so that audits written by any later step carry this line's
				// position.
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
				if (varIsNFe == false)
				{
					return varclsReturnFunc;
				}
				// Replaces the empty result with the lookup's, so the later AddRange calls extend
				// the lookup messages.
				varclsReturnFunc = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
				Document varclsDoc = varclsReturnFunc.GetObject<Document>("DocHeader");
				if (varclsDoc == null)
				{
					return varclsReturnFunc;
				}
				// An empty list stands in when no items are stored, so the Simples Nacional
				// calculation always receives a list.
				List<DocItem> varclsItemList = varclsReturnFunc.GetObject<List<DocItem>>("ItemList");
				if (varclsItemList == null)
				{
					varclsItemList = new List<DocItem>();
				}
				varclsReturnFunc.AddRange(await funcAbsCheckDocDuplicateAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
				varclsReturnFunc.AddRange(await funcAbsCheckDocStatusAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
				// Situations 02/03 and 04/05 end the run after the duplicate and status checks, so
				// no value, manifest or link work is done for them.
				if (clsFunction.IsEqual(varDocLine.DocSitua, "02", "03", false))
				{
					return varclsReturnFunc;
				}
				if (clsFunction.IsEqual(varDocLine.DocSitua, "04", "05", false))
				{
					return varclsReturnFunc;
				}
				varclsReturnFunc.AddRange(await funcCheckDocValuesAsync(pclsFisc, varclsDoc, varclsItemList, varDocLine));
				varclsReturnFunc.AddRange(await funcAbsCheckDocOperEmitAsync(pclsFisc, varclsDoc, varDocLine.IndOper, varDocLine.IndEmit));
				varclsReturnFunc.AddRange(await funcAbsCheckDocInManifestAsync(pclsFisc, varclsDoc));
				varclsReturnFunc.AddRange(await funcCheckDocOutManifestAsync(pclsFisc, varclsDoc, varDocLine));
				varclsReturnFunc.AddRange(await funcAbsSaveDocLinkAsync(pclsFisc, varclsDoc, varDocLine.DocSitua));
			}
			catch (Exception lEx)
			{
				// Exceptions become messages in the result; whatever the earlier steps added is
				// kept.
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
		/// Each comparison is independent: every mismatch writes its own audit and execution
		/// continues to the next field.
		/// </summary>
		private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, List<DocItem> pclsItemList, strDocLine pDocLine)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model, false);
				}
				// Padding both sides to 9 digits lets a stored "45" match a line number of
				// "000000045".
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
				// When no XML is held, only model, number and series are checked, and the date,
				// totals and tax fields are all skipped.
				if (clsFunction.IsEmpty(pclsDoc.HasXml))
				{
					return varclsReturnFunc;
				}
				String lDocDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
				String lDocDtEmi = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
				if (!clsFunction.IsEqual(lDocDate, lDocDtEmi))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", lDocDate, lDocDtEmi, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocValue, pclsDoc.Valor))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCVAL", pDocLine.DocValue, pclsDoc.Valor, false);
				}
				// On a mismatch both sides are shown as "code - description", using the
				// description lookup for the document model. For example, a line "1" against a
				// stored "0" writes each code with its text.
				if (!clsFunction.IsEqual(pDocLine.DocIndFrt, pclsDoc.ModFrete))
				{
					String varDocModFrete = pDocLine.DocIndFrt + " - " + varclsDFeCodes.funcGetNFeModFrete(pclsDoc.Model, pDocLine.DocIndFrt);
					String varModFrete = pclsDoc.ModFrete + " - " + varclsDFeCodes.funcGetNFeModFrete(pclsDoc.Model, pclsDoc.ModFrete);
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODFRETE", varDocModFrete, varModFrete, false);
				}
				// The monetary fields below are compared numerically, so formatting differences
				// such as trailing zeros do not raise an audit.
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrDesc, pclsDoc.VlrTotDesc))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRDESC", pDocLine.DocVlrDesc, pclsDoc.VlrTotDesc, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrFrt, pclsDoc.VlrTotFrete))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRFRET", pDocLine.DocVlrFrt, pclsDoc.VlrTotFrete, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrSeg, pclsDoc.VlrTotSeg))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRSEGR", pDocLine.DocVlrSeg, pclsDoc.VlrTotSeg, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrOutr, pclsDoc.VlrTotOutro))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLROTRS", pDocLine.DocVlrOutr, pclsDoc.VlrTotOutro, false);
				}
				// Computed before the base and value choices so either can fall back to the
				// item-derived Simples Nacional figures.
				clsSimplesIcms varSimplesIcms = funcSimplesIcmsData(pclsDoc, pclsItemList);
				// The in-state base is preferred; the other-state base is used only when the first
				// is empty.
				String varBaseICMS = (clsFunction.IsEmpty(pclsDoc.BaseICMS) == false) ? pclsDoc.BaseICMS : pclsDoc.BaseICMSOutraUF;
				// For a Simples Nacional document whose header base is empty or zero, the base
				// computed from the items is compared instead.
				if (!clsFunction.IsEmpty(pclsDoc.IndSimplesNac) && clsFunction.IsEmptyDouble(varBaseICMS))
				{
					varBaseICMS = varSimplesIcms.IcmsBase;
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrBcIcms, varBaseICMS))
				{
					// The audit role tells a Simples Nacional mismatch apart from a regular one.
					String varRole = (clsFunction.IsEmpty(pclsDoc.IndSimplesNac) == true) ? "FISC-ERROR-BASEICMS" : "FISC-ERROR-BASEICSN";
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varRole, pDocLine.DocVlrBcIcms, varBaseICMS, false);
				}
				// Same order as the base: the in-state ICMS value first, then the other-state
				// value, then the item-derived value for Simples Nacional.
				String varVlrICMS = (clsFunction.IsEmpty(pclsDoc.ValorICMS) == false) ? pclsDoc.ValorICMS : pclsDoc.ValorICMSOutraUF;
				if (!clsFunction.IsEmpty(pclsDoc.IndSimplesNac) && clsFunction.IsEmptyDouble(varVlrICMS))
				{
					varVlrICMS = varSimplesIcms.IcmsValor;
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrIcms, varVlrICMS))
				{
					String varRole = (clsFunction.IsEmpty(pclsDoc.IndSimplesNac) == true) ? "FISC-ERROR-VLRICMS" : "FISC-ERROR-VLRICSN";
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varRole, pDocLine.DocVlrIcms, varVlrICMS, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrBcSt, pclsDoc.VlrBCST))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-BASEICST", pDocLine.DocVlrBcSt, pclsDoc.VlrBCST, false);
				}
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrTotSt, pclsDoc.VlrTotST))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRICST", pDocLine.DocVlrTotSt, pclsDoc.VlrTotST, false);
				}
				// The expected IPI is the sum of the normal and returned-goods IPI totals, so
				// "10.5" and "2" give 12.5 to compare with the line.
				String lCalcVlrIPI = (clsFunction.funcConvStrToDouble(pclsDoc.VlrTotIPI, false) + clsFunction.funcConvStrToDouble(pclsDoc.VlrTotIPIDevol, false)).ToString();
				if (!clsFunction.IsEqualDouble(pDocLine.DocVlrIPI, lCalcVlrIPI))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-VLRIPI", pDocLine.DocVlrIPI, lCalcVlrIPI, false);
				}
			}
			catch (Exception lEx)
			{
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		private const String OURO_ESPECIAL_ICMS = "07191228";
		/// <summary>
		/// Raises an audit for an issued document whose manifest code marks a disagreement or
		/// unknown operation, unless a C113 link already exists for the key.
		/// </summary>
		private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				if (clsFunction.IsEmpty(pclsDoc.Emitida))
				{
					return varclsReturnFunc;
				}
				String varAudRole = String.Empty;
				String varDocValue = String.Empty;
				String varFisValue = String.Empty;
				// The first matching code wins; when none match, the role stays empty and the
				// method returns without an audit.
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
				// An existing C113 link for this key means the situation is already accounted for,
				// so no audit is written.
				DocFiscLink lDocFiscLink = await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C113", "", "");
				if (lDocFiscLink != null)
				{
					return varclsReturnFunc;
				}
				// The argument order differs from the value audits: the fixed "Regular" text comes
				// before the manifest text, and the last flag is true.
				await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, varAudRole, varFisValue, varDocValue, true);
			}
			catch (Exception lEx)
			{
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		private strDocLine funcGetDocLine(String pLine)
		{
			// default(strDocLine) is required because the struct has auto-properties, which cannot
			// be set on an unassigned local.
			strDocLine varDocLine = default(strDocLine);
			// Positions 2–10 and 12–25 are read and positions 11 and 15 are skipped. The order of
			// assignments does not matter, since each field is set once from its own position.
			varDocLine.IndOper = clsAuditGeral.funcGetValue(pLine, 2);
			varDocLine.IndEmit = clsAuditGeral.funcGetValue(pLine, 3);
			varDocLine.CodPart = clsAuditGeral.funcGetValue(pLine, 4);
			varDocLine.DocModel = clsAuditGeral.funcGetValue(pLine, 5);
			varDocLine.DocSitua = clsAuditGeral.funcGetValue(pLine, 6);
			varDocLine.DocSerie = clsAuditGeral.funcGetValue(pLine, 7);
			// Padded to 3 characters so the series matches the stored series padded the same way.
			varDocLine.DocSerie = varDocLine.DocSerie.PadLeft(3, '0');
			varDocLine.DocNum = clsAuditGeral.funcGetValue(pLine, 8);
			varDocLine.DocNum = varDocLine.DocNum.PadLeft(9, '0');
			varDocLine.DocKey = clsAuditGeral.funcGetValue(pLine, 9);
			varDocLine.DocDate = clsAuditGeral.funcGetValue(pLine, 10);
			varDocLine.DocValue = clsAuditGeral.funcGetValue(pLine, 12);
			varDocLine.DocVlrMerc = clsAuditGeral.funcGetValue(pLine, 16);
			varDocLine.DocIndPag = clsAuditGeral.funcGetValue(pLine, 13);
			varDocLine.DocIndFrt = clsAuditGeral.funcGetValue(pLine, 17);
			varDocLine.DocVlrDesc = clsAuditGeral.funcGetValue(pLine, 14);
			varDocLine.DocVlrFrt = clsAuditGeral.funcGetValue(pLine, 18);
			varDocLine.DocVlrSeg = clsAuditGeral.funcGetValue(pLine, 19);
			varDocLine.DocVlrOutr = clsAuditGeral.funcGetValue(pLine, 20);
			varDocLine.DocVlrBcIcms = clsAuditGeral.funcGetValue(pLine, 21);
			varDocLine.DocVlrIcms = clsAuditGeral.funcGetValue(pLine, 22);
			varDocLine.DocVlrBcSt = clsAuditGeral.funcGetValue(pLine, 23);
			varDocLine.DocVlrTotSt = clsAuditGeral.funcGetValue(pLine, 24);
			varDocLine.DocVlrIPI = clsAuditGeral.funcGetValue(pLine, 25);
			return varDocLine;
		}
		/// <summary>
		/// Empty until funcExecuteAsync stores the caller's position.
		/// </summary>
		private String _LinePos = String.Empty;
	}
}
