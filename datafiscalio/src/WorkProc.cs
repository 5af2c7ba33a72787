using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A service of the program (SrvType "Server" or "Local") on machine SrvName; Name is the
    /// Windows service name (WORKPROC=), StatCode the state its row says (sc STATE number, "0" not
    /// installed).
    /// </summary>
    public class WorkProc
    {
        [Key]
        public string Ident { get; set; }
        public string Name { get; set; }
        public string SrvType { get; set; }
        public string SrvName { get; set; }
        public string SrvAddr { get; set; }
        public string SrvUser { get; set; }
        public string StatCode { get; set; }
        public string StatDesc { get; set; }
        public string DtCkStop { get; set; }
        public string DtCkPause { get; set; }

        public WorkProc GetClone()
        {
            return (WorkProc)MemberwiseClone();
        }
    }
}
