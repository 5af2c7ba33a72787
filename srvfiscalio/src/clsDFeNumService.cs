using System.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Numbers of the electronic documents: the check digit of the 44-digit access key.
    /// </summary>
    public class clsDFeNumService
    {
        /// <summary>
        /// Modulus 11 of the first 43 digits, weights 2 to 9 from the right; 10 and 11 give 0.
        /// </summary>
        public string funcGetDigit(string pKey43)
        {
            int varSum = 0, varWeight = 2;
            for (int i = pKey43.Length - 1; i >= 0; i--)
            {
                varSum += (pKey43[i] - '0') * varWeight;
                varWeight = varWeight == 9 ? 2 : varWeight + 1;
            }
            int varDigit = 11 - varSum % 11;
            return (varDigit >= 10 ? 0 : varDigit).ToString();
        }

        public bool funcIsDigitOk(string pAccessKey)
        {
            string varKey = clsFunction.funcGetValue(pAccessKey).Trim();
            if (varKey.Length != 44 || !varKey.All(c => c >= '0' && c <= '9')) return false;
            return funcGetDigit(varKey.Substring(0, 43)) == varKey.Substring(43);
        }
    }
}
