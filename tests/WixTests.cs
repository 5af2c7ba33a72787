/*
 * Runs the installer custom actions and the market install and uninstall notices against a local
 * vendor HTTP server. The constructor starts that server on a free port and points
 * FISCALIO_API_URL at it and FISCALIO_DATA at a fresh temporary folder. Dispose stops the server
 * and resets both variables. Each fact stages encrypted configuration files in the temporary
 * folder that clsFileManager reports, then runs the action or service. It then compares the POST
 * paths the server recorded with the expected install ids or fingerprint. Startup registration is
 * checked through the current user's Run key.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using util.fiscal.io;
using vendor;
using WIXSetupCustomAction;
using WixToolset.Dtf.WindowsInstaller;
using Xunit;

namespace tests
{
    public class WixTests : IDisposable
    {
        /// <summary>
        /// Read before the constructor overwrites the variable, so Dispose can put the previous
        /// value back.
        /// </summary>
        private readonly string _OldData = Environment.GetEnvironmentVariable("FISCALIO_DATA");
        /// <summary>
        /// A new folder per test instance keeps one fact's configuration files away from the
        /// others. Dispose removes it recursively.
        /// </summary>
        private readonly string _Data = Path.Combine(Path.GetTempPath(), "fiscalio-wix-" + Guid.NewGuid().ToString("N"));
        private readonly clsVendorServer _Vendor;

        public WixTests()
        {
            _Vendor = new clsVendorServer(TestDb.funcFreePort());
            _Vendor.funcStart();
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", _Vendor.BaseUrl);
            Environment.SetEnvironmentVariable("FISCALIO_DATA", _Data);
        }

        public void Dispose()
        {
            _Vendor.Dispose();
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", null);
            Environment.SetEnvironmentVariable("FISCALIO_DATA", _OldData);
            // Runs after the server is stopped and the variables are reset.
            Directory.Delete(_Data, true);
        }

        private static void funcWriteConfig(string pName, string pText, bool pEncrypt = true)
        {
            // The name becomes Configuration_<name>.bin. With pEncrypt false the text is written
            // as is, which stages a file that cannot be decrypted.
            string varFile = Path.Combine(new clsFileManager().funcGetTemporaryFolder(), "Configuration_" + pName + ".bin");
            File.WriteAllText(varFile, pEncrypt ? new clsSecurity().funcEncryptTextSymetric(pText, false) : pText);
        }

        private string[] funcPosted(string pPath)
        {
            lock (_Vendor.Received)
            {
                // Locks the list the server appends to, keeps POSTs under pPath and strips that
                // prefix to leave the id. It then sorts so sending order does not matter. For
                // example, v1/market/install/INST-2 becomes INST-2.
                return _Vendor.Received.Where(r => r.Method == "POST" && r.Path.StartsWith(pPath)).Select(r => r.Path.Substring(pPath.Length)).OrderBy(r => r).ToArray();
            }
        }

        internal static bool funcIsInRunKey()
        {
            using (RegistryKey varKey = Registry.CurrentUser.OpenSubKey(clsStartUpManager.consRunKey))
            {
                // A missing Run key gives null, and the null-conditional turns that into false.
                return varKey?.GetValue(clsStartUpManager.consAppName) != null;
            }
        }

        [Fact]
        public void W1_CommitReportsEachStepPostsInstallIdsAndRemovesStartUp()
        {
            // Two distinct ids, a startup entry and a desktop shortcut are staged so the commit
            // can be seen to post both ids and remove the startup entry and shortcut.
            funcWriteConfig("a", "{\"ID\":\"INST-1\"}");
            funcWriteConfig("b", "{\"ID\":\"INST-2\"}");
            clsStartUpManager.AddApplicationToStartup();
            string varDesktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Remembered so that a Desktop folder created only for this fact is deleted again.
            bool varNewDesktop = !Directory.Exists(varDesktop);
            Directory.CreateDirectory(varDesktop);
            string varLink = Path.Combine(varDesktop, "Monitor de Documentos Fiscais.lnk");
            File.WriteAllText(varLink, "");

            var varSession = new Session(Path.Combine(_Data, "install") + Path.DirectorySeparatorChar);
            ActionResult varResult = CustomActions.funcCommitted(varSession);
            // Checked before cleanup, since the next line may delete the whole desktop folder.
            bool varLinkLeft = File.Exists(varLink);
            if (varNewDesktop) Directory.Delete(varDesktop, true);

            Assert.Equal(ActionResult.Success, varResult);
            var varLog = varSession.LogLines;
            int varTask = varLog.IndexOf("Begin of : Install Tasker FISCAL-MONITOR-UPDATER");
            // The tasker step logs an error line between its begin and end lines. The commit still
            // returns Success, so one failing step does not stop the others.
            Assert.StartsWith("[E-", varLog[varTask + 1]);
            Assert.Equal("End of : Install Tasker FISCAL-MONITOR-UPDATER", varLog[varTask + 2]);
            Assert.Equal(new[] { "INST-1", "INST-2" }, funcPosted("v1/market/install/"));
            Assert.Contains("End of : Remove Market Uninstaller Date", varLog);
            Assert.False(varLinkLeft);
            Assert.False(funcIsInRunKey());
            Assert.Contains("End of : Set Auto Startup on Computer Start", varLog);
        }

        [Fact]
        public void W2_UninstallPostsNoticeForFingerPrintAndRemovesStartUp()
        {
            clsStartUpManager.AddApplicationToStartup();
            var varSession = new Session(_Data);

            Assert.Equal(ActionResult.Success, CustomActions.funcUninstall(varSession));
            // Uninstall sends the machine fingerprint, not install ids.
            Assert.Equal(new[] { clsFingerPrint.Get() }, funcPosted("v1/market/uninstall/"));
            Assert.False(funcIsInRunKey());
            Assert.Equal("End of Custom Action : funcUninstaller", varSession.LogLines.Last());
        }

        [Fact]
        public void InstallIdsAreSentOnceWithoutMonitor()
        {
            // "ABC" appears twice and "monitor" once. Only the distinct ids other than monitor may
            // be posted.
            funcWriteConfig("1", "{\"ID\":\"ABC\"}");
            funcWriteConfig("2", "{\"ID\":\"ABC\"}");
            funcWriteConfig("3", "{\"ID\":\"monitor\"}");
            funcWriteConfig("4", "{\"ID\":\"XYZ\"}");

            clsReturn varReturn = new clsMarketService().funcInstallAsync().Result;

            Assert.False(varReturn.HasError, varReturn.funcGetAllMessageResult(true));
            Assert.Equal(new[] { "ABC", "XYZ" }, funcPosted("v1/market/install/"));
        }

        [Fact]
        public void UndecryptableFileStopsDiscoveryAndFingerPrintIsSent()
        {
            funcWriteConfig("1", "{\"ID\":\"ABC\"}");
            // Stored unencrypted, so decryption fails. The result carries an error, yet the
            // fingerprint notice is still posted.
            funcWriteConfig("2", "{\"ID\":\"XYZ\"}", false);

            clsReturn varReturn = new clsMarketService().funcUninstallAsync().Result;

            Assert.True(varReturn.HasError);
            Assert.Equal(new[] { clsFingerPrint.Get() }, funcPosted("v1/market/uninstall/"));
        }

        [Fact]
        public void NoServiceUrlGivesError()
        {
            // An empty value must count as no URL, and no request may reach the vendor server.
            Environment.SetEnvironmentVariable("FISCALIO_API_URL", "");

            clsReturn varReturn = new clsMarketService().funcInstallAsync().Result;

            Assert.Contains("URL do serviço não configurada", varReturn.FirstErrorMessage());
            Assert.Empty(_Vendor.Received);
        }
    }
}
