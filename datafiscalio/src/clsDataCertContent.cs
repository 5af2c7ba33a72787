/*
 * Reads one certificate content row by its serial, always bypassing the buffer.
 */
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataCertContent : clsAbsData<CertContent>
    {
        public async Task<CertContent> funcGetItemByKeyAsync(string pSerial)
        {
            return await funcGetItemAsync(false, pSerial);
        }
    }
}
