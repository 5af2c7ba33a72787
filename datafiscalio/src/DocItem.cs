using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An item (det) of a stored document, by access key and item number.
    /// </summary>
    public class DocItem
    {
        [Key]
        public string Chave { get; set; }
        [Key]
        public string NItem { get; set; }
        public string CProd { get; set; }
        public string XProd { get; set; }
        public string NCM { get; set; }
        public string CFOP { get; set; }
        public string QCom { get; set; }
        public string vProd { get; set; }
        public string ICMSBase { get; set; }
        public string ICMSValor { get; set; }
        public string ICMSCredSnValor { get; set; }
    }
}
