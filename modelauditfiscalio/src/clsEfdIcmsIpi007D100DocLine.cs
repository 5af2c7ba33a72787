/*
 * Carries one document record as raw strings, including separate document and service dates and a
 * second key, without parsing any value.
 */
namespace model.audit.fiscal.io
{
    public class clsEfdIcmsIpi007D100DocLine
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
        public string DocDtSrv;
        public string TipoDoc;
        /// <summary>
        /// DocKeyRef is held apart from DocKey, and nothing here links or checks the two keys.
        /// </summary>
        public string DocKeyRef;
        public string DocValue;
        public string DocVlrDesc;
        public string DocIndFrt;
        public string DocVlrMerc;
        public string DocVlrBcIcms;
        public string DocVlrIcms;
    }
}
