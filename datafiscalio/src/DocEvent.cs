using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An event of a stored document (cancellation, manifest, ...), by key, type and sequence.
    /// </summary>
    public class DocEvent
    {
        [Key]
        public string Chave { get; set; }
        [Key]
        public string TpEvento { get; set; }
        [Key]
        public string NSeqEvento { get; set; }
        public string Filial { get; set; }
        public string AutorID { get; set; }
        public string DhEvento { get; set; }
        public string cStat { get; set; }
        public string Nsu { get; set; }
        public string XmlContent { get; set; }
    }
}
