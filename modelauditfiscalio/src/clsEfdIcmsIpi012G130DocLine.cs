/*
 * Holds a document reference plus IndEmit as raw strings, and every field stays null until
 * assigned.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi012G130DocLine
    {
        public string IndEmit;
        public string CodPart;
        public string DocModel;
        public string DocSerie;
        public string DocNum;
        public string DocDate;
        public string DocKey;
    }
}
