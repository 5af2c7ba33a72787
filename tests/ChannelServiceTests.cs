using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using clouddrive;
using data.fiscal.io;
using srv.fiscal.io;
using srv.fiscal.io.clouddrive;
using srv.fiscal.io.email;
using srv.fiscal.io.ftp;
using util.fiscal.io;
using vendor;
using Xunit;

namespace tests
{
    /// <summary>
    /// The channel connection tests as the channel form calls them, against the servers of
    /// .ci/servers (user fiscaltest) and the cloud drive and vendor stand-ins.
    /// </summary>
    public class ChannelServiceTests
    {
        private const string consUser = "fiscaltest", consPassword = "Fiscal#Test1", consHome = "/home/fiscaltest/";
        private static readonly object _Sync = new object();

        private static bool funcIsUp(int pPort)
        {
            try { using (new TcpClient("127.0.0.1", pPort)) return true; } catch (SocketException) { return false; }
        }

        // Starts the servers of .ci/servers unless they answer already.
        internal static void funcServers()
        {
            lock (_Sync)
            {
                if (Array.TrueForAll(new[] { 2121, 2222, 1143, 1110, 1587 }, funcIsUp)) return;
                DirectoryInfo varDir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(varDir.FullName, ".ci", "servers"))) varDir = varDir.Parent;
                using (Process varProcess = Process.Start(new ProcessStartInfo("bash", Path.Combine(varDir.FullName, ".ci", "servers")) { UseShellExecute = false }))
                {
                    varProcess.WaitForExit();
                    Assert.Equal(0, varProcess.ExitCode);
                }
            }
        }

        [Theory]
        [InlineData("FTP", "2121")]
        [InlineData("SSH", "2222")]
        public async Task Ftp_ConnectsFindsTheInFolderAndReportsWrongPasswordAndMissingFolder(string pProtocol, string pPort)
        {
            funcServers();
            Channel varChannel = new Channel { Ftp_Protocol = pProtocol, Ftp_Server = "127.0.0.1", Ftp_Port = pPort, Ftp_UserId = consUser, Ftp_Password = consPassword };

            intFtpType varFtp = new clsFtpFactory().funcGetClass(null, varChannel, null);
            Assert.False((await varFtp.funcTestConnectionAsync()).HasError);
            Assert.False((await varFtp.funcTestDirectoryAsync(consHome + "entrada")).HasError);
            clsReturn varMissing = await varFtp.funcTestDirectoryAsync(consHome + "nao-existe");
            Assert.True(varMissing.HasError);
            Assert.Contains("nao-existe", varMissing.FirstErrorMessage());

            varChannel.Ftp_Password = "errada";
            clsReturn varWrong = await new clsFtpFactory().funcGetClass(null, varChannel, null).funcTestConnectionAsync();
            Assert.True(varWrong.funcHasNumber("FTP-CONNECT"));
        }

        [Fact]
        public async Task Ftp_WinScpSaysItNeedsTheWindowsProgram()
        {
            Channel varChannel = new Channel { Ftp_Protocol = "WCP-SFTP", Ftp_Server = "127.0.0.1", Ftp_Port = "2222", Ftp_UserId = consUser, Ftp_Password = consPassword };
            clsReturn varReturn = await new clsFtpFactory().funcGetClass(null, varChannel, null).funcTestConnectionAsync();
            Assert.Contains("WinSCP", varReturn.FirstErrorMessage());
        }

        [Theory]
        [InlineData("IMAP", "1143")]
        [InlineData("POP3", "1110")]
        [InlineData("SMTP", "1587")]
        public async Task Email_SignsInWithTheRightPasswordOnly(string pProtocol, string pPort)
        {
            funcServers();
            Channel varChannel = new Channel { Email_Protocol = pProtocol, Email_UserId = consUser, Email_Password = consPassword };
            if (pProtocol == "SMTP") { varChannel.Email_ServerOut = "127.0.0.1"; varChannel.Email_PortOut = pPort; }
            else { varChannel.Email_ServerIn = "127.0.0.1"; varChannel.Email_PortIn = pPort; }

            clsReturn varRight = await new clsEmailFactory().funcGetClass(null, varChannel, null, null, null).funcTestConnectionAsync();
            Assert.False(varRight.HasError, varRight.funcGetAllMessageResult(true));

            varChannel.Email_Password = "errada";
            clsReturn varWrong = await new clsEmailFactory().funcGetClass(null, varChannel, null, null, null).funcTestConnectionAsync();
            Assert.True(varWrong.funcHasNumber("EMAIL-CONNECT"));
        }

        [Fact]
        public async Task CloudDrive_SignsInThroughTheBrowserThenSilentlyAndGivesTheUser()
        {
            TestDb.funcUse();
            using (clsCloudDriveServer varServer = new clsCloudDriveServer(TestDb.funcFreePort(), "ana@drive.test"))
            {
                varServer.funcStart();
                Environment.SetEnvironmentVariable(clsOAuthService.consOAuthUrlSetting, varServer.BaseUrl);
                Environment.SetEnvironmentVariable(clsCloudDriveGraph.consCloudDriveUrlSetting, varServer.BaseUrl);
                Environment.SetEnvironmentVariable("BROWSER", "mono " + typeof(clsCloudDriveServer).Assembly.Location + " browse");
                try
                {
                    Channel varChannel = new Channel { ID = Guid.NewGuid().ToString(), CloudDriveOAuthType = "OAUTH-PUBLIC", CloudDriveClientId = "YOUR_CLIENT_ID" };
                    var varScopes = new clsDataChannelScope().funcGetChannelCloudDriveScope(varChannel.ID);

                    clsReturn varFirst = await new clsCloudDriveFactory().funcGetClass(null, varChannel, null, null, varScopes).funcTestConnectionAsync();
                    Assert.False(varFirst.HasError, varFirst.funcGetAllMessageResult(true));
                    Assert.Equal("ana@drive.test", varFirst.GetValue("OAuth20UserName"));

                    // The token cache signs in again without the browser.
                    Environment.SetEnvironmentVariable("BROWSER", "false");
                    clsReturn varSecond = await new clsCloudDriveFactory().funcGetClass(null, varChannel, null, null, varScopes).funcTestConnectionAsync();
                    Assert.Equal("ana@drive.test", varSecond.GetValue("OAuth20UserName"));
                    Assert.NotEqual(varFirst.GetValue("OAuth20UserToken"), varSecond.GetValue("OAuth20UserToken"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable(clsOAuthService.consOAuthUrlSetting, null);
                    Environment.SetEnvironmentVariable(clsCloudDriveGraph.consCloudDriveUrlSetting, null);
                    Environment.SetEnvironmentVariable("BROWSER", null);
                }
            }
        }

        [Fact]
        public async Task Marketplace_RefusedSignInLeavesTheChannelWithoutAToken()
        {
            using (clsVendorServer varVendor = new clsVendorServer(TestDb.funcFreePort()))
            {
                varVendor.funcStart();
                Environment.SetEnvironmentVariable(clsFiscalApi.consApiUrlSetting, varVendor.BaseUrl);
                try
                {
                    string varGuid = Guid.NewGuid().ToString();
                    clsAuthTokenService varService = new clsAuthTokenService();
                    clsReturn varAuth = await varService.funcRequest(new AuthTokenRequestModel { AuthGuid = varGuid, Service = "bling", InsId = "INS-1", Filial = "11222333000181", Email = "", Invite = "" });
                    Assert.True(varAuth.HasError);

                    // The state read back from the service: the request is known, no token granted.
                    varService.funcResetBuffer();
                    AuthTokenResponseModel varState = (await varService.funcGetAsync(varGuid, false)).GetObject<AuthTokenResponseModel>("Object");
                    Assert.Equal("bling", varState.Service);
                    Assert.True(clsFunction.IsEmpty(varState.TokenAccess));
                }
                finally
                {
                    Environment.SetEnvironmentVariable(clsFiscalApi.consApiUrlSetting, null);
                }
            }
        }
    }
}
