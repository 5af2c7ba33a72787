namespace util.fiscal.io
{
    /// <summary>
    /// A named value carried by a clsReturn.
    /// </summary>
    public class clsValue
    {
        public string Key { get; set; }
        public object Value { get; set; }

        public clsValue(string pKey, object pValue)
        {
            Key = pKey;
            Value = pValue;
        }
    }
}
