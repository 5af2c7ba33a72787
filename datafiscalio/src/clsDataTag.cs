using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataTag : clsAbsData<Tag>
    {
        /// <summary>
        /// Every tag, by name (pOrderByName) or by code.
        /// </summary>
        public async Task<List<Tag>> funcGetListAsync(bool pOrderByName)
        {
            return await funcGetListWhereAsync("", null, pOrderByName ? "nome" : "code");
        }
    }
}
