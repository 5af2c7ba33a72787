/*
 * Edits one channel: it checks the fields of the chosen channel type, fills the combo boxes, and
 * handles clicks and selection changes. Each validator returns true at once when the selected type
 * is not its own, so all of them can run one after another whatever the type. Every list is bound
 * as Name/Value pairs, and each loader picks a default selection after binding. Most change
 * handlers do nothing while _IsLoading is set. The e-mail test stores the OAuth user and token in
 * _OAuth20UserName and _OAuth20UserToken, and the cloud-drive validator requires both before a
 * save.
 */
using data.fiscal.io;
using plugin.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using srv.fiscal.io.ftp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using util.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : System.Windows.Forms.Form
    {
        /// <summary>
        /// Checks the OMIE credentials. It collects one line for each missing App Key or App
        /// Secret, shows them all in a single box and returns false. It returns true when nothing
        /// is missing or the type is not OMIE.
        /// </summary>
        private bool funcValidaOmieData()
        {
            string varMsg = string.Empty;

            // SelectedValue is null when no type is chosen, so the cast gives null; the next line
            // turns that into an empty string.
            string varType = (string)cbTypeInt.SelectedValue;
            if (clsFunction.IsEmpty(varType)) { varType = string.Empty; }

            // Any other channel type passes this check, so the caller can run every validator in a
            // row.
            if (!clsFunction.IsEqual(varType, "OMIE")) { return true; }

            if (clsFunction.IsEmpty(txOmieAppKey.Text))
            {
                varMsg += System.Environment.NewLine + "--> Informe a App Key de Integração do Omie !!!";
            }

            if (clsFunction.IsEmpty(txOmieAppSecret.Text))
            {
                varMsg += System.Environment.NewLine + "--> Informe a App Secret de Integração do Omie !!!";
            }

            // Each message starts with a newline, so with both fields empty the box shows the
            // header and then two "-->" lines.
            if (!clsFunction.IsEmpty(varMsg))
            {
                System.Windows.Forms.MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the web API fields, but only for type APIWEB. A receiving channel needs an
        /// address and a port; a sending channel needs only the target address.
        /// </summary>
        private bool funcValidaHttpSrvData()
        {
            string varMsg = string.Empty;

            string varType = (string)cbTypeInt.SelectedValue;
            // Turning null into an empty string keeps the Equals calls below from running on null;
            // both comparisons are exact and case-sensitive.
            if (clsFunction.IsEmpty(varType)) { varType = string.Empty; }

            string varProposal = (string)cbProposal.SelectedValue;
            if (clsFunction.IsEmpty(varProposal)) { varProposal = string.Empty; }

            if (!varType.Equals("APIWEB")) { return true; }


            // A proposal that is neither RECEIV nor SENDER, for example with none selected, adds
            // no message, so the check passes.
            if (varProposal.Equals("RECEIV"))
            {
                // This is a combo box, so its Text holds either a typed address or the selected
                // item's text.
                if (clsFunction.IsEmpty(cbHttpSrvIn_IPAddress.Text))
                {
                    varMsg += System.Environment.NewLine + "--> O Servidor não foi informado !!!";
                }
                if (clsFunction.IsEmpty(txHttpSrvIn_Port.Text))
                {
                    varMsg += System.Environment.NewLine + "--> A Porta não foi informada !!!";
                }
            }
            else if (varProposal.Equals("SENDER"))
            {
                if (clsFunction.IsEmpty(txHttpSrvOut_Address.Text))
                {
                    varMsg += System.Environment.NewLine + "--> O Servidor não foi informado !!!";
                }
            }

            if (!clsFunction.IsEmpty(varMsg))
            {
                System.Windows.Forms.MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the cloud-drive fields, but only for type CDRIVE. When pTest is true, the check
        /// for a stored OAuth user and token is skipped; the connection type, private-OAuth fields
        /// and folder rules are checked in both modes.
        /// </summary>
        private bool funcValidaCloudDriveData(bool pTest)
        {
            string varMsg = string.Empty;

            string varType = (string)cbTypeInt.SelectedValue;
            if (clsFunction.IsEmpty(varType)) { varType = string.Empty; }

            string varProposal = (string)cbProposal.SelectedValue;
            if (clsFunction.IsEmpty(varProposal)) { varProposal = string.Empty; }

            if (!varType.Equals("CDRIVE")) { return true; }


            string varOAuthType = clsFunction.funcGetValue(cbCloudDriveOAuthType.SelectedValue, "");
            // A missing connection type adds a message, but the checks below still run, so the
            // user sees every problem at once.
            if (clsFunction.IsEmpty(varOAuthType)) { varMsg += System.Environment.NewLine + "--> O Tipo de Conexão não foi informado !!!"; }

            // Only the private OAuth type needs a client ID and at least one scope; the public
            // type skips both checks.
            if (clsFunction.IsEqual(varOAuthType, "OAUTH-PRIVATE"))
            {
                if (clsFunction.IsEmpty(txCloudDriveClientId.Text))
                {
                    varMsg += System.Environment.NewLine + "--> O Client ID não foi informada !!!";
                }

                // _ChannelScopeList is a form field. The e-mail test handler also replaces it, so
                // its count here is whatever the last loader left in it.
                if (_ChannelScopeList.Count <= 0)
                {
                    varMsg += System.Environment.NewLine + "--> A Lista de Escopos não foi informada !!!";
                }
            }

            if (!pTest)
            {
                // Both values are filled by a successful connection test, as btEmail_Test_Click
                // does, and btEmail_Reset_Click clears them. Until a new test runs, saving is
                // refused.
                if (clsFunction.IsEmpty(_OAuth20UserName) || clsFunction.IsEmpty(_OAuth20UserToken))
                {
                    varMsg += System.Environment.NewLine + "--> Faça um teste de conexão antes de salvar os dados !!!";
                }
            }

            if (varProposal.Equals("RECEIV"))
            {
                if (clsFunction.IsEmpty(txCloudDriveFolderIn.Text))
                {
                    varMsg += System.Environment.NewLine + "--> Informe o Diretório de Entrada.";
                }
                else
                {
                    clsFunction.funcGetFolderPath(txCloudDriveFolderIn.Text);
                }

                // A receiving channel must also say what happens to each XML after processing; the
                // cloud-drive list offers only DELE and MOVE.
                if (clsFunction.IsEmpty(clsFunction.funcGetValue(cbCloudDriveActionIn.SelectedValue, "")))
                {
                    varMsg += System.Environment.NewLine + "--> [Ação após processamento do XML] não informada.";
                }
            }
            else if (varProposal.Equals("SENDER"))
            {
                if (clsFunction.IsEmpty(txCloudDriveFolderOut.Text))
                {
                    varMsg += System.Environment.NewLine + "--> Informe o Diretório de Saida.";
                }
                else
                {
                    clsFunction.funcGetFolderPath(txCloudDriveFolderOut.Text);
                }

                // When the dynamic-folder flag contains "LOCK", any output folder with a '#' in it
                // is rejected.
                if (varFeatDynFolder.Contains("LOCK") && txCloudDriveFolderOut.Text.Contains("#"))
                {
                    varMsg += System.Environment.NewLine + "--> A sua versão não permite caminhos dinâmicos.";
                }
            }

            if (!clsFunction.IsEmpty(varMsg))
            {
                System.Windows.Forms.MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the form; this handler saves nothing.
        /// </summary>
        private void btCancelar_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// This and the four radio handlers below all recompute the enabled fields, so switching
        /// the active mode always refreshes the layout.
        /// </summary>
        private void rbFolder_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            funcDefineEnabledFields();
        }
        private void rbFtp_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            funcDefineEnabledFields();
        }
        private void rbApi_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            funcDefineEnabledFields();
        }

        private void rbSocket_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            funcDefineEnabledFields();
        }
        private void rbEmail_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            funcDefineEnabledFields();
        }

        private void ckTrace_Active_CheckedChanged(object sender, System.EventArgs e)
        {
            // The trace link can only be clicked while tracing is checked.
            lkbTrace_Active.Enabled = ckTrace_Active.Checked;
        }

        private void funcLoadFtpProtocol()
        {
            // The Value codes are what the form stores. funcLoadFtpActionIn offers KEEP only for
            // codes that start with "WCP", so for example "WCP-SFTP" allows it and "SSH" does not.
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "FTP", Name = "FluentFtp : FTP/SFTP" });
            varItemList.Add(new clsObjectType { Value = "SSH", Name = "SshNet : SSH" });
            varItemList.Add(new clsObjectType { Value = "WCP-SFTP", Name = "WinScp : SFTP" });
            varItemList.Add(new clsObjectType { Value = "WCP-FTP", Name = "WinScp : FTP" });
            varItemList.Add(new clsObjectType { Value = "WCP-SCP", Name = "WinScp : SCP" });
            varItemList.Add(new clsObjectType { Value = "WCP-WDAV", Name = "WinScp : WebDAV" });
            varItemList.Add(new clsObjectType { Value = "WCP-AS3", Name = "WinScp : AWS S3" });

            // DisplayMember and ValueMember are set before DataSource so the binding uses them
            // from the start; the default value can only be selected after the list is bound.
            cbFtp_Protocol.DisplayMember = "Name";
            cbFtp_Protocol.ValueMember = "Value";
            cbFtp_Protocol.DataSource = varItemList;
            cbFtp_Protocol.SelectedValue = "FTP";
        }

        /// <summary>
        /// A null proposal is treated as RECEIV. Any value other than SENDER gets the receiving
        /// protocols, IMAP and POP3, with IMAP preselected; SENDER gets only SMTP.
        /// </summary>
        private void funcLoadEmailProtocol(string pProposal = "RECEIV")
        {
            if (pProposal == null) { pProposal = "RECEIV"; }

            List<clsObjectType> varItemList = new List<clsObjectType>();

            if (pProposal.Equals("SENDER"))
            {
                varItemList.Add(new clsObjectType { Value = "SMTP", Name = "SMTP" });
            }
            else
            {
                varItemList.Add(new clsObjectType { Value = "IMAP", Name = "IMAP" });
                varItemList.Add(new clsObjectType { Value = "POP3", Name = "POP3" });
            }

            cbEmail_Protocol.DisplayMember = "Name";
            cbEmail_Protocol.ValueMember = "Value";
            cbEmail_Protocol.DataSource = varItemList;
            if (pProposal.Equals("SENDER"))
            {
                cbEmail_Protocol.SelectedValue = "SMTP";
            }
            else
            {
                cbEmail_Protocol.SelectedValue = "IMAP";
            }

        }

        /// <summary>
        /// Lists the plugins that fit the proposal: senders for SENDER and receivers for RECEIV. A
        /// plugin that is both shows up under either proposal, and any other proposal gives an
        /// empty list.
        /// </summary>
        private void funcLoadPluginList(string pProposal = "RECEIV")
        {
            if (pProposal == null) { pProposal = "RECEIV"; }

            clsPluginService varSrvPlugin = new clsPluginService();
            List<clsObjectType> varItemList = new List<clsObjectType>();

            foreach (IPlugin varItemPlugin in varSrvPlugin.funcGetPluginList())
            {
                if (pProposal.Equals("SENDER") && varItemPlugin.IsChannelSender)
                {
                    // The plugin Guid is the bound value, so the channel refers to a plugin by its
                    // Guid, not by its display name.
                    varItemList.Add(new clsObjectType { Value = varItemPlugin.Guid, Name = varItemPlugin.Name });
                }
                else if (pProposal.Equals("RECEIV") && varItemPlugin.IsChannelReceiver)
                {
                    varItemList.Add(new clsObjectType { Value = varItemPlugin.Guid, Name = varItemPlugin.Name });
                }
            }

            cbPlugin_Guid.DisplayMember = "Name";
            cbPlugin_Guid.ValueMember = "Value";
            // No selection is set here, unlike the fixed lists above.
            cbPlugin_Guid.DataSource = varItemList;
        }

        private void funcLoadProposal()
        {
            cbProposal.DisplayMember = "Name";
            cbProposal.ValueMember = "Value";
            cbProposal.DataSource = this._ProposalList;
            // An index of -1 leaves no proposal selected, so the user or the loaded channel data
            // must choose one.
            cbProposal.SelectedIndex = -1;
        }

        /// <summary>
        /// Rebinds the type list and tries to keep the old selected index. The index is a position,
        /// so after a proposal change the same position may name a different type.
        /// </summary>
        private void funcLoadChannelType()
        {
            int varSelIndex = cbTypeInt.SelectedIndex;
            cbTypeInt.DisplayMember = "Name";
            cbTypeInt.ValueMember = "Value";
            cbTypeInt.DataSource = this._TypeList;
            try
            {
                // When the old index is past the end of the new list (for example 3 in a 2-item
                // list), the setter throws. The catch leaves whatever selection the binding made.
                cbTypeInt.SelectedIndex = varSelIndex;
            }
            catch { }
        }

        /// <summary>
        /// Loads the machine list for the current channel's Machine and keeps the old selected
        /// index in the same way as funcLoadChannelType. It always returns true; the result only
        /// marks that the load finished.
        /// </summary>
        private async Task<bool> funcLoadMachineListAsync()
        {
            List<clsObjectType> varItemList = await clsSrvGeral.funcGetMachineListAsync(this._clsChannel.Machine);

            int varSelIndex = cbMachine.SelectedIndex;
            cbMachine.DisplayMember = "Name";
            cbMachine.ValueMember = "Value";
            cbMachine.DataSource = varItemList;
            try
            {
                cbMachine.SelectedIndex = varSelIndex;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Selects the item of the value; an empty value, or one not in the list, leaves none
        /// selected, as on Windows (Mono's combo would keep an item or take the first one).
        /// </summary>
        private static void funcSelectValue(ComboBox pCombo, string pValue)
        {
            pCombo.SelectedValue = pValue;
            // The comparison is on the string form of SelectedValue, so a value missing from the
            // list ends with index -1 and nothing selected.
            if (!clsFunction.IsEqual(clsFunction.funcGetValue(pCombo.SelectedValue), pValue)) pCombo.SelectedIndex = -1;
        }

        /// <summary>
        /// Offers DELE, MOVE and KEEP, with KEEP preselected. When the subdirectory flag contains
        /// "LOCK", KEEP is labelled as a plan feature, and cbFolder_ActionIn_SelectedIndexChanged
        /// takes it back if the user picks it.
        /// </summary>
        private void funcLoadFolderActionIn()
        {
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "DELE", Name = "Excluir arquivo do Diretório" });
            varItemList.Add(new clsObjectType { Value = "MOVE", Name = "Mover arquivo para [Processados]" });

            if (clsFunction.Contains(varFeatSubDirect, "LOCK"))
            {
                varItemList.Add(new clsObjectType { Value = "KEEP", Name = "Manter arquivo no Diretório [*Incluso nos Planos*]" });
            }
            else
            {
                varItemList.Add(new clsObjectType { Value = "KEEP", Name = "Manter arquivo no Diretório" });
            }

            cbFolder_ActionIn.DisplayMember = "Name";
            cbFolder_ActionIn.ValueMember = "Value";
            cbFolder_ActionIn.DataSource = varItemList;
            cbFolder_ActionIn.SelectedValue = "KEEP";
        }

        /// <summary>
        /// Public OAuth is the default. Choosing the private type makes funcValidaCloudDriveData
        /// require a client ID and scopes.
        /// </summary>
        private void funcLoadCloudDriveOAuthType()
        {
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "OAUTH-PRIVATE", Name = "OAuth 2.0 - Privada" });
            varItemList.Add(new clsObjectType { Value = "OAUTH-PUBLIC", Name = "OAuth 2.0 - Pública" });

            cbCloudDriveOAuthType.DisplayMember = "Name";
            cbCloudDriveOAuthType.ValueMember = "Value";
            cbCloudDriveOAuthType.DataSource = varItemList;
            cbCloudDriveOAuthType.SelectedValue = "OAUTH-PUBLIC";
        }

        /// <summary>
        /// Cloud drive offers no KEEP option; MOVE is the default.
        /// </summary>
        private void funcLoadCloudDriveActionIn()
        {
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "DELE", Name = "Excluir arquivo do Diretório" });
            varItemList.Add(new clsObjectType { Value = "MOVE", Name = "Mover arquivo para [Processados]" });

            cbCloudDriveActionIn.DisplayMember = "Name";
            cbCloudDriveActionIn.ValueMember = "Value";
            cbCloudDriveActionIn.DataSource = varItemList;
            cbCloudDriveActionIn.SelectedValue = "MOVE";
        }

        /// <summary>
        /// KEEP is added only when the protocol code starts with "WCP" or is empty. For example, ""
        /// or "WCP-FTP" gives three options, while "FTP" gives just DELE and MOVE. MOVE is
        /// preselected in every case.
        /// </summary>
        private void funcLoadFtpActionIn(string pProtocol = "")
        {
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "DELE", Name = "Excluir arquivo do Diretório" });
            varItemList.Add(new clsObjectType { Value = "MOVE", Name = "Mover arquivo para [Processados]" });

            string varProtocol = clsFunction.funcGetValue(pProtocol, "");

            clsObjectType varKeepLock = new clsObjectType();
            // The "LOCK" flag only changes KEEP's label here; whether it can be chosen is decided
            // in cbFtp_ActionIn_SelectedIndexChanged.
            if (clsFunction.Contains(varFeatSubDirect, "LOCK"))
            {
                varKeepLock = new clsObjectType { Value = "KEEP", Name = "Manter arquivo no Diretório [*Incluso nos Planos*]" };
            }
            else
            {
                varKeepLock = new clsObjectType { Value = "KEEP", Name = "Manter arquivo no Diretório" };
            }

            if (varProtocol.StartsWith("WCP") || clsFunction.IsEmpty(varProtocol))
            {
                varItemList.Add(varKeepLock);
            }

            cbFtp_ActionIn.DisplayMember = "Name";
            cbFtp_ActionIn.ValueMember = "Value";
            cbFtp_ActionIn.DataSource = varItemList;
            cbFtp_ActionIn.SelectedValue = "MOVE";
        }

        /// <summary>
        /// E-mail offers only DELE and MOVE. When POP3 is chosen,
        /// cbEmail_Protocol_SelectedIndexChanged forces DELE and locks the box.
        /// </summary>
        private void funcLoadEmailActionIn()
        {
            List<clsObjectType> varItemList = new List<clsObjectType>();
            varItemList.Add(new clsObjectType { Value = "DELE", Name = "Excluir e-mail da Caixa" });
            varItemList.Add(new clsObjectType { Value = "MOVE", Name = "Mover e-mail para [Processados]" });

            cbEmail_ActionIn.DisplayMember = "Name";
            cbEmail_ActionIn.ValueMember = "Value";
            cbEmail_ActionIn.DataSource = varItemList;
            cbEmail_ActionIn.SelectedValue = "MOVE";
        }

        private async Task<bool> funcLoadExtSysAsync()
        {
            clsDataExtSyst clsData = new clsDataExtSyst();
            List<ExtSyst> varItemList = await clsData.funcGetListDFeRecycleAsync();
            // A default-constructed ExtSyst is appended after the loaded systems as one extra
            // entry in the list.
            varItemList.Add(new ExtSyst());

            cbDocOutRecycle.DisplayMember = "Description";
            cbDocOutRecycle.ValueMember = "ID";
            cbDocOutRecycle.DataSource = varItemList;
            cbDocOutRecycle.SelectedValue = string.Empty;

            return true;
        }

        /// <summary>
        /// Tests the e-mail connection. It runs the e-mail validator in test mode, builds a Channel
        /// from the current form over _clsChannel, gets a client from the e-mail factory and runs
        /// its test. OAuth user and token values in the result are copied into the form fields.
        /// </summary>
        private async void btEmail_Test_Click(object sender, System.EventArgs e)
        {
            if (!funcValidaEmailData(true)) { return; }

            clsReturn varclsReturnFunc = new clsReturn();
            string varProposal = (string)cbProposal.SelectedValue;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                Channel varclsChannelData = await this.funcGetFormDataAsync(this._clsChannel);

                // An unsaved channel has no ID yet, so it uses varIsNewChannelIdent, the same
                // fallback btEmail_Reset_Click uses when it builds its parameter keys.
                if (clsFunction.IsEmpty(varclsChannelData.ID))
                {
                    varclsChannelData.ID = varIsNewChannelIdent;
                }

                // With public OAuth, the scopes for this ident replace _ChannelScopeList before
                // the client is built, because the factory receives that list.
                if (ckEmail_OAuthPublic.Checked)
                {
                    _ChannelScopeList = this._clsDataChannelScope.funcGetChannelEmailScope(varclsChannelData.ID);
                }

                srv.fiscal.io.email.intEmailType varclsEmailClient = new srv.fiscal.io.email.clsEmailFactory().funcGetClass(varclsConfig, varclsChannelData, varclsTracer, null, _ChannelScopeList);

                varclsReturnFunc = await varclsEmailClient.funcTestConnectionAsync();

                string varOAuth20UserName = varclsReturnFunc.GetValue("OAuth20UserName");
                // A returned value replaces the stored one only when it is not empty, so a test
                // that returns no user name keeps the previous one.
                if (!clsFunction.IsEmpty(varOAuth20UserName))
                {
                    this._OAuth20UserName = varOAuth20UserName;
                }
                if (!clsFunction.IsEmpty(this._OAuth20UserName))
                {
                    this.txEmail_UserId.Text = this._OAuth20UserName;
                }
                // The sender address is filled from the OAuth user only when it is still empty; an
                // address the user typed is never overwritten.
                if (!clsFunction.IsEmpty(this._OAuth20UserName) && clsFunction.IsEmpty(this.txEmail_From.Text))
                {
                    this.txEmail_From.Text = this._OAuth20UserName;
                }

                string varOAuth20UserToken = varclsReturnFunc.GetValue("OAuth20UserToken");
                if (!clsFunction.IsEmpty(varOAuth20UserToken))
                {
                    this._OAuth20UserToken = varOAuth20UserToken;
                }

                // This also runs after btEmail_Reset_Click clears the credentials, so both paths
                // end with the same refresh.
                await this.funcEmailDefineAuthBtResetAsync();

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                string varMensagem = "O teste de conexão falhou. Por favor, revise os parâmetros cadastrados para conexão.";
                // An exception becomes an error message in the result, with code 999 and tag
                // EMAILCONNECT, so it takes the same error path below as a failed test.
                varclsReturnFunc.AddMessage(new clsMessage("E", "999", varMensagem, ex, "EMAILCONNECT"));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // On error, the collected messages are shown and no success box appears.
            if (varclsReturnFunc.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, true);
                return;
            }

            // Only RECEIV and SENDER add a success line; any other proposal shows only the header.
            string varSucesso = string.Empty;
            if (varProposal.Equals("RECEIV"))
            {
                varSucesso += System.Environment.NewLine + "--> Servidor de Entrada : Conexão com Sucesso !!!";
            }
            else if (varProposal.Equals("SENDER"))
            {
                varSucesso += System.Environment.NewLine + "--> Servidor de Saída : Conexão com Sucesso !!!";
            }

            System.Windows.Forms.MessageBox.Show("Resultado do Teste de Conexão via E-mail" + varSucesso, "Resultado do Teste de Conexão", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        private async void btEmail_Reset_Click(object sender, System.EventArgs e)
        {
            // Only "No" stops here; this is a Yes/No box, so every other answer clears the
            // credentials.
            DialogResult result = MessageBox.Show(
                "Tem certeza que deseja continuar ?" + System.Environment.NewLine +
                "O Token autenticado já armazenado será excluido." + System.Environment.NewLine +
                "Logo após, será necessário testar a conexão novamente." + System.Environment.NewLine,
                "Atenção",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation
                );
            if (result == System.Windows.Forms.DialogResult.No) { return; }

            // Uses the saved channel's ID, or the new-channel fallback ident, so the keys match
            // the ones used for this channel.
            string varChannelIdent = clsFunction.funcGetValue(_clsChannel.ID, "");
            if (clsFunction.IsEmpty(varChannelIdent))
            {
                varChannelIdent = varIsNewChannelIdent;
            }

            // Parameter keys are the channel ident plus a suffix, e.g. ident "42" gives
            // "42-OAuth20TokenCache". The token cache is written empty here.
            // In-memory credentials are cleared before the parameters are written, so the stored
            // user and token go too. For a CDRIVE channel, saving then fails validation until a
            // new connection test fills them again.
            this._OAuth20UserName = this._OAuth20UserToken = string.Empty;
            await this._clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20TokenCache", string.Empty, true, false);
            await this._clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20UserName", this._OAuth20UserName, true, false);
            await this._clsDataParam.funcSetAsync(varChannelIdent + "-OAuth20UserToken", this._OAuth20UserToken, true, false);

            await this.funcEmailDefineAuthBtResetAsync();
        }

        /// <summary>
        /// Tests the FTP connection. It runs funcValidaFtpData, reads the form into a new Channel
        /// so _clsChannel is left alone, and tests the connection. If that succeeds, it also checks
        /// the folder that fits the proposal, when one is filled in.
        /// </summary>
        private async void btFtp_Test_Click(object sender, System.EventArgs e)
        {
            if (!funcValidaFtpData()) { return; }

            clsReturn varclsReturnFunc = new clsReturn();
            string varProposal = (string)cbProposal.SelectedValue;
            string varMensagem = string.Empty;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                Channel varclsTempData = await this.funcGetFormDataAsync(new Channel());

                intFtpType varclsFtpClient = new clsFtpFactory().funcGetClass(varclsConfig, varclsTempData, varclsTracer);

                varclsReturnFunc = await varclsFtpClient.funcTestConnectionAsync();

                if (!varclsReturnFunc.HasError)
                {
                    if (varProposal.Equals("RECEIV"))
                    {
                        if (!clsFunction.IsEmpty(varclsTempData.Ftp_FolderIn))
                        {
                            clsReturn varRetorno = await varclsFtpClient.funcTestDirectoryAsync(varclsTempData.Ftp_FolderIn);
                            if (!varRetorno.HasError)
                            {
                                varMensagem += System.Environment.NewLine + "--> Diretório de Entrada existe e com as permissões necessárias !!!";
                            }
                            // The directory result is merged into the main result, so a folder
                            // error fails the whole test even after the server connected.
                            varclsReturnFunc.AddRange(varRetorno);
                        }
                    }
                    else if (varProposal.Equals("SENDER"))
                    {
                        if (!clsFunction.IsEmpty(varclsTempData.Ftp_FolderOut))
                        {
                            clsReturn varRetorno = await varclsFtpClient.funcTestDirectoryAsync(varclsTempData.Ftp_FolderOut);
                            if (!varRetorno.HasError)
                            {
                                varMensagem += System.Environment.NewLine + "--> Diretório de Saída existe e com as permissões necessárias !!!";
                            }
                            varclsReturnFunc.AddRange(varRetorno);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception becomes part of the result and takes the error path below.
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            if (varclsReturnFunc.HasError)
            {
                clsMessage varclsMessage = new clsMessage("E", "999", "O teste de conexão falhou. Por favor, revise os parâmetros de conexão.", null, "");
                // The general failure note is added at position 0, so it is shown before the
                // detailed messages.
                varclsReturnFunc.AddMessage(0, varclsMessage);
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, true);
                return;
            }

            // The connection line goes last, so for RECEIV with a folder the box shows the folder
            // line first and then this line.
            varMensagem += System.Environment.NewLine + "--> Conexão com Servidor FTP realizada com sucesso !!!";

            Cursor.Current = Cursors.Default;
            System.Windows.Forms.MessageBox.Show("Resultado do Teste de Conexão  via Ftp" + varMensagem, "Resultado do Teste de Conexão", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        private void lkbTrace_Active_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Starts a process on the tracer's folder path to open it; any failure to start is
            // ignored.
            System.Diagnostics.Process varclsShell = new System.Diagnostics.Process();
            varclsShell.StartInfo.FileName = varclsTracer.funcGetFolder();

            try
            {
                varclsShell.Start();
            }
            catch { }
        }

        private void btFolder_FolderOut_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fileD = new System.Windows.Forms.FolderBrowserDialog();
            fileD.ShowDialog(this);

            // The path is copied only when it is not empty, so cancelling the dialog keeps the
            // current text.
            if (!clsFunction.IsEmpty(fileD.SelectedPath))
            {
                this.txFolder_FolderOut.Text = fileD.SelectedPath;
            }

            // The dialog is disposed by hand after use. The input-folder button below works the
            // same way.
            fileD.Dispose();
            fileD = null;
        }

        private void btFolder_FolderIn_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fileD = new System.Windows.Forms.FolderBrowserDialog();
            fileD.ShowDialog(this);

            if (!clsFunction.IsEmpty(fileD.SelectedPath))
            {
                this.txFolder_FolderIn.Text = fileD.SelectedPath;
            }

            fileD.Dispose();
            fileD = null;
        }

        private void ckForAllCompanies_CheckedChanged(object sender, EventArgs e)
        {
            // Does nothing while the form loads, so the stored company checks are not overwritten.
            // After that, every company takes this box's state.
            if (this._IsLoading) { return; }
            foreach (ListViewItem varItem in this.lstCompanies.Items)
            {
                varItem.Checked = ckForAllCompanies.Checked;
            }
        }

        private void cbEmail_Protocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            string varType = (string)this.cbTypeInt.SelectedValue;
            if (clsFunction.IsEmpty(varType)) { varType = string.Empty; }

            // Does nothing when no protocol is selected.
            if (this.cbEmail_Protocol.SelectedIndex < 0) { return; }
            // Compares the shown text, which here matches the value. POP3 forces deletion and
            // turns off both OAuth options, and because it unchecks them, switching back to
            // another protocol does not bring them back.
            if (clsFunction.IsEqual(cbEmail_Protocol.Text, "POP3"))
            {
                cbEmail_ActionIn.SelectedValue = "DELE";
                cbEmail_ActionIn.Enabled = false;

                ckEmail_OAuth20.Checked = false;
                ckEmail_OAuth20.Visible = false;

                ckEmail_OAuthPublic.Checked = false;
                ckEmail_OAuthPublic.Visible = false;
            }
            else
            {
                // The action box and OAuth options are turned back on only for type EMAIL; for
                // other types the earlier state is kept.
                if (varType.Equals("EMAIL"))
                {
                    cbEmail_ActionIn.Enabled = true;
                    ckEmail_OAuth20.Visible = true;
                    ckEmail_OAuthPublic.Visible = true;
                }
            }
        }

        /// <summary>
        /// A proposal change rebuilds the lists that depend on it. The type list is reloaded first,
        /// then the type, e-mail protocol and plugin combos are rebound, and only then are the
        /// enabled fields recomputed, so they reflect the new type. An empty proposal counts as
        /// RECEIV.
        /// </summary>
        private void cbProposal_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._IsLoading) { return; }

            string varProposal = (string)cbProposal.SelectedValue;
            if (clsFunction.IsEmpty(varProposal)) { varProposal = "RECEIV"; }

            this._TypeList = clsSrvGeral.funcGetChannelTypeList(varProposal);
            funcLoadChannelType();
            funcLoadEmailProtocol(varProposal);
            funcLoadPluginList(varProposal);
            funcDefineEnabledFields();
        }

        private async void cbTypeInt_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._IsLoading) { return; }
            // The enabled fields are set before the data pointer is loaded for the channel ID and
            // the new type.
            funcDefineEnabledFields();

            string varType = (string)cbTypeInt.SelectedValue;
            if (clsFunction.IsEmpty(varType)) { varType = string.Empty; }

            await funcLoadDataPointer(this._clsChannel.ID, varType);
        }

        private async void cbFolder_ActionIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._IsLoading) { return; }

            string varActionIn = (string)cbFolder_ActionIn.SelectedValue;
            varActionIn = clsFunction.funcGetValue(varActionIn, "");

            // Choosing KEEP while the subdirectory flag contains "LOCK" runs the feature check and
            // then puts back the channel's stored action. If that action is not in the list,
            // nothing stays selected.
            if (varActionIn.Equals("KEEP"))
            {
                if (varFeatSubDirect.Contains("LOCK"))
                {
                    await this.funcPicFeatureCheckAsync(string.Empty);

                    funcSelectValue(this.cbFolder_ActionIn, clsFunction.funcGetValue(_clsChannel.Folder_ActionIn, ""));
                    // The stored action comes back and the start-point fields are hidden before
                    // returning, so the deletion prompt below never runs for a locked KEEP choice.
                    this.lbFolder_PointInit.Visible = this.txFolder_PointInit.Visible = this.ckFolder_RCopyFull.Visible = false;
                    return;
                }

                // The start-point fields appear only for KEEP and are hidden for every other
                // action.
                this.lbFolder_PointInit.Visible = this.txFolder_PointInit.Visible = this.ckFolder_RCopyFull.Visible = true;
            }
            else
            {
                this.lbFolder_PointInit.Visible = this.txFolder_PointInit.Visible = this.ckFolder_RCopyFull.Visible = false;
            }

            if (!varActionIn.Equals("DELE")) { return; }

            System.Windows.Forms.DialogResult result = MessageBox.Show(this, "ATENÇÃO !!!! " +
            Environment.NewLine + "Após o processamento dos arquivos, os mesmos serão excluídos da" +
            Environment.NewLine + "pasta : " + txFolder_FolderIn.Text + Environment.NewLine + Environment.NewLine +
            "TEM CERTEZA que deseja esta ação ?", "Fiscal.io - Confirmação de Dados", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Declining the delete prompt clears the selection entirely instead of choosing
            // another action.
            if (result.Equals(System.Windows.Forms.DialogResult.No))
            {
                funcSelectValue(cbFolder_ActionIn, string.Empty);
            }
        }

        /// <summary>
        /// Works like the folder handler, with two differences. A locked KEEP leaves nothing
        /// selected instead of putting back the stored action. Declining the delete prompt selects
        /// MOVE.
        /// </summary>
        private async void cbFtp_ActionIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._IsLoading) { return; }

            string varActionIn = (string)cbFtp_ActionIn.SelectedValue;
            varActionIn = clsFunction.funcGetValue(varActionIn, "");

            if (varActionIn.Equals("KEEP"))
            {
                if (varFeatSubDirect.Contains("LOCK"))
                {
                    await this.funcPicFeatureCheckAsync(string.Empty);

                    funcSelectValue(cbFtp_ActionIn, string.Empty);
                    this.ckFtp_RCopyFull.Visible = false;
                    return;
                }

                // The full-copy option is shown only while KEEP is selected.
                this.ckFtp_RCopyFull.Visible = true;
            }
            else
            {
                this.ckFtp_RCopyFull.Visible = false;
            }

            if (!varActionIn.Equals("DELE")) { return; }

            System.Windows.Forms.DialogResult result = MessageBox.Show(this, "ATENÇÃO !!!! " +
            Environment.NewLine + "Após o processamento dos arquivos, os mesmos serão excluídos da" +
            Environment.NewLine + "pasta : " + txFtp_FolderIn.Text + Environment.NewLine + Environment.NewLine +
            "TEM CERTEZA que deseja esta ação ?", "Fiscal.io - Confirmação de Dados", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result.Equals(System.Windows.Forms.DialogResult.No))
            {
                cbFtp_ActionIn.SelectedValue = "MOVE";
            }
        }
    }
}
