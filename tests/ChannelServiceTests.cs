/*
 * Tests the channel connection checks and the inbound channel task against local FTP, SFTP, IMAP,
 * POP3 and SMTP servers started by a shell script, and against local cloud-drive and vendor
 * servers. funcServers starts those servers at most once per run, under a lock. funcInboundAsync
 * saves a receiving channel with two fresh companies and syncs its task. funcFiles builds XML
 * files for those companies and for strangers. funcRunAsync makes the task due, runs the system
 * tick and returns the task row so tests can check LastResult and NextRun. Tests that point
 * services at local servers through environment variables clear them in finally blocks.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using clouddrive;
using MailKit;
using MailKit.Net.Imap;
using MimeKit;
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
        /// <summary>
        /// User, password and home folder that the server script serves. FTP and SFTP paths are
        /// built under consHome, and funcServerFolder hands folders to consUser so both protocols
        /// can write in them.
        /// </summary>
        private const string consUser = "fiscaltest", consPassword = "Fiscal#Test1", consHome = "/home/fiscaltest/";
        /// <summary>
        /// Guards funcServers, which other test classes can call while this one runs, so that two
        /// tests never start the script at the same time.
        /// </summary>
        private static readonly object _Sync = new object();

        /// <summary>
        /// A port counts as up when a TCP connection to the loopback address succeeds. The client
        /// is disposed at once, and only a SocketException counts as down.
        /// </summary>
        private static bool funcIsUp(int pPort)
        {
            try { using (new TcpClient("127.0.0.1", pPort)) return true; } catch (SocketException) { return false; }
        }

        // Starts the servers of .ci/servers unless they answer already.
        internal static void funcServers()
        {
            lock (_Sync)
            {
                // Fast path: when all five ports answer (FTP 2121, SFTP 2222, IMAP 1143, POP3
                // 1110, SMTP 1587, as the tests below use them), nothing is started. If even one
                // is down, the whole script runs again.
                if (Array.TrueForAll(new[] { 2121, 2222, 1143, 1110, 1587 }, funcIsUp)) return;
                // Walks up from the folder of the test binaries to the first folder that holds
                // .ci/servers, so the script is found wherever the build output lands.
                DirectoryInfo varDir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(varDir.FullName, ".ci", "servers"))) varDir = varDir.Parent;
                // Runs the script with bash directly and blocks until it ends. A non-zero exit
                // code fails the test that asked for the servers.
                using (Process varProcess = Process.Start(new ProcessStartInfo("bash", Path.Combine(varDir.FullName, ".ci", "servers")) { UseShellExecute = false }))
                {
                    varProcess.WaitForExit();
                    Assert.Equal(0, varProcess.ExitCode);
                }
            }
        }

        /// <summary>
        /// Each protocol, on its own port, must sign in, find the user's entrada folder, report a
        /// missing folder by name, and flag a wrong password with the FTP-CONNECT number.
        /// </summary>
        [Theory]
        [InlineData("FTP", "2121")]
        [InlineData("SSH", "2222")]
        public async Task Ftp_ConnectsFindsTheInFolderAndReportsWrongPasswordAndMissingFolder(string pProtocol, string pPort)
        {
            funcServers();
            Channel varChannel = new Channel { Ftp_Protocol = pProtocol, Ftp_Server = "127.0.0.1", Ftp_Port = pPort, Ftp_UserId = consUser, Ftp_Password = consPassword };

            // The factory picks the client from Ftp_Protocol, so the same steps drive FTP and
            // SFTP.
            intFtpType varFtp = new clsFtpFactory().funcGetClass(null, varChannel, null);
            Assert.False((await varFtp.funcTestConnectionAsync()).HasError);
            Assert.False((await varFtp.funcTestDirectoryAsync(consHome + "entrada")).HasError);
            clsReturn varMissing = await varFtp.funcTestDirectoryAsync(consHome + "nao-existe");
            Assert.True(varMissing.HasError);
            // The error text must name the missing path, not just report a failure.
            Assert.Contains("nao-existe", varMissing.FirstErrorMessage());

            // A fresh client is taken from the factory after the password changes. The wrong
            // sign-in is matched by its message number, not by its text.
            varChannel.Ftp_Password = "errada";
            clsReturn varWrong = await new clsFtpFactory().funcGetClass(null, varChannel, null).funcTestConnectionAsync();
            Assert.True(varWrong.funcHasNumber("FTP-CONNECT"));
        }

        [Fact]
        public async Task Ftp_WinScpSaysItNeedsTheWindowsProgram()
        {
            // Needs no running server: this test never calls funcServers and only checks that the
            // error names WinSCP.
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
            // SMTP sends, so its server and port go in the Out fields; IMAP and POP3 use the In
            // fields. For example, ("SMTP", "1587") sets Email_ServerOut and Email_PortOut only.
            if (pProtocol == "SMTP") { varChannel.Email_ServerOut = "127.0.0.1"; varChannel.Email_PortOut = pPort; }
            else { varChannel.Email_ServerIn = "127.0.0.1"; varChannel.Email_PortIn = pPort; }

            clsReturn varRight = await new clsEmailFactory().funcGetClass(null, varChannel, null, null, null).funcTestConnectionAsync();
            // Passing every message of the result as the assertion text shows why sign-in failed.
            Assert.False(varRight.HasError, varRight.funcGetAllMessageResult(true));

            varChannel.Email_Password = "errada";
            clsReturn varWrong = await new clsEmailFactory().funcGetClass(null, varChannel, null, null, null).funcTestConnectionAsync();
            Assert.True(varWrong.funcHasNumber("EMAIL-CONNECT"));
        }

        #region [INBOUND]

        /// <summary>
        /// An inbound channel of two new companies (received NF-e, as Tomador and Terceiros) saved
        /// as the channel form saves it: the row, its companies and its task.
        /// </summary>
        internal static async Task<Channel> funcInboundAsync(string pType, Action<Channel> pSet)
        {
            TestDb.funcUse();
            // The ID is a fresh 32-character hex GUID, and the name embeds it, so repeated or
            // parallel runs never share a channel. The channel runs on the server, has frequency 1
            // and chooses received NF-e as Tomador and Terceiros. pSet then fills the fields of
            // the medium before the row is inserted.
            Channel varChannel = new clsDataChannel().funcNewChannelAsync("RECEIV", new Channel { ID = Guid.NewGuid().ToString("N"), TypeInt = pType, Frequency = "1", RunOnServer = "X", NFeDocTom = "X", NFeDocTer = "X" });
            varChannel.Name = pType + " " + varChannel.ID;
            pSet(varChannel);
            await new clsDataChannel().funcInsertAsync(varChannel);
            // Two new CNPJs become companies linked to the channel. The files from funcFiles are
            // addressed to them.
            foreach (string varCnpj in new[] { TestDb.funcNewCnpj(), TestDb.funcNewCnpj() })
            {
                await new clsDataFilial().funcInsertAsync(new FilialView { CNPJ = varCnpj, Nome = "EMPRESA " + varCnpj });
                await new clsDataChannelFilial().funcInsertAsync(new ChannelFilial { ChannelId = varChannel.ID, FilialId = varCnpj });
            }
            // The sync must succeed: it creates the task row that funcRunAsync later finds by
            // DocKey equal to the channel ID.
            Assert.False((await new clsChannelManager().funcSyncInboundAsync(varChannel, true)).HasError);
            return varChannel;
        }

        internal static async Task<List<string>> funcCompaniesAsync(Channel pChannel)
        {
            // Reads every channel–company link and keeps this channel's companies in memory.
            return (await new clsDataChannelFilial().funcGetListAsync()).Where(f => f.ChannelId == pChannel.ID).Select(f => f.FilialId).ToList();
        }

        /// <summary>
        /// An NF-e to each company (a.xml, b.xml), one between strangers (c.xml) and a text (d.txt).
        /// </summary>
        internal static Dictionary<string, string> funcFiles(List<string> pCompanies, out List<string> pKeys)
        {
            // A fresh supplier and stranger on each call, and a random base number so keys differ
            // between runs. The three keys use consecutive numbers: with varNum 500 they are built
            // from 500, 501 and 502.
            string varSupplier = TestDb.funcNewCnpj(), varOther = TestDb.funcNewCnpj();
            int varNum = new Random().Next(1, 999999);
            pKeys = Enumerable.Range(0, 3).Select(i => DFeTests.funcKey(varSupplier, "55", varNum + i)).ToList();
            // a.xml is built with 2 where the others get 1; the inbound test expects 2 stored
            // items and a Valor of 20.00 for it. c.xml goes to a company that no channel holds,
            // and d.txt is not XML at all.
            return new Dictionary<string, string>
            {
                { "a.xml", DFeTests.funcNFe(pKeys[0], varSupplier, pCompanies[0], 2) },
                { "b.xml", DFeTests.funcNFe(pKeys[1], varSupplier, pCompanies[1], 1) },
                { "c.xml", DFeTests.funcNFe(pKeys[2], varSupplier, varOther, 1) },
                { "d.txt", "não é XML" }
            };
        }

        /// <summary>
        /// The system-task tick's run of the tasks of no company; the channel's task afterwards.
        /// </summary>
        internal static async Task<TaskAction> funcRunAsync(Channel pChannel)
        {
            clsDataTaskAction varclsDataTask = new clsDataTaskAction();
            // Single throws unless the sync made exactly one channel task for this channel.
            TaskAction varTask = (await varclsDataTask.funcGetListByActionAsync(clsChannelManager.consChannelTask)).Single(t => t.DocKey == pChannel.ID);
            // NextRun is set one minute in the past, in the manager's own date format, so the tick
            // treats the task as due.
            varTask.NextRun = DateTimeOffset.Now.AddMinutes(-1).ToString(clsTaskManager.consDateFormat);
            await varclsDataTask.funcUpdateAsync(varTask);
            // Runs the SISTEMA tasks with an empty company argument, then reads the task again so
            // the caller sees its LastResult and new NextRun.
            await new clsTaskManager(new clsTraceService()).funcExecuteByServerAsync(clsDataTaskAction.enProcType.SISTEMA, "");
            return (await varclsDataTask.funcGetListByActionAsync(clsChannelManager.consChannelTask)).Single(t => t.DocKey == pChannel.ID);
        }

        // A folder of the servers' user (FTP and SFTP write in it as that user).
        private static string funcServerFolder()
        {
            // A unique folder under the user's entrada. The test creates it as its own user, then
            // hands it to consUser so the servers can delete, move and create files in it.
            string varFolder = consHome + "entrada/" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(varFolder);
            Process.Start("chown", consUser + " " + varFolder).WaitForExit();
            return varFolder;
        }

        private static async Task<ImapClient> funcImapAsync()
        {
            // Plain connection with no TLS on the IMAP port; the caller disposes the client.
            ImapClient varImap = new ImapClient();
            await varImap.ConnectAsync("127.0.0.1", 1143, MailKit.Security.SecureSocketOptions.None);
            await varImap.AuthenticateAsync(consUser, consPassword);
            return varImap;
        }

        // The subjects of a mailbox (the inbox when null).
        private static async Task<List<string>> funcSubjectsAsync(string pMailbox)
        {
            using (ImapClient varImap = await funcImapAsync())
            {
                // null selects the inbox; any other name is a subfolder of the first personal
                // namespace, such as the consProcessed folder after MOVE.
                IMailFolder varFolder = pMailbox == null ? varImap.Inbox : varImap.GetFolder(varImap.PersonalNamespaces[0]).GetSubfolder(pMailbox);
                await varFolder.OpenAsync(FolderAccess.ReadOnly);
                // The range 0 to -1 fetches every message, and only envelopes are fetched because
                // only subjects are compared.
                return (await varFolder.FetchAsync(0, -1, MessageSummaryItems.Envelope)).Select(m => m.Envelope.Subject).ToList();
            }
        }

        /// <summary>
        /// For each medium and action, the task must store only the two company documents, delete
        /// or move their files, and leave the stranger's NF-e and the text file where they are.
        /// </summary>
        [Theory]
        [InlineData("FOLDER", "DELE")]
        [InlineData("FOLDER", "MOVE")]
        [InlineData("FTP", "MOVE")]
        [InlineData("SSH", "DELE")]
        [InlineData("IMAP", "MOVE")]
        [InlineData("POP3", "DELE")]
        public async Task Inbound_TheTaskStoresTheCompaniesDocumentsActsOnTheirFilesAndLeavesTheRest(string pMedium, string pAction)
        {
            funcServers();
            bool varEmail = pMedium == "IMAP" || pMedium == "POP3";
            // FOLDER uses a local temp folder and email needs no folder. FTP and SSH use a folder
            // the test writes locally and the servers serve at the same path.
            string varFolder = pMedium == "FOLDER" ? Path.Combine(Path.GetTempPath(), "fiscalio-in-" + Guid.NewGuid().ToString("N")) : varEmail ? null : funcServerFolder();
            // Prefixes this run's mail subjects, so the shared inbox can be checked and cleaned
            // without touching other mail.
            string varTag = Guid.NewGuid().ToString("N");
            // Channel type is FOLDER, EMAIL for IMAP and POP3, or FTP for FTP and SSH. The lambda
            // fills folder, FTP and email fields together; the FTP port is 2121 for FTP and 2222
            // otherwise.
            Channel varChannel = await funcInboundAsync(pMedium == "FOLDER" ? "FOLDER" : varEmail ? "EMAIL" : "FTP", c =>
            {
                c.Folder_FolderIn = varFolder;
                c.Folder_SubDirIn = "X";
                c.Folder_ActionIn = pAction;
                c.Ftp_Protocol = pMedium;
                c.Ftp_Server = c.Email_ServerIn = "127.0.0.1";
                c.Ftp_Port = pMedium == "FTP" ? "2121" : "2222";
                c.Ftp_UserId = c.Email_UserId = consUser;
                c.Ftp_Password = c.Email_Password = consPassword;
                c.Ftp_FolderIn = varFolder;
                c.Ftp_ActionIn = c.Email_ActionIn = pAction;
                c.Email_Protocol = pMedium;
                c.Email_PortIn = pMedium == "IMAP" ? "1143" : "1110";
            });
            List<string> varCompanies = await funcCompaniesAsync(varChannel);
            Dictionary<string, string> varFiles = funcFiles(varCompanies, out List<string> varKeys);
            if (varEmail)
            {
                using (ImapClient varImap = await funcImapAsync())
                    foreach (var varFile in varFiles)
                    {
                        BodyBuilder varBody = new BodyBuilder { TextBody = "XML" };
                        varBody.Attachments.Add(varFile.Key, Encoding.UTF8.GetBytes(varFile.Value));
                        // One message per file, with the file as its only attachment and a subject
                        // of the tag plus the file name.
                        await varImap.Inbox.AppendAsync(new MimeMessage(new[] { new MailboxAddress("", "a@b.test") }, new[] { new MailboxAddress("", "c@d.test") }, varTag + " " + varFile.Key, varBody.ToMessageBody()));
                    }
            }
            else
            {
                // b.xml in a sub-folder: the folder channel reads them too (Folder_SubDirIn).
                Directory.CreateDirectory(Path.Combine(varFolder, "sub"));
                // Only on FOLDER does b.xml go into sub; otherwise Path.Combine with an empty part
                // keeps it in the folder itself.
                foreach (var varFile in varFiles) File.WriteAllText(Path.Combine(varFolder, varFile.Key == "b.xml" && pMedium == "FOLDER" ? "sub" : "", varFile.Key), varFile.Value);
            }

            TaskAction varTask = await funcRunAsync(varChannel);
            // Only a.xml and b.xml count as stored. After the run, NextRun must be a readable date
            // in the future.
            Assert.Contains("2 documento(s) armazenado(s)", varTask.LastResult);
            Assert.True(clsTaskManager.funcTryGetDate(varTask.NextRun, out DateTimeOffset varNext) && varNext > DateTimeOffset.Now);
            clsDataDoc varclsDataDoc = new clsDataDoc();
            // Valor of 20.00 and two items follow from the 2 given to funcNFe for a.xml.
            Assert.Equal("20.00", (await varclsDataDoc.funcGetItemByKeyAsync(varCompanies[0], varKeys[0])).Valor);
            Assert.Equal(2, (await new clsDataDocItem().funcGetListByChaveAsync(varKeys[0])).Count);
            Assert.NotNull(await varclsDataDoc.funcGetItemByKeyAsync(varCompanies[1], varKeys[1]));
            // The stranger's document must not be stored under any company.
            Assert.Empty(await varclsDataDoc.funcGetListByChaveAsync(varKeys[2]));

            if (varEmail)
            {
                List<string> varInbox = await funcSubjectsAsync(null);
                // After DELE or MOVE, a.xml's message is gone from the inbox; c.xml and d.txt
                // stay. With MOVE, b.xml must show up in the processed folder.
                Assert.DoesNotContain(varTag + " a.xml", varInbox);
                Assert.Contains(varTag + " c.xml", varInbox);
                Assert.Contains(varTag + " d.txt", varInbox);
                if (pAction == "MOVE") Assert.Contains(varTag + " b.xml", await funcSubjectsAsync(clsChannelManager.consProcessed));
                using (ImapClient varImap = await funcImapAsync())
                {
                    await varImap.Inbox.OpenAsync(FolderAccess.ReadWrite);
                    // Clean-up: every message with this run's tag is flagged deleted, then
                    // expunged.
                    await varImap.Inbox.AddFlagsAsync(await varImap.Inbox.SearchAsync(MailKit.Search.SearchQuery.SubjectContains(varTag)), MessageFlags.Deleted, true);
                    await varImap.Inbox.ExpungeAsync();
                }
            }
            else
            {
                // Exact summary for file media: 4 read, 2 stored, 2 left.
                Assert.Equal("OK 4 arquivo(s) lido(s), 2 documento(s) armazenado(s), 2 deixado(s)", varTask.LastResult);
                string varB = pMedium == "FOLDER" ? Path.Combine(varFolder, "sub") : varFolder;
                Assert.False(File.Exists(Path.Combine(varFolder, "a.xml")) || File.Exists(Path.Combine(varB, "b.xml")));
                // Both processed copies exist exactly when the action is MOVE; DELE leaves none.
                Assert.Equal(pAction == "MOVE", File.Exists(Path.Combine(varFolder, clsChannelManager.consProcessed, "a.xml")) && File.Exists(Path.Combine(varB, clsChannelManager.consProcessed, "b.xml")));
                Assert.True(File.Exists(Path.Combine(varFolder, "c.xml")) && File.Exists(Path.Combine(varFolder, "d.txt")));
                Directory.Delete(varFolder, true);
            }
        }

        [Fact]
        public async Task Inbound_DocumentChoicesKeepActionEventsAndOtherMedia()
        {
            // The choices of the form: received (DocIn) or issued (DocOut); Tomador, Terceiros,
            // the distribution summaries and the events of each type.
            string varA = "11111111000191", varB = "22222222000191";
            // varToA is an NF-e from B to A; varCTe is a CT-e with A as its Tomador.
            Document varToA = new Document { EmitID = varB, DestinID = varA, HasXml = "X" }, varCTe = new Document { EmitID = varB, TomaID = varA, HasXml = "X" };
            Channel varTom = new Channel { DocIn = "X", NFeDocTom = "X", CTeDocTer = "X" };
            Assert.True(clsChannelManager.funcIsChosen(varTom, varA, "NFe", varToA));
            // varTom chooses CT-e only as Terceiros, while A is the CT-e's Tomador, so it is not
            // chosen.
            Assert.False(clsChannelManager.funcIsChosen(varTom, varA, "CTe", varCTe));
            // B is the issuer, and DocIn only chooses what a company receives.
            Assert.False(clsChannelManager.funcIsChosen(varTom, varB, "NFe", varToA));
            Assert.True(clsChannelManager.funcIsChosen(new Channel { DocOut = "X", NFeDocTer = "X" }, varB, "NFe", varToA));
            // Without HasXml, Tomador does not choose the document, but NFeDist on the next line
            // does.
            Assert.False(clsChannelManager.funcIsChosen(new Channel { DocIn = "X", NFeDocTom = "X" }, varA, "NFe", new Document { EmitID = varB }));
            Assert.True(clsChannelManager.funcIsChosen(new Channel { DocIn = "X", NFeDist = "X" }, varA, "NFe", new Document { EmitID = varB }));
            // A null document with no event choice is not chosen; CTeEvt chooses it for CT-e.
            Assert.False(clsChannelManager.funcIsChosen(varTom, varA, "NFe", null));
            Assert.True(clsChannelManager.funcIsChosen(new Channel { CTeEvt = "X" }, varA, "CTe", null));

            // KEEP reads only what is new; a cancellation that names only the issuer reaches the
            // company that holds the document.
            string varFolder = Path.Combine(Path.GetTempPath(), "fiscalio-keep-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(varFolder);
            // KEEP leaves read files in place, and NFeEvt makes the channel take NF-e events.
            Channel varChannel = await funcInboundAsync("FOLDER", c => { c.Folder_FolderIn = varFolder; c.Folder_ActionIn = "KEEP"; c.NFeEvt = "X"; });
            List<string> varCompanies = await funcCompaniesAsync(varChannel);
            Dictionary<string, string> varFiles = funcFiles(varCompanies, out List<string> varKeys);
            File.WriteAllText(Path.Combine(varFolder, "a.xml"), varFiles["a.xml"]);
            // First run: a.xml read and stored.
            Assert.Equal("OK 1 arquivo(s) lido(s), 1 documento(s) armazenado(s), 0 deixado(s)", (await funcRunAsync(varChannel)).LastResult);
            // The cancellation names as issuer the 14 characters from offset 6 of the key, and no
            // recipient.
            File.WriteAllText(Path.Combine(varFolder, "e.xml"), DFeTests.funcCancel(varKeys[0], varKeys[0].Substring(6, 14)));
            // Both files are counted as read on the second run, but only one more document is
            // stored.
            Assert.Equal("OK 2 arquivo(s) lido(s), 1 documento(s) armazenado(s), 0 deixado(s)", (await funcRunAsync(varChannel)).LastResult);
            // The cancellation reached the first company's document, which has no issuer of its
            // own there.
            Assert.Equal("X", (await new clsDataDoc().funcGetItemByKeyAsync(varCompanies[0], varKeys[0])).Canceled);
            Assert.True(File.Exists(Path.Combine(varFolder, "a.xml")) && File.Exists(Path.Combine(varFolder, "e.xml")));

            // A medium this service does not read says so.
            Assert.Equal("W o meio APIWEB não é lido por este serviço.", (await funcRunAsync(await funcInboundAsync("APIWEB", c => { }))).LastResult);
        }

        [Fact]
        public async Task Inbound_AChannelThatFailsRecordsItsErrorAndTheNextStillRuns()
        {
            funcServers();
            // A channel whose FTP password is wrong, and a folder channel whose folder doesn't
            // exist.
            Channel varWrong = await funcInboundAsync("FTP", c => { c.Ftp_Protocol = "FTP"; c.Ftp_Server = "127.0.0.1"; c.Ftp_Port = "2121"; c.Ftp_UserId = consUser; c.Ftp_Password = "errada"; c.Ftp_FolderIn = consHome + "entrada"; });
            Channel varMissing = await funcInboundAsync("FOLDER", c => { c.Folder_FolderIn = Path.Combine(Path.GetTempPath(), "nao-existe-" + c.ID); c.Folder_ActionIn = "MOVE"; });
            // The failed connection is recorded as an E result naming the server and port.
            Assert.StartsWith("E Falha na conexão com o servidor 127.0.0.1:2121", (await funcRunAsync(varWrong)).LastResult);
            // varMissing's task was not made due here, yet the same tick must have recorded its
            // missing-folder error, so one failing channel doesn't stop the next.
            TaskAction varTask = (await new clsDataTaskAction().funcGetListByActionAsync(clsChannelManager.consChannelTask)).Single(t => t.DocKey == varMissing.ID);
            Assert.StartsWith("E O diretório", varTask.LastResult);
        }

        #endregion

        [Fact]
        public async Task CloudDrive_SignsInThroughTheBrowserThenSilentlyAndGivesTheUser()
        {
            TestDb.funcUse();
            using (clsCloudDriveServer varServer = new clsCloudDriveServer(TestDb.funcFreePort(), "ana@drive.test"))
            {
                varServer.funcStart();
                // Both the OAuth and the drive URLs point at the local server. BROWSER launches
                // the server assembly's browse command under mono to act as the user.
                Environment.SetEnvironmentVariable(clsOAuthService.consOAuthUrlSetting, varServer.BaseUrl);
                Environment.SetEnvironmentVariable(clsCloudDriveGraph.consCloudDriveUrlSetting, varServer.BaseUrl);
                Environment.SetEnvironmentVariable("BROWSER", "mono " + typeof(clsCloudDriveServer).Assembly.Location + " browse");
                try
                {
                    Channel varChannel = new Channel { ID = Guid.NewGuid().ToString(), CloudDriveOAuthType = "OAUTH-PUBLIC", CloudDriveClientId = "YOUR_CLIENT_ID" };
                    // The scopes are read for this channel's fresh ID and passed to both sign-ins.
                    var varScopes = new clsDataChannelScope().funcGetChannelCloudDriveScope(varChannel.ID);

                    clsReturn varFirst = await new clsCloudDriveFactory().funcGetClass(null, varChannel, null, null, varScopes).funcTestConnectionAsync();
                    Assert.False(varFirst.HasError, varFirst.funcGetAllMessageResult(true));
                    Assert.Equal("ana@drive.test", varFirst.GetValue("OAuth20UserName"));

                    // The token cache signs in again without the browser.
                    Environment.SetEnvironmentVariable("BROWSER", "false");
                    clsReturn varSecond = await new clsCloudDriveFactory().funcGetClass(null, varChannel, null, null, varScopes).funcTestConnectionAsync();
                    Assert.Equal("ana@drive.test", varSecond.GetValue("OAuth20UserName"));
                    // Same user but a different token: the second sign-in got a new token instead
                    // of repeating the first.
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
                // The fiscal API URL points at the local vendor server until finally clears it.
                Environment.SetEnvironmentVariable(clsFiscalApi.consApiUrlSetting, varVendor.BaseUrl);
                try
                {
                    string varGuid = Guid.NewGuid().ToString();
                    clsAuthTokenService varService = new clsAuthTokenService();
                    // With empty e-mail and invite the local server refuses, and the request
                    // returns an error.
                    clsReturn varAuth = await varService.funcRequest(new AuthTokenRequestModel { AuthGuid = varGuid, Service = "bling", InsId = "INS-1", Filial = "11222333000181", Email = "", Invite = "" });
                    Assert.True(varAuth.HasError);

                    // The state read back from the service: the request is known, no token granted.
                    varService.funcResetBuffer();
                    // After the buffer reset the state is read from the server, not the buffer:
                    // the service name is known, but no access token was granted.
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
