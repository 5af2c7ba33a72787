using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A named value of the program: global (ParUser empty), of one user, or of one machine.
    /// </summary>
    public class Parameter
    {
        [Key]
        public string ParKey { get; set; }
        [Key]
        public string ParUser { get; set; }
        public string ParValue { get; set; }
    }
}
