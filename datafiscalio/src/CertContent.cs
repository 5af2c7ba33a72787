using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An A1 certificate held by the program: Content is the PFX file (base64), Password its
    /// password encrypted with clsSecurity.
    /// </summary>
    public class CertContent
    {
        [Key]
        public string Serial { get; set; }
        public string Content { get; set; }
        public string Password { get; set; }
    }
}
