/*
 * Drives the channel edit form: one method rebuilds the tab pages and control states from the
 * selected channel type and proposal, and the save handler validates the form and persists the
 * channel with its related rows. The layout method reads the loaded channel `_clsChannel`, the
 * feature-state strings (`varFeatSubDirect`, `varFeatDynFolder`, `varFeatXmlValJur`,
 * `varFeatAdvancFilter`) and the `_IsLoading` flag. For the QUESTOR, OMIE, MLIVRE, BLING and
 * CDRIVE types it asks the feature service whether the type is locked. Saving runs every validator
 * first, then inserts or updates the channel, and only then writes the company links, HTTP
 * headers, pointers, scopes and OAuth session parameters, all keyed by the channel ID. Last, it
 * syncs the channel through the channel manager, stores a clone in `_clsChannel` and closes the
 * form.
 */
using data.fiscal.io;
using plugin.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using util.fiscal.io;
namespace manager.fiscal.io
{
    public partial class frmChannelItem : Form
    {
		        /// <summary>
		        /// Rebuilds the whole layout on every call. It clears `tabChannel`, adds one page
		        /// for the chosen type, sets the controls for the RECEIV or SENDER proposal,
		        /// applies the feature lock icons, and then runs one block per channel type. Each
		        /// block decides its own field visibility, and a matching block re-enables tracing
		        /// and selects its tab. Because the method is async void and awaits feature and
		        /// parameter lookups, control goes back to the message loop partway through, and
		        /// callers can neither await it nor catch its exceptions.
		        /// </summary>
		        private async void funcDefineEnabledFields()
		        {
		            // While `_IsLoading` is set, the method does nothing, so change events raised
		            // while the form is being filled do not rebuild the layout from half-set
		            // values.
		            if (_IsLoading)
		            {
		                return;
		            }
		            // An empty or null type becomes `string.Empty`. Empty matches none of the type
		            // names below, so it falls through to the final else, which shows the folder
		            // page.
		            string varChannelType = (string)cbTypeInt.SelectedValue;
		            if (clsFunction.IsEmpty(varChannelType))
		            {
		                varChannelType = string.Empty;
		            }
		            // The proposal is normalized to `string.Empty` because the code below calls
		            // `varProposal.Equals` directly, and that call would throw on null.
		            string varProposal = (string)cbProposal.SelectedValue;
		            if (clsFunction.IsEmpty(varProposal))
		            {
		                varProposal = string.Empty;
		            }
		            // Only the proposal branch below sets these two flags. Any value other than
		            // RECEIV or SENDER leaves both false, so every direction-specific block
		            // further down hides its fields.
		            bool varInbound = false;
		            bool varOutBound = false;
		            /*
		             * Criar as tabs por tipo de envio.
		             */
		            tabChannel.TabPages.Clear();
		            // Exactly one page is added per call, because the chain stops at the first
		            // matching type; for example, "FTP" leaves `tabFtp` as the only page.
		            if (clsFunction.IsEqual(varChannelType, "FOLDER"))
		            {
		                tabChannel.TabPages.Add(tabFolder);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "FTP"))
		            {
		                tabChannel.TabPages.Add(tabFtp);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "EMAIL"))
		            {
		                tabChannel.TabPages.Add(tabEmail);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "APIWEB"))
		            {
		                tabChannel.TabPages.Add(tabApiWeb);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "APISOC"))
		            {
		                tabChannel.TabPages.Add(tabApiSocket);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "PLUGIN"))
		            {
		                tabChannel.TabPages.Add(tabPlugin);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "QUESTOR"))
		            {
		                /* Feature */
		                string varFeatExtId = clsFeatureService.consFeatQuestor;
		                // The feature type is looked up again each time a gated channel type is
		                // chosen. Any returned value that contains LOCK blocks the type.
		                string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId, true);
		                if (clsFunction.Contains(varFeatType, "LOCK"))
		                {
		                    // When the type is locked, the sales action is awaited, the type
		                    // selection is reset and the method returns. This happens before any
		                    // page is added, so the rest of the layout is skipped in this call.
		                    await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);
		                    funcResetChannelTypeSelection();
		                    return;
		                }
		                /* OK */
		                tabChannel.TabPages.Add(tabQuestor);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "OMIE"))
		            {
		                /* Feature */
		                string varFeatExtId = clsFeatureService.consFeatOmie;
		                string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId, true);
		                if (clsFunction.Contains(varFeatType, "LOCK"))
		                {
		                    await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);
		                    funcResetChannelTypeSelection();
		                    return;
		                }
		                /* OK */
		                tabChannel.TabPages.Add(tabOmie);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "MLIVRE"))
		            {
		                /* Feature */
		                string varFeatExtId = clsFeatureService.consFeatMercLivre;
		                string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId, true);
		                if (clsFunction.Contains(varFeatType, "LOCK"))
		                {
		                    // For MLIVRE and BLING, a locked feature opens the marketplace dialog
		                    // instead of the sales action. `ShowDialog` blocks until that dialog
		                    // closes, and only then is the selection reset.
		                    frmMarketplace varfrmMarketplace = new frmMarketplace(varFeatExtId);
		                    varfrmMarketplace.ShowDialog(this);
		                    funcResetChannelTypeSelection();
		                    return;
		                }
		                /* OK */
		                tabChannel.TabPages.Add(tabMLivre);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "BLING"))
		            {
		                /* Feature */
		                string varFeatExtId = clsFeatureService.consFeatBling;
		                string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId, true);
		                if (clsFunction.Contains(varFeatType, "LOCK"))
		                {
		                    frmMarketplace varfrmMarketplace = new frmMarketplace(varFeatExtId);
		                    varfrmMarketplace.ShowDialog(this);
		                    funcResetChannelTypeSelection();
		                    return;
		                }
		                /* OK */
		                tabChannel.TabPages.Add(tabBling);
		            }
		            else if (clsFunction.IsEqual(varChannelType, "CDRIVE"))
		            {
		                /* Feature */
		                string varFeatExtId = clsFeatureService.consFeatCloudDrive;
		                // CDRIVE uses the same lock check and sales action as QUESTOR and OMIE,
		                // with the cloud drive feature identifier.
		                string varFeatType = await varclsFeatService.funcGetFeatTypeAsync(varFeatExtId, true);
		                if (clsFunction.Contains(varFeatType, "LOCK"))
		                {
		                    /* Comprar a feature */
		                    await new clsManGeral().funcGetSalesActionAsync(this, varFeatExtId);
		                    funcResetChannelTypeSelection();
		                    return;
		                }
		                /* OK */
		                tabChannel.TabPages.Add(tabCloudDrive);
		            }
		            else
		            {
		                /* Ir pra qq aba */
		                tabChannel.TabPages.Add(tabFolder);
		            }
		            // ----------------------------------------------------------------------------
		            if (clsFunction.IsEqual(varChannelType, "OMIE"))
		            {
		                // OMIE has a minimum of 60; every other type has the form's minimum of 1.
		                txFrequency.Minimum = 60;
		            }
		            else
		            {
		                txFrequency.Minimum = 1;
		            }
		            // Proposal INBOUND = (RECV)
		            if (varProposal.Equals("RECEIV"))
		            {
		                // Inbound layout: the polling-frequency inputs are shown, the event filter
		                // is hidden, the juridical-validity checkbox is shown, the input naming
		                // controls are shown, and the output file checkboxes are visible but
		                // disabled.
		                varInbound = true;
		                // Frequency
		                txFrequency.Visible = true;
		                lbFrequency01.Visible = true;
		                lbFrequency02.Visible = true;
		                lbFrequency03.Visible = false;
		                // Funcionamento por Evento
		                lbEventFilter.Visible = false;
		                txEventFilter.Visible = false;
		                txEventFilter.Text = "Todos";
		                ckEventIfDocHasXML.Visible = false;
		                // Documento XML
		                lbDocInXmlJurVal.Visible = ckDocInXmlJurVal.Visible = true;
		                // Documento destino
		                ckDocOutOnlyValid.Visible = false;
		                lbDocOutQuarHours01.Visible = false;
		                txDocOutQuarHours.Visible = false;
		                lbDocOutQuarHours02.Visible = false;
		                // Nomenclatura de arquivo Entrada
		                lbDocInTagValue01.Visible = lbDocInTagValue02.Visible = lbDocInTagValue03.Visible = true;
		                cbDocInTagValue.Visible = ckDocInTagReplc.Visible = btDocInTagValue.Visible = true;
		                // Nomenclatura de arquivo saida
		                ckDocOutFisXmlFile.Visible = true;
		                // The output file options stay visible for an inbound channel but are
		                // disabled, so the user cannot change them while the proposal is RECEIV.
		                ckDocOutFisXmlFile.Enabled = false;
		                ckDocOutFisPdfFile.Visible = true;
		                ckDocOutFisPdfFile.Enabled = false;
		                ckDocOutConembFile.Visible = true;
		                ckDocOutConembFile.Enabled = false;
		                ckDocOutNotFisFile.Visible = true;
		                ckDocOutNotFisFile.Enabled = false;
		                lkbDocOutNameLayout.Visible = true;
		                lkbDocOutNameLayout.Enabled = false;
		            }
		            // Proposal OUTBOUND = (SEND)
		            else if (varProposal.Equals("SENDER"))
		            {
		                // Outbound layout: the frequency inputs are hidden and only
		                // `lbFrequency03` is shown. The event filter and quarantine-hour controls
		                // appear, the input naming controls are hidden, and the output file
		                // checkboxes are enabled.
		                varOutBound = true;
		                // Frequency
		                txFrequency.Visible = false;
		                lbFrequency01.Visible = false;
		                lbFrequency02.Visible = false;
		                lbFrequency03.Visible = true;
		                // Funcionamento por Evento
		                lbEventFilter.Visible = true;
		                txEventFilter.Visible = true;
		                ckEventIfDocHasXML.Visible = true;
		                // Documento XML
		                lbDocInXmlJurVal.Visible = ckDocInXmlJurVal.Visible = false;
		                // Documento destino
		                ckDocOutOnlyValid.Visible = true;
		                // The `NotExportWithoutJurVal` parameter only changes the checkbox
		                // caption. When it is empty, the caption mentions juridical validity; any
		                // other value gives the caption that exports approved XMLs only.
		                string varDefExpNotValJur = await _clsDataParam.funcGetAsync("NotExportWithoutJurVal", true, true, false);
		                if (clsFunction.IsEmpty(varDefExpNotValJur))
		                {
		                    ckDocOutOnlyValid.Text = "Somente exportar XMLs aprovados e com validade jurídica";
		                }
		                else
		                {
		                    ckDocOutOnlyValid.Text = "Somente exportar XMLs aprovados. (Não exporta inválidos)";
		                }
		                lbDocOutQuarHours01.Visible = true;
		                txDocOutQuarHours.Visible = true;
		                lbDocOutQuarHours02.Visible = true;
		                // Nomenclatura de arquivo Entrada
		                lbDocInTagValue01.Visible = lbDocInTagValue02.Visible = lbDocInTagValue03.Visible = false;
		                cbDocInTagValue.Visible = ckDocInTagReplc.Visible = btDocInTagValue.Visible = false;
		                // Nomenclatura de arquivo saida
		                ckDocOutFisXmlFile.Visible = true;
		                ckDocOutFisXmlFile.Enabled = true;
		                ckDocOutFisPdfFile.Visible = true;
		                ckDocOutFisPdfFile.Enabled = true;
		                ckDocOutConembFile.Visible = true;
		                ckDocOutConembFile.Enabled = true;
		                ckDocOutNotFisFile.Visible = true;
		                ckDocOutNotFisFile.Enabled = true;
		                lkbDocOutNameLayout.Visible = true;
		                lkbDocOutNameLayout.Enabled = true;
		            }
		            /* 
		             * Define campos customizados do Filtro de eventos
		             */
		            funcDefineEventFilterFields();
		            /* 
		             * Define campos customizados da Geração de arquivo
		             */
		            funcDefineOutFileFields();
		            // ------------------------
		            // Enable/Disable features
		            // ------------------------
		            // ----------------------
		            // Subdiretorio Entrada
		            // ----------------------
		            if (clsFunction.Contains(varFeatSubDirect, "LOCK"))
		            {
		                // Entrada
		                if (varProposal.Equals("RECEIV"))
		                {
		                    picFolder_SubDirInLocker.Visible = true;
		                }
		                // Saida
		                else if (varProposal.Equals("SENDER"))
		                {
		                    picFolder_SubDirInLocker.Visible = false;
		                }
		            }
		            else
		            {
		                picFolder_SubDirInLocker.Visible = false;
		            }
		            // Bloqueia a feature
		            if (varFeatSubDirect.Contains("LOCK"))
		            {
		                ckFolder_SubDirIn.Checked = false;
		                if (clsFunction.funcGetValue(cbFolder_ActionIn.SelectedValue, "").Equals("KEEP"))
		                {
		                    try
		                    {
		                        funcSelectValue(cbFolder_ActionIn, string.Empty);
		                    }
		                    catch { }
		                }
		            }
		            // ------------------
		            // Mascara Dinamica
		            // ------------------
		            if (clsFunction.Contains(varFeatDynFolder, "LOCK"))
		            {
		                // Entrada
		                if (varProposal.Equals("RECEIV"))
		                {
		                    picFolder_DynOut.Visible = picFtp_DynOut.Visible = false;
		                }
		                // Saida
		                else if (varProposal.Equals("SENDER"))
		                {
		                    picFolder_DynOut.Visible = picFtp_DynOut.Visible = true;
		                }
		            }
		            else
		            {
		                picFolder_DynOut.Visible = picFtp_DynOut.Visible = false;
		            }
		            // ----------------
		            // Validade Juridica
		            // ----------------
		            if (clsFunction.Contains(varFeatXmlValJur, "LOCK"))
		            {
		                // Entrada
		                if (varProposal.Equals("RECEIV"))
		                {
		                    picDocInXmlJurValLocker.Visible = true;
		                    picDocOutXmlValidLocker.Visible = false;
		                }
		                // Saida
		                else if (varProposal.Equals("SENDER"))
		                {
		                    picDocInXmlJurValLocker.Visible = false;
		                    picDocOutXmlValidLocker.Visible = true;
		                }
		            }
		            else
		            {
		                picDocInXmlJurValLocker.Visible = picDocOutXmlValidLocker.Visible = false;
		            }
		            // Bloqueia a feature
		            if (varFeatXmlValJur.Contains("LOCK"))
		            {
		                ckDocInXmlJurVal.Checked = ckDocOutOnlyValid.Checked = false;
		            }
		            // ---------------------------
		            // Filtro Avançado (Work Flow)
		            // ---------------------------
		            if (clsFunction.Contains(varFeatAdvancFilter, "LOCK"))
		            {
		                picWorkFlow.Visible = true;
		            }
		            else
		            {
		                picWorkFlow.Visible = false;
		            }
		            // --------------------
		            // Reciclar Arquivo XML
		            // --------------------
		            if (clsFunction.Contains(varFeatXmlValJur, "LOCK"))
		            {
		                if (varProposal.Equals("SENDER") && clsFunction.IsEqual(varChannelType, "FOLDER"))
		                {
		                    picDocOutRecycle.Visible = true;
		                }
		                else
		                {
		                    picDocOutRecycle.Visible = false;
		                }
		            }
		            else
		            {
		                picDocOutRecycle.Visible = false;
		            }
		            // ----------------------------------------------------------------------------
		            tabChannel.Enabled = true;
		            // Tracing is disabled by default here. Each matching type block below enables
		            // it again and selects its own tab, so it stays disabled only when no block
		            // matches.
		            lbTrace_Active.Enabled = ckTrace_Active.Enabled = false;
		            bool varFolderOut = false;
		            // The non-short-circuit `&` on two bools evaluates both sides and gives the
		            // same result as `&&`.
		            if (clsFunction.IsEqual(varChannelType, "FOLDER") & varOutBound)
		            {
		                varFolderOut = true;
		            }
		            bool varFolderIn = false;
		            if (clsFunction.IsEqual(varChannelType, "FOLDER") & varInbound)
		            {
		                varFolderIn = true;
		            }
		            // Folder output and input fields follow the two flags. For example, FOLDER
		            // with SENDER shows the output folder and recycle controls and hides the input
		            // ones; FOLDER with RECEIV does the reverse; any other type hides both sets.
		            txFolder_FolderOut.Visible = varFolderOut;
		            btFolder_FolderOut.Visible = varFolderOut;
		            lbFolder_FolderOut01.Visible = varFolderOut;
		            lbFolder_FolderOut02.Visible = varFolderOut;
		            lkbFolder_DynOut.Visible = varFolderOut;
		            lbDocOutRecycle01.Visible = varFolderOut;
		            lbDocOutRecycle02.Visible = varFolderOut;
		            lbDocOutRecycle03.Visible = varFolderOut;
		            cbDocOutRecycle.Visible = varFolderOut;
		            btDocOutRecycle.Visible = varFolderOut;
		            txFolder_FolderIn.Visible = varFolderIn;
		            ckFolder_SubDirIn.Visible = varFolderIn;
		            btFolder_FolderIn.Visible = varFolderIn;
		            lbFolder_FolderIn01.Visible = varFolderIn;
		            lbFolder_FolderIn02.Visible = varFolderIn;
		            lbFolder_FolderIn03.Visible = varFolderIn;
		            lbFolder_FolderIn04.Visible = varFolderIn;
		            lbFolder_FolderIn05.Visible = varFolderIn;
		            lbFolder_FolderIn06.Visible = varFolderIn;
		            lbFolder_FolderIn07.Visible = varFolderIn;
		            lbFolder_FolderIn08.Visible = varFolderIn;
		            cbFolder_ActionIn.Visible = varFolderIn;
		            ckFolder_RCopyFull.Visible = varFolderIn;
		            lbFolder_PointInit.Visible = varFolderIn;
		            txFolder_PointInit.Visible = varFolderIn;
		            if (clsFunction.IsEqual(varChannelType, "FOLDER"))
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabFolder;
		            }
		            // The recursive-copy and start-point fields are shown only when the
		            // subdirectory feature is unlocked, the loaded `_clsChannel.Folder_ActionIn`
		            // is KEEP and the channel is a folder inbound. This overrides the
		            // `varFolderIn` visibility set just above.
		            if (varFeatSubDirect.Contains("LOCK"))
		            {
		                ckFolder_RCopyFull.Visible = false;
		                lbFolder_PointInit.Visible = txFolder_PointInit.Visible = false;
		            }
		            else if (clsFunction.IsEqual(_clsChannel.Folder_ActionIn, "KEEP") & varFolderIn)
		            {
		                ckFolder_RCopyFull.Visible = true;
		                lbFolder_PointInit.Visible = txFolder_PointInit.Visible = true;
		            }
		            else
		            {
		                ckFolder_RCopyFull.Visible = false;
		                lbFolder_PointInit.Visible = txFolder_PointInit.Visible = false;
		            }
		            // ----------------------------------------------------------------------------
		            bool varFtpOut = false;
		            if (clsFunction.IsEqual(varChannelType, "FTP") & varOutBound)
		            {
		                varFtpOut = true;
		            }
		            bool varFtpIn = false;
		            if (clsFunction.IsEqual(varChannelType, "FTP") & varInbound)
		            {
		                varFtpIn = true;
		            }
		            // Server, port, SSL/TLS and credential fields are shown for any FTP channel
		            // whatever the proposal. Only the output and input folder fields depend on
		            // direction.
		            cbFtp_Protocol.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            lbFtp_Protocol.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            txFtp_Server.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            lbFtp_Server.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            txFtp_Port.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            ckFtp_Ssl.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            ckFtp_Tls.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            txFtp_UserId.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            lbFtp_UserId.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            txFtp_Password.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            lbFtp_Password.Visible = clsFunction.IsEqual(varChannelType, "FTP");
		            txFtp_FolderOut.Visible = varFtpOut;
		            lbFtp_FolderOut01.Visible = varFtpOut;
		            lbFtp_FolderOut02.Visible = varFtpOut;
		            lkbFtp_DynOut.Visible = varFtpOut;
		            txFtp_FolderIn.Visible = varFtpIn;
		            lbFtp_FolderIn01.Visible = varFtpIn;
		            lbFtp_FolderIn02.Visible = varFtpIn;
		            lbFtp_FolderIn03.Visible = varFtpIn;
		            lbFtp_FolderIn04.Visible = varFtpIn;
		            cbFtp_ActionIn.Visible = varFtpIn;
		            ckFtp_RCopyFull.Visible = varFtpIn;
		            // A channel that has not been saved yet (empty ID) never shows the FTP
		            // recursive-copy checkbox. This check runs before the lock and KEEP checks.
		            if (clsFunction.IsEmpty(_clsChannel.ID))
		            {
		                ckFtp_RCopyFull.Visible = false;
		            }
		            else if (varFeatSubDirect.Contains("LOCK"))
		            {
		                ckFtp_RCopyFull.Visible = false;
		            }
		            else if (clsFunction.IsEqual(_clsChannel.Ftp_ActionIn, "KEEP") & varFtpIn)
		            {
		                // The KEEP test reads the loaded `_clsChannel.Ftp_ActionIn`, so it must be
		                // KEEP and the channel must be FTP inbound for the checkbox to appear.
		                ckFtp_RCopyFull.Visible = true;
		            }
		            else
		            {
		                ckFtp_RCopyFull.Visible = false;
		            }
		            btFtp_Test.Enabled = clsFunction.IsEqual(varChannelType, "FTP");
		            if (clsFunction.IsEqual(varChannelType, "FTP"))
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                // Auto
		                if (cbFtp_Protocol.SelectedIndex == -1)
		                {
		                    try
		                    {
		                        cbFtp_Protocol.SelectedValue = "FTP";
		                    }
		                    catch { }
		                }
		                tabChannel.SelectedTab = tabFtp;
		            }
		            // ----------------------------------------------------------------------------
		            bool varApiWebOut = false;
		            if (clsFunction.IsEqual(varChannelType, "APIWEB") & varOutBound)
		            {
		                varApiWebOut = true;
		            }
		            bool varApiWebIn = false;
		            if (clsFunction.IsEqual(varChannelType, "APIWEB") & varInbound)
		            {
		                varApiWebIn = true;
		            }
		            // For APIWEB, outbound shows the target address and the HTTP header grid, and
		            // inbound shows the local IP address and port panel. Other types hide both.
		            lbHttpSrvOut01_Address.Visible = varApiWebOut;
		            lbHttpSrvOut02_Address.Visible = varApiWebOut;
		            lbHttpSrvOut03_HttpHeader.Visible = varApiWebOut;
		            txHttpSrvOut_Address.Visible = varApiWebOut;
		            dataHttpHeader.Visible = varApiWebOut;
		            lbHttpSrvIn01_IPAddress.Visible = varApiWebIn;
		            lbHttpSrvIn02_IPAddress.Visible = varApiWebIn;
		            cbHttpSrvIn_IPAddress.Visible = varApiWebIn;
		            lbHttpSrvIn_Port.Visible = varApiWebIn;
		            txHttpSrvIn_Port.Visible = varApiWebIn;
		            pnHttpSrvIn.Visible = varApiWebIn;
		            if (clsFunction.IsEqual(varChannelType, "APIWEB"))
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabApiWeb;
		            }
		            // ----------------------------------------------------------------------------
		            bool varApiSockOut = false;
		            if (clsFunction.IsEqual(varChannelType, "APISOC") & varOutBound)
		            {
		                varApiSockOut = true;
		            }
		            bool varApiSockIn = false;
		            if (clsFunction.IsEqual(varChannelType, "APISOC") & varInbound)
		            {
		                varApiSockIn = true;
		            }
		            // The socket fields split the same way: outbound shows the remote IP address
		            // and port, and inbound shows the local IP address, port and panel.
		            lbSockSrvOut01_IPAddress.Visible = varApiSockOut;
		            lbSockSrvOut02_IPAddress.Visible = varApiSockOut;
		            txSockSrvOut_IPAddress.Visible = varApiSockOut;
		            lbSockSrvOut_Port.Visible = varApiSockOut;
		            txSockSrvOut_Port.Visible = varApiSockOut;
		            lbSockSrvIn01_IPAddress.Visible = varApiSockIn;
		            lbSockSrvIn02_IPAddress.Visible = varApiSockIn;
		            cbSockSrvIn_IPAddress.Visible = varApiSockIn;
		            lbSockSrvIn_Port.Visible = varApiSockIn;
		            txSockSrvIn_Port.Visible = varApiSockIn;
		            pnSockSrvIn.Visible = varApiSockIn;
		            if (clsFunction.IsEqual(varChannelType, "APISOC"))
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabApiSocket;
		            }
		            // ----------------------------------------------------------------------------
		            bool varEmailOut = false;
		            if (clsFunction.IsEqual(varChannelType, "EMAIL") & varOutBound)
		            {
		                varEmailOut = true;
		            }
		            bool varEmailIn = false;
		            if (clsFunction.IsEqual(varChannelType, "EMAIL") & varInbound)
		            {
		                varEmailIn = true;
		            }
		            // The protocol, user and password fields appear for any EMAIL channel. The
		            // server, port, SSL and TLS fields follow the direction, and the sender,
		            // mailbox and subject fields are shown only for outbound.
		            lbEmail_Protocol.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            cbEmail_Protocol.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            txEmail_ServerOut.Visible = varEmailOut;
		            lbEmail_ServerOut.Visible = varEmailOut;
		            txEmail_PortOut.Visible = varEmailOut;
		            ckEmail_SslOut.Visible = varEmailOut;
		            ckEmail_TlsOut.Visible = varEmailOut;
		            txEmail_ServerIn.Visible = varEmailIn;
		            lbEmail_ServerIn.Visible = varEmailIn;
		            txEmail_PortIn.Visible = varEmailIn;
		            ckEmail_SslIn.Visible = varEmailIn;
		            ckEmail_TlsIn.Visible = varEmailIn;
		            lbEmail_DeleteIn01.Visible = varEmailIn;
		            lbEmail_DeleteIn02.Visible = varEmailIn;
		            cbEmail_ActionIn.Visible = varEmailIn;
		            txEmail_UserId.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            lbEmail_UserId.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            txEmail_Password.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            lbEmail_Password.Visible = clsFunction.IsEqual(varChannelType, "EMAIL");
		            txEmail_From.Visible = varEmailOut;
		            lbEmail_From.Visible = varEmailOut;
		            lbEmail_MailBox01.Visible = varEmailOut;
		            lbEmail_MailBox02.Visible = varEmailOut;
		            txEmail_MailBox.Visible = varEmailOut;
		            lbEmail_Subject01.Visible = varEmailOut;
		            lbEmail_Subject01.Visible = varEmailOut;
		            txEmail_Subject.Visible = varEmailOut;
		            lbEmail_Subject.Visible = varEmailOut;
		            lkbEmail_Subject.Visible = varEmailOut;
		            // The credential page comes from the loaded channel, not the form, and exactly
		            // one page is added. POP3 gives the normal page; otherwise a non-empty
		            // `Email_OAuth20` gives the OAuth 2.0 page, then a non-empty
		            // `Email_OAuthPublic` gives the public page, and anything else gives the
		            // normal page.
		            tabEmailCredential.TabPages.Clear();
		            if (clsFunction.IsEqual(_clsChannel.Email_Protocol, "POP3"))
		            {
		                tabEmailCredential.TabPages.Add(tabEmailNormal);
		            }
		            else if (!clsFunction.IsEmpty(_clsChannel.Email_OAuth20))
		            {
		                tabEmailCredential.TabPages.Add(tabEmaiOAuth20);
		            }
		            else if (!clsFunction.IsEmpty(_clsChannel.Email_OAuthPublic))
		            {
		                tabEmailCredential.TabPages.Add(tabEmailAuthPublic);
		            }
		            else
		            {
		                tabEmailCredential.TabPages.Add(tabEmailNormal);
		            }
		            btEmail_Test.Enabled = clsFunction.IsEqual(varChannelType, "EMAIL");
		            if (clsFunction.IsEqual(varChannelType, "EMAIL"))
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabEmail;
		            }
		            // ----------------------------------------------------------------------------
		            // Plugin
		            // ----------------------------------------------------------------------------
		            bool varPlugin = false;
		            // Both branches set `varPlugin` to true, so it is true for a PLUGIN channel
		            // with either proposal and false when no proposal is set.
		            if (clsFunction.IsEqual(varChannelType, "PLUGIN") & varOutBound)
		            {
		                varPlugin = true;
		            }
		            else if (clsFunction.IsEqual(varChannelType, "PLUGIN") & varInbound)
		            {
		                varPlugin = true;
		            }
		            else
		            {
		                varPlugin = false;
		            }
		            lbPlugin01_Guid.Visible = varPlugin;
		            lbPlugin02_Guid.Visible = varPlugin;
		            cbPlugin_Guid.Visible = varPlugin;
		            if (varPlugin)
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabPlugin;
		            }
		            // ----------------------------------------------------------------------------
		            // Plataforma Questor
		            // ----------------------------------------------------------------------------
		            bool varQuestor = false;
		            // Questor uses the same rule as Plugin: either direction shows the identifier
		            // fields, tracing and the tab.
		            if (clsFunction.IsEqual(varChannelType, "QUESTOR") & varOutBound)
		            {
		                varQuestor = true;
		            }
		            else if (clsFunction.IsEqual(varChannelType, "QUESTOR") & varInbound)
		            {
		                varQuestor = true;
		            }
		            else
		            {
		                varQuestor = false;
		            }
		            lbQuestorIdent01.Visible = varQuestor;
		            lbQuestorIdent02.Visible = varQuestor;
		            txQuestorIdent.Visible = varQuestor;
		            if (varQuestor)
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabQuestor;
		            }
		            // ----------------------------------------------------------------------------
		            // Plataforma Omie
		            // ----------------------------------------------------------------------------
		            bool varOmieOut = false, varOmieIn = false;
		            // For Omie, only inbound shows the pointer grid and its labels. Outbound only
		            // enables tracing and selects the tab.
		            if (clsFunction.IsEqual(varChannelType, "OMIE") & varOutBound)
		            {
		                varOmieOut = true;
		            }
		            else if (clsFunction.IsEqual(varChannelType, "OMIE") & varInbound)
		            {
		                varOmieIn = true;
		            }
		            lbOmieSep01.Visible = varOmieIn;
		            lbOmiePointer01.Visible = varOmieIn;
		            lbOmiePointer02.Visible = varOmieIn;
		            dataOmiePointer.Visible = varOmieIn;
		            if (varOmieOut || varOmieIn)
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabOmie;
		            }
		            // ----------------------------------------------------------------------------
		            // Plataforma Mercado Livre
		            // ----------------------------------------------------------------------------
		            bool varMLivreOut = false, varMLivreIn = false;
		            // The Mercado Livre and Bling blocks change no fields here; they only enable
		            // tracing and select their tab for either direction.
		            if (clsFunction.IsEqual(varChannelType, "MLIVRE") & varOutBound)
		            {
		                varMLivreOut = true;
		            }
		            else if (clsFunction.IsEqual(varChannelType, "MLIVRE") & varInbound)
		            {
		                varMLivreIn = true;
		            }
		            else
		            {
		                varMLivreOut = false;
		                varMLivreIn = false;
		            }
		            if (varMLivreOut || varMLivreIn)
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabMLivre;
		            }
		            // ----------------------------------------------------------------------------
		            // Plataforma Bling
		            // ----------------------------------------------------------------------------
		            bool varBlingOut = false, varBlingIn = false;
		            if (clsFunction.IsEqual(varChannelType, "BLING") & varOutBound)
		            {
		                varBlingOut = true;
		            }
		            else if (clsFunction.IsEqual(varChannelType, "BLING") & varInbound)
		            {
		                varBlingIn = true;
		            }
		            else
		            {
		                varBlingOut = false;
		                varBlingIn = false;
		            }
		            if (varBlingOut || varBlingIn)
		            {
		                lbTrace_Active.Enabled = ckTrace_Active.Enabled = true;
		                tabChannel.SelectedTab = tabBling;
		            }
		            // ----------------------------------------------------------------------------
		            // CLOUD DRIVE
		            // ----------------------------------------------------------------------------
		            funcEnableCloudDriveFields();
		            // ------------------------
		            // Subdiretorio Entrada
		            // ------------------------
		            if (clsFunction.Contains(varFeatSubDirect, "LOCK"))
		            {
		                // Entrada
		                if (varProposal.Equals("RECEIV"))
		                {
		                    picCloudDriveSubDirInLocker.Visible = true;
		                }
		                // Saida
		                else if (varProposal.Equals("SENDER"))
		                {
		                    picCloudDriveSubDirInLocker.Visible = false;
		                }
		            }
		            else
		            {
		                picCloudDriveSubDirInLocker.Visible = false;
		            }
		            // ------------------
		            // Mascara Dinamica
		            // ------------------
		            if (clsFunction.Contains(varFeatDynFolder, "LOCK"))
		            {
		                // Entrada
		                if (varProposal.Equals("RECEIV"))
		                {
		                    picCloudDriveDynOut.Visible = false;
		                }
		                // Saida
		                else if (varProposal.Equals("SENDER"))
		                {
		                    picCloudDriveDynOut.Visible = true;
		                }
		            }
		            else
		            {
		                picCloudDriveDynOut.Visible = false;
		            }
		            // Trace activation
		            lkbTrace_Active.Enabled = ckTrace_Active.Checked;
		        }
        /// <summary>
        /// Runs the validators in a fixed order, and the first one that fails returns before any
        /// database call. Next it writes the channel, then the child rows that use its ID, then the
        /// channel-manager sync, and finally closes the form. Being async void, it lets the form
        /// keep processing messages while the writes are awaited.
        /// </summary>
        private async void btSalvar_Click(object sender, EventArgs e)
        {
            /*
             * Variaveis variaveis
             */
            bool varNewRecord = false;
            /*
             * Validação
             */
            if (!funcValidaChannelData())
            {
                return;
            }
            /*
             * Validação Folder
             */
            if (!funcValidaFolderData())
            {
                return;
            }
            /*
             * Validação Ftp
             */
            if (!funcValidaFtpData())
            {
                return;
            }
            /*
             * Validação Http Server
             */
            if (!funcValidaHttpSrvData())
            {
                return;
            }
            /*
             * Validação Sock Server
             */
            if (!funcValidaSockSrvData())
            {
                return;
            }
            /*
             * Validação Email
             */
            if (!funcValidaEmailData(false))
            {
                return;
            }
            /*
             * Validação Questor
             */
            if (!funcValidaQuestorData())
            {
                return;
            }
            /*
             * Validação Omie
             */
            if (!funcValidaOmieData())
            {
                return;
            }
            /*
             * Validação CloudDrive
             */
            if (!funcValidaCloudDriveData(false))
            {
                return;
            }
            /*
             * Validação Plugin
             */
            if (!funcValidaPluginData())
            {
                return;
            }
            /* ----------------------------------------- */
            /* Atualiza o Channel
			 * -----------------------------------------
			 */
            Channel varOldModel = _clsChannel.GetClone();
            // An empty ID on the model built from the form marks a channel that was never saved.
            // It then receives `varIsNewChannelIdent` and is inserted; otherwise it is updated.
            Channel varNewModel = await funcGetFormDataAsync(_clsChannel);
            if (clsFunction.IsEmpty(varNewModel.ID))
            {
                varNewRecord = true;
                varNewModel.ID = varIsNewChannelIdent;
            }
            else
            {
                varNewRecord = false;
            }
            if (varNewRecord)
            {
                await _clsDataChannel.funcInsertAsync(varNewModel);
            }
            else
            {
                await _clsDataChannel.funcUpdateAsync(varNewModel);
            }
            /* 
             * Atualiza lista de filiais.
			 * -----------------------------------------
			 */
            await new clsDataChannelFilial().funcDeleteByChannelAsync(varNewModel.ID);
            if (clsFunction.IsEmpty(varNewModel.ForAllCompanies))
            {
                foreach (object varItem in lstCompanies.CheckedItems)
                {
                    ListViewItem varLvItem = (ListViewItem)varItem;
                    // Each list item's Tag must hold a `FilialView`, because the cast throws
                    // otherwise. Its CNPJ is stored as the `FilialId`.
                    FilialView varFilialView = (FilialView)varLvItem.Tag;
                    ChannelFilial varNewRelation = new ChannelFilial();
                    varNewRelation.ChannelId = varNewModel.ID;
                    varNewRelation.FilialId = varFilialView.CNPJ;
                    await _clsDataChannelFilial.funcInsertAsync(varNewRelation);
                }
            }
            /* ----------------------------------------- */
            // Atualiza HttpHeader
            // -----------------------------------------			
            List<ChannelHttpHeader> varNewList = new List<ChannelHttpHeader>();
            // Columns 1 and 2 of the header grid supply the key and the value, and column 0 is not
            // read. The grid's placeholder new row is skipped so no empty header is added.
            for (int i = 0; i <= dataHttpHeader.Rows.Count - 1; i++)
            {
                DataGridViewRow varItem = dataHttpHeader.Rows[i];
                if (!varItem.IsNewRow)
                {
                    ChannelHttpHeader varItemX = new ChannelHttpHeader();
                    varItemX.ChannelId = varNewModel.ID;
                    varItemX.KeyCode = (string)varItem.Cells[1].Value;
                    varItemX.KeyValue = (string)varItem.Cells[2].Value;
                    varNewList.Add(varItemX);
                }
            }
            // The full list built from the grid is handed to the sync together with the model,
            // including when the list is empty.
            await _clsDataChannelHttpHeader.funcSyncAsync(varNewModel, varNewList);
            // -----------------------------------------
            // Atualiza DataPointer
            // -----------------------------------------                      
            DataGridView varSourcePointer;
            if (clsFunction.IsEqual(varNewModel.TypeInt, "OMIE"))
            {
                varSourcePointer = dataOmiePointer;
            }
            else if (clsFunction.IsEqual(varNewModel.TypeInt, "MLIVRE"))
            {
                varSourcePointer = dataMLivrePointer;
            }
            else if (clsFunction.IsEqual(varNewModel.TypeInt, "BLING"))
            {
                varSourcePointer = dataBlingPointer;
            }
            else
            {
                varSourcePointer = new DataGridView();
            }
            List<ChannelPointer> varListPointer = new List<ChannelPointer>();
            for (int i = 0; i <= varSourcePointer.Rows.Count - 1; i++)
            {
                DataGridViewRow varItem = varSourcePointer.Rows[i];
                // Rows with fewer than three cells are skipped, since cells 1 and 2 are read as
                // the document type and the pointer.
                if (varItem.Cells.Count >= 3)
                {
                    if (!varItem.IsNewRow)
                    {
                        ChannelPointer varItemX = new ChannelPointer();
                        varItemX.ChannelId = varNewModel.ID;
                        varItemX.DFeType = (string)varItem.Cells[1].Value;
                        varItemX.DFePointer = (string)varItem.Cells[2].Value;
                        varListPointer.Add(varItemX);
                    }
                }
            }
            await _clsDataChannelPointer.funcSyncAsync(varNewModel, varListPointer);
            // -----------------------------------------
            // Atualiza Email Scope
            // -----------------------------------------
            if (ckEmail_OAuthPublic.Checked)
            {
                _ChannelScopeList = _clsDataChannelScope.funcGetChannelEmailScope(varNewModel.ID);
            }
            // -----------------------------------------
            // Atualiza CloudDrive Scope
            // -----------------------------------------
            else if (clsFunction.IsEqual(varNewModel.TypeInt, "CDRIVE") && clsFunction.IsEqual(varNewModel.CloudDriveOAuthType, "OAUTH-PUBLIC"))
            {
                _ChannelScopeList = _clsDataChannelScope.funcGetChannelCloudDriveScope(varNewModel.ID);
            }
            // Scopes are written for a new record and for an existing one (edited in the dialog).
            await _clsDataChannelScope.funcSyncAsync(varNewModel, _ChannelScopeList);
            // Parametro de Sessão
            bool varOauth = false;
            // Session parameters are written when either email OAuth field is set or the type is
            // CDRIVE. The keys are the channel ID plus a suffix; for example, ID "X" gives
            // "X-OAuth20UserName" and "X-OAuth20UserToken".
            if (!clsFunction.IsEmpty(varNewModel.Email_OAuth20))
            {
                varOauth = true;
            }
            else if (!clsFunction.IsEmpty(varNewModel.Email_OAuthPublic))
            {
                varOauth = true;
            }
            else if (clsFunction.IsEqual(varNewModel.TypeInt, "CDRIVE"))
            {
                varOauth = true;
            }
            if (varOauth)
            {
                await _clsDataParam.funcSetAsync(varNewModel.ID + "-OAuth20UserName", _OAuth20UserName, true, false);
                await _clsDataParam.funcSetAsync(varNewModel.ID + "-OAuth20UserToken", _OAuth20UserToken, true, false);
            }
            // Computed from the snapshot and the new model, then passed to the inbound sync.
            bool varClearOldTasks = funcMustClearOldTasks(varOldModel, varNewModel);
            // Executa procedure para atualizar o canal de emissão na câmada banco de dados
            clsChannelManager varSrvChannelManager = new clsChannelManager();
            await varSrvChannelManager.funcSyncInboundAsync(varNewModel, varClearOldTasks);
            /*
             * Atualiza o canal carregado em variavel de classe
             */
            _clsChannel = varNewModel.GetClone();
            Close();
        }
        /// <summary>
        /// Returns true when the type, the proposal or the folder in-action differs between the two
        /// models, and the first difference found decides. For example, old FOLDER/RECEIV/KEEP
        /// against new FOLDER/RECEIV/empty returns true through the third test, while a change only
        /// to the FTP in-action returns false.
        /// </summary>
        private bool funcMustClearOldTasks(Channel pOldChannel, Channel pNewChannel)
        {
            bool varResult = false;
            // Garante que se trocar o tipo de canal (inbound, folder, ...) ele limpa as tasks antigas
            if (!clsFunction.IsEqual(pOldChannel.TypeInt, pNewChannel.TypeInt))
            {
                varResult = true;
            }
            else if (!clsFunction.IsEqual(pOldChannel.Proposal, pNewChannel.Proposal))
            {
                varResult = true;
            }
            else if (!clsFunction.IsEqual(pOldChannel.Folder_ActionIn, pNewChannel.Folder_ActionIn))
            {
                varResult = true;
            }
            return varResult;
        }
    }
}
