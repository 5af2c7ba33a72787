using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A software of the maker (SoftExtId its code, e.g. MON-DFE).
    /// </summary>
    public class Software
    {
        [Key]
        public string SoftId { get; set; }
        public string SoftExtId { get; set; }
        public string SoftName { get; set; }
    }
}
