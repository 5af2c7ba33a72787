/*
 * Runs one scheduled task by its Action: a user SQL or shell command, a reindex or backup of the
 * program's database, a zip of the companies' profile folders, one step of a database migration,
 * or the inbound read of a channel. Most branches catch their failures and return them as messages
 * in a clsReturn; the database branch has no catch, so its exceptions reach the caller. The
 * optional tracer records each custom command and is handed on to the channel reader.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// What one task does, by its Action.
    /// </summary>
    public class clsTaskFunction
    {
        /// <summary>
        /// May be null; it is used here only through ?. and is passed to the channel reader as
        /// given.
        /// </summary>
        private readonly clsTraceService _Tracer;

        public clsTaskFunction(clsTraceService pTracer)
        {
            _Tracer = pTracer;
        }

        public async Task<clsReturn> funcExecuteAsync(TaskAction pTask)
        {
            // The Action is upper-cased before matching, so the stored case does not matter.
            // Reindex and backup share one method, told apart by its flag; an Action that matches
            // no constant falls out of the switch into the error below.
            switch (clsFunction.funcGetValue(pTask.Action).ToUpper())
            {
                case clsTaskScheduler.consCustomTask: return await funcTaskCustomAsync(pTask);
                case clsTaskScheduler.consReindexTask: return await funcTaskDatabaseAsync(false);
                case clsTaskScheduler.consBackupDbaTask: return await funcTaskDatabaseAsync(true);
                case clsTaskScheduler.consBackupSlfTask: return funcTaskBackupSlfProfile();
                case clsTaskScheduler.consMigrationTask: return await funcTaskMigrationAsync(pTask);
                case clsChannelManager.consChannelTask: return await new clsChannelManager().funcReadInboundAsync(pTask, _Tracer);
            }
            clsReturn varclsReturnFunc = new clsReturn();
            varclsReturnFunc.AddError("9999", "Tarefa desconhecida: " + pTask.Action, null);
            return varclsReturnFunc;
        }

        #region [CUSTOM]

        /// <summary>
        /// A user task: "SQL" runs CmdStr on the program's database, "CMD" as a command of this
        /// machine (its exit code 0 is success); what came back is in the messages and under the
        /// value "Result".
        /// </summary>
        public async Task<clsReturn> funcTaskCustomAsync(TaskAction pTask)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // DocKey picks the kind of command, ignoring case, and CmdStr holds its text.
                if (clsFunction.IsEqual(pTask.DocKey, "SQL", true))
                {
                    using (intDatabase varDatabase = await new clsDbaFactory().funcGetClassAsync())
                    {
                        // Result holds the row count that the program's database reports for the
                        // statement.
                        int varRows = await varDatabase.funcExecuteAsync(pTask.CmdStr);
                        varclsReturnFunc.AddValue("Result", varRows);
                        varclsReturnFunc.AddMessage(new clsMessage("I", "", "Comando SQL executado: " + varRows + " registro(s).", null));
                    }
                }
                else if (clsFunction.IsEqual(pTask.DocKey, "CMD", true))
                {
                    // On Unix and macOS the command runs through /bin/sh -c with its double quotes
                    // escaped, so the whole text stays one argument; on Windows it follows cmd.exe
                    // /c unchanged.
                    bool varIsUnix = Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX;
                    ProcessStartInfo varInfo = new ProcessStartInfo(varIsUnix ? "/bin/sh" : "cmd.exe", (varIsUnix ? "-c \"" + pTask.CmdStr.Replace("\"", "\\\"") + "\"" : "/c " + pTask.CmdStr))
                    {
                        // UseShellExecute must be false for the output and error streams to be
                        // redirected; no console window is created.
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true
                    };
                    using (Process varProcess = Process.Start(varInfo))
                    {
                        // Both streams start being read before the wait, so a child that fills one
                        // pipe's buffer is not left blocked while the wait never returns.
                        Task<string> varOutput = varProcess.StandardOutput.ReadToEndAsync();
                        Task<string> varError = varProcess.StandardError.ReadToEndAsync();
                        // WaitForExit blocks, so it runs on a pool thread and this method only
                        // awaits it.
                        await Task.Run(() => varProcess.WaitForExit());
                        // Standard output becomes Result even when the exit code is not zero. The
                        // error stream is used only in the failure message, whose number is the
                        // exit code.
                        varclsReturnFunc.AddValue("Result", (await varOutput).Trim());
                        if (varProcess.ExitCode == 0)
                            varclsReturnFunc.AddMessage(new clsMessage("I", "", "Comando CMD executado: " + (await varOutput).Trim(), null));
                        else
                            varclsReturnFunc.AddError(varProcess.ExitCode.ToString(), "Comando CMD terminou com o código " + varProcess.ExitCode + ": " + (await varError).Trim(), null);
                    }
                }
                else
                {
                    varclsReturnFunc.AddError("9999", "Tipo de comando desconhecido: " + pTask.DocKey, null);
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            // Traced after the try, so a failed or thrown command is traced too, with its text and
            // all its messages.
            _Tracer?.funcAddTrace(pTask.DocKey, pTask.CmdStr + " -> " + varclsReturnFunc.funcGetAllMessageResult(true));
            return varclsReturnFunc;
        }

        #endregion

        #region [SYSTEM]

        private static string funcGetBackupFolder()
        {
            // Backups live under the data folder. CreateDirectory does nothing when the folder
            // already exists, so every backup can call this.
            string varFolder = Path.Combine(new clsFileManager().funcGetDataFolder(), "Backup");
            Directory.CreateDirectory(varFolder);
            return varFolder;
        }

        /// <summary>
        /// The backup (into the Backup folder) or the reindex of the program's database, as its
        /// engine offers them.
        /// </summary>
        private async Task<clsReturn> funcTaskDatabaseAsync(bool pBackup)
        {
            using (intDatabase varDatabase = await new clsDbaFactory().funcGetClassAsync())
            {
                // The engine's own reindex or backup gives the result. There is no catch here, so
                // a failure to open the database or write the file reaches the caller of
                // funcExecuteAsync.
                if (!pBackup) return await varDatabase.funcReindexAsync();
                // The file name is the database name plus a timestamp to the second, so backups
                // made at different times keep separate files.
                return await varDatabase.funcBackupAsync(Path.Combine(funcGetBackupFolder(), varDatabase.funcGetDbaName() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak"));
            }
        }

        /// <summary>
        /// The companies' profile folders (SLFProfile) into one zip of the Backup folder.
        /// </summary>
        private clsReturn funcTaskBackupSlfProfile()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                string varSource = Path.Combine(new clsFileManager().funcGetDataFolder(), "SLFProfile");
                // Created first so that a data folder without profiles still yields a zip, an
                // empty one, instead of a missing-folder error.
                Directory.CreateDirectory(varSource);
                string varFile = Path.Combine(funcGetBackupFolder(), "SLFProfile_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");
                // The zip holds the folder's contents with paths relative to SLFProfile, not the
                // folder itself.
                ZipFile.CreateFromDirectory(varSource, varFile);
                varclsReturnFunc.AddMessage(new clsMessage("I", "", "Cópia de segurança dos perfis: " + varFile, null));
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// A migration task of clsDbaWizard: "TABLE" copies the table CmdStr from the source
        /// database (parameters SOURCE-DBA-TYPE / SOURCE-DBA-CONSTR) into the program's database;
        /// "FOLDER" copies the profile folder CmdStr into this data folder's profile of the same
        /// company, leaving the files already there.
        /// </summary>
        private async Task<clsReturn> funcTaskMigrationAsync(TaskAction pTask)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                if (clsFunction.IsEqual(pTask.DocKey, "TABLE", true))
                {
                    clsDataParameter varclsDataParam = new clsDataParameter();
                    // The source database's type and connection string come from parameters; the
                    // connection string is stored encrypted and is decrypted here.
                    string varType = await varclsDataParam.funcGetAsync("SOURCE-DBA-TYPE", false, false);
                    string varConStr = clsDbaFactory.funcDecryptConStr(await varclsDataParam.funcGetAsync("SOURCE-DBA-CONSTR", false, false));
                    using (intDatabase varSource = await new clsDbaFactory().funcGetClassAsync(varType, varConStr, "", ""))
                    using (intDatabase varDestin = await new clsDbaFactory().funcGetClassAsync())
                    {
                        // Index 0 because the task copies a single table. Its messages and result
                        // are merged into this return, and rows already in the destination stay as
                        // they are.
                        varclsReturnFunc.AddRange(await new clsTableMigration().funcCopyTableAsync(0, pTask.CmdStr, varSource, varDestin));
                    }
                }
                else if (clsFunction.IsEqual(pTask.DocKey, "FOLDER", true))
                {
                    DirectoryInfo varSource = new DirectoryInfo(clsFunction.funcFixFilePath(pTask.CmdStr));
                    // The destination is the folder path that clsFileManager gives for the source
                    // folder's own name, so a company folder lands under the same name here.
                    string varDestin = new clsFileManager().funcGetFolderPath(varSource.Name);
                    int varCount = 0;
                    // A missing source folder copies nothing and still reports zero files.
                    foreach (FileInfo varFile in varSource.Exists ? varSource.GetFiles("*", SearchOption.AllDirectories) : new FileInfo[0])
                    {
                        // The relative path is found by cutting off the source folder and the
                        // leading separator: source .../ABC and file .../ABC/xml/a.xml give
                        // xml/a.xml under the destination.
                        string varTarget = Path.Combine(varDestin, varFile.FullName.Substring(varSource.FullName.Length).TrimStart(Path.DirectorySeparatorChar));
                        // Existing files are never overwritten, and only copied files are counted,
                        // so running the task again copies only what is new.
                        if (File.Exists(varTarget)) continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(varTarget));
                        varFile.CopyTo(varTarget);
                        varCount++;
                    }
                    varclsReturnFunc.AddMessage(new clsMessage("I", "", "Diretório " + varSource.FullName + ": " + varCount + " arquivo(s) copiado(s).", null));
                }
                else
                {
                    varclsReturnFunc.AddError("9999", "Migração desconhecida: " + pTask.DocKey, null);
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        #endregion
    }
}
