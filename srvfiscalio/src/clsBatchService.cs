using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The progress of a batch: its items are the migration tasks scheduled under its id
    /// (TaskAction MIGRATION, DocType = BthId); an item is done once the service ran it.
    /// </summary>
    public class clsBatchService
    {
        private readonly clsDataBatchHead _clsDataBatch = new clsDataBatchHead();

        /// <summary>
        /// Counts the batch's items (BthItems) and the percent run (BthPerc; 100 with no items,
        /// then BthStatus DONE) in the database in use; the batch stored, or null when not there.
        /// </summary>
        public async Task<BatchHead> funcDefinePercAsync(string pBthId)
        {
            BatchHead varclsBatch = await _clsDataBatch.funcGetItemAsync(false, pBthId);
            if (varclsBatch == null) return null;

            List<TaskAction> varItems = (await new clsDataTaskAction().funcGetListByActionAsync(clsTaskScheduler.consMigrationTask))
                .Where(t => clsFunction.IsEqual(t.DocType, pBthId)).ToList();
            int varDone = varItems.Count(t => !clsFunction.IsEmpty(t.LastRun));

            varclsBatch.BthItems = varItems.Count.ToString();
            varclsBatch.BthPerc = (varItems.Count == 0 ? 100 : varDone * 100 / varItems.Count).ToString();
            if (varDone == varItems.Count) varclsBatch.BthStatus = "DONE";

            await _clsDataBatch.funcUpdateAsync(varclsBatch);
            return varclsBatch;
        }

        /// <summary>
        /// The same for a batch of another database (the source of a migration): pInsert stores it
        /// first in the database in use when it is not there. A null batch is nothing to do.
        /// </summary>
        public async Task<BatchHead> funcDefinePercAsync(BatchHead pclsBatch, bool pInsert)
        {
            if (pclsBatch == null) return null;
            if (pInsert && await _clsDataBatch.funcGetItemAsync(false, pclsBatch.BthId) == null)
                await _clsDataBatch.funcInsertAsync(pclsBatch);
            return await funcDefinePercAsync(pclsBatch.BthId);
        }
    }
}
