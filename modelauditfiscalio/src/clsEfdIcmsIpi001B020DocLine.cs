/*
 * Holds one record's document fields as raw strings, with no parsing or checks, so each field
 * stays null until a caller assigns it.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi001B020DocLine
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
    }
}
