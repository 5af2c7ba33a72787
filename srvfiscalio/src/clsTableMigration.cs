/*
 * Copies one table between two databases in pages of consPageSize rows and raises
 * MigrationStatusProcess before each page so a screen can follow the progress. The outcome comes
 * back in a clsReturn rather than as an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Copies the data of a database migration: a table, page by page, from one database to
    /// another (rows already in the destination are left as they are).
    /// </summary>
    public class clsTableMigration
    {
        public const int consPageSize = 1000;

        /// <summary>
        /// Raised once per page, before that page is read; ObjIndex carries the caller's pListIndex
        /// so a listener showing several tables can tell which one moved.
        /// </summary>
        public event EventHandler<MigrationStatusProcessEventArgs> MigrationStatusProcess;

        #region [COPY TABLE]

        public async Task<clsReturn> funcCopyTableAsync(int pListIndex, string pTableName, intDatabase pSource, intDatabase pDestin)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                long varTotalRows = Convert.ToInt64(await pSource.funcEscalarAsync("SELECT COUNT(*) FROM " + pTableName.ToLower()));

                // The row count is read once, before the loop; with 2500 rows the pages start at
                // 0, 1000 and 2000.
                for (long varStart = 0; varStart < varTotalRows; varStart += consPageSize)
                {
                    funcShowItemStatus(pListIndex, varStart, varTotalRows);
                    List<Dictionary<string, object>> varRows = await pSource.funcGetPageAsync(pTableName, varStart, consPageSize);
                    // An empty page ends the loop early when the source holds fewer rows than were
                    // counted.
                    if (varRows.Count == 0) break;
                    await pDestin.funcInsertIgnoreAsync(pTableName, varRows);
                }
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                // Any failure stops this table and becomes one error named by the table;
                // ActionDone stays false, and pages already inserted remain in the destination.
                varReturn.AddMessage(new clsMessage("E", "9999", pTableName + ": " + ex.Message, ex, ""));
            }
            return varReturn;
        }

        private void funcShowItemStatus(int pListIndex, long pStartPoint, long pTotalRows)
        {
            // The end is capped at the total: the last page of 2500 rows reads "2001 até 2500".
            long varEndPoint = Math.Min(pStartPoint + consPageSize, pTotalRows);
            MigrationStatusProcess?.Invoke(this, new MigrationStatusProcessEventArgs
            {
                Message = string.Format("Processando de [ {0} até {1} ] em {2} registros ...", pStartPoint + 1, varEndPoint, pTotalRows),
                ObjIndex = pListIndex
            });
        }

        #endregion
    }
}
