using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataDocFiscal : clsAbsData<DocFiscal>
    {
        /// <summary>
        /// The bookkeeping file stored before with this identity, or null.
        /// </summary>
        public async Task<DocFiscal> funcGetItemByDocIdntAsync(string pDocIdnt)
        {
            return (await funcGetListWhereAsync("docidnt = @docidnt", new Dictionary<string, object> { { "docidnt", pDocIdnt } })).FirstOrDefault();
        }
    }
}
