using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A company (FilialId = CNPJ) served by a channel.
    /// </summary>
    public class ChannelFilial
    {
        [Key]
        public string ChannelId { get; set; }
        [Key]
        public string FilialId { get; set; }
    }
}
