/*
 * Carries one document record's header and amount fields as raw strings for the audit I/O code,
 * without parsing or validating them.
 */
namespace model.audit.fiscal.io
{
    /// <summary>
    /// This is a struct, so assigning or passing it copies every field, and changing a copy, such
    /// as one read from a list, leaves the original unchanged.
    /// </summary>
    public struct clsEfdIcmsIpi002C100DocLine
    {
        public string IndOper;
        public string IndEmit;
        public string CodPart;
        public string DocModel;
        public string DocSitua;
        public string DocSerie;
        public string DocNum;
        public string DocKey;
        public string DocDate;
        public string DocValue;
        public string DocIndPag;
        public string DocIndFrt;
        public string DocVlrDesc;
        public string DocVlrFrt;
        public string DocVlrSeg;
        public string DocVlrOutr;
        public string DocVlrBcIcms;
        /// <summary>
        /// From here on the amounts are auto-properties rather than fields, and they still default
        /// to null in a default instance.
        /// </summary>
        public string DocVlrIcms { get; set; }
        public string DocVlrBcSt { get; set; }
        public string DocVlrTotSt { get; set; }
        public string DocVlrMerc { get; set; }
        public string DocVlrIPI { get; set; }
    }
}
