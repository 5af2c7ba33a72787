/*
 * Holds a referenced document's identifying fields as raw strings, with no amounts or situation,
 * unlike the fuller document records.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi003C113DocLine
    {
        public string IndOper;
        public string IndEmit;
        public string CodPart;
        public string DocModel;
        public string DocSerie;
        public string DocNum;
        public string DocKey;
        public string DocDate;
    }
}
