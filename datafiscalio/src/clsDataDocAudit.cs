using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataDocAudit : clsAbsData<DocAudit>
    {
        /// <summary>
        /// Removes the findings of one record part of a bookkeeping file (before it is audited again).
        /// </summary>
        public async Task<int> funcDeleteByDocIdObjPartAsync(string pDocId, string pDocPart)
        {
            return await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE docid = @docid AND docpart = @docpart",
                new Dictionary<string, object> { { "docid", pDocId }, { "docpart", pDocPart } });
        }

        /// <summary>
        /// The findings of a bookkeeping file in line order.
        /// </summary>
        public async Task<List<DocAudit>> funcGetListByDocIdAsync(string pDocId)
        {
            return (await funcGetListWhereAsync("docid = @docid", new Dictionary<string, object> { { "docid", pDocId } }))
                .OrderBy(r => clsFunction.funcConvStrToLong(r.LinePos)).ToList();
        }
    }
}
