using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A deadline (days) to prove an export, for a kind of export (scope) and optionally one
    /// NCM; an alert goes out CdlAlert days before it ends.
    /// </summary>
    public class ComexDeadLine
    {
        [Key]
        public string CdlId { get; set; }
        public string CdlScope { get; set; }
        public string CdlName { get; set; }
        public string CdlNCM { get; set; }
        public string CdlAlert { get; set; }
        public string CdlDeadLine { get; set; }
    }
}
