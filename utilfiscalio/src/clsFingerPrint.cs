/*
 * Computes a machine identifier once per process and caches it: a SHA-256 hash of the upper-cased
 * machine name and the physical addresses of non-loopback network interfaces, returned as hex.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace util.fiscal.io
{
    /// <summary>
    /// Identificação desta máquina: hash do nome do computador e dos endereços físicos das placas de
    /// rede, estável entre execuções e usuários.
    /// </summary>
    public static class clsFingerPrint
    {
        private static string _FingerPrint;

        public static string Get()
        {
            if (_FingerPrint != null) { return _FingerPrint; }

            // Empty and all-zero addresses are dropped, and the ordinal sort keeps the hash
            // independent of the order in which the interfaces are listed.
            var varMacList = NetworkInterface.GetAllNetworkInterfaces()
                .Where(r => r.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(r => r.GetPhysicalAddress().ToString())
                .Where(r => !clsFunction.IsEmpty(r) && r.Trim('0').Length > 0)
                .OrderBy(r => r, StringComparer.Ordinal);

            var varText = Environment.MachineName.ToUpperInvariant() + "|" + string.Join("|", varMacList);
            using (var varSha = SHA256.Create())
            {
                var varHash = varSha.ComputeHash(Encoding.UTF8.GetBytes(varText));
                // Only the first 16 of the 32 hash bytes are kept, which gives 32 hex characters
                // once the dashes are removed.
                _FingerPrint = BitConverter.ToString(varHash, 0, 16).Replace("-", "");
            }
            return _FingerPrint;
        }
    }
}
