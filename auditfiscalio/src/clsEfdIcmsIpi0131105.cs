/*
 * Checks one 1105 ledger line against the stored electronic document named by its key.
 * funcGetDocLine splits the line into model, series, number, key and date, and funcExecuteAsync
 * skips keys that clsFunction.funcIsNFe rejects. For a stored document it runs, in order, the
 * duplicate check, the field comparison, the inbound manifest check, the issued-document link
 * check and the saving of the link, appending each clsReturn to one result. Mismatches found by
 * the two private checks are written through funcAddAuditAsync instead of being returned.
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
	public class clsEfdIcmsIpi0131105: clsAbsEfdIcmsIpiRoles, intValRole
	{
		public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos)
		{
			var varReturn = new clsReturn();
			try
			{
				// Set before any check so funcLinePos returns this line's position even when the
				// instance is reused.
				_LinePos = pLinePos.ToString();
				strDocLine varDocLine = funcGetDocLine(pDocLine);
				// Lines whose key funcIsNFe rejects get an empty result, so no check or audit
				// entry happens for them.
				if (!clsFunction.funcIsNFe(varDocLine.DocKey)) return varReturn;
				// Replaces the empty result, keeping the existence check's messages; every later
				// step appends to this object.
				varReturn = await funcAbsCheckDocExistAsync(pclsFisc, varDocLine.DocKey);
				Document varDoc = varReturn.GetObject<Document>("DocHeader");
				// No stored header means nothing to compare, so the existence check's result is
				// returned unchanged.
				if (varDoc == null) return varReturn;
				List<DocItem> varItens = varReturn.GetObject<List<DocItem>>("ItemList");
				if (varItens == null) varItens = new List<DocItem>();
				// DUPLICIDADE
				varReturn.AddRange(await this.funcAbsCheckDocDuplicateAsync(pclsFisc, varDoc, string.Empty));
				// CHECA TOTAIS
				varReturn.AddRange(await this.funcCheckDocValuesAsync(pclsFisc, varDoc, varDocLine));
				// CHECA SE ARQUIVO DESTE DOCUMENTO FOI FORMALMENTE RECEBIDO POR ESTE ESTABELECIMENTO
				varReturn.AddRange(await this.funcAbsCheckDocInManifestAsync(pclsFisc, varDoc));
				// CHECA DOCUMENTO NO PERIODO DE EMISSÃO ALEGADO = PRESENTE NO DOC FISCAL ORIGINADOR
				varReturn.AddRange(await this.funcCheckDocOutManifestAsync(pclsFisc, varDoc, varDocLine));
				// SALVA VÍNCULO DO BLOCO C ATUAL, COM BLOCO D DO DOCUMENTO ORIGINADOR (SE DISPONÍVEL)
				varReturn.AddRange(await this.funcAbsSaveDocLinkAsync(pclsFisc, varDoc, string.Empty));
				return varReturn;
			}
			catch (Exception ex)
			{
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
			// Exact, case-sensitive match on the record code; pDocPart must not be null.
			return pDocPart.Equals(funcObjPart());
		}

		/// <summary>
		/// Compares ledger fields with the stored document; each mismatch writes an audit with the
		/// ledger value first and the stored value second. The returned clsReturn carries only a
		/// caught exception, never the mismatches.
		/// </summary>
		private async Task<clsReturn> funcCheckDocValuesAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
		{
			clsReturn varReturn = new clsReturn();
			try
			{
				if (!clsFunction.IsEqual(pDocLine.DocModel, pclsDoc.Model))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-MODEL", pDocLine.DocModel, pclsDoc.Model);
				}
				// Both sides are padded to nine characters, so stored 123 and ledger 123 both
				// become 000000123; PadLeft never shortens, so a longer number is compared as it
				// is.
				string varDocNum = clsFunction.funcGetValue(pclsDoc.Num).PadLeft(9, '0');
				if (!clsFunction.IsEqual(pDocLine.DocNum, varDocNum))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DOCNUM", pDocLine.DocNum, varDocNum);
				}
				// The stored series is padded to three digits, as is the ledger series.
				string varDocSerie = clsFunction.funcGetValue(pclsDoc.Serie).PadLeft(3, '0');
				if (!clsFunction.IsEqual(pDocLine.DocSerie, varDocSerie))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-SERIE", pDocLine.DocSerie, varDocSerie);
				}
				// validação de XML
				if (clsFunction.IsEmpty(pclsDoc.HasXml)) return varReturn;
				// Reached only when HasXml is set. Both dates are cut to yyyy-MM-dd, so a time of
				// day on the stored date does not count as a mismatch.
				string varDocDate = clsFunction.funcGetDate(pDocLine.DocDate).ToString("yyyy-MM-dd");
				string varDocDtEmi = clsAuditGeral.funcGetDate(pclsDoc.DtEmi).ToString("yyyy-MM-dd");
				if (!clsFunction.IsEqual(varDocDate, varDocDtEmi))
				{
					await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "FISC-ERROR-DTEMIT", varDocDate, varDocDtEmi);
				}
				return varReturn;
			}
			catch (Exception ex)
			{
				varReturn.AddException(ex);
				return varReturn;
			}
		}

		/// <summary>
		/// Applies only to documents with Emitida set: it looks for a link stored for this key
		/// under C100 and D100, and when none is found writes DOC-REFR-WHT-MAIN with empty values
		/// and the true flag.
		/// </summary>
		private async Task<clsReturn> funcCheckDocOutManifestAsync(DocFiscal pclsFisc, Document pclsDoc, strDocLine pDocLine)
		{
			clsReturn varReturn = new clsReturn();
			try
			{
				if (clsFunction.IsEmpty(pclsDoc.Emitida)) return varReturn;
				DocFiscLink varDocLink = await varclsDataDocFiscLink.funcGetItemByDocTypeDocKeyDocPart(pclsFisc, pclsDoc.Chave, "C100", "D100");
				if (varDocLink == null) await funcAddAuditAsync(pclsFisc, pDocLine.DocKey, "DOC-REFR-WHT-MAIN", string.Empty, string.Empty, true);
				return varReturn;
			}
			catch (Exception ex)
			{
				varReturn.AddException(ex);
				return varReturn;
			}
		}

		protected override string funcObjPart()
		{
			// Record code matched by funcIsMine and shown in the funcGetProposal message.
			return "1105";
		}

		protected override string funcLinePos()
		{
			return this._LinePos;
		}

		private string _LinePos = string.Empty;

		protected struct strDocLine
		{
			public string DocModel;
			public string DocSerie;
			public string DocNum;
			public string DocKey;
			public string DocDate;
		}
		private strDocLine funcGetDocLine(string pLine)
		{
			// Declared without new, so C# requires every field to be assigned before the struct is
			// returned; a new field needs its own assignment here.
			strDocLine varReturn;
			varReturn.DocModel = clsAuditGeral.funcGetValue(pLine, 2);
			// Series and number are padded to the same widths funcCheckDocValuesAsync gives the
			// stored values, so ledger series 1 becomes 001.
			varReturn.DocSerie = clsAuditGeral.funcGetValue(pLine, 3).PadLeft(3, '0');
			varReturn.DocNum = clsAuditGeral.funcGetValue(pLine, 4);
			varReturn.DocNum = varReturn.DocNum.PadLeft(9, '0');
			varReturn.DocKey = clsAuditGeral.funcGetValue(pLine, 5);
			varReturn.DocDate = clsAuditGeral.funcGetValue(pLine, 6);
			return varReturn;
		}
	}
}
