using System;

namespace data.fiscal.io
{
    public static class clsCertContentExtension
    {
        /// <summary>
        /// The PFX bytes of CertContent.Content (kept as base64 text), as the screens read them:
        /// varclsItem.Content.ToArray().
        /// </summary>
        public static byte[] ToArray(this string pContent)
        {
            return Convert.FromBase64String(pContent ?? string.Empty);
        }
    }
}
