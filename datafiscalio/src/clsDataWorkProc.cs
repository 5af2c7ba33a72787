using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataWorkProc : clsAbsData<WorkProc>
    {
        /// <summary>
        /// The service of the name (WORKPROC=), or null.
        /// </summary>
        public async Task<WorkProc> funcGetItemByNameAsync(string pName)
        {
            return (await funcGetListWhereAsync("name = @name", new Dictionary<string, object> { { "name", pName } })).FirstOrDefault();
        }

        public async Task<WorkProc> funcGetItemByKeyAsync(string pIdent)
        {
            return await funcGetItemAsync(false, pIdent);
        }

        /// <summary>
        /// How many services of the type the machine has.
        /// </summary>
        public async Task<long> funcGetTotalByServerAsync(string pSrvType, string pSrvName)
        {
            return (await funcGetListWhereAsync("srvtype = @srvtype AND srvname = @srvname", new Dictionary<string, object> { { "srvtype", pSrvType }, { "srvname", pSrvName } })).Count;
        }

        /// <summary>
        /// The services of the type ("Server"/"Local"), by name.
        /// </summary>
        public async Task<List<WorkProc>> funcGetListByTypeAsync(string pSrvType)
        {
            return await funcGetListWhereAsync("srvtype = @srvtype", new Dictionary<string, object> { { "srvtype", pSrvType } }, "name");
        }
    }
}
