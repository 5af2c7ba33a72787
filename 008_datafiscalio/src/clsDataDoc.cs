using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataDoc : clsAbsData<Document>
    {
        /// <summary>
        /// The document of the branch by access key, or null.
        /// </summary>
        public async Task<Document> funcGetItemByKeyAsync(string pFilial, string pChave)
        {
            return await funcGetItemAsync(false, pFilial, pChave);
        }
    }
}
