/*
 * Adapts the generic engine to PostgreSQL through Npgsql. It builds connection strings and
 * supplies SQL text for catalog reads, statistics, reindex, paging and insert-or-skip. It also
 * maps driver errors to codes and backs up through pg_dump. Table and column lists cover only the
 * current schema, and every column type is text.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Threading.Tasks;
using Npgsql;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// POSTGRESQL engine (Npgsql).
    /// </summary>
    public class clsEngPostgreSql : clsAbsEngineer
    {
        protected override DbConnection funcNewConnection(string pConStr)
        {
            return new NpgsqlConnection(pConStr);
        }

        public override string funcBuildConStr(DbaConStrModel pModel)
        {
            // DbaAddStr is parsed first and the model fields are set after it, so they override
            // the same keys given there; an empty port becomes 5432.
            NpgsqlConnectionStringBuilder varBuilder = new NpgsqlConnectionStringBuilder(clsFunction.funcGetValue(pModel.DbaAddStr))
            {
                Host = pModel.DbaServer,
                Port = clsFunction.IsEmpty(pModel.DbaPort) ? 5432 : clsFunction.funcConvStrToInt(pModel.DbaPort),
                Database = pModel.DbaName,
                Username = pModel.DbaUserId,
                Password = pModel.DbaPassword
            };
            return varBuilder.ConnectionString;
        }

        public override string funcChangeDataBase(string pConStr, string pDbaName)
        {
            // An empty name points the connection at the postgres database, and every other
            // setting of pConStr stays.
            return new NpgsqlConnectionStringBuilder(pConStr) { Database = clsFunction.IsEmpty(pDbaName) ? "postgres" : pDbaName }.ConnectionString;
        }

        protected override string funcGetTableListSql()
        {
            return "SELECT table_name FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE'";
        }

        protected override string funcGetColumnListSql()
        {
            return "SELECT table_name, column_name FROM information_schema.columns WHERE table_schema = current_schema()";
        }

        protected override string funcGetColumnType(bool pIsKey)
        {
            return "text";
        }

        protected override string funcGetDbaExistSql()
        {
            return "SELECT COUNT(*) FROM pg_database WHERE datname = @name";
        }

        protected override string funcGetAnalyseSql(string pTableName)
        {
            return "ANALYZE " + pTableName;
        }

        protected override string funcQuoteName(string pName)
        {
            // Doubles inner quotes, so my"table becomes "my""table" and stays one identifier;
            // quoted names also keep their case.
            return "\"" + pName.Replace("\"", "\"\"") + "\"";
        }

        protected override string funcGetErrorNumber(Exception pException)
        {
            PostgresException varPgException = pException as PostgresException;
            if (varPgException == null) return "9999";
            // Non-PostgreSQL exceptions give 9999. Any SqlState of class 28, such as 28P01,
            // becomes 28000, the code the SQL Server engine also uses; other states, such as
            // 42P01, pass through unchanged.
            return varPgException.SqlState.StartsWith("28") ? "28000" : varPgException.SqlState;
        }

        protected override string funcGetInsertIgnoreSql(string pTableName, List<string> pColumns, List<string> pKeys)
        {
            // A row that breaks any unique or primary key is skipped without error, which is why
            // funcHasIgnoreDuplicAsync answers true for every table.
            return base.funcGetInsertIgnoreSql(pTableName, pColumns, pKeys) + " ON CONFLICT DO NOTHING";
        }

        protected override string funcGetPageSql(string pTableName, string pOrderBy)
        {
            // For example, @size 100 and @start 200 return rows 201 to 300; pOrderBy must give a
            // stable order, or pages can overlap.
            return "SELECT * FROM " + pTableName + " ORDER BY " + pOrderBy + " LIMIT @size OFFSET @start";
        }

        protected override string funcGetReindexSql(string pTableName)
        {
            return "REINDEX TABLE " + funcQuoteName(pTableName);
        }

        /// <summary>
        /// PostgreSQL backs up through its pg_dump program (custom format).
        /// </summary>
        public override async Task<clsReturn> funcBackupAsync(string pFile)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                NpgsqlConnectionStringBuilder varBuilder = new NpgsqlConnectionStringBuilder(_DbaConStr);
                // Runs pg_dump in custom format (-Fc) with the host, port, user and database of
                // the stored connection; pg_dump must be found on the PATH.
                ProcessStartInfo varInfo = new ProcessStartInfo("pg_dump", string.Format("-Fc -h \"{0}\" -p {1} -U \"{2}\" -f \"{3}\" \"{4}\"",
                    varBuilder.Host, varBuilder.Port, varBuilder.Username, pFile, varBuilder.Database)) { UseShellExecute = false, RedirectStandardError = true, CreateNoWindow = true };
                // The password travels in PGPASSWORD rather than on the command line, and a null
                // password becomes empty.
                varInfo.EnvironmentVariables["PGPASSWORD"] = varBuilder.Password ?? string.Empty;
                using (Process varProcess = Process.Start(varInfo))
                {
                    // Standard error is read to the end before WaitForExit, so a full pipe cannot
                    // stall pg_dump while this method waits for it.
                    string varError = await varProcess.StandardError.ReadToEndAsync();
                    varProcess.WaitForExit();
                    // A non-zero exit code becomes the error number, with pg_dump's trimmed
                    // message; failing to start the process lands in the catch.
                    if (varProcess.ExitCode != 0) varReturn.AddError(varProcess.ExitCode.ToString(), "pg_dump: " + varError.Trim(), null);
                    else varReturn.AddMessage(new clsMessage("I", "", "Cópia de segurança: " + pFile, null));
                }
                varReturn.ActionDone = !varReturn.HasError;
            }
            catch (Exception ex)
            {
                varReturn.AddException(ex);
            }
            return varReturn;
        }

        public override string funcGetDefaultPort() { return "5432"; }
        public override string funcGetDefaultUserId() { return "postgres"; }

        /// <summary>
        /// PostgreSQL inserts can skip duplicate keys (ON CONFLICT DO NOTHING).
        /// </summary>
        public override Task<bool> funcHasIgnoreDuplicAsync(string pTableName)
        {
            return Task.FromResult(true);
        }
    }
}
