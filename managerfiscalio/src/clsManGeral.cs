/*
 * Decides whether this machine must fetch fiscal documents itself and applies that decision to
 * logon startup; it also opens the parameter form for an external system, fills priority, tag and
 * workflow combo boxes, shows the sales screens and moves documents to another branch. The two
 * funcMustScanLocalAsync overloads share one static cache. The all-branches check walks the A3 and
 * A1 branch lists and calls the per-branch check for each A1 branch. funcSetAutoStartupAsync feeds
 * that answer into its startup rule before saving the configuration. funcSetProcessUserAsync and
 * funcSetAutoStartupAsync turn exceptions into a clsReturn, while the scan checks rethrow to their
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using srv.fiscal.io;
using data.fiscal.io;
using util.fiscal.io;
using System.Security.Cryptography.X509Certificates;
using screen.fiscal.io;
using plugin.fiscal.io;
using manager.fiscal.io.frmExtSys;
using System.Threading.Tasks;
using srv.fiscal.io.DFe;
using System.Collections.Concurrent;

namespace manager.fiscal.io
{
    /// <summary>
    /// Apart from the static scan cache and the static branch data accessor, the class keeps no
    /// state, and the instance methods use no fields of their own.
    /// </summary>
    public class clsManGeral
    {
        /// <summary>
        /// Cache of scan decisions shared by both overloads and by all threads. It holds the "ALL"
        /// key for the whole-machine answer and one key per branch CNPJ. Entries are only added,
        /// never removed or updated.
        /// </summary>
        private static ConcurrentDictionary<String, Boolean> _MustScanLocalList = new ConcurrentDictionary<string, bool>();

        #region MustScanLocal
        /// <summary>
        /// Answers whether this machine has to look for documents itself, given whether a fiscal
        /// server exists. With a server, any A3-certificate branch makes the answer true at once;
        /// otherwise the A1 branches are checked one at a time and the first true ends the loop.
        /// Example: with no A3 branches and A1 branches X (false) and Y (true), the result is true
        /// after two per-branch calls, and X and Y each get their own cache entry. With no branches
        /// at all the result is false.
        /// </summary>
        public static async Task<Boolean> funcMustScanLocalAsync(bool pHasServer)
        {
            var varMustScanLocal = false;
            // Only calls made with a server are candidates for caching.
            var varCacheable = pHasServer;

            try
            {
                if (pHasServer == false)
                {
                    // With no server, this machine always has to fetch documents itself.
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }

                // Once a call with a server has evaluated, the "ALL" entry answers every later call
                // with a server, including ones made after branches were added or changed.
                if (_MustScanLocalList.TryGetValue("ALL", out varMustScanLocal) == true)
                {
                    // This return also passes through finally, where TryAdd finds the key already
                    // present and changes nothing.
                    return varMustScanLocal;
                }

                //##Evitar falas quando em ambiente mais complexo
                if ((await _clsDataFilial.funcGetListByCertifTypeAsync("A3")).Count > 0)
                {
                    // One or more branches using an A3 certificate are enough to force a local
                    // scan, before any A1 branch is examined.
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }

                // Each A1 branch goes through the per-branch overload, which reads and fills its
                // own CNPJ cache entry. The branch list is fetched again on every call that misses
                // the "ALL" entry.
                foreach (FilialView clsFilial in await _clsDataFilial.funcGetListByCertifTypeAsync("A1"))
                {
                    varMustScanLocal = await funcMustScanLocalAsync(pHasServer, clsFilial);

                    if (varMustScanLocal == true)
                    {
                        return varMustScanLocal;
                    }
                }

            }
            catch (Exception)
            {
                // A failed evaluation is not cached, so the next call evaluates again.
                varCacheable = false;
                throw;
            }
            finally
            {
                // The cache entry is written in finally, so any evaluation with a server stores its
                // result under "ALL"; the answer without a server and a failed one are not stored.
                // TryAdd keeps the first value stored, so later results never replace a cached one
                // for the life of the process.
                if (varCacheable)
                    _MustScanLocalList.TryAdd("ALL", varMustScanLocal);
            }

            // Reached only when no A1 branch needs a local scan, including when there are no A1
            // branches, so the value here is false.
            return varMustScanLocal;
        }

        /// <summary>
        /// Decides for one branch, checking in order the cache, the DisableAutoScan setting, the
        /// WorkProcIdent value, the certificate lookup and the stored certificate record with its
        /// CrtMastKey. The first check that fails returns true, and a branch that passes them all
        /// returns false. With a server, a null branch returns false; without a server the answer
        /// is true whatever the branch.
        /// </summary>
        public static async Task<Boolean> funcMustScanLocalAsync(Boolean pHasServer, FilialView pclsFilial)
        {
            var varMustScanLocal = false;
            var varCacheable = pHasServer;

            try
            {
                if (pHasServer == false)
                {
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }

                if (pclsFilial == null)
                {
                    return false;
                }

                // Keyed by CNPJ, so two branch objects with the same CNPJ share one answer.
                if (_MustScanLocalList.TryGetValue(pclsFilial.CNPJ, out varMustScanLocal) == true)
                {
                    return varMustScanLocal;
                }

                //##DisableAutoScan
                if ((clsFunction.IsEmpty(pclsFilial.DisableAutoScan) == false))
                {
                    // Any non-empty DisableAutoScan value, whatever its content, counts as set.
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }

                //##WorkIdent
                if ((clsFunction.IsEmpty(pclsFilial.WorkProcIdent) == true))
                {
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }

                //##Certificado
                var varclsCertificate2 = await clsSrvGeral.funcGetCertificateAsync(pclsFilial, false, false);
                if (varclsCertificate2 == null)
                {
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }
                var varclsCertificateData = new clsDataCertificate();
                // The certificate's serial number is the key into the stored certificate records.
                // A certificate that is found but not recorded there still forces a local scan, as
                // does a record whose CrtMastKey is empty.
                var varclsCertificate = await varclsCertificateData.funcGetItemByKeyAsync(varclsCertificate2.SerialNumber);
                if (varclsCertificate == null)
                {
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }
                if (clsFunction.IsEmpty(varclsCertificate.CrtMastKey) == true)
                {
                    varMustScanLocal = true;
                    return varMustScanLocal;
                }
            }
            catch (Exception)
            {
                varCacheable = false;
                throw;
            }
            finally
            {
                if (varCacheable && pclsFilial != null)
                {
                    // Same caching rule per CNPJ: the first computed answer sticks for the whole
                    // process, even if the branch's certificate or settings change later. No entry
                    // is written when the branch is null, without a server or after a failure.
                    _MustScanLocalList.TryAdd(pclsFilial.CNPJ, varMustScanLocal);
                }
            }

            // Reached only after every check has passed, so the value here is false.
            return varMustScanLocal;
        }
        #endregion

        #region User of the process
        /// <summary>
        /// Makes the user's profile (the Configuration whose ID its services get as SrvUser) the
        /// user of this process, for the Configuration and the parameters alike.
        /// </summary>
        public static async Task<clsReturn> funcSetProcessUserAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();

            try
            {
                // If the profile comes back null, reading its ID throws, and the exception is
                // returned in the clsReturn instead of propagating.
                Configuration varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);
                new clsDataConfig().funcSetUserName(varclsProfile.ID);
                new clsDataParameter().funcSetUserName(varclsProfile.ID);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }

            return varclsReturnFunc;
        }
        #endregion

        #region SetAutoStartup Local Server (Logon)
        /// <summary>
        /// Decides whether the app should start at logon and saves that as NotAutoStartup, where
        /// "S" removes the startup entries and "N" adds them. The startup entries are then switched
        /// to match. It returns the stored NotAutoStartup value and DataIsEditable, which is "X"
        /// only when no rule matched. An exception raised before the update leaves the
        /// configuration and the startup entries untouched and is returned in the clsReturn. This
        /// includes an exception rethrown by funcMustScanLocalAsync.
        /// </summary>
        public static async Task<clsReturn> funcSetAutoStartupAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsWorkProcService varclsWorkProcSrv = new clsWorkProcService();

            try
            {

                //## Lê Configuração
                Configuration varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                //## Local Fiscal
                Boolean varIsFiscalServer = false;
                Boolean varHasFiscalServer = await varclsWorkProcSrv.funcHasFiscalServerAsync();
                if (varHasFiscalServer == true)
                {
                    // The server question is asked only when a fiscal server exists, otherwise
                    // varIsFiscalServer stays false; the local processor flags below follow the
                    // same pattern.
                    varIsFiscalServer = await varclsWorkProcSrv.funcIsFiscalServerAsync();
                }

                //## Processador local
                Boolean varIsFiscalLocal = false;
                Boolean varHasFiscalLocal = await varclsWorkProcSrv.funcHasFiscalLocalAsync();
                if (varHasFiscalLocal == true)
                {
                    varIsFiscalLocal = await varclsWorkProcSrv.funcIsFiscalLocalAsync();
                }

                //## Database Factory
                clsDbaFactory varDbaFactory = new clsDbaFactory();

                //## Registros
                Int64 varChannelTotal = await new clsDataChannel().funcGetTotalByMachineAsync(Environment.MachineName);
                Int64 varAsyncAuditTotal = await new clsDataExtSyst().funcGetTotalByMachineAsync(Environment.MachineName);
                // Channel and external-system records for this machine name are added together,
                // and the rules below only care whether the sum is zero or positive.
                Int64 varTotalRecords = varChannelTotal + varAsyncAuditTotal;

                //## Editable
                String varIsEditable = "";

                //## Regra para execução do busca automatica de documentos
                // 1. Se tiver uma empresa manual, deixa no modo manual...
                // 2. Se tiver um processador FISCAL + LOCAL, deixa automatico, pq vai rodar junto...
                // 3. Se tiver um processador FISCAL e não for o local, deixa no manual, pq já tem outro automatico...
                // 4. Erro caso contrario
                if (await funcMustScanLocalAsync(varHasFiscalServer) == true)
                {
                    // Rules are tried top to bottom and the first match wins, so a required local
                    // scan outranks every server or local processor rule. Without a fiscal server,
                    // funcMustScanLocalAsync(false) returns true, so this first rule always
                    // applies then. Example: a server exists, this machine is not it, no scan is
                    // required and no local processor applies. With 3 channel records and 0
                    // external-system records the total is 3, and the rule that sets "N" applies.
                    varclsConfig.NotAutoStartup = "N";
                    varIsEditable = String.Empty;
                }
                else if ((varHasFiscalServer == true) & (varIsFiscalServer == true))
                {
                    varclsConfig.NotAutoStartup = "S";
                    varIsEditable = String.Empty;
                }
                else if ((varHasFiscalLocal == true) & (varIsFiscalLocal == true))
                {
                    varclsConfig.NotAutoStartup = "S";
                    varIsEditable = String.Empty;
                }
                else if ((varHasFiscalServer == true) && (varIsFiscalServer == false) && (varTotalRecords == 0))
                {
                    varclsConfig.NotAutoStartup = "S";
                    varIsEditable = String.Empty;
                }
                else if ((varHasFiscalServer == true) && (varIsFiscalServer == false) && (varTotalRecords > 0))
                {
                    varclsConfig.NotAutoStartup = "N";
                    varIsEditable = String.Empty;
                }
                else if ((varDbaFactory.funcIsLocalDba() == false) && (varTotalRecords > 0))
                {
                    varclsConfig.NotAutoStartup = "N";
                    varIsEditable = String.Empty;
                }
                else
                {
                    varIsEditable = "X";
                }

                //## Atualiza
                await new clsDataConfig().funcUpdateAsync(varclsConfig);

                //## Faz a alterações nas configurações e retorna para o cliente...
                String varNotAutoStartup = clsFunction.funcGetValue(varclsConfig.NotAutoStartup, "");
                // Any value other than "S", including one left from before when no rule matched,
                // leads to the add branch. The startup manager and the file entry are switched
                // together to match it.
                if (clsFunction.IsEqual(varNotAutoStartup, "S", true))
                {
                    clsStartUpManager.RemoveApplicationFromStartup();
                    clsFileManager.RemoveApplicationFromStartup();
                }
                else
                {
                    clsStartUpManager.AddApplicationToStartup();
                    clsFileManager.AddApplicationToStartup();
                }

                //## Icone antigo
                clsFileManager.funcRemoveOldDesktopLink();

                //## Retorna Parâmetros...
                varclsReturnFunc.AddValue("NotAutoStartup", varNotAutoStartup);
                varclsReturnFunc.AddValue("DataIsEditable", varIsEditable);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }

            return varclsReturnFunc;
        }

        #endregion

        #region Sync - Fiscal

        /// <summary>
        /// Returns a new, unshown parameter form for the external system's SysType and passes the
        /// branch list through; the caller is left to show and dispose of it. The codes are
        /// compared one after another and the first match decides. A null system, an empty SysType
        /// or an unrecognised code gives null, so callers must handle that.
        /// </summary>
        public Form funcGetExtSystParam(ExtSyst pclsExtSyst, List<FilialView> pFilialList = null)
        {
            if (pclsExtSyst == null)
            {
                return null;
            }

            if (clsFunction.IsEmpty(pclsExtSyst.SysType) == true)
            {
                return null;
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "FISC-DOMINIO-FISC") == true)
            {
                return new frmExtSystDomFisc(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "SAP-BUSINESS-ONE") == true)
            {
                return new frmExtSystSapBOne(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "UNI-SYSTEM-AGRO") == true)
            {
                return new frmExtSystUniSysAgro(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-TOTVS-PROTHEUS") == true)
            {
                return new frmExtSystProtheus(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-TOTVS-RMSISTEM") == true)
            {
                return new frmExtSystRmSystem(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-ALTERDATA-FISCAL") == true)
            {
                return new frmExtSystAlterData(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "KSAGRO") == true)
            {
                return new frmExtSystKsAgro(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "AUDITOR_NET") == true)
            {
                return new frmExtSystAuditorNet(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-ECOSIS-GERENCIAL") == true)
            {
                return new frmExtSystEcoSis(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "DATAPAR-RODOPAR") == true)
            {
                return new frmExtSystRodoPar(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-INFOR-LNSISTEM") == true)
            {
                return new frmExtSystInforLn(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-GENERIC") == true)
            {
                return new frmExtSystGeneric(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-AGROTI-AGROTIS"))
            {
                return new frmExtSystAgrotis(pclsExtSyst, pFilialList);
            }
            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-VERSA-VERSATIL") == true)
            {
                return new frmExtSystVersa(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-STARSOFT") == true)
            {
                return new frmExtSystStarsoft(pclsExtSyst, pFilialList);
            }

            if(clsFunction.IsEqual(pclsExtSyst.SysType, "Questor")==true)
            {
                return new frmExtSystQuestor(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-SSPLUS") == true)
            {
                return new frmExtSystSSplus(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-WSGE") == true)
            {
                return new frmExtSystWSGE(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-GENESIS-ERP") == true)
            {
                return new frmExtSystGenesis(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-LINX-APOLLO") == true)
            {
                return new frmExtSystLinxApollo(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-AGROGESTAO") == true)
            {
                return new frmExtSystAgroGestao(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "SCI-UNICO") == true)
            {
                return new frmExtSystSCIUnico(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-VISTOSISTCALLISTO") == true)
            {
                return new frmExtSystVistoSistCallisto(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "ERP-Sisab") == true)
            {
                return new frmExtSystErpSisab(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "ERP-90-COMPOR") == true)
            {
                return new frmExtSyst90Compor(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-FISCAL-SQL-CUSTOM") == true)
            {
                return new frmExtSystSqlQueryParam(pclsExtSyst, pFilialList);
            }

            if (clsFunction.IsEqual(pclsExtSyst.SysType, "PROC-TOTVS-WINTHOR") == true)
            {
                return new frmExtSystTotvsWinthor(pclsExtSyst, pFilialList);
            }

            return null;
        }
        #endregion

        #region Thread Control
        /// <summary>
        /// Fills the combo box with five thread priority choices whose values are the strings "0"
        /// to "4", and preselects Normal. The preselection works only because "2" is passed as a
        /// string, matching the string Value members.
        /// </summary>
        public void funcLoadThreadPriorit(ComboBox pComboBox)
        {
            List<clsObjectType> varList = new List<clsObjectType>();
            varList.Add(new clsObjectType() { Value = "0", Name = "Baixa" });//THREAD_PRIORITY_IDLE
            varList.Add(new clsObjectType() { Value = "1", Name = "Abaixo do Normal" });//THREAD_PRIORITY_LOWEST
            varList.Add(new clsObjectType() { Value = "2", Name = "Normal" }); //THREAD_PRIORITY_NORMAL
            varList.Add(new clsObjectType() { Value = "3", Name = "Acima do Normal" }); //THREAD_PRIORITY_ABOVE_NORMAL
            varList.Add(new clsObjectType() { Value = "4", Name = "Alta" });//THREAD_PRIORITY_HIGHEST

            // DisplayMember and ValueMember are set before DataSource so the binding uses them
            // from the start. SelectedValue comes last because it can only match an item once the
            // list is bound.
            pComboBox.DisplayMember = "Name";
            pComboBox.ValueMember = "Value";
            pComboBox.DataSource = varList;
            pComboBox.SelectedValue = "2";
        }

        /// <summary>
        /// Same pattern for process priority classes. The values are the priority class constants
        /// written in decimal and listed from lowest to highest priority, not in numeric order.
        /// </summary>
        public void funcLoadProcessPriorit(ComboBox pComboBox)
        {
            List<clsObjectType> varList = new List<clsObjectType>();
            varList.Add(new clsObjectType() { Value = "64", Name = "Ocioso" });//IDLE_PRIORITY_CLASS
            varList.Add(new clsObjectType() { Value = "32", Name = "Normal" }); //NORMAL_PRIORITY_CLASS
            varList.Add(new clsObjectType() { Value = "128", Name = "Alta" });//HIGH_PRIORITY_CLASS
            varList.Add(new clsObjectType() { Value = "256", Name = "Tempo Real" });//REALTIME_PRIORITY_CLASS

            pComboBox.DisplayMember = "Name";
            pComboBox.ValueMember = "Value";
            pComboBox.DataSource = varList;
            // Normal (32) is preselected.
            pComboBox.SelectedValue = "32";
        }
        #endregion

        #region Selling
        /// <summary>
        /// Static branch data accessor used by the static scan check above. It is initialised with
        /// the class, before any static method runs.
        /// </summary>
        private static clsDataFilial _clsDataFilial = new clsDataFilial();

        /// <summary>
        /// If the banner service returns a popup with a banner ID for the feature, that popup is
        /// shown instead of any form. Otherwise it shows frmSalesPayed01 when pFeatExtId matches a
        /// stored feature, or frmSalesInitial when the ID is empty or unknown. The banner service
        /// is asked even when pFeatExtId is empty. The returned clsReturn is always empty, and
        /// exceptions from the data or banner calls are not caught.
        /// </summary>
        public async Task<clsReturn> funcGetSalesActionAsync(Form pParent, String pFeatExtId)
        {
            clsDataFeature varclsDataFeature = new clsDataFeature();
            clsReturn varclsReturnFunc = new clsReturn();
            Form varForm = null;
            Feature varclsFeature = null;

            if (clsFunction.IsEmpty(pFeatExtId) == false)
            {
                varclsFeature = await varclsDataFeature.funcGetItemByExtIdAsync(pFeatExtId);
            }

            var varclsMktBannerService = new clsMktBannerService();
            var varclsMktBanner = await varclsMktBannerService.funcGetPopupToShowForFeatureAsync(pFeatExtId);
            if (varclsMktBanner != null && !clsFunction.IsEmpty(varclsMktBanner.mbBannerId))
            {
                await clsScreenGeral.funcShowMktBannerPopupAsync(pParent, varclsMktBanner.mbBannerId);
                return varclsReturnFunc;
            }

            if (varclsFeature is null == false)
            {
                varForm = new frmSalesPayed01(pFeatExtId);
            }
            else
            {
                varForm = new frmSalesInitial();
            }

            if (varForm is null == true)
            {
                return varclsReturnFunc;
            }

            // The form is owned by the parent only when the parent exists and is visible;
            // otherwise it is shown modally without an owner.
            if (pParent is null == true)
            {
                varForm.ShowDialog();
            }
            else if (pParent.Visible == false)
            {
                varForm.ShowDialog();
            }
            else
            {
                varForm.ShowDialog(pParent);
            }

            // ShowDialog does not dispose the form when it closes, so it is disposed here.
            varForm.Dispose();

            return varclsReturnFunc;
        }
        #endregion

        /// <summary>
        /// Asks the user for a target branch and transfers the given documents to it through
        /// clsDFeManager. A null or empty list, or a cancelled dialog, returns an empty clsReturn
        /// with no transfer. Otherwise the transfer's result is returned after either the error and
        /// warning message or the success box.
        /// </summary>
        public async Task<clsReturn> funcTransferFilialAsync(List<Document> pDocList)
        {
            clsReturn varclsReturnFunc = new clsReturn();

            if (pDocList == null)
            {
                return varclsReturnFunc;
            }

            if (pDocList.Count <= 0)
            {
                return varclsReturnFunc;
            }

            frmFilialSingleSelect varForm = new frmFilialSingleSelect(null, true, false);
            // Only Cancel stops here; any other dialog result goes on to read the selected branch.
            if (varForm.ShowDialog().Equals(DialogResult.Cancel))
            {
                varForm.Dispose();
                return varclsReturnFunc;
            }

            FilialView varclsFilial = varForm.funcGetFilial();
            varForm.Dispose();

            varclsReturnFunc = await new clsDFeManager().funcTransferDocsAsync(pDocList, varclsFilial);
            // A warning (a document that belongs to the company already) is no transfer either.
            if (varclsReturnFunc.HasError == true || varclsReturnFunc.HasWarning == true)
            {
                clsScreenGeral.funcShowUserMessage(null, varclsReturnFunc, false);
            }
            else
            {
                String varMessage = string.Empty;

                // Example: a list of one document gives the singular success text, and two or more
                // give the plural one. Both are followed by the target branch's CNPJ and name.
                if (pDocList.Count == 1)
                {
                    varMessage = "Documento transferido com sucesso!" + Environment.NewLine + Environment.NewLine;
                }
                else
                {
                    varMessage = "Documentos transferidos com sucesso!" + Environment.NewLine + Environment.NewLine;
                }

                varMessage += "Empresa : " + varclsFilial.CNPJView + "  " + varclsFilial.NomeView + Environment.NewLine;

                MessageBox.Show(varMessage, "Operação realizada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return varclsReturnFunc;
        }

        #region Tags e WorkFlow
        /// <summary>
        /// Binds the tag list with an extra blank entry appended at the end and no item selected,
        /// so the box starts empty. It returns true whenever it completes, and a failed load throws
        /// to the caller instead of returning false.
        /// </summary>
        public async static Task<Boolean> funcLoadTagListAsync(ComboBox pComboBox)
        {
            pComboBox.DisplayMember = "Nome";
            pComboBox.ValueMember = "Code";

            List<Tag> varclsTagList = await new clsDataTag().funcGetListAsync(true);
            varclsTagList.Add(new Tag() { Code = "", Nome = "" });

            pComboBox.DataSource = varclsTagList;
            pComboBox.SelectedIndex = -1;

            return true;
        }


        /// <summary>
        /// Same binding as the tag list, for the workflows of pWorkType, with a blank ID and
        /// Description entry added at the end.
        /// </summary>
        public async static Task<Boolean> funcLoadWorkFlowListAsync(ComboBox pComboBox, String pWorkType)
        {
            pComboBox.DisplayMember = "Description";
            pComboBox.ValueMember = "ID";

            List<WorkFlow> varclsWorkFlowList = await new clsDataWorkFlow().funcGetListAsync(pWorkType);
            varclsWorkFlowList.Add(new WorkFlow() { ID = "", Description = "" });

            pComboBox.DataSource = varclsWorkFlowList;
            pComboBox.SelectedIndex = -1;

            return true;
        }
        #endregion
    }
}
