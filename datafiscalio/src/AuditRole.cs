using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A rule of the audit: its code, its type ("E" error, "W" warning) and its description.
    /// </summary>
    public class AuditRole
    {
        [Key]
        public string AudRole { get; set; }
        public string AudType { get; set; }
        public string AudDesc { get; set; }
    }
}
