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
        /// True when the text contains the part, optionally ignoring case.
        /// </summary>
        public static bool Contains(string pValue, string pPart, bool pIgnoreCase)
        {
            return (pValue ?? string.Empty).IndexOf(pPart ?? string.Empty, pIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// The text with letters, digits and spaces only ("12.345.678/0001-90" gives "12345678000190").
        /// </summary>
        public static string funcClearSpecialCaracter(string pValue)
        {
            return System.Text.RegularExpressions.Regex.Replace(funcGetValue(pValue), @"[^\p{L}\p{Nd} ]", "");
        }

        /// <summary>
        /// The text without the suffix at its end ("'1','2'," gives "'1','2'").
        /// </summary>
        public static string funcClearEnd(string pValue, string pSuffix)
        {
            string varValue = funcGetValue(pValue);
            return !IsEmpty(pSuffix) && varValue.EndsWith(pSuffix) ? varValue.Substring(0, varValue.Length - pSuffix.Length) : varValue;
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

        /// <summary>
        /// A folder of an FTP server: "/" as separator, one at the start, none at the end unless
        /// pEndSlash ("" stays "").
        /// </summary>
        public static string funcFixFtpFolder(string pFolder, bool pEndSlash)
        {
            string varFolder = funcGetValue(pFolder, "").Trim().Replace('\\', '/').Trim('/');
            if (IsEmpty(varFolder)) return string.Empty;
            return "/" + varFolder + (pEndSlash ? "/" : "");
        }

        /// <summary>
        /// A folder of a cloud drive: "/" as separator, none at the start or the end.
        /// </summary>
        public static string funcFixCloudFolder(string pFolder)
        {
            return funcGetValue(pFolder, "").Trim().Replace('\\', '/').Trim('/');
        }

        /// <summary>
        /// The fixed part of a folder with dynamic parts ("#...#"): the folders before the first
        /// one (\\srv\out\#CNPJ# gives \\srv\out).
        /// </summary>
        public static string funcGetFolderPath(string pFolder)
        {
            string varFolder = funcGetValue(pFolder, "").Trim();
            int varDyn = varFolder.IndexOf('#');
            if (varDyn < 0) return varFolder;
            int varSep = varFolder.LastIndexOfAny(new[] { '\\', '/' }, varDyn);
            return varSep < 0 ? string.Empty : varFolder.Substring(0, varSep);
        }

        public static bool funcIsValidEmail(string pEmail)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(funcGetValue(pEmail, "").Trim(), @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");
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

        /// <summary>
        /// True when both texts are the same amount to the cent: "10,50" (SPED), "10.5" (stored)
        /// and "10,5" (double.ToString in pt-BR) are equal; empty counts as 0.
        /// </summary>
        public static bool IsEqualDouble(string pValue1, string pValue2)
        {
            return Math.Abs(funcConvStrToDouble(pValue1) - funcConvStrToDouble(pValue2)) < 0.005;
        }

        public static bool IsEmptyDouble(string pValue)
        {
            return IsEqualDouble(pValue, "0");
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

        #region [SERVICE]

        private static string _LoggerType = string.Empty;

        /// <summary>
        /// The process runs as the Windows service. No part of this program asks, so nothing is kept.
        /// </summary>
        public static void funcDefineAsService() { }

        /// <summary>
        /// The logger type in use: "LOGRES" logs warnings and errors only, any other type every level.
        /// </summary>
        public static string funcGetLoggerType() { return _LoggerType; }
        public static void funcSetLoggerType(string pLoggerType) { _LoggerType = funcGetValue(pLoggerType); }

        /// <summary>
        /// The priority of this process by its class value ("64" idle, "32" normal, "128" high, "256"
        /// real time) or name; an empty or unknown value gives the default. A priority the system
        /// refuses leaves the current one.
        /// </summary>
        public static void funcSetProcessPriority(string pPriority, System.Diagnostics.ProcessPriorityClass pDefault)
        {
            System.Diagnostics.ProcessPriorityClass varPriority;
            if (!Enum.TryParse(funcGetValue(pPriority).Trim(), true, out varPriority) || !Enum.IsDefined(typeof(System.Diagnostics.ProcessPriorityClass), varPriority))
                varPriority = pDefault;
            try
            {
                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = varPriority;
            }
            catch (System.ComponentModel.Win32Exception) { }
        }

        /// <summary>
        /// The message of the exception and of its inner ones, each line after the prefix; "" for none.
        /// </summary>
        public static string funcGetExceptionMessage(string pPrefix, Exception pException)
        {
            string varText = string.Empty;
            for (Exception varEx = pException; varEx != null; varEx = varEx.InnerException)
                varText += (varText.Length == 0 ? "" : Environment.NewLine) + pPrefix + varEx.Message;
            return varText;
        }

        public static string funcGetExceptionStackTrace(string pPrefix, Exception pException)
        {
            return pException == null ? string.Empty : pPrefix + funcGetValue(pException.StackTrace);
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
        /// "X" for true, "" for false (the flags of the models).
        /// </summary>
        public static string funcConvBoolToStr(bool pValue)
        {
            return pValue ? "X" : string.Empty;
        }

        /// <summary>
        /// A flag of the models: "X" (also "S", "true") is true, anything else false.
        /// </summary>
        public static bool funcConvStrToBool(string pValue)
        {
            return IsEqual(funcGetValue(pValue, "").Trim(), "X", "S", "TRUE", true);
        }

        /// <summary>
        /// A SPED date (ddMMyyyy), else any date funcGetDateTime reads; DateTime.MinValue when none.
        /// </summary>
        public static DateTime funcGetDate(string pValue)
        {
            DateTime varDate;
            // "20121201" reads as ddMMyyyy too (year 1201): that is a yyyyMMdd date.
            if (DateTime.TryParseExact(funcGetValue(pValue).Trim(), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out varDate) && varDate.Year >= 1900)
                return varDate;
            return funcGetDateTime(pValue);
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
        /// Restores the column layout of a list as its screen saved it: the width under
        /// "{list}-Index{column}" and the display position under "{list}-Order{column}".
        /// </summary>
        public static void funcSetColumnsConfiguration(System.Windows.Forms.Form pForm, System.Windows.Forms.ListView pListView)
        {
            var varOrderList = new System.Collections.Generic.SortedList<int, System.Windows.Forms.ColumnHeader>();
            foreach (System.Windows.Forms.ColumnHeader varColumn in pListView.Columns)
            {
                int varWidth = funcConvStrToInt(funcGetRegisterValue(string.Format("{0}-Index{1}", pListView.Name, varColumn.Index)));
                if (varWidth > 0) varColumn.Width = varWidth;
                string varOrder = funcGetRegisterValue(string.Format("{0}-Order{1}", pListView.Name, varColumn.Index));
                if (!IsEmpty(varOrder) && !varOrderList.ContainsKey(funcConvStrToInt(varOrder))) varOrderList.Add(funcConvStrToInt(varOrder), varColumn);
            }
            // Columns take their stored position in order, so each one lands where it was.
            foreach (var varItem in varOrderList)
                varItem.Value.DisplayIndex = Math.Min(varItem.Key, pListView.Columns.Count - 1);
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

        /// <summary>
        /// The IPv4 address of this machine on its network ("127.0.0.1" without one).
        /// </summary>
        public static string funcGetInternalIp()
        {
            try
            {
                foreach (System.Net.IPAddress varAddress in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                    if (varAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(varAddress))
                        return varAddress.ToString();
            }
            catch (Exception) { }
            return "127.0.0.1";
        }

        #endregion

        #region [SCREEN]

        /// <summary>
        /// A tree node with its name, text, tag and image (also when selected).
        /// </summary>
        public static System.Windows.Forms.TreeNode funcGetDefaultNode(string pName, string pText, string pTag, int pImageIndex)
        {
            return new System.Windows.Forms.TreeNode(pText) { Name = pName, Tag = pTag, ImageIndex = pImageIndex, SelectedImageIndex = pImageIndex };
        }

        #endregion
    }
}
