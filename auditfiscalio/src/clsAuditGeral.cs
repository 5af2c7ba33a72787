using System;
using util.fiscal.io;

namespace audit.fiscal.io
{
    /// <summary>
    /// Helpers of the audit: fields of a bookkeeping line and its dates.
    /// </summary>
    public static class clsAuditGeral
    {
        /// <summary>
        /// Field pPos of a line |REG|F2|F3|... (1 is REG); "" when the line has no such field.
        /// </summary>
        public static string funcGetValue(string pLine, int pPos)
        {
            string[] varFields = clsFunction.funcGetValue(pLine).Split('|');
            return pPos >= 0 && pPos < varFields.Length ? varFields[pPos] : string.Empty;
        }

        /// <summary>
        /// A SPED date (ddMMyyyy) or a stored one (yyyy-MM-ddTHH:mm:ss-03:00 keeps its own day, the
        /// time and zone are dropped); DateTime.MinValue when the text is no date.
        /// </summary>
        public static DateTime funcGetDate(string pValue)
        {
            string varValue = clsFunction.funcGetValue(pValue).Trim();
            if (varValue.Length > 10 && varValue[4] == '-')
            {
                varValue = varValue.Substring(0, 10);
            }
            return clsFunction.funcGetDate(varValue);
        }
    }
}
