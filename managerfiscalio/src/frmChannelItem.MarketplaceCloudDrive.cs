/*
 * Handles channel authentication for two marketplace integrations and the cloud-drive setup on the
 * channel form. Each marketplace button handler follows the same path. It disables its button,
 * checks that exactly one company is selected, and reads the Channel returned by
 * funcGetFormDataAsync. An empty ID is replaced by varIsNewChannelIdent before the request goes to
 * clsAuthTokenService, and the finally block re-enables the button and shows any collected error.
 * The cloud-drive handlers rebuild the detail tabs from two combo boxes, test the connection
 * through clsCloudDriveFactory, and keep the OAuth user name, token and scope list in form fields.
 * The token cache is stored as parameters keyed by channel identifier plus a suffix.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;

using data.fiscal.io;
using util.fiscal.io;
using srv.fiscal.io;
using srv.fiscal.io.clouddrive;
using screen.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : Form
    {
        //============================================================ MERCADOLIVRE JSON

        #region MERCADOLIVRE JSON

        private async void btMLivreStatus_Click(object sender, EventArgs e)
        {
            // Created before the try so the finally block can always read HasError. It is later
            // replaced by whatever the service returns.
            clsReturn varclsReturnFunc = new clsReturn();
            clsAuthTokenService varclsService = new clsAuthTokenService();
            try
            {
                // The button stays disabled while the awaits run, so repeated clicks cannot start
                // overlapping requests. Every exit, including the early returns, passes through
                // finally and re-enables it.
                btMLivreStatus.Enabled = false;

                // Checks only the company selection, since the email flag is false. On failure the
                // validator shows its own box, so the early return leaves no error for finally to
                // show.
                if (!funcValidaMLivreInit(false, true)) { return; }

                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);

                // An unsaved channel has no ID, so the same placeholder identifier used by every
                // handler in this form is sent instead.
                if (clsFunction.IsEmpty(varclsChannel.ID)) { varclsChannel.ID = varIsNewChannelIdent; }

                // Here funcResetBuffer runs before the lookup; btBlingStatus_Click calls
                // funcGetAsync without it.
                varclsService.funcResetBuffer();
                varclsReturnFunc = await varclsService.funcGetAsync(varclsChannel.ID, false);

                // Returning here sends control to finally, which shows the service's error to the
                // user.
                if (varclsReturnFunc.HasError) { return; }

                AuthTokenResponseModel varclsResult = varclsReturnFunc.GetObject<AuthTokenResponseModel>("Object");

                // A missing object ends silently: no error is recorded and both labels keep their
                // previous text.
                if (varclsResult == null) { return; }

                // The raw user id and token go into the label Tags; only the second label's
                // visible text changes.
                lbMLivreStatus01.Tag = varclsResult.ClientUserId;
                lbMLivreStatus02.Tag = varclsResult.TokenAccess;

                // The status depends only on whether TokenAccess is non-empty. An empty or missing
                // token shows "Não conectado" even though the lookup itself succeeded.
                if (!clsFunction.IsEmpty(varclsResult.TokenAccess))
                {
                    lbMLivreStatus02.Text = "Autenticado";
                }
                else
                {
                    lbMLivreStatus02.Text = "Não conectado";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are folded into the return object, so finally reports them the same
                // way as service errors.
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                btMLivreStatus.Enabled = true;

                if (varclsReturnFunc.HasError)
                {
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                }
            }
        }

        /// <summary>
        /// Collects every failed rule into one message, each line starting with a newline so it
        /// follows the header sentence. Both flags default to false, in which case nothing is
        /// checked and the result is true. For example, with pEmail and pFilial true, an empty
        /// email and two checked companies, the box lists two lines and the method returns false.
        /// </summary>
        private Boolean funcValidaMLivreInit(Boolean pEmail = false, Boolean pFilial = false)
        {
            String varMensagem = String.Empty;

            if (pEmail && (clsFunction.IsEmpty(txMLivreEmail.Text)))
            {
                varMensagem = varMensagem + System.Environment.NewLine + "--> O Email de Destinatário para autenticação não foi informado !!!";
            }

            // When the all-companies box is ticked, the list is not inspected, so this case yields
            // a single line.
            if (pFilial && (ckForAllCompanies.Checked))
            {
                varMensagem = varMensagem + System.Environment.NewLine + "--> Você deve escolher apenas um CNPJ/CPF para autenticação !!!";
            }
            else if (pFilial)
            {
                // Exactly one checked company passes; zero or two or more fail with the same text.
                if ((lstCompanies.CheckedItems.Count > 1) || (lstCompanies.CheckedItems.Count == 0))
                {
                    varMensagem = varMensagem + System.Environment.NewLine + "--> Você deve escolher apenas um CNPJ/CPF para autenticação !!!";
                }
            }

            if (!clsFunction.IsEmpty(varMensagem))
            {
                MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMensagem, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        private void lkbMLivrePointer03_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsHelpService.funcCallMercadoLivreIntegration();
        }

        #endregion
        //============================================================ MERCADOLIVRE JSON

        //============================================================= BLING JSON

        #region BLING JSON

        private async void btBlingAuth_Click(object sender, EventArgs e)
        {
            // Same setup as the status handler, but it ends by starting a process with the URL
            // returned for the Bling authorization.
            clsReturn varclsReturnFunc = new clsReturn();
            clsAuthTokenService varclsService = new clsAuthTokenService();
            try
            {
                btBlingAuth.Enabled = false;

                if (!funcValidaBlingInit(false, true)) { return; }

                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);

                if (clsFunction.IsEmpty(varclsChannel.ID)) { varclsChannel.ID = varIsNewChannelIdent; }

                FilialView varclsFilial = null;

                // Validation has already required exactly one checked item, so the loop takes that
                // item's Tag as the FilialView and stops. Without that check, varclsFilial could
                // stay null at the CNPJ read below.
                foreach (ListViewItem item in lstCompanies.CheckedItems)
                {
                    varclsFilial = (FilialView)item.Tag;
                    break;
                }

                // The configuration supplies the InstallId sent as InsId.
                Configuration varclsConf = await new clsDataConfig().funcGetItemByKeyAsync("");

                AuthTokenRequestModel varclsData = new AuthTokenRequestModel();

                varclsData.AuthGuid = varclsChannel.ID;
                varclsData.Service = "bling";

                varclsData.InsId = varclsConf.InstallId;
                varclsData.Filial = varclsFilial.CNPJ;

                // Empty Email and Invite mark a direct authorization request. btBlingSend_Click
                // sends the typed email with Invite "X" instead.
                varclsData.Email = String.Empty;
                varclsData.Invite = String.Empty;

                varclsReturnFunc = await varclsService.funcRequest(varclsData);

                // A service error or a null object stops before any process starts; finally shows
                // the error, if any.
                if (varclsReturnFunc.HasError) { return; }

                AuthTokenResponseModel varclsResult = varclsReturnFunc.GetObject<AuthTokenResponseModel>("Object");

                if (varclsResult == null) { return; }

                // Runs only after a successful request with a non-null result. The process is
                // started with RequestUrl as its file name and is not awaited.
                Process varclsProcess = new Process();
                varclsProcess.StartInfo.FileName = varclsResult.RequestUrl;
                varclsProcess.Start();
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                btBlingAuth.Enabled = true;

                if (varclsReturnFunc.HasError)
                {
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                }
            }
        }

        /// <summary>
        /// Sends an access invitation for the selected company to the typed email and confirms
        /// success in a message box.
        /// </summary>
        private async void btBlingSend_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsAuthTokenService varclsService = new clsAuthTokenService();
            // Set only after funcRequest returns, so the success box appears only when a request
            // was actually made. A validation failure or an exception leaves it false.
            Boolean varRequested = false;
            try
            {
                btBlingSend.Enabled = false;

                // Requires both a non-empty email and exactly one company.
                if (!funcValidaBlingInit(true, true)) { return; }

                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);

                if (clsFunction.IsEmpty(varclsChannel.ID)) { varclsChannel.ID = varIsNewChannelIdent; }

                FilialView varclsFilial = null;

                foreach (ListViewItem item in lstCompanies.CheckedItems)
                {
                    varclsFilial = (FilialView)item.Tag;
                    break;
                }

                Configuration varclsConf = await new clsDataConfig().funcGetItemByKeyAsync("");

                AuthTokenRequestModel varclsData = new AuthTokenRequestModel();

                varclsData.AuthGuid = varclsChannel.ID;
                varclsData.Service = "bling";

                varclsData.InsId = varclsConf.InstallId;
                varclsData.Filial = varclsFilial.CNPJ;

                varclsData.Email = txBlingEmail.Text;
                varclsData.Invite = "X";

                varclsReturnFunc = await varclsService.funcRequest(varclsData);
                varRequested = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                btBlingSend.Enabled = true;

                // An error takes precedence over the success message. The success box quotes
                // txBlingEmail.Text as it reads when finally runs.
                if (varclsReturnFunc.HasError)
                {
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                }
                else if (varRequested)
                {
                    MessageBox.Show(
                        "Solicitacão enviada com sucesso para " + txBlingEmail.Text + "."
                        + System.Environment.NewLine
                        + System.Environment.NewLine
                        + "Você receberá um email quando o acesso for concedido."
                        ,
                        "Operacão realizada",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk
                    );
                }
            }
        }

        /// <summary>
        /// Mirrors btMLivreStatus_Click for the Bling labels, without calling funcResetBuffer
        /// first.
        /// </summary>
        private async void btBlingStatus_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsAuthTokenService varclsService = new clsAuthTokenService();
            try
            {
                btBlingStatus.Enabled = false;

                if (!funcValidaBlingInit(false, true)) { return; }

                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);

                if (clsFunction.IsEmpty(varclsChannel.ID)) { varclsChannel.ID = varIsNewChannelIdent; }

                varclsReturnFunc = await varclsService.funcGetAsync(varclsChannel.ID, false);

                if (varclsReturnFunc.HasError) { return; }

                AuthTokenResponseModel varclsResult = varclsReturnFunc.GetObject<AuthTokenResponseModel>("Object");

                if (varclsResult == null) { return; }

                lbBlingStatus01.Tag = varclsResult.ClientUserId;
                lbBlingStatus02.Tag = varclsResult.TokenAccess;

                if (!clsFunction.IsEmpty(varclsResult.TokenAccess))
                {
                    lbBlingStatus02.Text = "Autenticado";
                }
                else
                {
                    lbBlingStatus02.Text = "Não conectado";
                }
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                btBlingStatus.Enabled = true;

                if (varclsReturnFunc.HasError)
                {
                    clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                }
            }
        }

        /// <summary>
        /// Same rules and messages as funcValidaMLivreInit, but the email check reads txBlingEmail.
        /// </summary>
        private Boolean funcValidaBlingInit(Boolean pEmail = false, Boolean pFilial = false)
        {
            String varMensagem = String.Empty;

            if (pEmail && (clsFunction.IsEmpty(txBlingEmail.Text)))
            {
                varMensagem = varMensagem + System.Environment.NewLine + "--> O Email de Destinatário para autenticação não foi informado !!!";
            }

            if (pFilial && (ckForAllCompanies.Checked))
            {
                varMensagem = varMensagem + System.Environment.NewLine + "--> Você deve escolher apenas um CNPJ/CPF para autenticação !!!";
            }
            else if (pFilial)
            {
                if ((lstCompanies.CheckedItems.Count > 1) || (lstCompanies.CheckedItems.Count == 0))
                {
                    varMensagem = varMensagem + System.Environment.NewLine + "--> Você deve escolher apenas um CNPJ/CPF para autenticação !!!";
                }
            }

            if (!clsFunction.IsEmpty(varMensagem))
            {
                MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMensagem, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        #endregion

        //============================================================ CLOUDDRIVE

        #region CLOUDDRIVE

        private void funcEnableCloudDriveFields()
        {
            // Clearing the tabs first keeps repeated calls from stacking pages. An empty OAuth
            // type therefore leaves the tab control with no pages at all.
            String varOAuthType = clsFunction.funcGetValue(cbCloudDriveOAuthType.SelectedValue, "");

            tabCloudDriveDet.TabPages.Clear();

            if (clsFunction.IsEmpty(varOAuthType)) { return; }

            #region TAB OAUTH PRIVATE/PUBLIC

            // Any non-empty type other than "OAUTH-PUBLIC" gets the private tab.
            if (clsFunction.IsEqual(varOAuthType, "OAUTH-PUBLIC"))
            {
                tabCloudDriveDet.TabPages.Add(this.tabCloudDriveOAuthPublic);
            }
            else
            {
                tabCloudDriveDet.TabPages.Add(this.tabCloudDriveOAuthPrivate);
            }

            #endregion

            // "RECEIV" adds the inbound folder tab and "SENDER" the outbound one; any other value
            // adds neither. For example, OAUTH-PUBLIC with SENDER produces two tabs: the public
            // OAuth tab, then the outbound folder tab.
            String varProposal = clsFunction.funcGetValue(cbProposal.SelectedValue, "");

            #region TAB DIR IN

            if (varProposal.Equals("RECEIV"))
            {
                tabCloudDriveDet.TabPages.Add(this.tabCloudDriveDirIn);
            }

            #endregion

            #region TAB DIR OUT

            else if (varProposal.Equals("SENDER"))
            {
                tabCloudDriveDet.TabPages.Add(this.tabCloudDriveDirOut);
            }

            #endregion
        }

        private async void lkCloudDriveUrlScope_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The scope list is loaded from storage only while it is empty; later clicks reuse the
            // in-memory list.
            if (_ChannelScopeList.Count <= 0) { _ChannelScopeList = await _clsDataChannelScope.funcGetListByChannelAsync(_clsChannel.ID); }

            frmChannelScope varfrmChannelScope = new frmChannelScope(_clsChannel, _ChannelScopeList);
            varfrmChannelScope.ShowDialog();

            // The list is taken back from the dialog however it was closed, then the dialog is
            // disposed.
            _ChannelScopeList = varfrmChannelScope.funcGetScopeList();
            varfrmChannelScope.Dispose();
            varfrmChannelScope = null;
        }

        private async void btCloudDriveReset_Click(object sender, EventArgs e)
        {
            // Answering No aborts; only Yes continues to clear the stored token.
            if (MessageBox.Show(
                "Tem certeza que deseja continuar ?" + System.Environment.NewLine
                + "O Token autenticado já armazenado será excluido." + System.Environment.NewLine
                + "Logo após, será necessário testar a conexão novamente." + System.Environment.NewLine
                ,
                "Atenção",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation
                ) == System.Windows.Forms.DialogResult.No) return;

            String varChannelIdent = clsFunction.funcGetValue(_clsChannel.ID, "");

            // Uses the same placeholder key as the other handlers, so an unsaved channel clears
            // the entries written under that key.
            if (clsFunction.IsEmpty(varChannelIdent)) { varChannelIdent = varIsNewChannelIdent; }

            // Clears the in-memory user name and token, then writes empty values to all three
            // parameters stored under the channel identifier.
            _OAuth20UserName = _OAuth20UserToken = String.Empty;
            await _clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20TokenCache", String.Empty);
            await _clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20UserName", _OAuth20UserName);
            await _clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20UserToken", _OAuth20UserToken);
            lbCloudDriveUserIdent.Text = _OAuth20UserName;

            // Re-evaluates the reset button after clearing. It can stay enabled if a cache entry
            // exists under the ClientId key, which this reset does not touch.
            await funcCloudDriveDefineAuthBtResetAsync();
        }

        /// <summary>
        /// Enables the reset button only when a cached token exists, looking first under the
        /// channel key and then under the ClientId key. It returns true in every case.
        /// </summary>
        private async Task<Boolean> funcCloudDriveDefineAuthBtResetAsync()
        {
            String varChannelIdent = clsFunction.funcGetValue(_clsChannel.ID, "");

            if (clsFunction.IsEmpty(varChannelIdent)) { varChannelIdent = varIsNewChannelIdent; }

            String varTokenAccess = await _clsDataParam.funcGetAsync(varChannelIdent + "-OAuth20TokenCache", true);

            if (clsFunction.IsEmpty(varTokenAccess))
            {
                // Fallback lookup keyed by the channel's ClientId, used only when the
                // channel-keyed cache is empty.
                varTokenAccess = await _clsDataParam.funcGetAsync(_clsChannel.ClientId + "-OAuth20TokenCache", true);
            }

            btCloudDriveReset.Enabled = (!clsFunction.IsEmpty(varTokenAccess));

            return true;
        }

        private async void btCloudDriveTest_Click(object sender, EventArgs e)
        {
            // Runs before the try, so a failed validation returns without touching the cursor or
            // the return object.
            if (!funcValidaCloudDriveData(true)) { return; }

            clsReturn varclsReturnFunc = new clsReturn();

            // Read before any await. The success text below is chosen from this value as it was
            // when the test started.
            String varProposal = (String)cbProposal.SelectedValue;

            try
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Channel varclsChannel = await funcGetFormDataAsync(_clsChannel);

                if (clsFunction.IsEmpty(varclsChannel.ID)) { varclsChannel.ID = varIsNewChannelIdent; }

                // For public OAuth, the scope list is reloaded from the channel's stored scopes.
                // Otherwise the current _ChannelScopeList is passed unchanged.
                if (clsFunction.IsEqual(varclsChannel.CloudDriveOAuthType, "OAUTH-PUBLIC"))
                {
                    _ChannelScopeList = _clsDataChannelScope.funcGetChannelCloudDriveScope(varclsChannel.ID);
                }

                clsCloudDriveFactory varclsCloudDriveFactory = new clsCloudDriveFactory();
                // The factory builds the cloud-drive object from the form fields varclsConfig and
                // varclsTracer, the channel and the scope list; the test then runs on that object.
                clsCloudDriveBase varclsCloudDrive = varclsCloudDriveFactory.funcGetClass(varclsConfig, varclsChannel, varclsTracer, null, _ChannelScopeList);

                varclsReturnFunc = await varclsCloudDrive.funcTestConnectionAsync();

                // The user name and token fields are overwritten only when the test returns
                // non-empty values, so a test that returns none keeps the earlier values.
                String varOAuth20UserName = varclsReturnFunc.GetValue("OAuth20UserName");

                if (!clsFunction.IsEmpty(varOAuth20UserName))
                {
                    _OAuth20UserName = varOAuth20UserName;
                }

                if (!clsFunction.IsEmpty(_OAuth20UserName))
                {
                    lbCloudDriveUserIdent.Text = _OAuth20UserName;
                }

                String varOAuth20UserToken = varclsReturnFunc.GetValue("OAuth20UserToken");

                if (!clsFunction.IsEmpty(varOAuth20UserToken))
                {
                    _OAuth20UserToken = varOAuth20UserToken;
                }

                // A successful test may have cached a token, so the reset button state is
                // refreshed.
                await funcCloudDriveDefineAuthBtResetAsync();
            }
            catch (Exception ex)
            {
                // The message replaces the raw exception as the user-facing text, under code "999"
                // and context "CLOUDDRIVECONNECT".
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                String varMensagem = "O teste de conexão falhou. Por favor, revise os parâmetros cadastrados para conexão.";

                varclsReturnFunc.AddMessage(new clsMessage("E", "999", varMensagem, ex, "CLOUDDRIVECONNECT"));
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // Checked after finally has restored the cursor; errors are shown and the success box
            // is skipped.
            if (varclsReturnFunc.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc);
                return;
            }

            String varMessage = string.Empty;

            // Only the two known proposals add a result line; any other value shows the header
            // sentence alone.
            if (varProposal.Equals("RECEIV"))
            {
                varMessage = varMessage + System.Environment.NewLine + "--> Conexão de Entrada : Conexão com Sucesso !!!";
            }
            else if (varProposal.Equals("SENDER"))
            {
                varMessage = varMessage + System.Environment.NewLine + "--> Conexão de Saída : Conexão com Sucesso !!!";
            }

            MessageBox.Show("Resultado do Teste de Conexão via Cloud Drive" + varMessage, "Resultado do Teste de Conexão", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btCloudDriveFolderIn_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked. The text box changes only when SelectedPath is
            // non-empty, so a cancelled dialog with no path leaves it as it was.
            FolderBrowserDialog varbrowser = new FolderBrowserDialog();
            varbrowser.ShowDialog(this);

            if (!clsFunction.IsEmpty(varbrowser.SelectedPath))
            {
                this.txCloudDriveFolderIn.Text = varbrowser.SelectedPath;
            }

            varbrowser.Dispose();
            varbrowser = null;
        }

        private void cbCloudDriveOAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips rebuilding the tabs while the form is being filled during load.
            if (_IsLoading) { return; }

            funcEnableCloudDriveFields();
        }

        private async void picCloudDriveSubDirInLocker_Click(object sender, EventArgs e)
        {
            // This and the outbound picture handler both call the same feature check with an empty
            // argument.
            await funcPicFeatureCheckAsync(String.Empty);
        }

        private async void picCloudDriveDynOut_Click(object sender, EventArgs e)
        {
            await funcPicFeatureCheckAsync(String.Empty);
        }

        private void lkbCloudDriveDynOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the dynamic-folder editor on the current outbound folder. Cancel leaves the
            // text unchanged, and using disposes the dialog on every path.
            using (frmDynFolder varfrmDynFolder = new frmDynFolder(this.txCloudDriveFolderOut.Text, enExportScreen.CHANNEL))
            {
                if (varfrmDynFolder.ShowDialog().Equals(DialogResult.Cancel)) { return; }

                clsExportData varExportData = varfrmDynFolder.funcGetData();

                this.txCloudDriveFolderOut.Text = varExportData.DFeFolder;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then always defers to the
        /// base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
