/*
 * Collects the IDs to report to the market API from encrypted configuration files in the temporary
 * folder, then posts each ID to an install or an uninstall endpoint. Both public methods start
 * from the buffer read and fall back to the local fingerprint when it gives nothing. They post the
 * IDs one by one, so a failed post does not stop the rest. Everything is gathered in one
 * clsReturn: exceptions from reading the files stay in it, and API results are merged in only when
 * they carry an error.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace WIXSetupCustomAction
{
    public class clsMarketService : clsFiscalApi
    {
        ///----------------------------------------------------------------------------------
        #region Constantes
        ///----------------------------------------------------------------------------------
        private const string consApiService = "v1/market";
        ///----------------------------------------------------------------------------------
        #endregion
        ///----------------------------------------------------------------------------------
        #region performing Market Service Install & Uninstall
        ///----------------------------------------------------------------------------------
        public async Task<clsReturn> funcInstallAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // The buffer result becomes the returned result, so a malformed file skipped
                // during the read still shows up as an error here even when every post succeeds.
                varclsReturnFunc = this.funcGetFingerPrintListFromBuffer();
                List<string> varFPList = varclsReturnFunc.GetObject<List<string>>("FingerPrintList");
                // No list comes back when the temporary folder is missing or the read threw. This
                // check and the next one then leave only the local fingerprint to post.
                if (varFPList == null)
                {
                    varFPList = new List<string>();
                }

                if (varFPList.Count <= 0)
                {
                    varFPList.Add(clsFingerPrint.Get());
                }

                string varApiUrlService = "v1/market/install/";
                foreach (string varFP in varFPList)
                {
                    // Each ID gets its own post. A failed post is merged into the result and the
                    // loop moves on, so with IDs [A, B] and A failing, B is still posted.
                    if (clsFunction.IsEmpty(varFP)){ continue; }
                    clsReturn varclsReturnApi = await this.funcApiPostAsync(varApiUrlService, varFP);
                    if (varclsReturnApi.HasError)
                    {
                        varclsReturnFunc.AddRange(varclsReturnApi);
                    }
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
        private clsReturn funcGetFingerPrintListFromBuffer()
        {
            // Reads every Configuration_*.bin at the top level of the temporary folder, decrypts
            // it to JSON and collects the distinct non-empty IDs, leaving out MONITOR. With files
            // holding A, A and MONITOR, the list is [A].
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                clsFileManager varclsFileManagerTemp = new clsFileManager();
                List<string> varFPList = new List<string>();
                clsSecurity varclsSecurity = new clsSecurity();

                string varFolderPathTmp = varclsFileManagerTemp.funcGetTemporaryFolder();
                // Returns without storing a FingerPrintList value, which the callers handle as an
                // empty list.
                if (!Directory.Exists(varFolderPathTmp)){ return varclsReturnFunc; }

                foreach (var varFileFullName in Directory.GetFiles(varFolderPathTmp, "Configuration_*.bin", SearchOption.TopDirectoryOnly))
                {
                    string varContent = System.IO.File.ReadAllText(varFileFullName);
                    // Empty files, and files that decrypt to nothing, are skipped without adding
                    // an error, unlike malformed JSON.
                    if (clsFunction.IsEmpty(varContent)) { continue; }
                    string varJText = varclsSecurity.funcDecryptSymetric(varContent, false);
                    if (clsFunction.IsEmpty(varJText)) { continue; }

                    // Malformed JSON is reported and its file skipped; the other files are still read.
                    Configuration varConfig = null;
                    try { varConfig = JsonConvert.DeserializeObject<Configuration>(varJText); }
                    catch (JsonException ex) { varclsReturnFunc.AddException(ex); continue; }
                    // List.Contains uses ordinal, case-sensitive equality, so two IDs that differ
                    // only in case are both kept.
                    if (varConfig != null && !clsFunction.IsEmpty(varConfig.ID) && !clsFunction.IsEqual(varConfig.ID, "MONITOR", true) && !varFPList.Contains(varConfig.ID))
                    {
                        varFPList.Add(varConfig.ID);
                    }
                }

                // Ensures there is at least one ID when the folder exists but no file gave a
                // usable ID.
                if (varFPList.Count <= 0)
                {
                    varFPList.Add(clsFingerPrint.Get());
                }
                varclsReturnFunc.AddValue("FingerPrintList", varFPList);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
        private class Configuration { public string ID { get; set; } }
        ///----------------------------------------------------------------------------------
        public async Task<clsReturn> funcUninstallAsync()
        {
            // Works the same way as funcInstallAsync and differs only in the endpoint the IDs are
            // posted to.
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                varclsReturnFunc = this.funcGetFingerPrintListFromBuffer();
                List<string> varFPList = varclsReturnFunc.GetObject<List<string>>("FingerPrintList");
                if (varFPList == null)
                {
                    varFPList = new List<string>();
                }

                if (varFPList.Count <= 0)
                {
                    varFPList.Add(clsFingerPrint.Get());
                }

                string varApiUrlService = "v1/market/uninstall/";
                foreach (string varFP in varFPList)
                {
                    if (clsFunction.IsEmpty(varFP)) { continue; }
                    clsReturn varclsReturnApi = await this.funcApiPostAsync(varApiUrlService, varFP);
                    if (varclsReturnApi.HasError)
                    {
                        varclsReturnFunc.AddRange(varclsReturnApi);
                    }
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
        ///----------------------------------------------------------------------------------
        #endregion
        ///----------------------------------------------------------------------------------
    }
}
