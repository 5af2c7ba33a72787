using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataWorkFlow : clsAbsData<WorkFlow>
    {
        /// <summary>
        /// The work flows of the type (every one when the type is empty), by description.
        /// </summary>
        public async Task<List<WorkFlow>> funcGetListAsync(string pWorkType)
        {
            if (clsFunction.IsEmpty(pWorkType)) return await funcGetListWhereAsync("", null, "description");
            return await funcGetListWhereAsync("worktype = @worktype", new Dictionary<string, object> { { "worktype", pWorkType } }, "description");
        }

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
