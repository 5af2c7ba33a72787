using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataDocEvent : clsAbsData<DocEvent>
    {
        /// <summary>
        /// The events of the document with this access key (empty when none).
        /// </summary>
        public async Task<List<DocEvent>> funcGetListByChaveAsync(string pChave)
        {
            return await funcGetListWhereAsync("chave = @chave", new Dictionary<string, object> { { "chave", pChave } }, "tpevento, nseqevento");
        }
    }
}
