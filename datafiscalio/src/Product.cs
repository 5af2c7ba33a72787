using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A licence of a software (SoftId) held by a user of the program (ProdUser, Configuration.ID):
    /// ProdType PAYED or FREE, ProdHtmlHeader its title.
    /// </summary>
    public class Product
    {
        [Key]
        public string ProdId { get; set; }
        public string SoftId { get; set; }
        public string ProdUser { get; set; }
        public string ProdType { get; set; }
        public string ProdHtmlHeader { get; set; }
    }
}
