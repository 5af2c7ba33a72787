/*
 * Holds one document record with situation, date, amounts, DestinId and NumSrSat as unparsed
 * strings, all null until set.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi006C800DocLine
    {
        public string DocModel;
        public string DocSitua;
        public string DocNum;
        public string DocDate;
        public string DocValue;
        public string DestinId;
        public string NumSrSat;
        public string DocKey;
        public string DocVlrDesc;
        public string DocVlrMerc;
        public string DocVlrOutr;
        public string DocVlrBcIcms;
        /// <summary>
        /// This is the only member here exposed as an auto-property, so reflection or serialization
        /// that reads fields only skips it.
        /// </summary>
        public string DocVlrIcms { get; set; }
    }
}
