using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// An external system (ERP or fiscal program) whose database the program reads or feeds.
    /// SysType is one of the types of clsManGeral.funcGetExtSystParam; Machine is where its sync
    /// runs; the Dba* fields are its database (DbaPassword encrypted); Filiais the CNPJs it serves,
    /// separated by ";".
    /// </summary>
    public class ExtSyst
    {
        [Key]
        public string ID { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string SysType { get; set; }
        public string Machine { get; set; }
        public string DbaType { get; set; }
        public string DbaServer { get; set; }
        public string DbaPort { get; set; }
        public string DbaName { get; set; }
        public string DbaUserId { get; set; }
        public string DbaPassword { get; set; }
        public string Filiais { get; set; }
    }
}
