/*
 * Keeps the same six document reference fields as plain strings, with no parsing or validation.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi009E240DocLine
    {
        public string CodPart;
        public string DocModel;
        public string DocSerie;
        public string DocNum;
        public string DocDate;
        public string DocKey;

    }
}
