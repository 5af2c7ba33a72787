/*
 * Holds one row of object data: descriptive fields, a quantity and a value each as a number and as
 * text, and an error message.
 */
namespace util.fiscal.io
{
    public class clsObjData
    {
        public string TabName { get; set; }
        public string ObjDesct { get; set; }
        public string ObjectId { get; set; }

        public long QuantNum { get; set; }
        public string QuantStr { get; set; }

        public double ValueNum { get; set; }
        public string ValueStr { get; set; }

        public string ErrorStr { get; set; }
    }
}
