/*
 * Declares the operations every database engine of the program offers. Its lifecycle and
 * maintenance calls report through clsReturn. Its SQL calls take their parameters as a dictionary
 * and return rows as dictionaries. Paging and insert-ignore let whole tables be read and written
 * without engine-specific SQL.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// One database of the program, whatever its engine.
    /// </summary>
    public interface intDatabase : IDisposable
    {
        event EventHandler<EventDataBaseEventArgs> EventDbaManager;

        Task<clsReturn> funcOpenAsync();
        Task<clsReturn> funcCloseAsync();
        Task<clsReturn> funcInitializeAsync(bool pForce, bool pAnalyse = false);

        string funcGetDbaType();
        string funcGetDbaName();
        string funcGetDbaGuid();
        bool funcIsLocalDba();

        Task<bool> funcIsDbaExistAsync();
        Task<clsReturn> funcCreateDataBaseAsync();
        Task<clsReturn> funcDeleteDataBaseAsync();
        Task<List<clsAbsEngineer.clsDbaTableItemModel>> funcGetTablesAsync();
        Task<bool> funcHasIgnoreDuplicAsync(string pTableName);

        Task<object> funcEscalarAsync(string pSql, Dictionary<string, object> pParams = null);
        Task<int> funcExecuteAsync(string pSql, Dictionary<string, object> pParams = null);
        Task<List<Dictionary<string, object>>> funcQueryAsync(string pSql, Dictionary<string, object> pParams = null);
        Task<clsReturn> funcReindexAsync();
        Task<clsReturn> funcBackupAsync(string pFile);
        /// <summary>
        /// Reads pSize rows of pTableName starting at offset pStart; pStart is a long so large
        /// tables can be paged.
        /// </summary>
        Task<List<Dictionary<string, object>>> funcGetPageAsync(string pTableName, long pStart, int pSize);
        /// <summary>
        /// Takes rows in the same dictionary form the query methods return; the int result is a
        /// count.
        /// </summary>
        Task<int> funcInsertIgnoreAsync(string pTableName, List<Dictionary<string, object>> pRows);
    }
}
