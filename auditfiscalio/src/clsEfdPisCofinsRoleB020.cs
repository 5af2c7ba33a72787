/*
 * A B020 record check for PIS/COFINS that only records the line position. It compares nothing,
 * writes no audits and always returns an empty result.
 */
using System;
using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
	public class clsEfdPisCofinsRoleB020 : clsAbsEfdIcmsIpiRoles, intValRole
	{
		protected override String funcObjPart()
		{
			return "B020";
		}
		protected override String funcLinePos()
		{
			return _LinePos;
		}
		public async Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, String pDocLine, Int64 pLinePos)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				// Any exception here is discarded, so callers receive the same empty result
				// whatever happens.
				this._LinePos = pLinePos.ToString();
			}
			catch (Exception)
			{

			}
			return varclsReturnFunc;
		}

		public String funcGetProposal()
		{
			return "Validando conteúdo do Bloco B020 ...";
		}

		public bool funcIsMine(String pDocPart)
		{
			// The record code is written out here rather than taken from funcObjPart.
			return pDocPart.Equals("B020");
		}
		private String _LinePos = String.Empty;
	}
}
