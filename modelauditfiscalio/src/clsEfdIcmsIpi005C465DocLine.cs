/*
 * Stores only a document key and model as strings, and nothing else.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi005C465DocLine
    {
        public string DocKey;
        public string DocModel;
    }
}
