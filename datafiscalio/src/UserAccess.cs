using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An access of a user of the program (Configuration.ID) to a function of the screens
    /// (AccessId, e.g. CONFIG-MANAGER); AccessAct and AccessObj empty: every action and object.
    /// </summary>
    public class UserAccess
    {
        [Key]
        public string UserId { get; set; }
        [Key]
        public string AccessId { get; set; }
        [Key]
        public string AccessAct { get; set; }
        [Key]
        public string AccessObj { get; set; }
    }
}
