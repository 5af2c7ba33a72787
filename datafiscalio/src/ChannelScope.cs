using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An OAuth 2.0 scope that a channel asks for when it signs in (e-mail or cloud drive).
    /// </summary>
    public class ChannelScope
    {
        [Key]
        public string ChannelId { get; set; }
        [Key]
        public string Scope { get; set; }
    }
}
