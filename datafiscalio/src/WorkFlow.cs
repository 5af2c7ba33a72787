using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A work flow of documents; WorkType is one of clsDataWorkFlow.funcGetEfpIcmsIpiFlowTypeListDesc.
    /// </summary>
    public class WorkFlow
    {
        [Key]
        public string ID { get; set; }
        public string Description { get; set; }
        public string WorkType { get; set; }
    }
}
