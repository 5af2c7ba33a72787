using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A bookkeeping file of a branch (e.g. an EFD ICMS/IPI of one month) that was audited;
    /// DocIdnt identifies it again when the same file is audited once more.
    /// </summary>
    public class DocFiscal
    {
        [Key]
        public string DocId { get; set; }
        public string DocIdnt { get; set; }
        public string DocType { get; set; }
        public string Layout { get; set; }
        public string Filial { get; set; }
        public string Target { get; set; }
        public string DocDate { get; set; }
        public string TErrors { get; set; }
        public string TWarnin { get; set; }
    }
}
