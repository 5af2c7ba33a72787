/*
 * Keeps a document's model, NumSrSat, series, number, key and date as unparsed strings.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi003C116DocLine
    {
        public string DocModel;
        public string NumSrSat;
        public string DocSerie;
        public string DocNum;
        public string DocKey;
        public string DocDate;
    }
}
