/*
 * Runs a database wizard on a BackgroundWorker. It can reset the application to its default local
 * database, switch the active connection to a new database while carrying configuration rows
 * across, or migrate data from the current database to a destination as an ordered list of tasks.
 * funcLoadTasksAsync fills a ListView with steps whose Tag strings ("CREATEDBA", "INIT-SOURCE",
 * "INIT-DESTIN", "TABLE-…", "FOLDER-…") are the same strings funcExecuteMigrationAsync dispatches
 * on, and a task's position in that list is the row index sent with each progress report. Progress
 * goes back through ReportProgress as clsObjWorker objects carrying a message, a row index and an
 * image index. Tables over a row limit, and all folders, are queued as scheduled tasks tied to the
 * batch header kept in the static _clsBatchHead rather than copied inline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections.Concurrent;

namespace manager.fiscal.io
{
    /// <summary>
    /// Holds the per-run state of one wizard: the worker that receives progress and the row
    /// currently being processed. The batch header is shared by every instance because it is
    /// static.
    /// </summary>
    public class clsDbaWizard
    {
        #region Atributos

        /// <summary>
        /// Row index of the task being processed. funcExecuteMigrationAsync sets it to 0 at the
        /// start and raises it once per task, skipped CREATEDBA included. funcEventDbaManager reads
        /// it, so database events are reported against the current row.
        /// </summary>
        private int _ListIndex;
        /// <summary>
        /// Every progress report goes through this worker. BackgroundWorker.ReportProgress throws
        /// InvalidOperationException unless WorkerReportsProgress is enabled on it.
        /// </summary>
        private BackgroundWorker _clsBackWorker;
        /// <summary>
        /// Set and inserted by funcExecuteMigrationAsync and later passed to funcDefinePercAsync by
        /// funcSwitchDatabaseAsync. Being static, it keeps the last migration's batch across wizard
        /// instances.
        /// </summary>
        private static BatchHead _clsBatchHead;
        private clsDataConfig _clsDataConfig = new clsDataConfig();

        #endregion

        #region Constructor

        public clsDbaWizard(BackgroundWorker pclsBackWorker)
        {
            this._clsBackWorker = pclsBackWorker;
        }

        #endregion

        #region Set Database

        /// <summary>
        /// Clears the stored connection settings and every cache, lets the factory resolve a
        /// database from the cleared settings, initialises it and records its type in the
        /// configuration. Failures while stamping the date or initialising are swallowed, so
        /// ActionDone is true unless the registry or buffer steps themselves throw.
        /// </summary>
        public async Task<clsReturn> funcSetLocalDbaAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                #region Atualiza Data Modificação

                try
                {
                    // Stamps the current configuration before its connection settings are wiped.
                    // Any failure is ignored so that missing configuration cannot block the reset.
                    var varclsModelModified = await this._clsDataConfig.funcGetItemByKeyAsync("", false);
                    varclsModelModified.DateModified = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    await this._clsDataConfig.funcUpdateAsync(varclsModelModified);
                }
                catch { /* Não trata Problema de Data Modificação */}

                #endregion

                #region Remove Reg File Parameters

                // Each key is written twice, once with each value of the boolean flag, so both
                // variants are emptied.
                clsFunction.funcSetRegisterValue("DbaConStr", string.Empty, true);
                clsFunction.funcSetRegisterValue("DbaConStr", string.Empty, false);

                clsFunction.funcSetRegisterValue("DbaType", string.Empty, true);
                clsFunction.funcSetRegisterValue("DbaType", string.Empty, false);

                clsFunction.funcSetRegisterValue("DbaName", string.Empty, true);
                clsFunction.funcSetRegisterValue("DbaName", string.Empty, false);

                #endregion

                #region Reset Buffer

                // Cached connection data, the factory's buffer, the workflow buffer and the config
                // buffer are dropped so the factory call below starts from the cleared registry
                // values instead of cached ones.
                var varclsDbaConStr = new clsDbaConStr();
                varclsDbaConStr.funcResetDbaConfigBuffer();

                var varclsDbaFactory = new clsDbaFactory();
                varclsDbaFactory.funcClearBuffer();

                var varclsWorkFlow = new clsWorkFlowService();
                await varclsWorkFlow.funcResetBufferAsync();

                this._clsDataConfig.funcResetBuffer(true);

                #endregion

                #region Set Local Sqlsrv Loc Database

                try
                {
                    // The factory now resolves a database from the emptied settings. That database
                    // is initialised and its type is written into the configuration. Any exception
                    // in this block is swallowed and ActionDone is still set.
                    var varclsDataBase = await new clsDbaFactory().funcGetClassAsync();
                    await varclsDataBase.funcInitializeAsync(true);

                    var varclsModelConfig = await this._clsDataConfig.funcGetItemByKeyAsync("", true);

                    varclsModelConfig.DbaType = varclsDataBase.funcGetDbaType();
                    varclsModelConfig.DateModified = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");

                    await this._clsDataConfig.funcUpdateAsync(varclsModelConfig);
                }
                catch { /* Não trata Problema de Data Modificação */}

                #endregion

                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception exs)
            {
                // Only exceptions from the registry writes or buffer resets reach here, because
                // both inner blocks catch their own.
                varclsReturnFunc.AddException(exs);
            }

            return varclsReturnFunc;
        }

        #endregion

        #region Switch Database

        /// <summary>
        /// Moves the application onto the database described by pclsModel. The steps are: capture
        /// the source type, connection string and configuration rows; build the new connection
        /// string, store it in the registry and the buffers, and point the factory at it; read the
        /// destination configuration rows and merge the source rows into them; write the DBA data
        /// into the destination configuration; rebuild the scheduled tasks; and record the source
        /// in parameters. The source must be read before the factory is repointed, because later
        /// reads are taken as the destination's. pclsModel is modified along the way (DbaConStr,
        /// DbaFileStore, DbaPassword).
        /// </summary>
        public async Task<clsReturn> funcSwitchDatabaseAsync(DbaConStrModel pclsModel)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            clsDbaConStr varclsService = new clsDbaConStr();
            
            try
            {
                var varclsDataParam = new clsDataParameter();

                var varclsDbaFactory = new clsDbaFactory();

                var varclsSecurity = new clsSecurity();

                clsObjectBuffer.funcResetBuffer();

                string varDbaTypeSource = varclsDbaFactory.funcGetDbaType();
                string varDbaConStrSource = varclsDbaFactory.funcGetDbaCStr();

                // The source connection string is passed through funcEncryptTextSymetric with
                // false before it is stored under SOURCE-DBA-CONSTR at the end.
                varDbaConStrSource = varclsSecurity.funcEncryptTextSymetric(varDbaConStrSource, false);

                await this._clsDataConfig.funcGetItemByKeyAsync("", true);

                // These rows are read while the factory still points at the old database. They are
                // the rows copied into the destination below.
                var varConfigSourceList = await this._clsDataConfig.funcGetListAsync();

                // The connection string is built from the model's fields, processed, and written
                // back into the model before the model is saved to the registry and to the
                // buffers.
                var varConStr = clsDataGeral.funcGetDbaStrCon(pclsModel);
                varConStr = varclsSecurity.funcEncryptTextSymetric(varConStr, false);

                pclsModel.DbaConStr = varConStr;

                varclsService.funcSaveDbaConfigRegedit(pclsModel);

                // The object buffer is reset before each change of connection state so that no
                // cached object from the previous state survives it.
                clsObjectBuffer.funcResetBuffer();
                varclsService.funcResetDbaConfigBuffer();
                varclsService.funcSaveDbaConfigBuffer(pclsModel);

                clsObjectBuffer.funcResetBuffer();
                varclsDbaFactory.funcClearBuffer();
                varclsDbaFactory.funcSetDbaCStr(pclsModel);
                // From here the factory works with pclsModel's connection, so the configuration
                // list read below is treated as the destination's.
                var varclsDbaDestin = await varclsDbaFactory.funcGetClassAsync();

                var varclsWorkFlow = new clsWorkFlowService();
                await varclsWorkFlow.funcResetBufferAsync();

                var varclsDataTag = new clsDataTag();
                await varclsDataTag.funcResetBufferAsync();

                var varclsDataConfig = new clsDataConfig();
                varclsDataConfig.funcResetBuffer(true);

                // Each listed field's Property is read as a string through a cast. A field that is
                // not a string property throws InvalidCastException and ends the whole switch as
                // an error.
                var varFieldList = clsObjectBuffer.funcGet<Configuration>().Fields;

                var varclsConfigDestinList = await this._clsDataConfig.funcGetListAsync();

                // The DBASRV file store is sticky. If any destination row or the incoming model
                // has it, the model and every source row get it. Example: destination rows have ""
                // and "DBASRV" and the model has "", so the flag is true and all of them become
                // "DBASRV" before the merge.
                bool varHasFileStoreDbaSrv = 
                    varclsConfigDestinList
                    .Any(r => clsFunction.IsEqual(r.DbaFileStore, "DBASRV"));

                if (clsFunction.IsEqual(pclsModel.DbaFileStore, "DBASRV"))
                {
                    varHasFileStoreDbaSrv = true;
                }

                if (varHasFileStoreDbaSrv)
                {
                    pclsModel.DbaFileStore = "DBASRV";
                }

                foreach (var varclsItem in varConfigSourceList)
                {
                    if (varHasFileStoreDbaSrv)
                    {
                        varclsItem.DbaFileStore = "DBASRV";
                    }
                }

                // Source rows are matched to destination rows by ID. A match is updated after its
                // empty fields are filled in, and a source row with no match is inserted.
                // Destination rows with no source row are left untouched.
                foreach (var varclsItem in varConfigSourceList)
                {
                    if (varclsConfigDestinList.Any(r => clsFunction.IsEqual(r.ID, varclsItem.ID)))
                    {
                        // A field empty in the source row keeps the destination's value.
                        var varclsDestin = varclsConfigDestinList.First(r => clsFunction.IsEqual(r.ID, varclsItem.ID));

                        foreach (var varclsFieldBuffer in varFieldList)
                        {
                            PropertyInfo prop = varclsFieldBuffer.Property;

                            // Example: the source value is empty and the destination value is
                            // "A1", so the source row is written back with "A1". A non-empty
                            // source value always wins.
                            string varFieldValue = (string)prop.GetValue(varclsItem);

                            if (clsFunction.IsEmpty(varFieldValue))
                            {
                                varFieldValue = (string)prop.GetValue(varclsDestin);
                                prop.SetValue(varclsItem, varFieldValue);
                            }
                        }

                        await this._clsDataConfig.funcUpdateAsync(varclsItem);
                    }
                    else
                    {
                        await this._clsDataConfig.funcInsertAsync(varclsItem);
                    }
                }

                // The destination configuration is read again after the merge. The password is
                // processed before funcSetDbaData copies the model's connection data into it.
                var varclsModelConfigDestin = await this._clsDataConfig.funcGetItemByKeyAsync("", false);

                pclsModel.DbaPassword = varclsSecurity.funcEncryptTextSymetric(pclsModel.DbaPassword, false);

                varclsModelConfigDestin.funcSetDbaData(pclsModel);

                await this._clsDataConfig.funcUpdateAsync(varclsModelConfigDestin);

                #region Remove Tasks

                // Backup tasks are always removed. They are added back only when the destination
                // is a local database, and the profile backup only when BackupActive is non-empty.
                // The reindex task is always added.
                var varclsTaskScheduler = new clsTaskScheduler();

                await varclsTaskScheduler.funcDeleteTaskToBackupDatabaseAndSlfProfileAsync();

                if (varclsDbaDestin.funcIsLocalDba())
                {
                    await varclsTaskScheduler.funcAddTaskToBackupDatabaseLocalDbaAsync();

                    if (!clsFunction.IsEmpty(varclsModelConfigDestin.BackupActive))
                    {
                        await varclsTaskScheduler.funcAddTaskToBackupSlfProfileUserDataAsync();
                    }
                }

                await varclsTaskScheduler.funcAddTaskToReindexDatabaseAsync();

                #endregion

                #region Update Percent

                var varclsBatchService = new clsBatchService();
                // Uses the batch header left by the most recent funcExecuteMigrationAsync run.
                await varclsBatchService.funcDefinePercAsync(_clsBatchHead, true);

                #endregion

                // The source type and connection string are recorded last, after the factory
                // already points at the destination.
                await varclsDataParam.funcSetAsync("SOURCE-DBA-TYPE", varDbaTypeSource, false, false);
                await varclsDataParam.funcSetAsync("SOURCE-DBA-CONSTR", varDbaConStrSource, false, false);

                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception exs)
            {
                // Any exception skips the remaining steps. Steps completed before it, such as the
                // registry write, stay in effect.
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }

            return varclsReturnFunc;
        }
        
        #endregion

        #region Execute Migration Database

        /// <summary>
        /// Opens the current database as the source, creates the destination when it is SQLSRVLOC,
        /// opens the destination and inserts a PLANNED batch header. It then walks pTaskList,
        /// reporting each row before and after its task. A failure to open either database returns
        /// early, while per-task errors are collected and the loop goes on. At the end the batch is
        /// recomputed, removed if it has no items, and both connections are closed in the finally
        /// block.
        /// </summary>
        public async Task<clsReturn> funcExecuteMigrationAsync(DbaConStrModel pclsModel, List<string> pTaskList)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            clsDbaFactory varclsFactory = new clsDbaFactory();

            clsObjWorker varclsObjWorker = new clsObjWorker();

            clsDataBatchHead varclsDataBatch = new clsDataBatchHead();

            intDatabase varclsDbaDestin = null;
            intDatabase varclsDbaSource = null;

            try
            {
                varclsDbaSource = await new clsDbaFactory().funcGetClassAsync();

                varclsReturnFunc = await varclsDbaSource.funcOpenAsync();

                // Returning here still runs the finally block, which closes the source.
                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                // Database events from the source and the destination are both reported against
                // the current _ListIndex.
                varclsDbaSource.EventDbaManager += funcEventDbaManager;

                #region Create Database

                // The database is created whenever the type is SQLSRVLOC. The CREATEDBA entry in
                // pTaskList only decides whether that step's progress row is reported.
                if (clsFunction.IsEqual(pclsModel.DbaType, "SQLSRVLOC"))
                {
                    varclsReturnFunc =
                        await funcCreateSqlSrvLocDbaAsync(
                            pclsModel.DbaType,
                            pclsModel.DbaName,
                            pclsModel.DbaGuid,
                            pTaskList
                        );

                    if (varclsReturnFunc.HasError) { return varclsReturnFunc; }
                }

                #endregion

                // The destination connection string overwrites the caller's pclsModel.DbaConStr.
                pclsModel.DbaConStr = clsDataGeral.funcGetDbaStrCon(pclsModel);

                varclsDbaDestin = await varclsFactory.funcGetClassAsync(pclsModel);

                varclsReturnFunc = await varclsDbaDestin.funcOpenAsync();

                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                varclsDbaDestin.EventDbaManager += funcEventDbaManager;

                string varBthDescrt = "Migração de dados : " + varclsDbaSource.funcGetDbaType() +" -> "+ varclsDbaDestin.funcGetDbaType();

                // The batch starts as PLANNED with zero items. The inserted row that comes back is
                // what carries BthId to the copy calls, which tie scheduled tasks to it.
                _clsBatchHead = new BatchHead()
                {
                    BthAction = "MIGRATION",
                    BthStatus = "PLANNED",

                    BthItems = "0",
                    BthPerc = "0",
                    BthDescrt = varBthDescrt,

                    BthTasker = "X"
                };

                _clsBatchHead = await varclsDataBatch.funcInsertAsync(_clsBatchHead);
                
                #region Create Table and Copy Data

                // CREATEDBA is skipped but still counted, because funcCreateSqlSrvLocDbaAsync
                // reports it at index 0. Example: for [CREATEDBA, INIT-SOURCE, …] INIT-SOURCE
                // reports at index 1, which assumes CREATEDBA is first in the list.
                this._ListIndex = 0;

                foreach (string varItemTask in pTaskList)
                {
                    if (varItemTask.Equals("CREATEDBA"))
                    {
                        this._ListIndex++;
                        continue;
                    }

                    varclsObjWorker = new clsObjWorker()
                    {
                        ObjclsReturn = varclsReturnFunc,

                        ObjListIndex = this._ListIndex,

                        ObjImgIndex = 1,
                        ObjMessage = "Processando tarefa ..."
                    };

                    this._clsBackWorker.ReportProgress(0, varclsObjWorker);

                    // The buffer is reset before each task so that cached objects do not carry
                    // over between tables.
                    clsObjectBuffer.funcResetBuffer();

                    clsReturn varclsReturn = new clsReturn();

                    if (varItemTask.Equals("INIT-SOURCE"))
                    {
                        varclsReturn = await varclsDbaSource.funcInitializeAsync(true, true);

                        if (varclsReturn.HasError)
                        {
                            varclsReturnFunc.AddRange(varclsReturn.Messages);
                        }
                    }
                    else if (varItemTask.Equals("INIT-DESTIN"))
                    {
                        varclsReturn = await varclsDbaDestin.funcInitializeAsync(true);

                        if (varclsReturn.HasError)
                        {
                            varclsReturnFunc.AddRange(varclsReturn.Messages);
                        }
                    }
                    else if (varItemTask.Contains("TABLE"))
                    {
                        string varTableName = varItemTask.Replace("TABLE-", "");

                        varclsReturn =
                            await funcCopyTableAsync(
                                this._ListIndex,
                                varTableName,
                                varclsDbaSource,
                                varclsDbaDestin,
                                _clsBatchHead
                            );

                        if (varclsReturn.HasError)
                        {
                            varclsReturnFunc.AddRange(varclsReturn.Messages);
                        }
                    }
                    else if (varItemTask.Contains("FOLDER"))
                    {
                        string varFolderName = varItemTask.Replace("FOLDER-", "");

                        varclsReturn =
                            await funcCopyFolderAsync(
                                this._ListIndex, 
                                varFolderName,
                                varclsDbaDestin,
                                _clsBatchHead
                            );

                        if (varclsReturn.HasError)
                        {
                            varclsReturnFunc.AddRange(varclsReturn.Messages); 
                        }
                    }

                    // ObjclsReturn carries the accumulated results of the whole run, while the
                    // message and image come from this task only.
                    varclsObjWorker = new clsObjWorker()
                    {
                        ObjclsReturn = varclsReturnFunc,
                        ObjListIndex = this._ListIndex
                    };

                    // A warning is checked first, so a task with both a warning and an error shows
                    // the warning and image 4.
                    if (varclsReturn.HasWarning)
                    {
                        varclsObjWorker.ObjMessage = varclsReturn.FirstWarningMessage();
                        varclsObjWorker.ObjImgIndex = 4;
                    }
                    else if (varclsReturn.HasError)
                    {
                        varclsObjWorker.ObjMessage = varclsReturn.FirstErrorMessage();
                        varclsObjWorker.ObjImgIndex = 3;
                    }
                    else
                    {
                        varclsObjWorker.ObjMessage = "Processado com sucesso.";
                        varclsObjWorker.ObjImgIndex = 2;
                    }

                    this._clsBackWorker.ReportProgress(0, varclsObjWorker);

                    this._ListIndex++;
                }

                #endregion

                #region Set Batch State

                var varclsBatchService = new clsBatchService();
                // The batch is recomputed from its stored id, and its refreshed header replaces
                // the static one.
                _clsBatchHead = await varclsBatchService.funcDefinePercAsync(_clsBatchHead.BthId);
                
                #endregion

                #region Clear Batch

                // A batch whose recomputed item count is zero or less is deleted, so only batches
                // with items remain.
                if (clsFunction.funcConvStrToLong(_clsBatchHead.BthItems) <= 0)
                {
                    await varclsDataBatch.funcDeleteAsync(_clsBatchHead);
                }

                #endregion
            }
            catch (Exception exs)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }
            finally
            {
                // The destination is closed before the source. Either one can still be null if an
                // exception came before it was assigned.
                if (varclsDbaDestin != null) 
                    await varclsDbaDestin.funcCloseAsync();

                if (varclsDbaSource != null)
                    await varclsDbaSource.funcCloseAsync();
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Turns a database event into a progress row for the current task. Events with an empty
        /// message are ignored. The ratio is formatted with P, so under a typical culture TaskPoint
        /// 25 and TaskCount 200 give 0.125 and "msg [ 12.50 % ]". A fresh clsReturn is sent so that
        /// accumulated messages are not repeated.
        /// </summary>
        private void funcEventDbaManager(object sender, EventDataBaseEventArgs e)
        {
            if (e == null) return;

            if (clsFunction.IsEmpty(e.RetMessage)) return;

            double varPerc = (Convert.ToDouble(e.TaskPoint) / Convert.ToDouble(e.TaskCount));

            string varStrMessage = String.Format("{0} [ {1:P} ]", e.RetMessage, varPerc);

            var varclsObjWorker = new clsObjWorker()
            {
                ObjclsReturn = new clsReturn() ,

                ObjListIndex = this._ListIndex,

                ObjImgIndex = 1,
                ObjMessage = varStrMessage
            };

            this._clsBackWorker.ReportProgress(0, varclsObjWorker);
        }

        #endregion

        #region Create Sql Srv Loc Database

        #region III. Paths

        /// <summary>
        /// Drops a SQLSRVLOC database; any other type returns an empty result without changes. The
        /// given connection is closed first. A second connection, whose string is built with an
        /// empty database name as in funcCreateSqlSrvLocDbaAsync, then deletes the database only if
        /// it exists.
        /// </summary>
        private async Task<clsReturn> funcDeleteSqlSrvLocDbaAsync(intDatabase pDbaDestin)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            clsDbaFactory varclsFactory = new clsDbaFactory();

            try
            {
                string varDbaType = pDbaDestin.funcGetDbaType();
                string varDbaName = pDbaDestin.funcGetDbaName();
                string varDbaGuid = pDbaDestin.funcGetDbaGuid();

                if (!(varDbaType.Equals("SQLSRVLOC"))) { return varclsReturnFunc; }

                varclsReturnFunc = await pDbaDestin.funcCloseAsync();
                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                string varConStr = clsDataGeral.funcGetDbaStrCon(varDbaType, "");

                var varclsDbaDestin =
                    await varclsFactory.funcGetClassAsync(varDbaType, varConStr, varDbaName, varDbaGuid);

                varclsReturnFunc = await varclsDbaDestin.funcOpenAsync();
                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                if (await varclsDbaDestin.funcIsDbaExistAsync())
                {
                    varclsReturnFunc = await varclsDbaDestin.funcDeleteDataBaseAsync();
                    if (varclsReturnFunc.HasError) { return varclsReturnFunc; }
                }

                await varclsDbaDestin.funcCloseAsync();
            }
            catch (Exception exs)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Ensures a SQLSRVLOC database exists. It opens a connection built with an empty name and,
        /// if the database already exists, closes it and returns success. Otherwise it creates the
        /// database, closes, and then opens and closes a connection built with pDbaName to check
        /// that the new database can be opened. Progress is reported at row 0 only when pTaskList
        /// contains CREATEDBA.
        /// </summary>
        private async Task<clsReturn> funcCreateSqlSrvLocDbaAsync(string pDbaType, string pDbaName, string pDbaGuid, List<string> pTaskList)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            clsDbaFactory varclsFactory = new clsDbaFactory();

            // FirstOrDefault returns null when CREATEDBA is absent, and IsNullOrEmpty below treats
            // that as no progress row.
            string varTaskToCreateDba = pTaskList.FirstOrDefault(r => r.Equals("CREATEDBA"));

            try
            {
                var varclsObjWorker = new clsObjWorker()
                {
                    ObjclsReturn = varclsReturnFunc,

                    ObjListIndex = 0,

                    ObjImgIndex = 1,
                    ObjMessage = "Processando tarefa ..."
                };

                if (!string.IsNullOrEmpty(varTaskToCreateDba))
                {
                    this._clsBackWorker.ReportProgress(0, varclsObjWorker);
                }

                clsObjectBuffer.funcResetBuffer();

                string varConStr = clsDataGeral.funcGetDbaStrCon(pDbaType, "");

                var varclsDbaDestin =
                    await varclsFactory.funcGetClassAsync(pDbaType, varConStr, pDbaName, pDbaGuid);

                varclsReturnFunc = await varclsDbaDestin.funcOpenAsync();

                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                // An existing database counts as success, so the finally block reports "Processado
                // com sucesso." for it.
                if (await varclsDbaDestin.funcIsDbaExistAsync()) {
                    await varclsDbaDestin.funcCloseAsync();
                    return varclsReturnFunc;
                }

                varclsReturnFunc = await varclsDbaDestin.funcCreateDataBaseAsync();

                // The connection is closed before the creation error is returned so it is not left
                // open.
                if (varclsReturnFunc.HasError) { await varclsDbaDestin.funcCloseAsync(); return varclsReturnFunc; }

                varclsReturnFunc = await varclsDbaDestin.funcCloseAsync();

                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                varConStr = clsDataGeral.funcGetDbaStrCon(pDbaType, pDbaName);

                varclsDbaDestin = await varclsFactory.funcGetClassAsync(pDbaType, varConStr, pDbaName, pDbaGuid);

                varclsReturnFunc = await varclsDbaDestin.funcOpenAsync();

                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }

                varclsReturnFunc = await varclsDbaDestin.funcCloseAsync();

                if (varclsReturnFunc.HasError) { return varclsReturnFunc; }
            }
            catch (Exception exs)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }
            finally
            {
                // Runs for every exit, early returns included, and reports the final state with
                // warnings taking precedence over errors.
                var varclsObjWorker = new clsObjWorker()
                {
                    ObjclsReturn = varclsReturnFunc,
                    ObjListIndex = 0
                };

                if (varclsReturnFunc.HasWarning)
                {
                    varclsObjWorker.ObjMessage = varclsReturnFunc.FirstWarningMessage();
                    varclsObjWorker.ObjImgIndex = 4;
                }
                else if (varclsReturnFunc.HasError)
                {
                    varclsObjWorker.ObjMessage = varclsReturnFunc.FirstErrorMessage();
                    varclsObjWorker.ObjImgIndex = 3;
                }
                else
                {
                    varclsObjWorker.ObjMessage = "Processado com sucesso.";
                    varclsObjWorker.ObjImgIndex = 2;
                }

                if (!string.IsNullOrEmpty(varTaskToCreateDba))
                {
                    this._clsBackWorker.ReportProgress(0, varclsObjWorker);
                }
            }

            return varclsReturnFunc;
        }

        #endregion

        #endregion

        #region Step2 - Load Tasks

        #region Load Tasks

        /// <summary>
        /// Fills an empty ListView with the migration steps and returns true; a ListView that
        /// already has rows is left alone and false is returned. The order is: optional CREATEDBA,
        /// INIT-SOURCE, INIT-DESTIN, the source tables sorted by name minus the excluded ones, one
        /// folder per filial, and TaskAction last. Each item's Tag holds the task string, and each
        /// item starts with image 0 and "Não iniciado".
        /// </summary>
        public async Task<bool> funcLoadTasksAsync(ListView pListView, bool pTaskCreateDba)
        {
            if (pListView.Items.Count > 0) { return false; }

            clsFileManager varFileManager = new clsFileManager();

            var varclsTableModelList = new List<clsAbsEngineer.clsDbaTableItemModel>();

            // The database object is disposed as soon as its table list has been read.
            using (var varclsDatabase = await new clsDbaFactory().funcGetClassAsync())
            {
                varclsTableModelList = await varclsDatabase.funcGetTablesAsync();
            }

            varclsTableModelList = varclsTableModelList.OrderBy(r => r.TableName).ToList();

            int varCounter = 0;

            if (pTaskCreateDba)
            {
                varCounter += 1;

                ListViewItem varRegCreateDba = new ListViewItem(string.Format("STEP{0}", varCounter));
                
                varRegCreateDba.Text = "Criar banco de dados 20x mais rápido";
                varRegCreateDba.SubItems.Add("Não iniciado");
                varRegCreateDba.ImageIndex = 0;
                varRegCreateDba.Tag = "CREATEDBA";

                pListView.Items.Add(varRegCreateDba);
            }


            varCounter += 1;

            ListViewItem varRegSource = new ListViewItem(string.Format("STEP{0}", varCounter));

            varRegSource.Text = "Analisar tabelas e indices de dados de origem";
            varRegSource.SubItems.Add("Não iniciado");
            varRegSource.ImageIndex = 0;
            varRegSource.Tag = "INIT-SOURCE";

            pListView.Items.Add(varRegSource);

            varCounter += 1;

            ListViewItem varRegDestin = new ListViewItem(string.Format("STEP{0}", varCounter));

            varRegDestin.Text = "Criar tabelas e indices de dados no destino";
            varRegDestin.SubItems.Add("Não iniciado");
            varRegDestin.ImageIndex = 0;
            varRegDestin.Tag = "INIT-DESTIN";

            pListView.Items.Add(varRegDestin);

            foreach (var varclsItemTable in varclsTableModelList)
            {
                // Tables whose names contain "_OLD", and the named tables, get no migration step.
                if (clsFunction.Contains(varclsItemTable.TableName, "_OLD", true)) { continue; }
                if (clsFunction.IsEqual(varclsItemTable.TableName, "DOCLIST", true)) { continue; }
                if (clsFunction.IsEqual(varclsItemTable.TableName, "BATCHITEM", true)) { continue; }
                if (clsFunction.IsEqual(varclsItemTable.TableName, "DOCQUEUE", true)) { continue; }
                // TaskAction is listed once, as the last step below.
                if (clsFunction.IsEqual(varclsItemTable.TableName, "TASKACTION", true)) { continue; }

                varCounter += 1;

                ListViewItem varRegTableItem = new ListViewItem(string.Format("STEP{0}", varCounter));

                varRegTableItem.Text = "Migrar tabela " + varclsItemTable.TableName;
                varRegTableItem.SubItems.Add("Não iniciado");
                varRegTableItem.ImageIndex = 0;
                varRegTableItem.Tag = "TABLE-" + varclsItemTable.TableName;

                pListView.Items.Add(varRegTableItem);
            }

            // Adds one folder step per filial, using the folder derived from its CNPJ. The Tag
            // keeps the full path, and only the text is shortened.
            foreach (var varclsItem in await new clsDataFilial().funcGetListAsync(true, false))
            {
                string varFolderPath = varFileManager.funcGetFolderPath(varclsItem.CNPJ);
                varFolderPath = clsFunction.funcFixFilePath(varFolderPath);

                string varFileName = varFolderPath;

                // Example: "C:\Data\SLFProfile\X" is shown as "...\SLFProfile\X". A path that
                // starts with SLFProfile (index 0) is shown unchanged.
                int varRegIndex = varFileName.IndexOf("SLFProfile");

                if (varRegIndex > 0)
                {
                    varFileName = "...\\" + varFileName.Substring(varRegIndex);
                }

                varCounter += 1;

                ListViewItem varRegTableItem = new ListViewItem(string.Format("STEP{0}", varCounter));

                varRegTableItem.Text = "Migrar Diretório " + varFileName;
                varRegTableItem.SubItems.Add("Não iniciado");
                varRegTableItem.ImageIndex = 0;
                varRegTableItem.Tag = "FOLDER-" + varFolderPath;

                pListView.Items.Add(varRegTableItem);
            }

            varCounter += 1;

            ListViewItem varRegTaskAction = new ListViewItem(string.Format("STEP{0}", varCounter));

            varRegTaskAction.Text = "Migrar tabela TaskAction";
            varRegTaskAction.SubItems.Add("Não iniciado");
            varRegTaskAction.ImageIndex = 0;
            // funcCopyTableAsync upper-cases this name to TASKACTION, which exempts it from
            // scheduling, so this table is always copied inline.
            varRegTaskAction.Tag = "TABLE-TaskAction";

            pListView.Items.Add(varRegTaskAction);

            return true;
        }
        
        #region III. Paths

        /// <summary>
        /// Counts the rows with COUNT(*) on the lower-cased table name. On failure it returns
        /// 999999, unless IsAdmin, in which case the exception is rethrown. Because 999999 exceeds
        /// both row limits, a table whose count fails is queued as a scheduled task unless it is
        /// TaskAction.
        /// </summary>
        private async Task<long> funcGetTotalRowsAsync(intDatabase pDataSource, string pTableName)
        {
            long varTotalRows = 999999;

            try
            {
                string varStrSql = "Select COUNT(*) from " + pTableName.ToLower();
                varTotalRows = Convert.ToInt64(await pDataSource.funcEscalarAsync(varStrSql));
            }
            catch
            {
                if (clsFunction.IsAdmin) { throw; }
                varTotalRows = 999999;
            }

            return varTotalRows;
        }

        /// <summary>
        /// Copies one table, inline or by scheduling. The limit is 10000 rows when the destination
        /// ignores duplicates for the table, and 5000 otherwise. Example: 7000 rows with no
        /// duplicate ignoring gives 7000 &gt; 5000, so a scheduled task tied to the batch is
        /// created; with duplicate ignoring the table is copied inline. TaskAction is always copied
        /// inline.
        /// </summary>
        private async Task<clsReturn> funcCopyTableAsync(int pListIndex, string pTableName, intDatabase pDataSource, intDatabase pDataDestin, BatchHead pclsBatch)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                clsObjectBuffer.funcResetBuffer();

                int varTotalLimit = 10000;

                if (! (await pDataDestin.funcHasIgnoreDuplicAsync(pTableName)) )
                {
                    varTotalLimit = 5000;
                }

                #region Create Task

                long varTotalRows = await funcGetTotalRowsAsync(pDataSource, pTableName);

                string varTableName = pTableName.ToUpper();

                if ((varTotalRows > varTotalLimit) && (!varTableName.Equals("TASKACTION")))
                {
                    var varclsTaskScheduler = new clsTaskScheduler();

                    var varReturn = 
                        await varclsTaskScheduler.funcCreateTaskToMigrationAsync("TABLE", pTableName, pclsBatch.BthId);

                    varclsReturnFunc.AddRange(varReturn.Messages);

                    return varclsReturnFunc;
                }

                #endregion

                #region Transfer

                srv.fiscal.io.clsTableMigration varclsTableMigration = new srv.fiscal.io.clsTableMigration();
                // Status events from the copy are reported against the row index carried in each
                // event.
                varclsTableMigration.MigrationStatusProcess += funcMigrationStatusProcess;

                clsReturn varclsReturn = await varclsTableMigration.funcCopyTableAsync(pListIndex, pTableName, pDataSource, pDataDestin);
                varclsReturnFunc.AddRange(varclsReturn.Messages);

                #endregion
            }
            catch (Exception exs)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// A folder that does not exist returns an empty, successful result. An existing folder is
        /// always queued as a scheduled task tied to the batch and is never copied inline.
        /// </summary>
        private async Task<clsReturn> funcCopyFolderAsync(int pListIndex, string pFolderName, intDatabase pDataDestin, BatchHead pclsBatch)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                DirectoryInfo varDir = new DirectoryInfo(pFolderName);

                if (!varDir.Exists) { return varclsReturnFunc; }

                var varclsTaskScheduler = new clsTaskScheduler();

                var varReturn = await varclsTaskScheduler.funcCreateTaskToMigrationAsync("FOLDER", pFolderName, pclsBatch.BthId);

                varclsReturnFunc.AddRange(varReturn.Messages);
            }
            catch (Exception exs)
            {
                varclsReturnFunc.AddMessage(new clsMessage("E", "9999", exs.Message, exs, ""));
            }

            return varclsReturnFunc;
        }

        /// <summary>
        /// Joins the messages of the exception chain with " - ". The null case returns "", so the
        /// result ends with a separator. Example: outer "A" with inner "B" gives "A - B - ".
        /// </summary>
        private string funcGetExceptionMessage(Exception pException)
        {
            string varRetMessage = string.Empty;

            if (pException == null) { return varRetMessage; }

            varRetMessage = pException.Message;

            varRetMessage += " - " + funcGetExceptionMessage(pException.InnerException);

            return varRetMessage;
        }

        /// <summary>
        /// Reports a 1-based page range. Example: page 500, total 1200, start 1000 gives an end of
        /// 1500, clamped to 1200, so the text is "Processando de [ 1001 até 1200 ] em 1200
        /// registros ...". When the total is below the page size only the start and the total are
        /// shown.
        /// </summary>
        private void funcShowItemStatus(int pListIndex, long pPageSize, long pTotalRows, long pStartPoint)
        {
            string varPageRows = string.Empty;

            if (pTotalRows >= pPageSize)
            {
                long varEndPoint = pStartPoint + pPageSize;
                if (varEndPoint > pTotalRows) { varEndPoint = pTotalRows; }

                varPageRows = string.Format("{0} até {1} ] em {2} registros ...", pStartPoint + 1 , varEndPoint, pTotalRows);
            }
            else
            {
                varPageRows = string.Format("{0} até {1} ] ...", pStartPoint + 1, pTotalRows);
            }

            clsObjWorker varclsObjWorker = new clsObjWorker()
            {
                ObjMessage = "Processando de [ " + varPageRows,
                ObjListIndex = pListIndex,
            };

            this._clsBackWorker.ReportProgress(0, varclsObjWorker);
        }

        /// <summary>
        /// Forwards a table-migration status to the worker. Exceptions while reporting are
        /// swallowed unless IsAdmin, in which case they are rethrown.
        /// </summary>
        private void funcMigrationStatusProcess(object sender, srv.fiscal.io.MigrationStatusProcessEventArgs e)
        {
            try
            {
                clsObjWorker varclsObjWorker = new clsObjWorker();

                varclsObjWorker.ObjMessage = e.Message;
                varclsObjWorker.ObjListIndex = e.ObjIndex;

                this._clsBackWorker.ReportProgress(0, varclsObjWorker);
            }
            catch (Exception)
            {
                if (clsFunction.IsAdmin) { throw; }
            }
        }

        #endregion
        
        #endregion

        #endregion
    }
}
