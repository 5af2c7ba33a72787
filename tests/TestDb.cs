using System;
using System.IO;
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
    }
}
