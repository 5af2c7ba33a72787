using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A tag that can be set on documents.
    /// </summary>
    public class Tag
    {
        [Key]
        public string Code { get; set; }
        public string Nome { get; set; }
    }
}
