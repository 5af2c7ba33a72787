/*
 * Reads and deletes the access rows of one user; the read is ordered by access ID, action and
 * object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataUserAccess : clsAbsData<UserAccess>
    {
        public async Task<List<UserAccess>> funcGetListByUserAsync(string pUserId)
        {
            return await funcGetListWhereAsync("userid = @userid", new Dictionary<string, object> { { "userid", pUserId } }, "accessid, accessact, accessobj");
        }

        public async Task<int> funcDeleteByUserAsync(string pUserId)
        {
            // Removes every access row of the user in a single statement and returns the result of
            // funcExecuteAsync.
            return await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE userid = @userid", new Dictionary<string, object> { { "userid", pUserId } });
        }
    }
}
