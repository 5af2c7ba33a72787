using System;
using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// One finding of an audit: the rule (AudRole) broken by a record (DocPart, line LinePos) of a
    /// bookkeeping file (DocId) for a document key, with the books value and the document value.
    /// </summary>
    public class DocAudit
    {
        [Key]
        public string AudId { get; set; } = Guid.NewGuid().ToString("N");
        public string DocId { get; set; }
        public string DocPart { get; set; }
        public string AudRole { get; set; }
        public string DocKey { get; set; }
        public string StaType { get; set; }
        public string LinePos { get; set; }
        public string PosExec { get; set; }
        public string FisValue { get; set; }
        public string DocValue { get; set; }
        public string Emitida { get; set; }
    }
}
