/*
 * Shared ADO.NET logic for the database engines. Every command goes through funcRunAsync, which
 * opens a new connection from the subclass, runs one command and disposes both, so no connection
 * is kept between calls. Subclasses supply the engine-specific SQL and names. On top of them this
 * class builds schema initialisation, table paging and bulk copy for migration, reindexing, and
 * database creation and removal. funcSetConnection must be called before any command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// ADO.NET base of the engines. Each call opens a pooled connection of its own, so an engine
    /// works with or without funcOpenAsync and can be shared by concurrent tasks. The subclass of
    /// each engine type says what differs.
    /// </summary>
    public abstract class clsAbsEngineer : intDatabase
    {
        /// <summary>
        /// One table name as listed by funcGetTablesAsync.
        /// </summary>
        public class clsDbaTableItemModel
        {
            public string TableName { get; set; }
        }

        /// <summary>
        /// Raised once per model during funcInitializeAsync with its position and the model count,
        /// so progress can be shown.
        /// </summary>
        public event EventHandler<EventDataBaseEventArgs> EventDbaManager;

        protected string _DbaType;
        protected string _DbaConStr;
        protected string _DbaName;
        protected string _DbaGuid;

        /// <summary>
        /// Only stores the values; nothing connects until a command runs.
        /// </summary>
        public void funcSetConnection(string pDbaType, string pDbaConStr, string pDbaName, string pDbaGuid)
        {
            _DbaType = pDbaType;
            _DbaConStr = pDbaConStr;
            _DbaName = pDbaName;
            _DbaGuid = pDbaGuid;
        }

        #region [ENGINE]

        /// <summary>
        /// Must return a new, unopened connection; the callers here open and dispose it.
        /// </summary>
        protected abstract DbConnection funcNewConnection(string pConStr);
        /// <summary>The connection string of a model (plain text).</summary>
        public abstract string funcBuildConStr(DbaConStrModel pModel);
        /// <summary>The same connection on another database; an empty name is the server itself.</summary>
        public abstract string funcChangeDataBase(string pConStr, string pDbaName);
        protected abstract string funcGetTableListSql();
        protected abstract string funcGetColumnListSql();
        /// <summary>
        /// Every column gets one of two types, the key type or the plain type. Columns added to an
        /// existing table always get the plain one.
        /// </summary>
        protected abstract string funcGetColumnType(bool pIsKey);
        protected abstract string funcGetDbaExistSql();
        protected abstract string funcGetAnalyseSql(string pTableName);
        /// <summary>
        /// CREATE and DROP DATABASE build the database name into the SQL text, quoted by this
        /// method.
        /// </summary>
        protected abstract string funcQuoteName(string pName);
        /// <summary>The error number of an engine exception; a failed log-in is "28000".</summary>
        protected abstract string funcGetErrorNumber(Exception pException);
        public abstract string funcGetDefaultPort();
        public abstract string funcGetDefaultUserId();
        public virtual bool funcIsLocalDba() { return false; }
        /// <summary>
        /// By default no table is reported as ignoring duplicate keys.
        /// </summary>
        public virtual Task<bool> funcHasIgnoreDuplicAsync(string pTableName) { return Task.FromResult(false); }

        #endregion

        #region [IDENTITY]

        public string funcGetDbaType() { return _DbaType; }
        public string funcGetDbaName() { return _DbaName; }
        public string funcGetDbaGuid() { return _DbaGuid; }

        #endregion

        #region [OPEN / CLOSE]

        public async Task<clsReturn> funcOpenAsync()
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                using (DbConnection varConnection = funcNewConnection(_DbaConStr))
                {
                    // Only shows that the connection can be opened, and it is closed again at
                    // once. A failure comes back as a message carrying the engine's error number.
                    await varConnection.OpenAsync();
                }
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                varReturn.AddMessage(new clsMessage("E", funcGetErrorNumber(ex), ex.Message, ex, _DbaType));
            }
            return varReturn;
        }

        public Task<clsReturn> funcCloseAsync()
        {
            // No connection is held between calls, so there is nothing to close or dispose; these
            // only report success.
            return Task.FromResult(new clsReturn { ActionDone = true });
        }

        public void Dispose()
        {
        }

        #endregion

        #region [COMMANDS]

        private async Task<T> funcRunAsync<T>(string pConStr, string pSql, Dictionary<string, object> pParams, Func<DbCommand, Task<T>> pAction)
        {
            // When the tracer is on, every statement is written to the trace under the SQL
            // category before it runs.
            if (clsFunction.funcIsSqlTracerEnabled()) Trace.WriteLine(pSql, "SQL");

            using (DbConnection varConnection = funcNewConnection(pConStr))
            {
                await varConnection.OpenAsync();
                using (DbCommand varCommand = varConnection.CreateCommand())
                {
                    varCommand.CommandText = pSql;
                    varCommand.CommandTimeout = clsFunction.funcGetDbaCommandTimeout();
                    foreach (KeyValuePair<string, object> varParam in pParams ?? new Dictionary<string, object>())
                    {
                        DbParameter varDbParam = varCommand.CreateParameter();
                        // Parameter keys are given without the @ sign; it is added here to match
                        // the @name placeholders in the SQL.
                        varDbParam.ParameterName = "@" + varParam.Key;
                        // DBNull.Value is how ADO.NET sends SQL NULL, so a null value reaches the
                        // database as NULL.
                        varDbParam.Value = varParam.Value ?? DBNull.Value;
                        varCommand.Parameters.Add(varDbParam);
                    }
                    // The action runs while the connection is still open, so a reader must be read
                    // to the end inside it.
                    return await pAction(varCommand);
                }
            }
        }

        public async Task<object> funcEscalarAsync(string pSql, Dictionary<string, object> pParams = null)
        {
            // Gives the first column of the first row, or null when there are no rows.
            return await funcRunAsync(_DbaConStr, pSql, pParams, c => c.ExecuteScalarAsync());
        }

        public async Task<int> funcExecuteAsync(string pSql, Dictionary<string, object> pParams = null)
        {
            return await funcRunAsync(_DbaConStr, pSql, pParams, c => c.ExecuteNonQueryAsync());
        }

        public async Task<List<Dictionary<string, object>>> funcQueryAsync(string pSql, Dictionary<string, object> pParams = null)
        {
            return await funcRunAsync(_DbaConStr, pSql, pParams, async c =>
            {
                List<Dictionary<string, object>> varRows = new List<Dictionary<string, object>>();
                using (DbDataReader varReader = await c.ExecuteReaderAsync())
                {
                    while (await varReader.ReadAsync())
                    {
                        // Column lookups ignore case, so callers find a column whatever case the
                        // engine reports its name in; database nulls become plain null.
                        Dictionary<string, object> varRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < varReader.FieldCount; i++)
                            varRow[varReader.GetName(i)] = varReader.IsDBNull(i) ? null : varReader.GetValue(i);
                        varRows.Add(varRow);
                    }
                }
                return varRows;
            });
        }

        #endregion

        #region [MIGRATION]

        /// <summary>An INSERT that leaves out a row whose key is already there (plain here).</summary>
        protected virtual string funcGetInsertIgnoreSql(string pTableName, List<string> pColumns, List<string> pKeys)
        {
            // pKeys is not used here, so this base version inserts every row as given.
            return "INSERT INTO " + pTableName + " (" + string.Join(", ", pColumns) + ") VALUES (" + string.Join(", ", pColumns.Select(c => "@" + c)) + ")";
        }

        /// <summary>One page of a table: @start rows skipped, then @size rows.</summary>
        protected virtual string funcGetPageSql(string pTableName, string pOrderBy)
        {
            // Uses OFFSET/FETCH syntax; it is virtual so an engine can use its own paging syntax.
            return "SELECT * FROM " + pTableName + " ORDER BY " + pOrderBy + " OFFSET @start ROWS FETCH NEXT @size ROWS ONLY";
        }

        private static clsObjectBuffer.clsObjectMeta funcGetTableMeta(string pTableName)
        {
            // The lower-cased table name must equal a model's TableName exactly; an unknown table
            // gives null.
            return clsObjectBuffer.funcGetModelList().FirstOrDefault(m => m.TableName == pTableName.ToLower());
        }

        /// <summary>
        /// Rows pStart+1 to pStart+pSize of a table, in key order (first column for a table no
        /// model describes).
        /// </summary>
        public async Task<List<Dictionary<string, object>>> funcGetPageAsync(string pTableName, long pStart, int pSize)
        {
            clsObjectBuffer.clsObjectMeta varMeta = funcGetTableMeta(pTableName);
            // Pages are ordered by the key columns, or through ORDER BY 1 by the first column when
            // the table has no model or no key. pStart 1000 with pSize 500 gives rows 1001 to
            // 1500.
            string varOrderBy = varMeta != null && varMeta.Keys.Count > 0 ? string.Join(", ", varMeta.Keys.Select(k => k.Name)) : "1";
            return await funcQueryAsync(funcGetPageSql(pTableName.ToLower(), varOrderBy), new Dictionary<string, object> { { "start", pStart }, { "size", pSize } });
        }

        /// <summary>
        /// Inserts the rows (of another database) into the table, leaving out those whose key is
        /// already there; the number inserted.
        /// </summary>
        public async Task<int> funcInsertIgnoreAsync(string pTableName, List<Dictionary<string, object>> pRows)
        {
            if (pRows.Count == 0) return 0;
            clsObjectBuffer.clsObjectMeta varMeta = funcGetTableMeta(pTableName);
            // Columns come from the first row's names in lower case and are kept only when the
            // model has a field of that name; with no model every column is kept. Every later row
            // must have these same columns.
            List<string> varColumns = pRows[0].Keys.Select(k => k.ToLower()).Where(k => varMeta == null || varMeta.Fields.Any(f => f.Name == k)).ToList();
            List<string> varKeys = varMeta == null ? new List<string>() : varMeta.Keys.Select(k => k.Name).ToList();
            // Values go as invariant-culture text, and nulls stay null.
            Func<Dictionary<string, object>, Dictionary<string, object>> varGetParams = r => varColumns.ToDictionary(c => c, c => r[c] == null ? null : (object)Convert.ToString(r[c], System.Globalization.CultureInfo.InvariantCulture));

            // One transaction a page: one commit instead of one per row.
            return await funcRunAsync(_DbaConStr, funcGetInsertIgnoreSql(pTableName.ToLower(), varColumns, varKeys), varGetParams(pRows[0]), async c =>
            {
                // funcRunAsync creates the parameters once, from the first row. Each row then only
                // replaces their values and runs the same command again.
                int varCount = 0;
                // The transaction is committed only after the last row. If any row throws,
                // disposing the uncommitted transaction rolls the whole page back.
                using (c.Transaction = c.Connection.BeginTransaction())
                {
                    foreach (Dictionary<string, object> varRow in pRows)
                    {
                        foreach (KeyValuePair<string, object> varParam in varGetParams(varRow)) c.Parameters["@" + varParam.Key].Value = varParam.Value ?? DBNull.Value;
                        // Adds the row count each execution reports, so a row that is left out
                        // adds nothing.
                        varCount += await c.ExecuteNonQueryAsync();
                    }
                    c.Transaction.Commit();
                }
                return varCount;
            });
        }

        #endregion

        #region [MAINTENANCE]

        /// <summary>The SQL that rebuilds the indexes of one table.</summary>
        protected abstract string funcGetReindexSql(string pTableName);

        /// <summary>
        /// Rebuilds the indexes of every table of the database.
        /// </summary>
        public async Task<clsReturn> funcReindexAsync()
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                // Tables are rebuilt one after another in name order. The first failure stops the
                // rest, leaves those already done rebuilt, and comes back as a message.
                List<clsDbaTableItemModel> varTables = await funcGetTablesAsync();
                foreach (clsDbaTableItemModel varTable in varTables)
                    await funcExecuteAsync(funcGetReindexSql(varTable.TableName));
                varReturn.AddMessage(new clsMessage("I", "", "Índices reconstruídos: " + varTables.Count + " tabela(s).", null));
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                varReturn.AddMessage(new clsMessage("E", funcGetErrorNumber(ex), ex.Message, ex, _DbaType));
            }
            return varReturn;
        }

        /// <summary>
        /// Backs the database up into the file (a path of the database's machine).
        /// </summary>
        public abstract Task<clsReturn> funcBackupAsync(string pFile);

        #endregion

        #region [DATABASE]

        public async Task<bool> funcIsDbaExistAsync()
        {
            // Connects to the server rather than to the database, which may not exist yet. A null
            // scalar converts to 0 and so gives false.
            object varCount = await funcRunAsync(funcChangeDataBase(_DbaConStr, ""), funcGetDbaExistSql(),
                new Dictionary<string, object> { { "name", _DbaName } }, c => c.ExecuteScalarAsync());
            return Convert.ToInt64(varCount) > 0;
        }

        public Task<clsReturn> funcCreateDataBaseAsync()
        {
            // Runs on the server connection; failures are returned as messages rather than thrown.
            return funcRunServerAsync("CREATE DATABASE " + funcQuoteName(_DbaName));
        }

        public Task<clsReturn> funcDeleteDataBaseAsync()
        {
            return funcRunServerAsync("DROP DATABASE " + funcQuoteName(_DbaName));
        }

        private async Task<clsReturn> funcRunServerAsync(string pSql)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                await funcRunAsync(funcChangeDataBase(_DbaConStr, ""), pSql, null, c => c.ExecuteNonQueryAsync());
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                varReturn.AddMessage(new clsMessage("E", funcGetErrorNumber(ex), ex.Message, ex, _DbaType));
            }
            return varReturn;
        }

        public async Task<List<clsDbaTableItemModel>> funcGetTablesAsync()
        {
            // Each table name is the first value of its row, and the list is sorted by name.
            return (await funcQueryAsync(funcGetTableListSql()))
                .Select(r => new clsDbaTableItemModel { TableName = Convert.ToString(r.Values.First()) })
                .OrderBy(t => t.TableName)
                .ToList();
        }

        /// <summary>
        /// Creates the tables of the models that are missing, and their missing columns;
        /// pAnalyse also refreshes each table's statistics. pForce is a check done again even when
        /// this process already initialised this database.
        /// </summary>
        public async Task<clsReturn> funcInitializeAsync(bool pForce, bool pAnalyse = false)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                // The check is skipped only when this connection string already finished in this
                // process and neither pForce nor pAnalyse asks for it again.
                if (!pForce && !pAnalyse && _InitializedList.ContainsKey(_DbaConStr))
                {
                    varReturn.ActionDone = true;
                    return varReturn;
                }

                List<clsObjectBuffer.clsObjectMeta> varModels = clsObjectBuffer.funcGetModelList();
                // Existing table names are lower-cased before being compared with the models'
                // table names.
                HashSet<string> varTables = new HashSet<string>((await funcGetTablesAsync()).Select(t => t.TableName.ToLower()));
                // One query fetches the columns of every table. Its rows must carry table_name and
                // column_name, which are looked up without regard to case.
                List<Dictionary<string, object>> varColumns = await funcQueryAsync(funcGetColumnListSql());
                int varPoint = 0;

                foreach (clsObjectBuffer.clsObjectMeta varMeta in varModels)
                {
                    varPoint += 1;
                    EventDbaManager?.Invoke(this, new EventDataBaseEventArgs { RetMessage = "Verificando a tabela " + varMeta.TableName, TaskPoint = varPoint, TaskCount = varModels.Count });

                    if (!varTables.Contains(varMeta.TableName))
                    {
                        // For a model table t with key field id and field name, this gives CREATE
                        // TABLE t (id <key type> NOT NULL, name <plain type>, PRIMARY KEY (id)). A
                        // model with no key gets no primary key.
                        string varSql = "CREATE TABLE " + varMeta.TableName + " (" +
                            string.Join(", ", varMeta.Fields.Select(f => f.Name + " " + funcGetColumnType(f.IsKey) + (f.IsKey ? " NOT NULL" : ""))) +
                            (varMeta.Keys.Count > 0 ? ", PRIMARY KEY (" + string.Join(", ", varMeta.Keys.Select(k => k.Name)) + ")" : "") + ")";
                        await funcExecuteAsync(varSql);
                        varReturn.AddMessage(new clsMessage("I", "", "Tabela criada: " + varMeta.TableName, null));
                    }
                    else
                    {
                        HashSet<string> varHave = new HashSet<string>(varColumns
                            .Where(c => string.Equals(Convert.ToString(c["table_name"]), varMeta.TableName, StringComparison.OrdinalIgnoreCase))
                            .Select(c => Convert.ToString(c["column_name"]).ToLower()));
                        // Only missing columns are added; existing columns are never changed or
                        // dropped. Column names are lower-cased before they are compared with
                        // field names.
                        foreach (clsObjectBuffer.clsObjectField varField in varMeta.Fields.Where(f => !varHave.Contains(f.Name)))
                            await funcExecuteAsync("ALTER TABLE " + varMeta.TableName + " ADD " + varField.Name + " " + funcGetColumnType(false));
                    }

                    // Statistics are refreshed for every model's table, whether it is new or
                    // already existed.
                    if (pAnalyse) await funcExecuteAsync(funcGetAnalyseSql(varMeta.TableName));
                }

                #region [REFERENCE ROWS]
                // Runs only after every model's table and columns have been checked.
                await new clsDataAuditRole().funcInitializeRowsAsync(this);
                #endregion

                // Recorded only when everything above succeeded, so a failed run is done again on
                // the next call.
                _InitializedList[_DbaConStr] = true;
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining models and comes back as a message with the
                // engine's error number.
                varReturn.AddMessage(new clsMessage("E", funcGetErrorNumber(ex), ex.Message, ex, _DbaType));
            }
            return varReturn;
        }

        /// <summary>
        /// Static, so every engine object in the process shares it. The key is the full connection
        /// string, so the same database reached through a different string is checked again.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> _InitializedList = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();

        #endregion
    }
}
