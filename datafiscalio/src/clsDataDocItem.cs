using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataDocItem : clsAbsData<DocItem>
    {
        /// <summary>
        /// The items of the document with this access key (empty when none).
        /// </summary>
        public async Task<List<DocItem>> funcGetListByChaveAsync(string pChave)
        {
            return await funcGetListWhereAsync("chave = @chave", new Dictionary<string, object> { { "chave", pChave } }, "nitem");
        }
    }
}
