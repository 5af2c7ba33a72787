/*
 * Stores one document reference's six identifying values as strings, without parsing or range
 * checks.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi0141110DocLine
    {
        public string CodPart;
        public string DocModel;
        public string DocSerie;
        public string DocNum;
        public string DocKey;
        public string DocDate;
    }
}
