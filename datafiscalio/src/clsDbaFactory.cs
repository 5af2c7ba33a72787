using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// The database in use by this process, and the engine of each database type. The connection
    /// is set with funcSetDbaCStr (encrypted con-str) or read from this machine (clsDbaConStr);
    /// with nothing stored it is the program's default local database.
    /// </summary>
    public class clsDbaFactory
    {
        public const string consDefaultType = "SQLSRVLOC";
        public const string consDefaultName = "zalsariadba";

        private static DbaConStrModel _DbaConStr;
        private static readonly object _Sync = new object();

        #region [ENGINES]

        /// <summary>
        /// A new engine of the type, not yet connected.
        /// </summary>
        public static clsAbsEngineer funcNewEngine(string pDbaType)
        {
            switch ((pDbaType ?? string.Empty).ToUpper())
            {
                case "POSTGRESQL": return new clsEngPostgreSql();
                case "SQLSRV": return new clsEngSqlServer();
                case "SQLSRVLOC": return new clsEngSqlServerLocal();
                default: throw new NotSupportedException("Tipo de banco de dados não suportado: " + pDbaType);
            }
        }

        #endregion

        #region [CURRENT CONNECTION]

        public void funcSetDbaCStr(DbaConStrModel pModel)
        {
            lock (_Sync) { _DbaConStr = (DbaConStrModel)pModel.GetClone(); }
        }

        public void funcClearBuffer()
        {
            lock (_Sync) { _DbaConStr = null; }
        }

        private DbaConStrModel funcGetCurrent()
        {
            lock (_Sync)
            {
                if (_DbaConStr == null)
                {
                    DbaConStrModel varModel = new clsDbaConStr().funcGetDbaConfigRegedit();
                    if (clsFunction.IsEmpty(varModel.DbaConStr))
                    {
                        varModel = new DbaConStrModel { DbaType = consDefaultType, DbaName = consDefaultName, DbaDesc = "Conexão Padrão", DbaGuid = "" };
                        varModel.DbaConStr = new clsSecurity().funcEncryptTextSymetric(clsDataGeral.funcGetDbaStrCon(varModel), false);
                    }
                    _DbaConStr = varModel;
                }
                return _DbaConStr;
            }
        }

        public string funcGetDbaType() { return clsFunction.funcGetValue(funcGetCurrent().DbaType); }
        public string funcGetDbaGuid() { return clsFunction.funcGetValue(funcGetCurrent().DbaGuid); }
        public string funcGetDbaName() { return clsFunction.funcGetValue(funcGetCurrent().DbaName); }
        public string funcGetDbaDesc() { return clsFunction.funcGetValue(funcGetCurrent().DbaDesc); }

        /// <summary>
        /// The plain connection string in use.
        /// </summary>
        public string funcGetDbaCStr()
        {
            return funcDecryptConStr(funcGetCurrent().DbaConStr);
        }

        public bool funcIsLocalDba()
        {
            return funcNewEngine(funcGetDbaType()).funcIsLocalDba();
        }

        /// <summary>
        /// A stored con-str is encrypted; one typed by hand (e.g. a start argument) is taken as it is.
        /// </summary>
        public static string funcDecryptConStr(string pConStr)
        {
            try
            {
                return new clsSecurity().funcDecryptSymetric(pConStr, false);
            }
            catch (Exception)
            {
                return clsFunction.funcGetValue(pConStr);
            }
        }

        #endregion

        #region [GET CLASS]

        public Task<intDatabase> funcGetClassAsync()
        {
            DbaConStrModel varModel = funcGetCurrent();
            return funcGetClassAsync(varModel.DbaType, funcDecryptConStr(varModel.DbaConStr), varModel.DbaName, varModel.DbaGuid);
        }

        /// <summary>
        /// The database of a model whose DbaConStr is plain text.
        /// </summary>
        public Task<intDatabase> funcGetClassAsync(DbaConStrModel pModel)
        {
            return funcGetClassAsync(pModel.DbaType, pModel.DbaConStr, pModel.DbaName, pModel.DbaGuid);
        }

        public Task<intDatabase> funcGetClassAsync(string pDbaType, string pConStr, string pDbaName, string pDbaGuid)
        {
            clsAbsEngineer varEngine = funcNewEngine(pDbaType);
            varEngine.funcSetConnection(pDbaType, pConStr, pDbaName, pDbaGuid);
            return Task.FromResult<intDatabase>(varEngine);
        }

        #endregion
    }
}
