/*
 * Lists the products of one software for the user of the configuration given at construction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    /// <summary>
    /// The licences of one user of the program.
    /// </summary>
    public class clsDataProduct : clsAbsData<Product>
    {
        private readonly Configuration _Profile;

        public clsDataProduct(Configuration pProfile)
        {
            _Profile = pProfile;
        }

        public async Task<List<Product>> funcGetListBySoftwareAsync(string pSoftId)
        {
            // The user filter comes from _Profile, so an instance only ever lists one user's
            // products, ordered by prodid.
            return await funcGetListWhereAsync("softid = @softid AND produser = @produser", new Dictionary<string, object> { { "softid", pSoftId }, { "produser", _Profile?.ID } }, "prodid");
        }
    }
}
