/*
 * Event handlers for the channel item form. They react to checkbox, combo, link and button events
 * by enabling, hiding or resetting dependent controls, checking paid features and opening child
 * dialogs. _IsLoading is the shared guard: many handlers return at once while it is raised, and
 * handlers that change a combo from code raise it around the change so those handlers stay quiet.
 * Feature checks go through funCheckBoxFeatureAsync or funcPicFeatureCheckAsync, or an inline copy
 * of them: they count a "-CLICKS" parameter, read the feature type, and when it contains "LOCK"
 * call funcGetSalesActionAsync. Child dialogs are shown modally, and some are followed by a list
 * reload that restores the previous selection.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading.Tasks;
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;
using data.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : Form
    {
        /// <summary>
        /// When the user picks "DELE" as the inbound e-mail action, this asks for confirmation and
        /// names the mailbox in txEmail_MailBox. A No answer sets the action back to "MOVE". That
        /// assignment raises this handler again with "MOVE", which passes without a prompt.
        /// </summary>
        private void cbEmail_ActionIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while _IsLoading is raised, so a value set from code does not prompt.
            if (_IsLoading)
                return;

            // The cast expects string values in the combo. A null or empty value ends the handler
            // with no change.
            string varActionIn = (string)cbEmail_ActionIn.SelectedValue;
            if (clsFunction.IsEmpty(varActionIn))
                return;

            //AÇÃO -> Excluir
            if (varActionIn.Equals("DELE"))
            {
                DialogResult varMsgResult = MessageBox.Show(this,
                    "ATENÇÃO !!!! " + Environment.NewLine +
                    "Após o processamento dos e-mails, os mesmos serão excluídos da" + Environment.NewLine +
                    "caixa : " + txEmail_MailBox.Text + Environment.NewLine +
                    Environment.NewLine +
                    "TEM CERTEZA que deseja esta ação ?",
                    "Fiscal.io - Confirmação de Dados",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Only an explicit No reverts the choice. Yes keeps "DELE" selected.
                if (varMsgResult.Equals(DialogResult.No))
                    cbEmail_ActionIn.SelectedValue = "MOVE";
            }
        }

        /// <summary>
        /// Requires CONFIG-MANAGER access, then opens the configuration dialog on its proxy tab.
        /// After it closes, varclsConfig is read again from storage, so code on this form sees any
        /// saved change. The dialog is disposed only after that reload.
        /// </summary>
        private async void btProxy_Click(object sender, EventArgs e)
        {
            //Verifica se tem acesso a esta rotina
            if (!(await clsScreenGeral.funcHasAccessAsync("CONFIG-MANAGER")))
                return;

            frmConfig varfrmConfig = new frmConfig(frmConfig.enTabConfig.ProxyData);
            varfrmConfig.ShowDialog(this);

            //Recarrega as configurações do sistema...
            varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync();

            varfrmConfig.Dispose();
        }

        /// <summary>
        /// Reapplies the event filter fields when an event-type checkbox changes, except while
        /// _IsLoading is raised.
        /// </summary>
        private void ckDocEvt_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            funcDefineEventFilterFields();
        }

        private void funcDefineEventFilterFields()
        {
            //Define se habilita o filtro para consulta de documentos externos...
            if (ckNFeEvt.Checked ||
                ckCTeEvt.Checked ||
                ckMDFeEvt.Checked ||
                ckNFCeEvt.Checked ||
                ckCFeSatEvt.Checked)
            {
                lbEventFilter.Visible =
                    txEventFilter.Visible =
                    picEventFilterLocker.Visible = true;
            }
            else
            {
                lbEventFilter.Visible =
                    txEventFilter.Visible =
                    picEventFilterLocker.Visible = false;
            }

            if (clsFunction.IsEmpty(txEventFilter.Text))
                txEventFilter.Text = "Todos";

            if (varFeatEvtFilter.Contains("LOCK"))
                txEventFilter.Text = "Todos";

            // This overrides the lock picture visibility set in the block above. With "LOCK" the
            // picture follows the text box; without it the picture stays hidden even when the
            // filter is shown.
            if (clsFunction.Contains(varFeatEvtFilter, "LOCK"))
                picEventFilterLocker.Visible = txEventFilter.Visible;
            else
                picEventFilterLocker.Visible = false;
        }


        /// <summary>
        /// Only checking the box goes through the feature check; unchecking passes with no service
        /// call.
        /// </summary>
        private async void ckDocInXmlJurVal_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            if (!ckDocInXmlJurVal.Checked)
                return;

            // If the feature is locked, the check unchecks this box. That raises this handler
            // again, and the unchecked test above ends it.
            await funCheckBoxFeatureAsync(ckDocInXmlJurVal, clsFeatureService.consFeatXmlJuridicValidation);
        }

        /// <summary>
        /// Clicking the lock picture runs the same check without a checkbox: it counts the click
        /// and offers the sales action when the feature is locked.
        /// </summary>
        private async void picDocInXmlJurValLocker_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatXmlJuridicValidation);
        }
        /// <summary>
        /// An empty feature id makes the check ask only whether a paid plan exists, with no named
        /// feature.
        /// </summary>
        private async void ckFolder_SubDirIn_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            if (!ckFolder_SubDirIn.Checked)
                return;

            await funCheckBoxFeatureAsync(ckFolder_SubDirIn, string.Empty);
        }
        private async void picFolder_SubDirInLocker_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(string.Empty);
        }

        /// <summary>
        /// The quarantine-hours label and field are enabled together with the checkbox. Unchecking
        /// also resets the hours to zero before returning, so a disabled field keeps no old value.
        /// Only checking goes through the feature check.
        /// </summary>
        private async void ckDocOutOnlyValid_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            lbDocOutQuarHours01.Enabled = ckDocOutOnlyValid.Checked;
            lbDocOutQuarHours02.Enabled = ckDocOutOnlyValid.Checked;
            txDocOutQuarHours.Enabled = ckDocOutOnlyValid.Checked;

            if (!ckDocOutOnlyValid.Checked)
                txDocOutQuarHours.Value = decimal.Zero;

            if (!ckDocOutOnlyValid.Checked)
                return;

            // Uses the same feature id as the inbound XML validation checkbox, so both share one
            // click counter and one lock state.
            await funCheckBoxFeatureAsync(ckDocOutOnlyValid, clsFeatureService.consFeatXmlJuridicValidation);
        }
        private async void picDocOutXmlValidLocker_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatXmlJuridicValidation);
        }

        /// <summary>
        /// Counts a click on the event filter feature and offers the sales action when it is
        /// locked.
        /// </summary>
        private async void picEventFilterLocker_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatIntegEventFilter);
        }


        /// <summary>
        /// Returns true on every path. The caller sees the outcome only in the checkbox state. An
        /// unchecked box returns at once. With an empty pFeatExtId, the type becomes "LOCK" when
        /// funcHasPayedPlanAsync returns false. Otherwise the counter "&lt;id&gt;-CLICKS" is
        /// incremented and the type is read for that id. Example: id "X" with type "LOCK"
        /// increments "X-CLICKS", unchecks the box and offers the sales action for "X".
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funCheckBoxFeatureAsync(CheckBox pCheckBox, String pFeatExtId)
        {
            //Caso desmarcado retorna positivo...
            if (!pCheckBox.Checked)
                return true;

            // Starts empty, so the paid-plan path that finds a plan falls through to return true.
            string varFeatType = string.Empty;

            //Verifica se a funcionalidade pode ser executada...
            if (clsFunction.IsEmpty(pFeatExtId))
            {
                if (!await varclsSoftwareService.funcHasPayedPlanAsync(null, true))
                    varFeatType = "LOCK";

            }
            else
            {
                // The click is counted before the lock test, so every attempt is recorded whether
                // the feature is locked or not.
                await new clsDataParameter().funcAddCounterAsync(pFeatExtId + "-CLICKS");
                varFeatType = await varclsFeatService.funcGetFeatTypeAsync(pFeatExtId);
            }

            if (!varFeatType.Contains("LOCK"))
                return true;

            //Desmarca a caixa de verificação...
            pCheckBox.Checked = false;

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            await new clsManGeral().funcGetSalesActionAsync(this, pFeatExtId);

            // Unchecking above raises the box's CheckedChanged again; callers return on an
            // unchecked box, so there is no loop.
            return true;
        }
        /// <summary>
        /// Same check as funCheckBoxFeatureAsync, but with no checkbox to clear. Lock pictures use
        /// it to count the click and, when locked, offer the sales action. It returns true on every
        /// path.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcPicFeatureCheckAsync(string pFeatExtId)
        {
            string varFeatType = string.Empty;

            //Verifica se a funcionalidade pode ser executada...
            if (clsFunction.IsEmpty(pFeatExtId))
            {
                if (!await varclsSoftwareService.funcHasPayedPlanAsync(null, true))
                    varFeatType = "LOCK";

            }
            else
            {
                await new clsDataParameter().funcAddCounterAsync(pFeatExtId + "-CLICKS");
                varFeatType = await varclsFeatService.funcGetFeatTypeAsync(pFeatExtId);
            }

            // Any type without "LOCK" ends the check quietly.
            if (!varFeatType.Contains("LOCK"))
                return true;

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            await new clsManGeral().funcGetSalesActionAsync(this, pFeatExtId);

            return true;
        }



        /// <summary>
        /// Each key press in the event filter box counts a click and reads the feature type. When
        /// the type contains "LOCK", the key is marked handled and the sales action is offered.
        /// </summary>
        private async void txEventFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            string varFeatExtId = clsFeatureService.consFeatIntegEventFilter;
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");
            string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId);

            if (!varFeatType.Contains("LOCK"))
                return;

            e.Handled = true;

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);

        }
        

        /// <summary>
        /// Recomputes the output file options when a document checkbox changes, except while
        /// _IsLoading is raised.
        /// </summary>
        private void ckDocMain_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            funcDefineOutFileFields();
        }

        /// <summary>
        /// With no proposal selected, nothing changes. Otherwise ckDocOutConembFile follows the two
        /// CT-e document boxes, and ckDocOutNotFisFile follows the NF-e, NFC-e and CF-e SAT boxes.
        /// Disabling an option also unchecks it; enabling leaves its check state as it was.
        /// Example: "SENDER" with only ckNFeDocTom checked disables and unchecks
        /// ckDocOutConembFile, enables ckDocOutNotFisFile and enables the layout link.
        /// </summary>
        private void funcDefineOutFileFields()
        {
             var varProposal = (string)cbProposal.SelectedValue;

            if (clsFunction.IsEmpty(varProposal))
                return;

            // "RECEIV" never offers either output file, whatever documents are checked.
            if (varProposal.Equals("RECEIV"))
            {
                // The chained assignment unchecks first, then disables with that same false value.
                // Unchecking raises the option's CheckedChanged, which updates the layout link.
                ckDocOutConembFile.Enabled = ckDocOutConembFile.Checked = false;
                ckDocOutNotFisFile.Enabled = ckDocOutNotFisFile.Checked = false;
                return;
            }

            //Controla a produção de arquivo de CTRC Complemento...
            if (ckCTeDocTer.Checked || ckCTeDocTom.Checked)
                ckDocOutConembFile.Enabled = true;
            else
                ckDocOutConembFile.Enabled = ckDocOutConembFile.Checked = false;

            //Controla a produção de arquivo de Nota Fiscal...
            if (ckNFeDocTer.Checked || ckNFeDocTom.Checked || ckNFCeDoc.Checked || ckCFeSatDoc.Checked)
                ckDocOutNotFisFile.Enabled = true;
            else
                ckDocOutNotFisFile.Enabled = ckDocOutNotFisFile.Checked = false;

            //Habilita os dados do Link...
            if (ckDocOutConembFile.Enabled || ckDocOutNotFisFile.Enabled)
                lkbDocOutNameLayout.Enabled = true;
            else
                lkbDocOutNameLayout.Enabled = false;

        }

        /// <summary>
        /// Opens the file mask dialog on the current channel. _clsChannel is then replaced by
        /// funcGetChannel's result, which is read without checking the dialog result.
        /// </summary>
        private void lkbDocOutNameLayout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            frmChannelFileMask frmMask = new frmChannelFileMask(_clsChannel);
            frmMask.ShowDialog();
            _clsChannel = frmMask.funcGetChannel();
            frmMask.Dispose();
            frmMask = null;

        }

        /// <summary>
        /// This sets the link from the options' checked state, while funcDefineOutFileFields sets
        /// it from their enabled state. Whichever runs last decides the link.
        /// </summary>
        private void ckDocOutNotFisFile_CheckedChanged(object sender, EventArgs e)
        {
            if (ckDocOutNotFisFile.Checked || ckDocOutConembFile.Checked)
                lkbDocOutNameLayout.Enabled = true;
            else
                lkbDocOutNameLayout.Enabled = false;
        }

        /// <summary>
        /// Same rule as ckDocOutNotFisFile_CheckedChanged, so either option's change gives the same
        /// result.
        /// </summary>
        private void ckDocOutConembFile_CheckedChanged(object sender, EventArgs e)
        {
            if (ckDocOutNotFisFile.Checked || ckDocOutConembFile.Checked)
                lkbDocOutNameLayout.Enabled = true;
            else
                lkbDocOutNameLayout.Enabled = false;
        }

        /// <summary>
        /// Requires TAG-MANAGER access. The current tag is read after the tag dialog closes but
        /// before the list reloads, then written back. A null previous value becomes "", which
        /// leaves no tag selected.
        /// </summary>
        private async void btDocInTagValue_Click(object sender, EventArgs e)
        {
            //Verifica se tem acesso a esta rotina
            if (!(await clsScreenGeral.funcHasAccessAsync("TAG-MANAGER")))
                return;

            frmTags frmTags = new frmTags();
            frmTags.ShowDialog();
            frmTags.Dispose();
            object varTagCode = cbDocInTagValue.SelectedValue;
            //Recarrega a lista de tage...
            await clsManGeral.funcLoadTagListAsync(cbDocInTagValue);
            cbDocInTagValue.SelectedValue = clsFunction.funcGetValue(varTagCode, "");

        }

        /// <summary>
        /// The four server links share one pattern: open the database or fiscal server dialog, then
        /// reload the address list so it reflects any change made there.
        /// </summary>
        private async void lbkHttpSrvDbaServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Abre o Wizard para configuração do Servidor de Banco de Dados...
            await funcOpenDbaWizard();

            //Carrega a lista de endereços disponíveis...
            await funcLoadIPAddressAsync();
        }

        /// <summary>
        /// Same as the database link, but opens the fiscal server dialog.
        /// </summary>
        private async void lbkHttpSrvFiscalServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Abre o Wizard para configuração do Servidor Fiscal...
            await funcOpenFiscalServer();

            //Carrega a lista de endereços disponíveis...
            await funcLoadIPAddressAsync();
        }

        /// <summary>
        /// Same steps as the HTTP database link, for the socket settings.
        /// </summary>
        private async void lbkSockSrvDbaServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Abre o Wizard para configuração do Servidor de Banco de Dados...
            await funcOpenDbaWizard();

            //Carrega a lista de endereços disponíveis...
            await funcLoadIPAddressAsync();
        }

        /// <summary>
        /// Same steps as the HTTP fiscal server link, for the socket settings.
        /// </summary>
        private async void lbkSockSrvFiscalServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Abre o Wizard para configuração do Servidor Fiscal...
            await funcOpenFiscalServer();

            //Carrega a lista de endereços disponíveis...
            await funcLoadIPAddressAsync();
        }

        /// <summary>
        /// A local database or clsFunction.IsAdmin opens the database selection dialog directly.
        /// Any other case needs CONFIG-MANAGER access and opens the configuration dialog on the
        /// proxy tab. Without that access it returns before any dialog is shown.
        /// </summary>
        private async Task funcOpenDbaWizard()
        {
            var varIntDatabase = await new clsDbaFactory().funcGetClassAsync();
            Form frmWizard = new Form();

            //Abre o Wizard para configuração do Banco de dados...
            if (varIntDatabase.funcIsLocalDba() || clsFunction.IsAdmin)
                frmWizard = new frmDatabase(frmDatabase.enDataType.DbaSelection);
            else
            {
                //Verifica se tem acesso a esta rotina
                if (!(await clsScreenGeral.funcHasAccessAsync("CONFIG-MANAGER")))
                    return;

                frmWizard = new frmConfig(frmConfig.enTabConfig.ProxyData);
            }

            frmWizard.ShowDialog(this);
            frmWizard.Dispose();
            frmWizard = null;
        }

        /// <summary>
        /// Requires SERVER-MANAGER access, then shows the server manager modally and disposes it.
        /// </summary>
        private async Task funcOpenFiscalServer()
        {

            //Verifica se tem acesso a esta rotina
            if (!(await clsScreenGeral.funcHasAccessAsync("SERVER-MANAGER")))
                return;

            frmServerManager frmSrv = new frmServerManager();
            frmSrv.ShowDialog(this);
            frmSrv.Dispose();

        }

        /// <summary>
        /// Opens the dynamic folder editor with the current output folder text and the ChannelOut
        /// screen. Cancel leaves the text unchanged. Any other result replaces it with DFeFolder
        /// from the returned data.
        /// </summary>
        private void lkbFolder_DynOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmDynFolder varDynForm =  new frmDynFolder(txFolder_FolderOut.Text, enExportScreen.ChannelOut);

            if (varDynForm.ShowDialog().Equals(DialogResult.Cancel))
                return;

            //Recupera os dados da configuração...
            clsExportData varExportData = varDynForm.funcGetData();
            //Atualizar configuração existente...
            txFolder_FolderOut.Text = varExportData.DFeFolder;
        }

        /// <summary>
        /// Same flow as the folder link, using the FTP output folder and the FTPOut screen.
        /// </summary>
        private void lkbFtp_DynOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmDynFolder varDynForm = new frmDynFolder(txFtp_FolderOut.Text, enExportScreen.FTPOut);

            if (varDynForm.ShowDialog().Equals(DialogResult.Cancel))
                return;

            //Recupera os dados da configuração...
            clsExportData varExportData = varDynForm.funcGetData();
            //Atualizar configuração existente...
            txFtp_FolderOut.Text = varExportData.DFeFolder;
        }

        private void txFolder_FolderOut_TextChanged(object sender, EventArgs e)
        {
            // Skipped while _IsLoading is raised.
            if (_IsLoading)
                return;

            // A path starting with a backslash, as in "\\server\share", enables the credential
            // fields. Both folder boxes drive the same fields: either one on a share enables them.
            if (clsFunction.funcGetValue(txFolder_FolderOut.Text, "").StartsWith("\\") || clsFunction.funcGetValue(txFolder_FolderIn.Text, "").StartsWith("\\"))
            {
                lbFolder_UserId.Enabled = txFolder_UserId.Enabled = true;
                lbFolder_Password.Enabled = txFolder_Password.Enabled = true;
            }
            else
            {
                lbFolder_UserId.Enabled = txFolder_UserId.Enabled = false;
                lbFolder_Password.Enabled = txFolder_Password.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the output folder handler with the two tests swapped. The result is identical,
        /// so editing either box gives the credential fields the same state.
        /// </summary>
        private void txFolder_FolderIn_TextChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            if (clsFunction.funcGetValue(txFolder_FolderIn.Text, "").StartsWith("\\") || clsFunction.funcGetValue(txFolder_FolderOut.Text, "").StartsWith("\\"))
            {
                lbFolder_UserId.Enabled = txFolder_UserId.Enabled = true;
                lbFolder_Password.Enabled = txFolder_Password.Enabled = true;
            }
            else
            {
                lbFolder_UserId.Enabled = txFolder_UserId.Enabled = false;
                lbFolder_Password.Enabled = txFolder_Password.Enabled = false;
            }
        }


        /// <summary>
        /// With an empty feature id, this lock picture only tests for a paid plan.
        /// </summary>
        private async void picFolder_ActionIn_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(string.Empty);
        }

        /// <summary>
        /// The click is counted first. If varFeatAdvancFilter contains "LOCK", the sales action is
        /// offered and nothing opens. Otherwise "RECEIV" maps to "PROC-CHANNEL-IN" and "SENDER" to
        /// "PROC-CHANNEL-OUT"; any other proposal leaves the type empty. WORKFLOW-MANAGER access is
        /// checked before the manager opens.
        /// </summary>
        private async void btWorkFlow_Click(object sender, EventArgs e)
        {
            string varFeatExtId = clsFeatureService.consFeatChannelAdvFilter;
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");


            if (varFeatAdvancFilter.Contains("LOCK"))
            {

                //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);
                return;
            }

            string varProposal = clsFunction.funcGetValue(cbProposal.SelectedValue, "");
            string varWorkFlowType = string.Empty;

            if (varProposal.Equals("RECEIV"))
                varWorkFlowType = "PROC-CHANNEL-IN";
            else if (varProposal.Equals("SENDER"))
                varWorkFlowType = "PROC-CHANNEL-OUT";

            //Verifica se tem acesso a esta rotina
            if (!(await clsScreenGeral.funcHasAccessAsync("WORKFLOW-MANAGER")))
                return;

            frmWorkFlowManager frmWorkFlow = new frmWorkFlowManager(varWorkFlowType);
            frmWorkFlow.ShowDialog(this);
            frmWorkFlow.Dispose();

            // Raised during the reload and restore, so cbWorkFlow_SelectedIndexChanged neither
            // counts clicks nor offers the sales action for these changes from code.
            _IsLoading = true;

            object varWorkCode = cbWorkFlow.SelectedValue;
            await clsManGeral.funcLoadWorkFlowListAsync(cbWorkFlow, varWorkFlowType);
            cbWorkFlow.SelectedValue = clsFunction.funcGetValue(varWorkCode, "");

            _IsLoading = false;
        }

        /// <summary>
        /// Skipped while _IsLoading is raised. Otherwise each user selection counts a click, and
        /// only a locked feature goes on.
        /// </summary>
        private async void cbWorkFlow_SelectedIndexChanged(object sender, EventArgs e)
        {
            //bloqueia o evento Controle Carregamento...
            if (_IsLoading)
                return;

            string varFeatExtId = clsFeatureService.consFeatChannelAdvFilter;
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");


            if (!varFeatAdvancFilter.Contains("LOCK"))
                return;

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);

            // The selection is cleared with _IsLoading raised, so clearing it does not re-enter
            // this handler.
            _IsLoading = true;
            cbWorkFlow.SelectedIndex = -1;
            _IsLoading = false;

        }

        /// <summary>
        /// Same shape as the workflow button, but it counts consFeatFiscalConnect clicks and opens
        /// the external systems manager under EXTSYS-MANAGER access. The lock decision reads
        /// varFeatAdvancFilter.
        /// </summary>
        private async void btDocOutRecycle_Click(object sender, EventArgs e)
        {
            string varFeatExtId = clsFeatureService.consFeatFiscalConnect;
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");

            if (varFeatAdvancFilter.Contains("LOCK"))
            {

                //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);
                return;
            }

            //Verifica se tem acesso a esta rotina
            if (!await clsScreenGeral.funcHasAccessAsync("EXTSYS-MANAGER"))
                return;


            frmExtSystManager frmExtSyst = new frmExtSystManager();
            frmExtSyst.ShowDialog(this);
            frmExtSyst.Dispose();

            // Keeps cbDocOutRecycle_SelectedIndexChanged quiet while the list reloads and the
            // previous choice is restored.
            _IsLoading = true;

            object varRecycledExtSys = cbDocOutRecycle.SelectedValue;
            await funcLoadExtSysAsync();
            cbDocOutRecycle.SelectedValue = clsFunction.funcGetValue(varRecycledExtSys, "");

            _IsLoading = false;
        }

        /// <summary>
        /// Mirrors cbWorkFlow_SelectedIndexChanged: it counts the click, and while
        /// varFeatAdvancFilter contains "LOCK" it offers the sales action and clears the selection.
        /// </summary>
        private async void cbDocOutRecycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            //bloqueia o evento Controle Carregamento...
            if (_IsLoading)
                return;

            string varFeatExtId = clsFeatureService.consFeatFiscalConnect;
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");


            if (!varFeatAdvancFilter.Contains("LOCK"))
                return;

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);

            _IsLoading = true;
            cbDocOutRecycle.SelectedIndex = -1;
            _IsLoading = false;
        }

        /// <summary>
        /// Lock picture for the fiscal connect feature: counts the click and, when locked, offers
        /// the sales action.
        /// </summary>
        private async void picDocOutRecycle_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatFiscalConnect);
        }

        /// <summary>
        /// Lock picture for the advanced channel filter, with the same counter as the workflow
        /// button.
        /// </summary>
        private async void picWorkFlow_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatChannelAdvFilter);
        }

        /// <summary>
        /// Opens the text editor with the subject label and box. Cancel or an empty result keeps
        /// the current subject, so the subject cannot be cleared through this editor.
        /// </summary>
        private void lkbEmail_Subject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmDynText frmText = new frmDynText(lbEmail_Subject, txEmail_Subject);
            if (frmText.ShowDialog().Equals(DialogResult.Cancel))
                return;

            string varContentText = frmText.funcGetData();
            if (clsFunction.IsEmpty(varContentText))
                return;

            //Atualizar configuração existente...
            txEmail_Subject.Text = varContentText;
        }

        private void cbFtp_Protocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            // The action is captured before the action list reloads for the protocol and written
            // back (MOVE when the protocol does not offer it). _IsLoading keeps the action handler
            // quiet during both steps.
            var varActionIn = clsFunction.funcGetValue(cbFtp_ActionIn.SelectedValue, "");
            _IsLoading = true;
            funcLoadFtpActionIn(clsFunction.funcGetValue(cbFtp_Protocol.SelectedValue, ""));

            // An exception from the assignment clears the selection. A negative index then falls
            // back to "MOVE".
            try { cbFtp_ActionIn.SelectedValue = varActionIn; }
            catch { cbFtp_ActionIn.SelectedIndex = -1; }
            if (cbFtp_ActionIn.SelectedIndex < 0) cbFtp_ActionIn.SelectedValue = "MOVE";

            _IsLoading = false;
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Null selections are passed to the help service as "".
        /// </summary>
        private void btHelp_Click(object sender, EventArgs e)
        {
            var varProposal = clsFunction.funcGetValue(cbProposal.SelectedValue, "");
            var varTypeInt = clsFunction.funcGetValue(cbTypeInt.SelectedValue, "");

            clsHelpService.funcCallIntegrationHelp(varProposal, varTypeInt);
        }

        /// <summary>
        /// Only the left button calls funcFormMouseMove with this form's handle.
        /// </summary>
        private void lbTitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                clsScreenGeral.funcFormMouseMove(this.Handle);

        }

        /// <summary>
        /// Counts a click on the change manager feature and offers the sales action when it is
        /// locked. Otherwise it builds a Channel from the form fields, or a new empty Channel when
        /// none is returned. Its runtime type name is passed as the object type to the
        /// CHANGE-MANAGER access check. The dialog is shown with TopMost off and disposed by the
        /// using block.
        /// </summary>
        private async void btChanges_Click(object sender, EventArgs e)
        {
            string varFeatureIdCode = clsFeatureService.consChangeManager;
            await _clsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");

            //Caso exista plano de vendas cadastrado, disponibiliza detalhes...
            if (clsFunction.Contains(await new clsFeatureService().funcGetFeatTypeAsync(varFeatureIdCode), "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                return;
            }

            //Refaz os dados na tela...
            var varObjectClass = await funcGetFormDataAsync(_clsChannel);
            if (varObjectClass == null)
                varObjectClass = new Channel();

            var varObjectType = varObjectClass.GetType().Name;
            //Verifica se tem acesso a esta rotina
            if (!await clsScreenGeral.funcHasAccessAsync("CHANGE-MANAGER", "MANAGER", varObjectType))
                return;

            using (var varfrmChangeManager = new frmChangeManager(varObjectClass))
            {
                varfrmChangeManager.TopMost = false;
                varfrmChangeManager.ShowDialog(this);
            }

        }

        /// <summary>
        /// Unchecking any single company clears "for all companies". _IsLoading is raised so that
        /// handlers checking it ignore that change.
        /// </summary>
        private void lstCompanies_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //bloqueia o evento Controle Carregamento...
            if (_IsLoading)
                return;

            //Define quando vai rodar o evento novamente...
            _IsLoading = true;

            if(e.NewValue == CheckState.Unchecked)
            {
                // Checking a company leaves ckForAllCompanies as it is; only unchecking clears it.
                ckForAllCompanies.CheckState = CheckState.Unchecked;
            }
                

            //Libera o evento de Carregamento...
            _IsLoading = false;

        }

        /// <summary>
        /// The scope list is loaded from storage by channel ID only while the in-memory list is
        /// empty, so edits kept from an earlier opening are not overwritten. After the dialog
        /// closes its list replaces _ChannelScopeList, whatever the dialog result.
        /// </summary>
        private async void lkEmail_UrlScope_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            if (_ChannelScopeList.Count <= 0)
                _ChannelScopeList = await _clsDataChannelScope.funcGetListByChannelAsync(_clsChannel.ID);

            frmChannelScope varFormScreen = new frmChannelScope(_clsChannel, _ChannelScopeList);
            varFormScreen.ShowDialog();
            _ChannelScopeList = varFormScreen.funcGetScopeList();
            varFormScreen.Dispose();
            varFormScreen = null;

        }

        /// <summary>
        /// Checking OAuth 2.0 unchecks the public mode first. That raises the public handler, which
        /// puts the normal page back; the Add and Remove that follow then leave only the OAuth 2.0
        /// page. Unchecked, only the normal page remains. The reset button is then re-evaluated.
        /// </summary>
        private async void ckEmail_OAuth20_CheckedChanged(object sender, EventArgs e)
        {
            tabEmailCredential.TabPages.Clear();

            if (ckEmail_OAuth20.Checked)
            {
                ckEmail_OAuthPublic.Checked = false;
                tabEmailCredential.TabPages.Add(tabEmaiOAuth20);
                tabEmailCredential.TabPages.Remove(tabEmailNormal);
            }
            else
            {
                tabEmailCredential.TabPages.Add(tabEmailNormal);
                tabEmailCredential.TabPages.Remove(tabEmaiOAuth20);
            }

            await funcEmailDefineAuthBtResetAsync();
        }

        /// <summary>
        /// Mirror of the OAuth 2.0 handler. Unchecking the other mode first and then adding this
        /// page and removing the normal one leaves only the public page when checked.
        /// </summary>
        private async void ckEmail_OAuthPublic_CheckedChanged(object sender, EventArgs e)
        {
            tabEmailCredential.TabPages.Clear();

            if (ckEmail_OAuthPublic.Checked)
            {
                ckEmail_OAuth20.Checked = false;
                tabEmailCredential.TabPages.Add(tabEmailAuthPublic);
                tabEmailCredential.TabPages.Remove(tabEmailNormal);
            }
            else
            {
                tabEmailCredential.TabPages.Add(tabEmailNormal);
                tabEmailCredential.TabPages.Remove(tabEmailAuthPublic);
            }

            await funcEmailDefineAuthBtResetAsync();
        }

        /// <summary>
        /// The reset button is enabled only when an OAuth mode is checked and a token cache is
        /// stored. The first key is "&lt;channel id&gt;-OAuth20TokenCache", then
        /// "&lt;ClientId&gt;-OAuth20TokenCache" if the first is empty. A channel without an ID uses
        /// varIsNewChannelIdent as prefix. Example: empty ID and prefix "abc" look up
        /// "abc-OAuth20TokenCache". The method returns true on every path.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcEmailDefineAuthBtResetAsync()
        {
            string varChannelId = clsFunction.funcGetValue(_clsChannel.ID, "");
            if (clsFunction.IsEmpty(varChannelId))
                varChannelId = varIsNewChannelIdent;

            if (!ckEmail_OAuth20.Checked && !ckEmail_OAuthPublic.Checked)
            {
                btEmail_Reset.Enabled = false;
            }
            else
            {
                string varTokenCache = await _clsDataParam.funcGetAsync(varChannelId + "-OAuth20TokenCache");

                if (clsFunction.IsEmpty(varTokenCache))
                    varTokenCache = await _clsDataParam.funcGetAsync(_clsChannel.ClientId + "-OAuth20TokenCache");

                btEmail_Reset.Enabled = !clsFunction.IsEmpty(varTokenCache);
            }

            return true;
        }

        /// <summary>
        /// Skipped while _IsLoading is raised. When the national NFSe feature is missing, the box
        /// is being checked and _clsChannel.Proposal is "SENDER", the sales action is offered and
        /// the box is unchecked. That re-raises this handler, which then passes because the box is
        /// unchecked.
        /// </summary>
        private async void ckNFSeDoc_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            //Verifica se a opção para baixar NFSE foi habilitada...
            bool varHasNFSeFeature = await clsScreenGeral.funcHasNFSeNacionalFeatureAsync();
            string varCurrentProp = _clsChannel.Proposal;

            if (!varHasNFSeFeature && ckNFSeDoc.Checked && varCurrentProp.Equals("SENDER"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, clsFeatureService.consFeatScanDocNFSeIn);
                ckNFSeDoc.Checked = false;
                return;
            }
        }

        /// <summary>
        /// Same rule as the NFSe document box, applied to NFSe events.
        /// </summary>
        private async void ckNFSeEvt_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            //Verifica se a opção para baixar NFSE foi habilitada...
            bool varHasNFSeFeature = await clsScreenGeral.funcHasNFSeNacionalFeatureAsync();
            string varCurrentProp = _clsChannel.Proposal;

            if (!varHasNFSeFeature && ckNFSeEvt.Checked && varCurrentProp.Equals("SENDER"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, clsFeatureService.consFeatScanDocNFSeIn);
                ckNFSeEvt.Checked = false;
                return;
            }
        }

        /// <summary>
        /// Runs the CF-e SAT feature check, then recomputes the output file options. The recompute
        /// follows the check, so it sees the box after any unchecking.
        /// </summary>
        private async void ckCFeSatDoc_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            await funCheckBoxFeatureAsync(ckCFeSatDoc, clsFeatureService.consFeatScanDocCFeOut);
            //Habilita ou desabilita a criação de arquivos internos do sistema...
            funcDefineOutFileFields();
        }

        /// <summary>
        /// Feature check first, then the event filter fields, so a locked box that was just
        /// unchecked can hide the filter.
        /// </summary>
        private async void ckCFeSatEvt_CheckedChanged(object sender, EventArgs e)
        {
            if (_IsLoading)
                return;

            await funCheckBoxFeatureAsync(ckCFeSatEvt, clsFeatureService.consFeatScanDocCFeOut);
            funcDefineEventFilterFields();
        }

        /// <summary>
        /// Both CF-e SAT lock pictures use one feature id, so they share a counter.
        /// </summary>
        private async void picCFeSATDocLock_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatScanDocCFeOut);
        }

        /// <summary>
        /// Same feature id and counter as the document lock picture.
        /// </summary>
        private async void picCFeSATEvtLock_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(clsFeatureService.consFeatScanDocCFeOut);
        }

        /// <summary>
        /// Only calls the help service; no form field is read.
        /// </summary>
        private void lkbOmieLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsHelpService.funcCallOmieIntegration();
        }

        /// <summary>
        /// Sends an invitation request. Validation failure returns early. The request carries the
        /// channel ID, or varIsNewChannelIdent when there is none, plus the fixed service key,
        /// InstallId, the first checked company's CNPJ, the typed e-mail and Invite "X". Any
        /// exception is collected into varclsReturnFunc and reported by the finally block.
        /// </summary>
        private async void btMLivreSend_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            var varclsService = new clsAuthTokenService();
            bool varRequested = false;

            try
            {
                //Desabilita o botão durante o reprocessamento...
                btMLivreSend.Enabled = false;

                if (!funcValidaMLivreInit(true, true))
                    return;

                //Atualiza os dados em memória para eventual recarregamento dos dados na tela...
                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);
                if (clsFunction.IsEmpty(varclsChannel.ID))
                    varclsChannel.ID = varIsNewChannelIdent;

                FilialView varclsFilial = null;

                // Only the first checked company is used; the loop breaks after reading its Tag.
                foreach (ListViewItem listItem in lstCompanies.CheckedItems)
                {
                    varclsFilial = (FilialView)listItem.Tag;
                    break;
                }

                // This local hides the form's varclsConfig field, so the request uses
                // configuration read fresh from storage.
                var varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync();

                var varRequestAuth = new AuthTokenRequestModel();
                varRequestAuth.AuthGuid = varclsChannel.ID;
                varRequestAuth.Service = "mercadolivre";
                varRequestAuth.InsId = varclsConfig.InstallId;
                varRequestAuth.Filial = varclsFilial.CNPJ;
                varRequestAuth.Email = txMLivreEmail.Text;
                varRequestAuth.Invite = "X";

                varclsReturnFunc = await varclsService.funcRequest(varRequestAuth); 
                // An early return from validation leaves this false, so the finally block shows no
                // message for that case.
                varRequested = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                //Libera o botão....
                btMLivreSend.Enabled = true;

                // The finally block runs after every exit from the try block, so the button is
                // always re-enabled; success is told only when the request ran.
                if (varclsReturnFunc.HasError)
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                else if (varRequested)
                    MessageBox.Show($"Solicitacão enviada com sucesso para {txMLivreEmail.Text}.{Environment.NewLine}{Environment.NewLine}Você receberá um email quando o acesso for concedido.",
                        "Operacão realizada", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        
        }

        /// <summary>
        /// Same request setup as the invitation button, but validation runs with a false first
        /// argument, and Email and Invite are empty. On success, the returned "Object" is read as
        /// the auth response. Its RequestUrl is started as a process file name. Errors from the
        /// request or any exception are shown in the finally block.
        /// </summary>
        private async void btMLivreAuth_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            var varclsService = new clsAuthTokenService();

            try
            {
                //Desabilita o botão durante o reprocessamento...
                btMLivreAuth.Enabled = false;
                if (!funcValidaMLivreInit(false, true))
                    return;

                //Atualiza os dados em memória para eventual recarregamento dos dados na tela...
                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);
                if (clsFunction.IsEmpty(varclsChannel.ID))
                    varclsChannel.ID = varIsNewChannelIdent;

                FilialView varclsFilial = null;

                foreach (ListViewItem listItem in lstCompanies.CheckedItems)
                {
                    varclsFilial = (FilialView)listItem.Tag;
                    break;
                }

                var varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync();

                var varRequestAuth = new AuthTokenRequestModel();
                varRequestAuth.AuthGuid = varclsChannel.ID;
                varRequestAuth.Service = "mercadolivre";
                varRequestAuth.InsId = varclsConfig.InstallId;
                varRequestAuth.Filial = varclsFilial.CNPJ;
                varRequestAuth.Email = "";
                varRequestAuth.Invite = "";

                varclsReturnFunc = await varclsService.funcRequest(varRequestAuth);

                if (varclsReturnFunc.HasError)
                    return;

                // A missing response returns without a message, since no error was recorded.
                var varResponseAuth = varclsReturnFunc.GetObject<AuthTokenResponseModel>("Object");
                if (varResponseAuth == null)
                    return;

                var varclsProcess = new Process();
                varclsProcess.StartInfo.FileName = varResponseAuth.RequestUrl;
                // Process.Start is given only the URL as FileName; no other StartInfo value is set
                // here.
                varclsProcess.Start();
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                //Libera o botão....
                btMLivreAuth.Enabled = true;

                // Only errors are reported here; success shows nothing beyond the started process.
                if (varclsReturnFunc.HasError)
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
            }

        }

    }
}
