using System.Collections.Generic;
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

        /// <summary>
        /// Every branch's copy of the document with this access key (empty when none).
        /// </summary>
        public async Task<List<Document>> funcGetListByChaveAsync(string pChave)
        {
            return await funcGetListWhereAsync("chave = @chave", new Dictionary<string, object> { { "chave", pChave } });
        }
    }
}
