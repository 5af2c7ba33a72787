using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace util.fiscal.io
{
    /// <summary>
    /// Symmetric encryption (AES-256-CBC, random IV ahead of the cipher text, Base64) for what the
    /// program stores or sends: connection strings, certificate passwords, buffer files.
    /// pRemote selects the key for data sent to the maker's services; false is the local key.
    /// The key is not tied to a user or machine, so a file written by the manager or the service
    /// can be read back by the installer.
    /// </summary>
    public class clsSecurity
    {
        private const string consLocalSecret = "util.fiscal.io/local/6f1c0d2e";
        private const string consRemoteSecret = "util.fiscal.io/remote/93ab47e5";
        private static readonly byte[] consSalt = Encoding.ASCII.GetBytes("fiscal.io-salt");

        public string funcEncryptTextSymetric(string pText, bool pRemote)
        {
            return funcEncryptBytesSymetric(Encoding.UTF8.GetBytes(pText ?? string.Empty), pRemote);
        }

        public string funcEncryptBytesSymetric(byte[] pContent, bool pRemote)
        {
            using (Aes varAes = funcGetAes(pRemote))
            using (MemoryStream varStream = new MemoryStream())
            {
                varAes.GenerateIV();
                varStream.Write(varAes.IV, 0, varAes.IV.Length);
                using (CryptoStream varCrypto = new CryptoStream(varStream, varAes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    varCrypto.Write(pContent, 0, pContent.Length);
                }
                return Convert.ToBase64String(varStream.ToArray());
            }
        }

        /// <summary>
        /// Plain text of a value written by funcEncryptTextSymetric; throws on text that is not one.
        /// </summary>
        public string funcDecryptSymetric(string pCipherText, bool pRemote = false)
        {
            byte[] varContent = Convert.FromBase64String(pCipherText ?? string.Empty);

            using (Aes varAes = funcGetAes(pRemote))
            {
                byte[] varIV = new byte[16];
                Array.Copy(varContent, varIV, 16);
                varAes.IV = varIV;
                using (ICryptoTransform varDecryptor = varAes.CreateDecryptor())
                {
                    byte[] varPlain = varDecryptor.TransformFinalBlock(varContent, 16, varContent.Length - 16);
                    return Encoding.UTF8.GetString(varPlain);
                }
            }
        }

        private static Aes funcGetAes(bool pRemote)
        {
            Aes varAes = Aes.Create();
            using (Rfc2898DeriveBytes varKey = new Rfc2898DeriveBytes(pRemote ? consRemoteSecret : consLocalSecret, consSalt, 1000))
            {
                varAes.Key = varKey.GetBytes(32);
            }
            return varAes;
        }
    }
}
