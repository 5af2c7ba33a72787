using System.Collections.Generic;
using System.Linq;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataWorkFlow : clsAbsData<WorkFlow>
    {
        /// <summary>
        /// The work flow types (Value = WorkType, Name = description), sorted by description.
        /// </summary>
        public List<clsObjectType> funcGetEfpIcmsIpiFlowTypeListDesc()
        {
            List<clsObjectType> varList = new List<clsObjectType>
            {
                new clsObjectType { Value = "PROC-CHANNEL-IN", Name = "Canal de entrada (recebimento de documentos)" },
                new clsObjectType { Value = "PROC-CHANNEL-OUT", Name = "Canal de saída (envio de documentos)" }
            };
            return varList.OrderBy(r => r.Name).ToList();
        }
    }
}
