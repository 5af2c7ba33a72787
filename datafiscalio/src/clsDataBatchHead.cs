using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataBatchHead : clsAbsData<BatchHead>
    {
        /// <summary>
        /// Stores the batch with a new BthId and gives it back.
        /// </summary>
        public new async Task<BatchHead> funcInsertAsync(BatchHead pModel)
        {
            if (clsFunction.IsEmpty(pModel.BthId)) pModel.BthId = Guid.NewGuid().ToString().ToUpper();
            return await base.funcInsertAsync(pModel);
        }
    }
}
