using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The channels' side of the service: the scheduled task (TaskAction) of an inbound channel,
    /// which the task runner hands to the channel's reader (clsChannelManager.Reader.cs).
    /// </summary>
    public partial class clsChannelManager
    {
        public const string consChannelTask = "CHANNEL";

        private readonly clsDataTaskAction _clsDataTask = new clsDataTaskAction();

        private async Task<List<TaskAction>> funcGetTaskListAsync(string pChannelId)
        {
            return (await _clsDataTask.funcGetListByActionAsync(consChannelTask)).Where(t => clsFunction.IsEqual(t.DocKey, pChannelId)).ToList();
        }

        /// <summary>
        /// Creates or replaces the task of an inbound (RECEIV) channel: it runs where the channel
        /// runs, every Frequency minutes; a channel of another proposal has none. pClearOldTasks
        /// (the type, proposal or folder action changed) drops the old tasks first, so the next
        /// run starts now; otherwise the next run stays.
        /// </summary>
        public async Task<clsReturn> funcSyncInboundAsync(Channel pChannel, bool pClearOldTasks)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                List<TaskAction> varList = await funcGetTaskListAsync(pChannel.ID);
                bool varInbound = clsFunction.IsEqual(pChannel.Proposal, "RECEIV");
                foreach (TaskAction varOld in varList.Where(t => pClearOldTasks || !varInbound))
                    await _clsDataTask.funcDeleteAsync(varOld);

                if (varInbound)
                {
                    TaskAction varTask = pClearOldTasks ? null : varList.FirstOrDefault();
                    bool varIsNew = varTask == null;
                    if (varIsNew)
                        varTask = new TaskAction { TaskId = consChannelTask + "-" + pChannel.ID, NextRun = DateTime.Now.ToString(clsTaskManager.consDateFormat) };
                    varTask.Action = consChannelTask;
                    varTask.ProcType = clsDataTaskAction.enProcType.SISTEMA.ToString();
                    varTask.DocType = pChannel.TypeInt;
                    varTask.DocKey = pChannel.ID;
                    varTask.CmdStr = pChannel.Name;
                    varTask.Machine = clsFunction.IsEmpty(pChannel.RunOnServer) ? pChannel.Machine : clsSrvGeral.consServerMachine;
                    varTask.FreqType = "MINUTE";
                    varTask.Frequency = clsFunction.funcConvStrToInt(pChannel.Frequency) > 0 ? pChannel.Frequency : "1";
                    varTask.Times = "";
                    if (varIsNew) await _clsDataTask.funcInsertAsync(varTask);
                    else await _clsDataTask.funcUpdateAsync(varTask);
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Deletes the channel with its companies, headers, pointers, scopes and task.
        /// </summary>
        public async Task<clsReturn> funcDeleteAsync(Channel pChannel)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                await new clsDataChannelFilial().funcDeleteByChannelAsync(pChannel.ID);
                await new clsDataChannelHttpHeader().funcSyncAsync(pChannel, new List<ChannelHttpHeader>());
                await new clsDataChannelPointer().funcSyncAsync(pChannel, new List<ChannelPointer>());
                await new clsDataChannelScope().funcSyncAsync(pChannel, new List<ChannelScope>());
                foreach (TaskAction varTask in await funcGetTaskListAsync(pChannel.ID))
                    await _clsDataTask.funcDeleteAsync(varTask);
                await new clsDataChannel().funcDeleteAsync(pChannel);
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
    }
}
