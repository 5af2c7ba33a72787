using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A digital certificate known to the program, per company: CrtMastKey is set when the
    /// program holds the certificate itself ("Monitor"), empty when it is in the Windows store.
    /// </summary>
    public class Certificate
    {
        [Key]
        public string CrtSerial { get; set; }
        [Key]
        public string CrtCNPJ { get; set; }
        public string CrtMastKey { get; set; }
        public string CrtDtEndOf { get; set; }
    }
}
