using System;
using System.Globalization;

namespace util.fiscal.io
{
    /// <summary>
    /// Helpers shared by every part of the program: text tests, comparisons and conversions.
    /// </summary>
    public static class clsFunction
    {
        #region [TEXT]

        /// <summary>
        /// True for null, empty or blank text.
        /// </summary>
        public static bool IsEmpty(this string pValue)
        {
            return string.IsNullOrWhiteSpace(pValue);
        }

        /// <summary>
        /// The text of the value, or the default when it is null.
        /// </summary>
        public static string funcGetValue(object pValue, string pDefault = "")
        {
            return pValue?.ToString() ?? pDefault;
        }

        #endregion

        #region [COMPARISON]

        /// <summary>
        /// True when the value equals any of the others (case-sensitive; null counts as "").
        /// </summary>
        public static bool IsEqual(string pValue, params string[] pValueList)
        {
            return funcIsEqualAny(pValue, false, pValueList);
        }

        public static bool IsEqual(string pValue, string pValue1, bool pIgnoreCase)
        {
            return funcIsEqualAny(pValue, pIgnoreCase, pValue1);
        }

        public static bool IsEqual(string pValue, string pValue1, string pValue2, bool pIgnoreCase)
        {
            return funcIsEqualAny(pValue, pIgnoreCase, pValue1, pValue2);
        }

        public static bool IsEqual(string pValue, string pValue1, string pValue2, string pValue3, bool pIgnoreCase)
        {
            return funcIsEqualAny(pValue, pIgnoreCase, pValue1, pValue2, pValue3);
        }

        private static bool funcIsEqualAny(string pValue, bool pIgnoreCase, params string[] pValueList)
        {
            foreach (string varValue in pValueList)
            {
                if (string.Equals(pValue ?? string.Empty, varValue ?? string.Empty, pIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        #endregion

        #region [CONVERSION]

        public static int funcConvStrToInt(string pValue)
        {
            return (int)Math.Truncate(funcConvStrToDouble(pValue));
        }

        public static long funcConvStrToLong(string pValue)
        {
            return (long)Math.Truncate(funcConvStrToDouble(pValue));
        }

        /// <summary>
        /// Reads a number whatever its culture: "0.5", "0,5" (the SPED decimal comma), "1.234,56"
        /// and "1,234.56" all give what they mean. The last separator of the text is the decimal
        /// one. Text that is no number gives 0, or throws when pRaiseError is true.
        /// </summary>
        public static double funcConvStrToDouble(string pValue, bool pRaiseError = false)
        {
            string varValue = (pValue ?? string.Empty).Trim();
            int varLastSep = Math.Max(varValue.LastIndexOf(','), varValue.LastIndexOf('.'));

            if (varLastSep >= 0)
            {
                varValue = varValue.Substring(0, varLastSep).Replace(",", "").Replace(".", "") + "." + varValue.Substring(varLastSep + 1);
            }

            double varResult;
            if (double.TryParse(varValue, NumberStyles.Float, CultureInfo.InvariantCulture, out varResult))
                return varResult;

            if (pRaiseError)
                throw new FormatException($"Valor numérico inválido: {pValue}");

            return 0;
        }

        #endregion
    }
}
