using System;

namespace util.fiscal.io
{
    /// <summary>
    /// One message of a clsReturn: Type "E" error, "W" warning, "I" info, "S" success.
    /// </summary>
    public class clsMessage
    {
        public string Type { get; set; }
        public string Number { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
        public string Tag { get; set; }

        public clsMessage(string pType, string pNumber, string pMessage, Exception pException = null, string pTag = "")
        {
            Type = pType ?? string.Empty;
            Number = pNumber ?? string.Empty;
            Message = pMessage ?? string.Empty;
            Exception = pException;
            Tag = pTag ?? string.Empty;
        }
    }
}
