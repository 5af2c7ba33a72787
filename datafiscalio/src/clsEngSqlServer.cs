/*
 * Adapts the generic engine to SQL Server through System.Data.SqlClient, with a subclass for
 * LocalDB on this machine. It builds connection strings and supplies SQL for catalog reads,
 * statistics, reindex and insert-or-skip. It also maps driver errors to codes and backs up with
 * BACKUP DATABASE. Catalog reads cover every schema of the current database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// SQLSRV engine: SQL Server through System.Data.SqlClient.
    /// </summary>
    public class clsEngSqlServer : clsAbsEngineer
    {
        protected override DbConnection funcNewConnection(string pConStr)
        {
            return new SqlConnection(pConStr);
        }

        public override string funcBuildConStr(DbaConStrModel pModel)
        {
            // A port is appended as server,port; for example, db01 with port 1444 gives db01,1444.
            // The model fields override the same keys given in DbaAddStr.
            SqlConnectionStringBuilder varBuilder = new SqlConnectionStringBuilder(clsFunction.funcGetValue(pModel.DbaAddStr))
            {
                DataSource = clsFunction.IsEmpty(pModel.DbaPort) ? pModel.DbaServer : pModel.DbaServer + "," + pModel.DbaPort,
                InitialCatalog = clsFunction.funcGetValue(pModel.DbaName),
                UserID = clsFunction.funcGetValue(pModel.DbaUserId),
                Password = clsFunction.funcGetValue(pModel.DbaPassword)
            };
            return varBuilder.ConnectionString;
        }

        public override string funcChangeDataBase(string pConStr, string pDbaName)
        {
            // An empty name points the connection at master, and every other setting of pConStr
            // stays.
            return new SqlConnectionStringBuilder(pConStr) { InitialCatalog = clsFunction.IsEmpty(pDbaName) ? "master" : pDbaName }.ConnectionString;
        }

        protected override string funcGetTableListSql()
        {
            return "SELECT table_name FROM information_schema.tables WHERE table_type = 'BASE TABLE'";
        }

        protected override string funcGetColumnListSql()
        {
            return "SELECT table_name, column_name FROM information_schema.columns";
        }

        protected override string funcGetColumnType(bool pIsKey)
        {
            // nvarchar(max) cannot be an index key column, so key columns get nvarchar(450) and
            // hold at most 450 characters.
            return pIsKey ? "nvarchar(450)" : "nvarchar(max)";
        }

        protected override string funcGetDbaExistSql()
        {
            return "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
        }

        protected override string funcGetAnalyseSql(string pTableName)
        {
            return "UPDATE STATISTICS " + pTableName;
        }

        protected override string funcQuoteName(string pName)
        {
            // Wraps the name in brackets and doubles inner closing brackets, so a]b becomes [a]]b]
            // and stays one identifier.
            return "[" + pName.Replace("]", "]]") + "]";
        }

        protected override string funcGetErrorNumber(Exception pException)
        {
            SqlException varSqlException = pException as SqlException;
            if (varSqlException == null) return "9999";
            // Non-SqlClient exceptions give 9999. Numbers 18456 and 4060 both become 28000, the
            // code the PostgreSQL engine gives SqlState class 28; other numbers pass through as
            // text.
            return varSqlException.Number == 18456 || varSqlException.Number == 4060 ? "28000" : varSqlException.Number.ToString();
        }

        /// <summary>
        /// The row goes in only when no row has its key.
        /// </summary>
        protected override string funcGetInsertIgnoreSql(string pTableName, List<string> pColumns, List<string> pKeys)
        {
            // With no key columns there is nothing to test, so the base statement is used
            // unchanged.
            if (pKeys.Count == 0) return base.funcGetInsertIgnoreSql(pTableName, pColumns, pKeys);
            // Example: table t with columns id and name and key id gives INSERT INTO t (id, name)
            // SELECT @id, @name WHERE NOT EXISTS (SELECT 1 FROM t WHERE id = @id). Parameters must
            // therefore be named after the columns.
            return "INSERT INTO " + pTableName + " (" + string.Join(", ", pColumns) + ") SELECT " + string.Join(", ", pColumns.Select(c => "@" + c)) +
                " WHERE NOT EXISTS (SELECT 1 FROM " + pTableName + " WHERE " + string.Join(" AND ", pKeys.Select(k => k + " = @" + k)) + ")";
        }

        protected override string funcGetReindexSql(string pTableName)
        {
            return "ALTER INDEX ALL ON " + funcQuoteName(pTableName) + " REBUILD";
        }

        public override async Task<clsReturn> funcBackupAsync(string pFile)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                // DB_NAME() names the connected database, and the path goes as a parameter. The
                // SQL Server service writes the file on its own machine, and WITH INIT overwrites
                // any backup sets already in it.
                await funcExecuteAsync("DECLARE @dba sysname = DB_NAME(); BACKUP DATABASE @dba TO DISK = @file WITH INIT", new Dictionary<string, object> { { "file", pFile } });
                varReturn.AddMessage(new clsMessage("I", "", "Cópia de segurança: " + pFile, null));
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                // Unlike the PostgreSQL engine, a failure is recorded as an E message with the
                // mapped code, and ActionDone is not set.
                varReturn.AddMessage(new clsMessage("E", funcGetErrorNumber(ex), ex.Message, ex, _DbaType));
            }
            return varReturn;
        }

        public override string funcGetDefaultPort() { return "1433"; }
        public override string funcGetDefaultUserId() { return "sa"; }
    }

    /// <summary>
    /// SQLSRVLOC engine: SQL Server Express LocalDB on this machine, with Windows log-in and no port.
    /// </summary>
    public class clsEngSqlServerLocal : clsEngSqlServer
    {
        /// <summary>
        /// Default LocalDB instance, used when the model names no server.
        /// </summary>
        public const string consServer = @"(LocalDB)\MSSQLLocalDB";

        public override string funcBuildConStr(DbaConStrModel pModel)
        {
            // Windows log-in replaces user and password, so those model fields and the port are
            // not used.
            return new SqlConnectionStringBuilder(clsFunction.funcGetValue(pModel.DbaAddStr))
            {
                DataSource = clsFunction.IsEmpty(pModel.DbaServer) ? consServer : pModel.DbaServer,
                InitialCatalog = clsFunction.funcGetValue(pModel.DbaName),
                IntegratedSecurity = true
            }.ConnectionString;
        }

        public override string funcGetDefaultUserId() { return ""; }
        public override bool funcIsLocalDba() { return true; }
    }
}
