/*
 * Finds a software by its external ID with a query on softextid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataSoftware : clsAbsData<Software>
    {
        public async Task<Software> funcGetItemByExtIdAsync(string pSoftExtId)
        {
            // When several rows match, the first one returned is taken; when none match, the
            // result is null.
            return (await funcGetListWhereAsync("softextid = @softextid", new Dictionary<string, object> { { "softextid", pSoftExtId } })).FirstOrDefault();
        }
    }
}
