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

        /// <summary>
        /// True when the text contains any of the parts (null counts as "").
        /// </summary>
        public static bool Contains(string pValue, params string[] pPartList)
        {
            foreach (string varPart in pPartList)
            {
                if (!IsEmpty(varPart) && (pValue ?? string.Empty).Contains(varPart))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The path with this system's separator and no doubled one (C:\x\\y gives C:\x\y); quotes
        /// around it and the leading pair of a network path stay.
        /// </summary>
        public static string funcFixFilePath(string pPath)
        {
            char varSep = System.IO.Path.DirectorySeparatorChar;
            string varPath = funcGetValue(pPath, "").Replace('\\', varSep).Replace('/', varSep);
            string varDouble = new string(varSep, 2);
            int varIni = varPath.StartsWith("\"") ? 1 : 0;
            bool varNetwork = varPath.Length > varIni + 1 && varPath.Substring(varIni, 2) == varDouble;

            while (varPath.Contains(varDouble))
                varPath = varPath.Replace(varDouble, varSep.ToString());

            return varNetwork ? varPath.Insert(varIni, varSep.ToString()) : varPath;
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

        #region [DATABASE]

        private static bool _SqlTracer;
        private static int _DbaCommandTimeout = 600;

        public static void funcEnableSqlTracer() { _SqlTracer = true; }
        public static void funcDisableSqlTracer() { _SqlTracer = false; }
        public static bool funcIsSqlTracerEnabled() { return _SqlTracer; }

        /// <summary>
        /// The command timeout, in seconds, of every database command of the process.
        /// </summary>
        public static void funcSetDbaCommandTimeout(int pSeconds) { _DbaCommandTimeout = pSeconds; }
        public static int funcGetDbaCommandTimeout() { return _DbaCommandTimeout; }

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

        #region [NETWORK]

        /// <summary>
        /// Security protocols to try, in order: the given one, then TLS 1.2, 1.1 and 1.0.
        /// </summary>
        public static System.Collections.Generic.List<System.Net.SecurityProtocolType> funcGetProtocolTypeList(System.Net.SecurityProtocolType pProtocol)
        {
            var varList = new System.Collections.Generic.List<System.Net.SecurityProtocolType> { pProtocol };
            foreach (var varProtocol in new[] { System.Net.SecurityProtocolType.Tls12, System.Net.SecurityProtocolType.Tls11, System.Net.SecurityProtocolType.Tls })
            {
                if (!varList.Contains(varProtocol)) { varList.Add(varProtocol); }
            }
            return varList;
        }

        #endregion
    }
}
