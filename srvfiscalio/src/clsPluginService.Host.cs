/*
 * Runs the add-ons' scheduled tasks and answers their events for the host. funcExecuteTasksAsync
 * checks each enabled add-on against the process-wide _LastTaskRun, then runs its task on the
 * pool. funcAttachEvents, called once for each newly loaded add-on, hooks parameter reads and
 * writes, document changes and XML storage. The events are synchronous, so each handler sends its
 * async data work through funcWait, which blocks for the result and returns a fixed default when
 * the work throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using plugin.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The host side of the add-ons: the answers to their events and their scheduled task.
    /// </summary>
    public partial class clsPluginService
    {
        // Last run of the task of each add-on (by Guid) in this process.
        private static readonly Dictionary<string, DateTime> _LastTaskRun = new Dictionary<string, DateTime>();

        #region [TASK]

        /// <summary>
        /// Runs funcExecuteTask of the add-ons with IsTaskEnabled whose last run is TaskFrequency
        /// minutes old or more (the first tick runs them). Called on the system-task tick.
        /// </summary>
        public async Task<clsReturn> funcExecuteTasksAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            foreach (IPlugin varPlugin in funcGetPluginList().Where(p => p.IsTaskEnabled))
            {
                try
                {
                    DateTime varNow = DateTime.Now, varLast;
                    lock (_LastTaskRun)
                    {
                        // The stamp is written before the task runs, so a task that throws or runs
                        // long waits a full period before its next run, and an overlapping tick
                        // skips it. Example: with TaskFrequency 15 and a last run at 10:00, a tick
                        // at 10:14 skips the add-on and a tick at 10:15 runs it. A frequency of 0
                        // or less runs it on every tick.
                        if (_LastTaskRun.TryGetValue(varPlugin.Guid, out varLast) && varNow < varLast.AddMinutes(varPlugin.TaskFrequency)) continue;
                        _LastTaskRun[varPlugin.Guid] = varNow;
                    }
                    // funcExecuteTask is synchronous, so it runs on the pool and does not hold the
                    // calling thread.
                    clsRetFunc varRet = await Task.Run(() => varPlugin.funcExecuteTask());
                    // A null result or an empty message adds nothing; a missing type becomes "I".
                    if (varRet != null && !clsFunction.IsEmpty(varRet.Message))
                        varclsReturnFunc.AddMessage(new clsMessage(clsFunction.funcGetValue(varRet.Type, "I"), varRet.Number, "Plugin " + varPlugin.Name + ": " + varRet.Message));
                }
                catch (Exception ex)
                {
                    // One add-on's failure is recorded, and the loop goes on with the rest.
                    varclsReturnFunc.AddException(ex);
                }
            }
            return varclsReturnFunc;
        }

        #endregion

        #region [EVENTS]

        private static void funcAttachEvents(IPlugin pPlugin)
        {
            // If the read throws, the add-on gets an empty string.
            pPlugin.EventGetParameter += (s, e) => funcWait(() => new clsDataParameter().funcGetAsync(e.Param, false, e.Global), "");
            pPlugin.EventSetParameter += (s, e) => funcWait(async () => { await new clsDataParameter().funcSetAsync(e.Param, e.Value, e.Global); return true; }, false);
            // Only the fields whose Set flag is on change; the add-on gets false when the branch
            // has no such document.
            pPlugin.EventOnTagChanged += (s, e) => funcWait(() => funcSetDocAsync(e.Filial, e.Chave, d =>
            {
                if (e.SetTag) d.Tag = e.Tag;
                if (e.SetDocNote) d.DocNote = e.DocNote;
            }), false);
            // All four fiscal fields are overwritten with the event's values.
            pPlugin.EventOnFiscalChanged += (s, e) => funcWait(() => funcSetDocAsync(e.Filial, e.Chave, d =>
            {
                d.DtRegFisc = e.DtRegFisc;
                d.UsRegFisc = e.UsRegFisc;
                d.DtEntFisc = e.DtEntFisc;
                d.DcNumFisc = e.DcNumFisc;
            }), false);
            // If storing throws, the add-on gets this error instead of an exception.
            pPlugin.EventSetChannelIn += (s, e) => funcWait(() => funcSetChannelInAsync(e.Channel, e.XmlContent),
                new clsRetFunc { Type = "E", Number = "9999", Message = "XML não armazenado" });
        }

        // The events are synchronous: the data work runs on the pool and is waited for.
        private static T funcWait<T>(Func<Task<T>> pWork, T pDefault)
        {
            try
            {
                // GetResult rethrows the work's own exception, which the catch turns into
                // pDefault.
                return Task.Run(pWork).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return pDefault;
            }
        }

        /// <summary>
        /// Changes the stored document of the branch; false when there is none.
        /// </summary>
        private static async Task<bool> funcSetDocAsync(string pFilial, string pChave, Action<Document> pChange)
        {
            clsDataDoc varclsDataDoc = new clsDataDoc();
            Document varDoc = await varclsDataDoc.funcGetItemByKeyAsync(pFilial, pChave);
            if (varDoc == null) return false;
            pChange(varDoc);
            // True only when the update reports at least one changed row.
            return await varclsDataDoc.funcUpdateAsync(varDoc) > 0;
        }

        /// <summary>
        /// Stores the XML as the channel's reader stores what it reads (clsChannelManager).
        /// </summary>
        private static async Task<clsRetFunc> funcSetChannelInAsync(string pChannel, string pXml)
        {
            Channel varChannel = await new clsDataChannel().funcGetItemAsync(false, pChannel);
            if (varChannel == null) return new clsRetFunc { Type = "E", Number = "9999", Message = "Canal " + pChannel + " não encontrado" };

            clsReturn varReturnSave = await clsChannelManager.funcStoreXmlAsync(varChannel, pXml);
            if (varReturnSave.HasError) return new clsRetFunc { Type = "E", Number = "9999", Message = varReturnSave.FirstErrorMessage() };
            // The Result value funcStoreXmlAsync returns picks the answer; any other value, or
            // none, falls through to "not a fiscal XML".
            switch (varReturnSave.GetValue("Result"))
            {
                case clsChannelManager.consStoredNew: return new clsRetFunc { Type = "I", Number = "", Message = "Armazenado" };
                case clsChannelManager.consStoredOld: return new clsRetFunc { Type = "I", Number = "", Message = "Já armazenado" };
                case clsChannelManager.consNotChosen: return new clsRetFunc { Type = "E", Number = "9999", Message = "Documento não escolhido no canal" };
                case clsChannelManager.consForeign: return new clsRetFunc { Type = "E", Number = "9999", Message = "Nenhuma empresa do canal no XML" };
            }
            return new clsRetFunc { Type = "E", Number = "9999", Message = "Não é um XML fiscal" };
        }

        #endregion
    }
}
