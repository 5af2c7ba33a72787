using System;
using System.Data.Common;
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
            return "\"" + pName.Replace("\"", "\"\"") + "\"";
        }

        protected override string funcGetErrorNumber(Exception pException)
        {
            PostgresException varPgException = pException as PostgresException;
            if (varPgException == null) return "9999";
            return varPgException.SqlState.StartsWith("28") ? "28000" : varPgException.SqlState;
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
