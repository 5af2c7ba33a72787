/*
 * Reads SPED ICMS/IPI files by supplying the base file reader with its record checks and a header
 * parser. funcGetRoles returns a new instance of each check on every call. funcLoadDocHeaderAsync
 * builds the DocFiscal for the file from the opening line and appends it to the filial data
 * result. funcGetTarget turns the file purpose code into a label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
	/// <summary>
	/// Carries a result and a message text for handlers of file events.
	/// </summary>
	public class EventDocFileSrvEventArgs : EventArgs
	{
		public clsReturn ReturnFunc { get; set; }
		public String RetMessage { get; set; }
	}
	public class clsEfdIcmsIpiSrv : clsAbsDocFile, intDocFile
	{
		protected override List<intValRole> funcGetRoles()
		{
			// Each check decides through funcIsMine which record code it handles.
			return new List<intValRole>()
			{
				new clsEfdIcmsIpi001B020(),
				new clsEfdIcmsIpi002C100(),
				new clsEfdIcmsIpi003C113(),
				new clsEfdIcmsIpi003C116(),
				new clsEfdIcmsIpi004C176(),
				new clsEfdIcmsIpi005C465(),
				new clsEfdIcmsIpi006C800(),
				new clsEfdIcmsIpi007D100(),
				new clsEfdIcmsIpi008E113(),
				new clsEfdIcmsIpi009E240(),
				new clsEfdIcmsIpi010E313(),
				new clsEfdIcmsIpi011E531(),
				new clsEfdIcmsIpi012G130(),
				new clsEfdIcmsIpi0131105(),
				new clsEfdIcmsIpi0141110(),
				new clsEfdIcmsIpi0151923()
			};
		}
		protected override async Task<clsReturn> funcLoadDocHeaderAsync(String pDocLine)
		{
			clsReturn varclsReturnFunc = new clsReturn();
			try
			{
				DocFiscal varDocFiscal = new DocFiscal();
				varDocFiscal.DocType = "SPED-ICMS-IPI";
				// Header fields are taken by position: 2 layout, 3 purpose, 4 date, and 7 or 8
				// filial.
				varDocFiscal.Layout = clsAuditGeral.funcGetValue(pDocLine, 2);
				varDocFiscal.Filial = clsAuditGeral.funcGetValue(pDocLine, 7);
				// When position 7 is empty, position 8 is used instead; special characters are
				// then removed from whichever value was chosen.
				if (clsFunction.IsEmpty(varDocFiscal.Filial))
				{
					varDocFiscal.Filial = clsAuditGeral.funcGetValue(pDocLine, 8);
				}
				varDocFiscal.Filial = clsFunction.funcClearSpecialCaracter(varDocFiscal.Filial);
				varDocFiscal.Target = clsAuditGeral.funcGetValue(pDocLine, 3);
				varDocFiscal.DocDate = clsAuditGeral.funcGetValue(pDocLine, 4);
				// The period is kept as year and month only, as "yyyy.MM".
				varDocFiscal.DocDate = clsAuditGeral.funcGetDate(varDocFiscal.DocDate).ToString("yyyy.MM");
				varDocFiscal.TErrors = "0";
				varDocFiscal.TWarnin = "0";
				// Called after type, layout, filial, target and date are set, so the identity sees
				// their final values.
				varDocFiscal.DocIdnt = funcGetIdentity(varDocFiscal);
				// The filial lookup's result becomes the returned object, and the DocFiscal is
				// added to it under "DocFiscal".
				varclsReturnFunc = await funcGetFilialDataAsync(pDocLine);
				varclsReturnFunc.AddValue(new clsValue("DocFiscal", varDocFiscal));
			}
			catch (Exception lEx)
			{
				varclsReturnFunc.AddException(lEx);
			}
			return varclsReturnFunc;
		}
		public String funcGetTarget(String pTarget)
		{
			// Only "0" and "1" are mapped; any other value gives an empty string.
			pTarget = clsFunction.funcGetValue(pTarget, "");
			if (pTarget.Equals("0"))
			{
				return "Original";
			}
			else if (pTarget.Equals("1"))
			{
				return "Substituto";
			}
			else
			{
				return String.Empty;
			}
		}
	}
}
