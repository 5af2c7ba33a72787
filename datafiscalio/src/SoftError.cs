using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// The messages of one run of a part of the program (ErrSource), stored as one record.
    /// </summary>
    public class SoftError
    {
        [Key]
        public string ErrId { get; set; }
        public string ErrSource { get; set; }
        public string ErrDate { get; set; }
        public string ErrMachine { get; set; }
        public string ErrType { get; set; }
        public string ErrText { get; set; }
    }
}
