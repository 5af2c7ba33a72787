using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A request for the search of past documents of one company (BtsComIdnt, the CNPJ) and one
    /// document type (BtsDocType "NFe"/"CTe") over a period (BtsBeginDate/BtsEndDate, yyyyMMdd),
    /// as the maker's service registered it: state (BtsStCode/BtsStDesc), documents found, price
    /// (BtsTotAmount) and download progress (BtsDownPerc). BtsRootKey joins the requests of one
    /// submit.
    /// </summary>
    public class BatchScan
    {
        [Key]
        public string BtsId { get; set; }
        public string BtsRootKey { get; set; }
        public string BtsComIdnt { get; set; }
        public string BtsComDesc { get; set; }
        public string BtsUfCode { get; set; }
        public string BtsBeginDate { get; set; }
        public string BtsEndDate { get; set; }
        public string BtsDocType { get; set; }
        public string BtsStCode { get; set; }
        public string BtsStDesc { get; set; }
        public string BtsTotDocsXml { get; set; }
        public string BtsTotDocsDFe { get; set; }
        public string BtsTotAmount { get; set; }
        public string BtsDownPerc { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
