/*
 * Identifies a document by key, series, number, participant and model, all plain strings.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi004C176DocLine
    {
        public string DocKey;
        public string DocSerie;
        public string DocNum;
        public string CodPart;
        public string DocModel;
    }
}
