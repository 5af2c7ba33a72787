using System;
using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A document key booked by a record (DocPart) of a bookkeeping file (DocFisc), with the
    /// situation the books give it (DocStat).
    /// </summary>
    public class DocFiscLink
    {
        [Key]
        public string LinkId { get; set; } = Guid.NewGuid().ToString("N");
        public string DocKey { get; set; }
        public string DocFisc { get; set; }
        public string Filial { get; set; }
        public string DocType { get; set; }
        public string DocDate { get; set; }
        public string DocPart { get; set; }
        public string DocStat { get; set; }
    }
}
