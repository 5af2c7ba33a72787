/*
 * Looks up a stored batch scan request by company, document type and period through one
 * parameterized filter on the generic data base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataBatchScan : clsAbsData<BatchScan>
    {
        /// <summary>
        /// A stored request of the same company, document type and period, or null.
        /// </summary>
        public async Task<BatchScan> funcGetItemByBatchScanAsync(BatchScan pclsBatchScan)
        {
            // All four values must match; when several rows do, the first one in the returned list
            // is given back.
            return (await funcGetListWhereAsync("btscomidnt = @comidnt and btsdoctype = @doctype and btsbegindate = @begindate and btsenddate = @enddate",
                new Dictionary<string, object> { { "comidnt", pclsBatchScan.BtsComIdnt }, { "doctype", pclsBatchScan.BtsDocType },
                    { "begindate", pclsBatchScan.BtsBeginDate }, { "enddate", pclsBatchScan.BtsEndDate } })).FirstOrDefault();
        }
    }
}
