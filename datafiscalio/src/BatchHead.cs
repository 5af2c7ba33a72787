using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A batch of work followed by its percent (e.g. BthAction MIGRATION: the tasks a database
    /// migration scheduled; BthItems counts them).
    /// </summary>
    public class BatchHead
    {
        [Key]
        public string BthId { get; set; }
        public string BthAction { get; set; }
        public string BthStatus { get; set; }
        public string BthItems { get; set; }
        public string BthPerc { get; set; }
        public string BthDescrt { get; set; }
        public string BthTasker { get; set; }
    }
}
