using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An add-on installed in the Plugins folder: its file and what the file says of itself.
    /// </summary>
    public class Plugin
    {
        [Key]
        public string PlugFile { get; set; }
        public string PlugName { get; set; }
        public string PlugVersion { get; set; }
        public string PlugAuthor { get; set; }
        public string PlugDesc { get; set; }
    }
}
