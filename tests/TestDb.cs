using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using data.fiscal.io;
using util.fiscal.io;
using Xunit;

// The tests share the process's database in use, data folder and registry: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// The PostgreSQL database of .ci/postgres (fiscal/fiscal@127.0.0.1, fiscal_test) as the
    /// database in use of the test process, with its tables created, and a data folder of its own.
    /// </summary>
    public static class TestDb
    {
        public const string consHost = "127.0.0.1";
        private static readonly object _Sync = new object();
        private static bool _Ready;

        public static DbaConStrModel funcModel(string pDbaName = "fiscal_test", string pPassword = "fiscal")
        {
            DbaConStrModel varModel = new DbaConStrModel { DbaGuid = "test-" + pDbaName, DbaDesc = "Testes", DbaType = "POSTGRESQL", DbaServer = consHost, DbaPort = "5432", DbaUserId = "fiscal", DbaPassword = pPassword, DbaName = pDbaName };
            varModel.DbaConStr = new clsSecurity().funcEncryptTextSymetric(clsDataGeral.funcGetDbaStrCon(varModel), false);
            return varModel;
        }

        public static void funcUse()
        {
            lock (_Sync)
            {
                // Each test starts on the test database, whatever an earlier test switched to.
                new clsDbaFactory().funcSetDbaCStr(funcModel());
                if (_Ready) return;
                string varData = Path.Combine(Path.GetTempPath(), "fiscalio-tests-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("FISCALIO_DATA", varData);
                using (intDatabase varDatabase = new clsDbaFactory().funcGetClassAsync().Result)
                {
                    clsReturn varReturn = varDatabase.funcInitializeAsync(true).Result;
                    if (varReturn.HasError) throw new Exception(varReturn.funcGetAllMessageResult(true));
                }
                _Ready = true;
            }
        }

        /// <summary>
        /// Runs the body on a database of its own (made when missing, its tables created and the
        /// given ones emptied), then goes back to the tests' one.
        /// </summary>
        public static void funcUseOwnDb(string pDbaName, string[] pTables, Action pBody)
        {
            DbaConStrModel varModel = funcModel(pDbaName);
            using (intDatabase varDatabase = new clsDbaFactory().funcGetClassAsync(varModel.DbaType, clsDbaFactory.funcDecryptConStr(varModel.DbaConStr), varModel.DbaName, varModel.DbaGuid).Result)
                if (!varDatabase.funcIsDbaExistAsync().Result) Assert.False(varDatabase.funcCreateDataBaseAsync().Result.HasError);
            new clsDbaFactory().funcSetDbaCStr(varModel);
            clsObjectBuffer.funcResetBuffer();
            try
            {
                using (intDatabase varDatabase = new clsDbaFactory().funcGetClassAsync().Result)
                {
                    Assert.False(varDatabase.funcInitializeAsync(true).Result.HasError);
                    foreach (string varTable in pTables)
                        varDatabase.funcExecuteAsync("DELETE FROM " + varTable).Wait();
                }
                pBody();
            }
            finally
            {
                new clsDbaFactory().funcSetDbaCStr(funcModel());
                clsObjectBuffer.funcResetBuffer();
            }
        }

        /// <summary>
        /// A port of 127.0.0.1 free a moment ago, for a stand-in server.
        /// </summary>
        public static int funcFreePort()
        {
            TcpListener varListener = new TcpListener(IPAddress.Loopback, 0);
            varListener.Start();
            int varPort = ((IPEndPoint)varListener.LocalEndpoint).Port;
            varListener.Stop();
            return varPort;
        }

        /// <summary>
        /// 14 digits of a company no other test uses (never one digit repeated: that is a dummy company).
        /// </summary>
        public static string funcNewCnpj()
        {
            string varDigits = string.Concat(Guid.NewGuid().ToByteArray().Select(b => (b % 10).ToString())).Substring(0, 14);
            return varDigits.Distinct().Count() == 1 ? funcNewCnpj() : varDigits;
        }
    }
}
