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

        #region [DFE]

        /// <summary>
        /// The model inside a 44-digit access key (positions 21-22), "" for anything else.
        /// </summary>
        public static string funcGetDFeModel(string pAccessKey)
        {
            string varKey = funcGetValue(pAccessKey).Trim();
            return varKey.Length == 44 ? varKey.Substring(20, 2) : string.Empty;
        }

        // The model tests take a model code or a whole access key.
        private static bool funcIsModel(string pModelOrKey, string pModel)
        {
            string varModel = funcGetValue(pModelOrKey).Trim();
            return IsEqual(varModel.Length == 44 ? funcGetDFeModel(varModel) : varModel, pModel);
        }

        public static bool funcIsNFe(string pModelOrKey) { return funcIsModel(pModelOrKey, "55"); }
        public static bool funcIsNFCe(string pModelOrKey) { return funcIsModel(pModelOrKey, "65"); }
        public static bool funcIsCTe(string pModelOrKey) { return funcIsModel(pModelOrKey, "57"); }
        public static bool funcIsCTeOs(string pModelOrKey) { return funcIsModel(pModelOrKey, "67"); }
        public static bool funcIsBPe(string pModelOrKey) { return funcIsModel(pModelOrKey, "63"); }
        public static bool funcIsCFeSat(string pModelOrKey) { return funcIsModel(pModelOrKey, "59"); }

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

        #region [REGISTRY]

        public const string consRegKey = @"SOFTWARE\fiscal.io";

        /// <summary>
        /// Writes a value of the program's registry key: pScope true for the machine, false for
        /// the user. A scope the user may not write is skipped.
        /// </summary>
        public static void funcSetRegisterValue(string pKey, string pValue, bool pScope = false)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey varKey = (pScope ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser).CreateSubKey(consRegKey))
                    varKey.SetValue(pKey, pValue ?? string.Empty);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The value written by funcSetRegisterValue, "" when there is none.
        /// </summary>
        public static string funcGetRegisterValue(string pKey, bool pScope = false)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey varKey = (pScope ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser).OpenSubKey(consRegKey))
                    return funcGetValue(varKey?.GetValue(pKey), "");
            }
            catch (Exception) { return string.Empty; }
        }

        /// <summary>
        /// True when the user of the process is an administrator of the machine.
        /// </summary>
        public static bool IsAdmin
        {
            get
            {
                try { return new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator); }
                catch (Exception) { return false; }
            }
        }

        #endregion

        #region [FORMAT]

        /// <summary>
        /// CNPJ (14 digits) as 00.000.000/0000-00 and CPF (11) as 000.000.000-00; other text as it is.
        /// </summary>
        public static string funcFormatDoc(string pDoc)
        {
            string varDigits = System.Text.RegularExpressions.Regex.Replace(funcGetValue(pDoc, ""), @"[^\d]", "");
            if (varDigits.Length == 14)
                return Convert.ToUInt64(varDigits).ToString(@"00\.000\.000\/0000\-00");
            if (varDigits.Length == 11)
                return Convert.ToUInt64(varDigits).ToString(@"000\.000\.000\-00");
            return funcGetValue(pDoc, "");
        }

        /// <summary>
        /// A stored date and time (e.g. yyyy-MM-ddTHH:mm:sszzz or yyyyMMdd); DateTime.MinValue when
        /// the text is no date.
        /// </summary>
        public static DateTime funcGetDateTime(string pValue)
        {
            DateTime varDate;
            string varValue = funcGetValue(pValue, "").Trim();
            if (DateTime.TryParseExact(varValue, new[] { "yyyyMMdd", "yyyyMMddHHmmss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out varDate))
                return varDate;
            if (DateTime.TryParse(varValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out varDate))
                return varDate;
            return DateTime.MinValue;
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
