using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An HTTP header (KeyCode: KeyValue) that a channel sends.
    /// </summary>
    public class ChannelHttpHeader
    {
        [Key]
        public string ChannelId { get; set; }
        [Key]
        public string KeyCode { get; set; }
        public string KeyValue { get; set; }
    }
}
