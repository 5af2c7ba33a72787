/*
 * Provides the installer's commit and uninstall custom actions, each running a fixed series of
 * steps against the session log. Commit creates the updater task from the resolved install folder,
 * calls the market install routine, deletes old desktop shortcuts, runs the startup-entry removal
 * helpers and starts matching services. Uninstall deletes the updater task, calls the market
 * uninstall routine and runs the same startup removal. Every step sits in its own try/catch, so a
 * failure is logged and the next step still runs. One clsReturn gathers each step's messages,
 * which are written to the log when HasMessage reports any.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using WixToolset.Dtf.WindowsInstaller;

using util.fiscal.io;
using srv.fiscal.io;

namespace WIXSetupCustomAction
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult funcCommitted(Session pSession)
        {
            var varclsReturn = new clsReturn();
            var varBaseDir = string.Empty;

            // GetTargetPath needs the session's directory data, which may be unavailable, so a
            // throw is swallowed and the empty path falls through to the CustomActionData fallback
            // below.
            try
            {
                varBaseDir = pSession.GetTargetPath("INSTALLFOLDER");
            }
            catch { }

            // Caso não apresente, formar path pelo Installer
            if (clsFunction.IsEmpty(varBaseDir))
            {
                try
                {
                    // If both sources fail, varBaseDir stays empty and the task path becomes just
                    // \Updater.exe inside quotes.
                    varBaseDir = pSession.CustomActionData.ToString();
                }
                catch { }
            }//if (clsFunction.IsEmpty(varBaseDir)==true)



            //TASK-FISCAL-MONITOR-UPDATER
            pSession.Log("Begin of : Install Tasker FISCAL-MONITOR-UPDATER");
            try
            {
                var varclsUpdaterService = new clsUpdaterService();
                // For a base of C:\Program Files\App this builds "C:\Program
                // Files\App\Updater.exe" with the quotes included, so the space does not split the
                // path.
                var varTaskPath = @"""" + varBaseDir + @"\Updater.exe""";
                varTaskPath = clsFunction.funcFixFilePath(varTaskPath);
                // The returned object replaces the empty one; if funcCreate throws, the exception
                // is added to the original object instead.
                varclsReturn = varclsUpdaterService.funcCreate(varTaskPath);
            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }// try



            if (varclsReturn.HasMessage())
            {
                pSession.Log(varclsReturn.funcGetAllMessageResult(true));
            }//if (varclsReturn.HasMessage())

            varclsReturn.Clear();
            pSession.Log("End of : Install Tasker FISCAL-MONITOR-UPDATER");


            //TASK-FISCAL - Marketing - Removal Date
            pSession.Log("Begin of : Remove Market Uninstaller Date");

            try
            {
                var varclsMarketService = new clsMarketService();
                // Task.Run puts the async call on a thread-pool thread, so the blocking .Result
                // calls don't need the installer's thread to resume the awaited work; a failure
                // surfaces as an AggregateException and is caught below.
                varclsReturn = Task.Run(() => varclsMarketService.funcInstallAsync().Result).Result;
            }
            catch (Exception ex)
            {
                // If Task.Run throws, varclsReturn keeps the object from the previous step, which was
                // cleared above.
                varclsReturn.AddException(ex);
            }// try



            if (varclsReturn.HasMessage())
            {
                pSession.Log(varclsReturn.funcGetAllMessageResult(true));
            }//if (varclsReturn.HasMessage())

            varclsReturn.Clear();
            pSession.Log("End of : Remove Market Uninstaller Date");



            //Remove possiveis atalhos antigos
            pSession.Log("Begin of : Remove Older Desktop link");
            // The try wraps the whole loop, so the first failed delete skips the remaining
            // folders.
            try
            {
                var varPathDesktop = new List<string>();
                // Desktop and DesktopDirectory can resolve to the same path; the Exists check
                // makes the second visit harmless once the file is gone.
                varPathDesktop.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                varPathDesktop.Add(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                varPathDesktop.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));

                foreach (var varItem in varPathDesktop)
                {
                    var varDesktopLink = clsFunction.funcFixFilePath(varItem + @"\" + "Monitor de Documentos Fiscais.lnk");
                    if (System.IO.File.Exists(varDesktopLink)==true)
                    {
                        System.IO.File.Delete(varDesktopLink);
                    }
                }//foreach(var varItem in varPathDesktop)

            }
            catch (Exception ex)
            {
                // varclsReturn is not cleared after the previous step, so any message it still holds
                // is logged again here along with any new error.
                varclsReturn.AddException(ex);
            }// try



            if (varclsReturn.HasMessage())
            {
                pSession.Log(varclsReturn.funcGetAllMessageResult(true));
            }//if (varclsReturn.HasMessage())

            pSession.Log("End of : Remove Older Desktop link");



            //Programar inicialização
            pSession.Log("Begin of : Set Auto Startup on Computer Start");
            // Errors here go straight to the session log rather than into varclsReturn.
            try
            {
                clsStartUpManager.RemoveApplicationFromStartup();

                clsFileManager.RemoveApplicationFromStartup();
            }
            catch (Exception ex)
            {
                pSession.Log("Error " + ex.Message);
            }
            pSession.Log("End of : Set Auto Startup on Computer Start");


            //START SERVICES
            var varServiceList = new ServiceController[0];
            // If listing fails, the empty array created above leaves the loop with nothing to do.
            try { varServiceList = ServiceController.GetServices(); }
            catch (Exception ex) { pSession.Log("Erro ao listar os serviços. " + ex.Message); }
            foreach (var varService in varServiceList)
            {
                var varServiceName = clsFunction.funcGetValue(varService.ServiceName, "");
                try
                {
                    // Only services passing this check against the two markers are started; every
                    // other service is skipped.
                    var varIsFiscalService = clsFunction.Contains(varServiceName, "FISCAL-WORK", "FISCAL-USER");
                    if (varIsFiscalService == false)
                    {
                        continue;
                    }//if (varIsFiscalService==false)

                    // Start throws on a service that is already running, and WaitForStatus throws
                    // if Running is not reached within 10 seconds; both are logged for that
                    // service only and the loop moves on.
                    varService.Start();
                    varService.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
                catch (Exception ex)
                {
                    var varError = "Erro ao iniciar o serviço " + varServiceName;
                    varError = varError + ". " + ex.Message;
                    pSession.Log(varError);
                }
            }//foreach (var varService in varServiceList)

            // Success is returned once the end is reached, whatever the steps logged.
            return ActionResult.Success;
        }


        /// <summary>
        /// Mirrors the commit action without the shortcut and service steps; each step is caught
        /// and logged the same way.
        /// </summary>
        [CustomAction]
        public static ActionResult funcUninstall(Session pSession)
        {
            var varclsReturn = new clsReturn();

            //----> TASK FISCAL - Updater
            pSession.Log("Begin of : Remove Tasker FISCAL-MONITOR-UPDATER");
            try
            {
                var varclsUpdaterService = new clsUpdaterService();
                varclsReturn = varclsUpdaterService.funcDelete();
            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }// try



            if (varclsReturn.HasMessage())
            {
                pSession.Log(varclsReturn.funcGetAllMessageResult(true));
            }//if (varclsReturn.HasMessage())

            varclsReturn.Clear();
            pSession.Log("End of : Remove Tasker FISCAL-MONITOR-UPDATER");



            //TASK-FISCAL - Marketing - Removal Date
            pSession.Log("Begin of : Add Market Uninstaller Date");

            try
            {
                var varclsMarketService = new clsMarketService();
                varclsReturn = Task.Run(() => varclsMarketService.funcUninstallAsync().Result).Result;
            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }// try



            if (varclsReturn.HasMessage())
            {
                pSession.Log(varclsReturn.funcGetAllMessageResult(true));
            }//if (varclsReturn.HasMessage())

            varclsReturn.Clear();
            pSession.Log("End of : Add Market Uninstaller Date");




            //Remover inicialização
            pSession.Log("Begin of : Remove Link of Auto Startup on Computer Start");
            try
            {
                clsStartUpManager.RemoveApplicationFromStartup();

                clsFileManager.RemoveApplicationFromStartup();
            }
            catch (Exception ex)
            {
                pSession.Log("Error " + ex.Message);
            }

            pSession.Log("End of : Remove Link of Auto Startup on Computer Start");


            pSession.Log("End of Custom Action : funcUninstaller");
            return ActionResult.Success;
        }//******************************************************
    }//class CustomActions
}
