using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A scheduled task run by the service. Action is the task code (CUSTOM for a user task,
    /// BUSCA-DOCS-90-DIAS, BACKUP-..., REINDEX-DBA, MIGRATION), ProcType USUARIO or SISTEMA, CNPJ
    /// the branch (empty: no branch), Machine where it runs (""/"."/ZALSARIA_SERVER: any server).
    /// A user task: DocType its description, DocKey "SQL"/"CMD", CmdStr the command. NextRun is
    /// yyyy-MM-ddTHH:mm:sszzz, advanced by FreqType/Frequency; Times the runs left (empty: no limit).
    /// </summary>
    public class TaskAction
    {
        [Key]
        public string TaskId { get; set; }
        public string Action { get; set; }
        public string ProcType { get; set; }
        public string CNPJ { get; set; }
        public string DocType { get; set; }
        public string Machine { get; set; }
        public string DocKey { get; set; }
        public string CmdStr { get; set; }
        public string FreqType { get; set; }
        public string Frequency { get; set; }
        public string NextRun { get; set; }
        public string Times { get; set; }
        public string LastRun { get; set; }
        public string LastResult { get; set; }
    }
}
