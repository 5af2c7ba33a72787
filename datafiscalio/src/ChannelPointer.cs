using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// The last document read by a platform channel (OMIE, MLIVRE, BLING), one per document type.
    /// </summary>
    public class ChannelPointer
    {
        [Key]
        public string ChannelId { get; set; }
        [Key]
        public string DFeType { get; set; }
        public string DFePointer { get; set; }
    }
}
