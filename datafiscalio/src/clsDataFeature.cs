/*
 * Reads one feature by the key it is given, always from the database rather than the buffer.
 */
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataFeature : clsAbsData<Feature>
    {
        public async Task<Feature> funcGetItemByExtIdAsync(string pFeatExtId)
        {
            return await funcGetItemAsync(false, pFeatExtId);
        }
    }
}
