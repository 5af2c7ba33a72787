/*
 * Manages one Windows Task Scheduler entry that runs an updater executable at logon and every
 * hour. funcGetTaskModel builds a fresh definition each time it is called. funcCreate uses it to
 * replace any task not running as SYSTEM, trying three principal setups in turn until one
 * registers. funcDelete removes the entry if it exists. Errors are collected in clsReturn instead
 * of being thrown.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using util.fiscal.io;

namespace WIXSetupCustomAction
{
    public class clsUpdaterService
    {
        ///----------------------------------------------------------------------------------
        public clsReturn funcDelete()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                string varTaskName = "FISCAL-MONITOR-UPDATER";
                // A missing task is not an error; in that case the result comes back empty.
                Task varTask = TaskService.Instance.GetTask(varTaskName);
                if (varTask == null)
                {
                    return varclsReturnFunc;
                }
                TaskService.Instance.RootFolder.DeleteTask(varTaskName);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
        public clsReturn funcCreate(string pUpdFile)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                string varTaskName = "FISCAL-MONITOR-UPDATER";
                TaskDefinition varTaskDefinition = this.funcGetTaskModel(pUpdFile);
                Task varTask = TaskService.Instance.GetTask(varTaskName);
                if (varTask != null)
                {
                    // An existing task that already runs as SYSTEM is kept as it is, without
                    // comparing its executable with pUpdFile.
                    if (clsFunction.IsEqual(varTask.Definition.Principal.UserId, "SYSTEM"))
                    {
                        return varclsReturnFunc;
                    }
                    // Any other existing task is deleted first, so the new registration does not
                    // clash with it.
                    TaskService.Instance.RootFolder.DeleteTask(varTaskName);
                }

                try
                {
                    // Each attempt rebuilds the model, so settings from a failed attempt do not
                    // carry over. The third attempt depends on this, because it must run without
                    // the SYSTEM user set here.
                    varTaskDefinition = this.funcGetTaskModel(pUpdFile);
                    varTaskDefinition.Principal.UserId = "SYSTEM";
                    varTaskDefinition.Principal.LogonType = TaskLogonType.ServiceAccount;
                    varTask = TaskService.Instance.RootFolder.RegisterTaskDefinition(varTaskName, varTaskDefinition);
                }
                catch (Exception ex)
                {
                    varclsReturnFunc.AddException(ex);
                }
                // Exceptions pile up in the same result, so a later attempt that registers the task
                // returns a fresh result at once.
                if (!varclsReturnFunc.HasError){ return varclsReturnFunc; }

                // Second attempt: the same SYSTEM user but with interactive-token logon. On
                // success it returns a new empty result, which drops the first attempt's
                // exception.
                try
                {
                    varTaskDefinition = this.funcGetTaskModel(pUpdFile);
                    varTaskDefinition.Principal.UserId = "SYSTEM";
                    varTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;
                    varTask = TaskService.Instance.RootFolder.RegisterTaskDefinition(varTaskName, varTaskDefinition);
                    return new clsReturn();
                }
                catch (Exception ex)
                {
                    varclsReturnFunc.AddException(ex);
                }
                if (!varclsReturnFunc.HasError) { return varclsReturnFunc; }

                // The last attempt keeps the model's default user and uses interactive-token
                // logon. If this one also fails, the result holds all three exceptions.
                try
                {
                    varTaskDefinition = this.funcGetTaskModel(pUpdFile);
                    varTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;
                    varTask = TaskService.Instance.RootFolder.RegisterTaskDefinition(varTaskName, varTaskDefinition);
                    return new clsReturn();
                }
                catch (Exception ex)
                {
                    varclsReturnFunc.AddException(ex);
                }
                if (!varclsReturnFunc.HasError) { return varclsReturnFunc; }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
        public TaskDefinition funcGetTaskModel(string pUpdFile)
        {
            // Triggers and actions are cleared first, so the task has exactly a logon trigger, a
            // time trigger repeating every hour, and one action that runs pUpdFile with fixed
            // arguments at the highest run level.
            TaskDefinition varDefinition = TaskService.Instance.NewTask();
            varDefinition.RegistrationInfo.Description = "Atualizador automático do Lumen Monitor";
            varDefinition.Principal.RunLevel = TaskRunLevel.Highest;
            varDefinition.Triggers.Clear();
            varDefinition.Triggers.Add(new LogonTrigger());
            varDefinition.Triggers.Add(new TimeTrigger()).Repetition.Interval = TimeSpan.FromHours(1);
            varDefinition.Actions.Clear();
            varDefinition.Actions.Add(new ExecAction(pUpdFile, "/silentall -nofreqcheck", null));
            return varDefinition;
        }
        ///----------------------------------------------------------------------------------
    }
}
