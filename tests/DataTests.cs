/*
 * Tests the data layer. It opens and initialises the configured database, then checks that a
 * parameter and a configuration field written before clsObjectBuffer.funcResetBuffer read back
 * after it. It checks that a wrong password and an unresolvable host both fail to open, which
 * parts each type's connection string holds, and that encryption round-trips while a plain
 * connection string passes through funcDecryptConStr unchanged.
 */
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    public class DataTests
    {
        [Fact]
        public async Task D1_StoredConnectionOpensInitialisesAndReadsBackAfterReset()
        {
            // Selects the shared test database before the factory reads its stored connection.
            TestDb.funcUse();
            clsDbaFactory varFactory = new clsDbaFactory();
            using (intDatabase varDatabase = await varFactory.funcGetClassAsync())
            {
                Assert.False((await varDatabase.funcOpenAsync()).HasError);
                // Initialisation runs only after a successful open on the same instance.
                Assert.False((await varDatabase.funcInitializeAsync(false, false)).HasError);
            }

            clsDataParameter varParam = new clsDataParameter();
            await varParam.funcSetAsync("D1-KEY", "valor", true, false);
            Configuration varConfig = await new clsDataConfig().funcGetItemByKeyAsync("", true);
            varConfig.UserEmail = "d1@teste";
            await new clsDataConfig().funcUpdateAsync(varConfig);

            // Resets the buffer between the writes and the reads, so the assertions read the
            // stored values after the reset.
            clsObjectBuffer.funcResetBuffer();
            Assert.Equal("valor", await new clsDataParameter().funcGetAsync("D1-KEY", true, true, false));
            // Reads back by the ID of the row fetched before the reset.
            Assert.Equal("d1@teste", (await new clsDataConfig().funcGetItemByKeyAsync(varConfig.ID, true)).UserEmail);
        }

        [Fact]
        public async Task WrongPasswordIs28000AndUnknownHostIsAnError()
        {
            clsDbaFactory varFactory = new clsDbaFactory();
            DbaConStrModel varModel = TestDb.funcModel("fiscal_test", "errada");
            intDatabase varDatabase = await varFactory.funcGetClassAsync("POSTGRESQL", clsDataGeral.funcGetDbaStrCon(varModel), "fiscal_test", "");
            // 28000 is the PostgreSQL SQLSTATE for rejected authorisation, which the open result
            // carries as a number.
            Assert.True((await varDatabase.funcOpenAsync()).funcHasNumber("28000"));

            // The .invalid domain never resolves, so the open fails without a server being
            // reached.
            varModel.DbaServer = "host-inexistente.invalid";
            varDatabase = await varFactory.funcGetClassAsync("POSTGRESQL", clsDataGeral.funcGetDbaStrCon(varModel), "fiscal_test", "");
            Assert.True((await varDatabase.funcOpenAsync()).HasError);
        }

        [Fact]
        public void ConnectionStringPerType()
        {
            // With SQLSRVLOC the string uses integrated security and leaves out both the port and
            // the user id.
            DbaConStrModel varModel = new DbaConStrModel { DbaType = "SQLSRVLOC", DbaServer = "", DbaPort = "1433", DbaUserId = "sa", DbaName = "zalsariadba", DbaService = "ORCL" };
            string varLocal = clsDataGeral.funcGetDbaStrCon(varModel);
            Assert.Contains("Integrated Security=True", varLocal);
            Assert.DoesNotContain("1433", varLocal);
            Assert.DoesNotContain("User ID", varLocal);

            // The same model as PostgreSQL gives a Host= string, and the Service field is not
            // used.
            varModel.DbaType = "POSTGRESQL";
            varModel.DbaServer = "srv";
            string varPg = clsDataGeral.funcGetDbaStrCon(varModel);
            Assert.Contains("Host=srv", varPg);
            Assert.DoesNotContain("ORCL", varPg);
        }

        [Fact]
        public void EncryptionRoundTripAndHandTypedConStr()
        {
            clsSecurity varSecurity = new clsSecurity();
            string varCipher = varSecurity.funcEncryptTextSymetric("Host=a;Password=b", false);
            // The cipher must differ from the plain text and decrypt back to it exactly.
            Assert.NotEqual("Host=a;Password=b", varCipher);
            Assert.Equal("Host=a;Password=b", varSecurity.funcDecryptSymetric(varCipher));
            // A connection string typed by hand in plain text comes back unchanged.
            Assert.Equal("Host=a;Password=b", clsDbaFactory.funcDecryptConStr("Host=a;Password=b"));
        }
    }
}
