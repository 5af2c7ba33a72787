/*
 * Stores participant, model, series, number, key and date of one document as raw strings.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi010E313DocLine
    {
        public string CodPart;
        public string DocModel;
        public string DocSerie;
        public string DocNum;
        public string DocKey;
        public string DocDate;
    }
}
