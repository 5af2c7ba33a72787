/*
 * Loads the example add-on from the data folder's Plugins folder the way the service does at
 * start, next to a text file named as a DLL and a real assembly with no IPlugin class. It then
 * checks the load warnings, the direction lists, the task's run count and the add-on's button and
 * channel. The load runs once through a Lazy shared by both tests, so whichever test runs first
 * performs it and the other reuses its clsReturn. The task check compares a run counter kept as a
 * database parameter before and after each tick. The channel check points the add-on at a
 * temporary folder through another parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using data.fiscal.io;
using plugin.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using Xunit;

namespace tests
{
    /// <summary>
    /// The example add-on (examples/pluginexample) in the Plugins folder of the data folder, loaded
    /// as the service loads it at start, beside a file that is no add-on.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Guid the example add-on reports; both tests find it in the plugin list by this value,
        /// and the channel is linked to it through Plugin_Guid.
        /// </summary>
        internal const string consGuid = "5b0f6d2e-8c1a-4e7b-9a53-2f4d8e61c0a7";
        /// <summary>
        /// Parameter the example's task raises on each run; P1 compares it with its own earlier
        /// reading, so a count left from earlier runs does not matter.
        /// </summary>
        private const string consRunsParam = "PLUGINEXAMPLE-RUNS";
        /// <summary>
        /// Built on first access and then kept for the process, so the folder is filled and synced
        /// once however many tests read it.
        /// </summary>
        private static readonly Lazy<clsReturn> _Load = new Lazy<clsReturn>(() =>
        {
            TestDb.funcUse();
            string varFolder = funcInstallExample();
            // A text file with a .dll name cannot load as an assembly; P1 expects a warning that
            // starts with "Plugin leiame.dll não carregado".
            File.WriteAllText(Path.Combine(varFolder, "leiame.dll"), "não é um plugin");
            // The assembly holding clsReturn loads but has no IPlugin class, giving the second,
            // exact warning; overwrite lets a rerun replace an earlier copy.
            File.Copy(typeof(clsReturn).Assembly.Location, Path.Combine(varFolder, "semplugin.dll"), true);
            // .Result blocks until the sync ends; the messages it returns are what P1 inspects.
            return new clsPluginService().funcSyncAsync().Result;
        });

        /// <summary>
        /// The example add-on copied into the Plugins folder of the data folder; that folder.
        /// </summary>
        internal static string funcInstallExample()
        {
            // Starts at the test binaries folder and climbs parents until one holds "examples"; an
            // ancestor with that folder must exist for the loop to stop.
            DirectoryInfo varDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(varDir.FullName, "examples"))) varDir = varDir.Parent;
            string varFolder = Path.Combine(new clsFileManager().funcGetDataFolder(), "Plugins");
            Directory.CreateDirectory(varFolder);
            // Takes the Debug build of the example, so that project must be built first;
            // overwriting keeps the copy current.
            File.Copy(Path.Combine(varDir.FullName, "examples", "pluginexample", "bin", "Debug", "pluginexample.dll"), Path.Combine(varFolder, "pluginexample.dll"), true);
            return varFolder;
        }

        private static string funcDigits(int pLength)
        {
            // Two Guids in N format give 64 hex characters, each mapped to '0' plus its char code
            // mod 10: '0' (48) becomes '8' and 'a' (97) becomes '7'. pLength therefore may be at
            // most 64.
            return string.Concat((Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N")).Select(c => (char)('0' + c % 10))).Substring(0, pLength);
        }

        [Fact]
        public async Task P1_TheExampleIsLoadedListedForItsDirectionAndItsTaskRunsOnTheSystemTick()
        {
            clsReturn varLoad = _Load.Value;
            Assert.Contains(varLoad.Messages, m => m.Type == "W" && m.Message.StartsWith("Plugin leiame.dll não carregado"));
            Assert.Contains(varLoad.Messages, m => m.Type == "W" && m.Message == "Plugin semplugin.dll não carregado: nenhuma classe de IPlugin.");
            // Both bad files only add warnings; the sync as a whole does not fail.
            Assert.False(varLoad.HasError);

            // Listed for the directions it declares (receiver only).
            List<IPlugin> varList = new clsPluginService().funcGetPluginList().ToList();
            Assert.Contains(varList.Where(p => p.IsChannelReceiver), p => p.Guid == consGuid && p.Name == "Exemplo de plugin");
            // The example declares itself a receiver only, so it must be absent from the sender
            // list.
            Assert.DoesNotContain(varList.Where(p => p.IsChannelSender), p => p.Guid == consGuid);

            // Its task, a task of no company, runs once per TaskFrequency (60 min) in the system
            // tick's run of the tasks of no company; not in a run of companies nor in the user tick.
            ((System.Collections.IDictionary)typeof(clsPluginService).GetField("_LastTaskRun", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            long varRuns = clsFunction.funcConvStrToLong(await new clsDataParameter().funcGetAsync(consRunsParam, false));
            clsTaskManager varclsTaskManager = new clsTaskManager(null);
            await varclsTaskManager.funcExecuteByServerAsync(clsDataTaskAction.enProcType.USUARIO, "");
            // A user tick and a system tick for one quoted CNPJ are runs for companies and must
            // leave the count unchanged.
            await varclsTaskManager.funcExecuteByServerAsync(clsDataTaskAction.enProcType.SISTEMA, "'" + TestDb.funcNewCnpj() + "'");
            Func<Task<long>> varRunsNow = async () => clsFunction.funcConvStrToLong(await new clsDataParameter().funcGetAsync(consRunsParam, false));
            Assert.Equal(varRuns, await varRunsNow());
            // The system tick with no company runs the task once: count goes up by exactly 1.
            await varclsTaskManager.funcExecuteByServerAsync(clsDataTaskAction.enProcType.SISTEMA, "");
            Assert.Equal(varRuns + 1, await varRunsNow());
            // An immediate second tick falls within the 60-minute frequency, so the count stays.
            await varclsTaskManager.funcExecuteByServerAsync(clsDataTaskAction.enProcType.SISTEMA, "");
            Assert.Equal(varRuns + 1, await varRunsNow());
        }

        [Fact]
        public async Task P2_TheButtonBooksAndTagsTheDocumentAndTheChannelStoresTheXmlOfItsCompany()
        {
            // If P2 runs before P1, this access performs the shared load itself.
            Assert.False(_Load.Value.HasError);
            IPlugin varPlugin = new clsPluginService().funcGetPluginList().Single(p => p.Guid == consGuid);
            clsDataDoc varclsDataDoc = new clsDataDoc();
            string varCnpj = TestDb.funcNewCnpj();
            // The 44-digit key from funcDigits keeps this document apart from those of earlier
            // runs.
            Document varDoc = new Document { Filial = varCnpj, Chave = funcDigits(44), DocType = "NFe" };
            await varclsDataDoc.funcInsertAsync(varDoc);

            // The button returns true after updating the stored document; a document never
            // inserted makes it return false, as the next lines show.
            Assert.True(varPlugin.ButtonList.Single().funcExecute(new List<Document> { varDoc }));
            Document varStored = await varclsDataDoc.funcGetItemByKeyAsync(varCnpj, varDoc.Chave);
            Assert.Equal("ESCRITURADO", varStored.Tag);
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), varStored.DtEntFisc);
            Assert.Equal(Environment.UserName, varStored.UsRegFisc);
            Assert.False(varPlugin.ButtonList.Single().funcExecute(new List<Document> { new Document { Filial = varCnpj, Chave = funcDigits(44) } }));

            // Its channel, read by the channel's task, hands over the XML of its folder: the
            // documents of the channel's companies are stored, the others stay.
            Channel varChannel = await ChannelServiceTests.funcInboundAsync("PLUGIN", c => c.Plugin_Guid = consGuid);
            List<string> varCompanies = await ChannelServiceTests.funcCompaniesAsync(varChannel);
            string varFolder = Path.Combine(Path.GetTempPath(), "plugin-in-" + varChannel.ID);
            Directory.CreateDirectory(varFolder);
            Dictionary<string, string> varFiles = ChannelServiceTests.funcFiles(varCompanies, out List<string> varKeys);
            // The helper names files .txt; they are written as .xml in the channel's own temporary
            // folder.
            foreach (var varFile in varFiles) File.WriteAllText(Path.Combine(varFolder, varFile.Key.Replace(".txt", ".xml")), varFile.Value);
            // Keyed by channel ID, this parameter tells the add-on which folder to read.
            await new clsDataParameter().funcSetAsync("PLUGINEXAMPLE-FOLDER-" + varChannel.ID, varFolder);

            Assert.Equal("OK Exemplo de plugin: 2 arquivo(s) recebido(s)", (await ChannelServiceTests.funcRunAsync(varChannel)).LastResult);
            Assert.Equal("X", (await varclsDataDoc.funcGetItemByKeyAsync(varCompanies[0], varKeys[0])).HasXml);
            Assert.NotNull(await varclsDataDoc.funcGetItemByKeyAsync(varCompanies[1], varKeys[1]));
            // The two received files leave the folder; c.xml and d.xml are left in place.
            Assert.Equal(new[] { "c.xml", "d.xml" }, Directory.GetFiles(varFolder).Select(Path.GetFileName).OrderBy(f => f));
        }
    }
}
