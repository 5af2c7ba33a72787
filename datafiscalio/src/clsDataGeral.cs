using System.Linq;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// Connection strings and defaults of each database type.
    /// </summary>
    public static class clsDataGeral
    {
        /// <summary>
        /// The plain connection string of a model, built by the engine of its type.
        /// </summary>
        public static string funcGetDbaStrCon(DbaConStrModel pModel)
        {
            return clsDbaFactory.funcNewEngine(pModel.DbaType).funcBuildConStr(pModel);
        }

        /// <summary>
        /// The connection in use moved to another database of the same server; an empty name gives
        /// the server itself. The local default (SQLSRVLOC) needs no connection in use.
        /// </summary>
        public static string funcGetDbaStrCon(string pDbaType, string pDbaName)
        {
            clsAbsEngineer varEngine = clsDbaFactory.funcNewEngine(pDbaType);
            if (varEngine.funcIsLocalDba())
                return varEngine.funcBuildConStr(new DbaConStrModel { DbaType = pDbaType, DbaName = pDbaName });
            return varEngine.funcChangeDataBase(new clsDbaFactory().funcGetDbaCStr(), pDbaName);
        }

        public static string funcGetDbaPort(string pDbaType)
        {
            return clsDbaFactory.funcNewEngine(pDbaType).funcGetDefaultPort();
        }

        public static string funcGetDbaUserId(string pDbaType)
        {
            return clsDbaFactory.funcNewEngine(pDbaType).funcGetDefaultUserId();
        }

        /// <summary>
        /// A placeholder company: its CNPJ/CPF is no 14 or 11 digits, or one digit repeated
        /// (00000000000000).
        /// </summary>
        public static bool funcIsFilialDummny(string pCNPJ)
        {
            string varDigits = System.Text.RegularExpressions.Regex.Replace(clsFunction.funcGetValue(pCNPJ, ""), @"[^\d]", "");
            return (varDigits.Length != 14 && varDigits.Length != 11) || varDigits.Distinct().Count() == 1;
        }
    }
}
