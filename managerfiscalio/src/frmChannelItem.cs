/*
 * Edits one channel record in a Windows Forms dialog. The Load handler first sets the eight
 * feature-type strings from the saved configuration, a paid-plan check and four feature lookups,
 * then starts funcLoadChannelData. That method gives an ID-less channel its defaults through
 * funcNewChannelAsync, fills every combo's item list, and then copies each channel field into its
 * control. It also locks or unchecks options the feature strings do not allow. The feature strings
 * must be set before funcLoadChannelData runs, because funcNewChannelAsync and the CFe-SAT checks
 * read them. _IsLoading stays true from the start of Load until all controls are assigned.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using data.fiscal.io;
using plugin.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : Form
    {
        #region [FIELDS]
        /// <summary>
        /// True while the form is being filled from _clsChannel. funcLoadChannelData sets it back
        /// to false only after every control has its value, just before funcDefineEnabledFields.
        /// </summary>
        private bool _IsLoading;
        /// <summary>
        /// Set to true only when the proposal combo resolves to "SENDER", and never set back to
        /// false here. It is read by funcLoadCompaniesAsync, which runs after it is set.
        /// </summary>
        private bool _IsSender;
        /// <summary>
        /// The channel being edited. For a channel with no ID it is replaced by the object that
        /// funcNewChannelAsync returns, so keep no other reference to the original instance.
        /// </summary>
        private Channel _clsChannel;
        /// <summary>
        /// Filled from the database only when the channel has an ID; otherwise it is an empty list.
        /// </summary>
        private List<ChannelScope> _ChannelScopeList = new List<ChannelScope>();
        /// <summary>
        /// Read from parameters keyed "&lt;channel ID or varIsNewChannelIdent&gt;-OAuth20UserName"
        /// during loading.
        /// </summary>
        private string _OAuth20UserName = string.Empty;
        /// <summary>
        /// Read the same way as _OAuth20UserName, with the "-OAuth20UserToken" suffix.
        /// </summary>
        private string _OAuth20UserToken = string.Empty;
        /// <summary>
        /// The two proposal entries built in the constructor. Their Value strings, "RECEIV" and
        /// "SENDER", are the ones compared throughout this class.
        /// </summary>
        private List<clsObjectType> _ProposalList;
        /// <summary>
        /// Channel types offered for the channel's proposal. Built once in the constructor, so it
        /// reflects the proposal the channel had when the form opened.
        /// </summary>
        private List<clsObjectType> _TypeList;
        /// <summary>
        /// Data-access objects, one per table or record kind this form reads: channels, scopes,
        /// HTTP headers, pointers, channel-company links, companies and parameters.
        /// </summary>
        private readonly clsDataChannel _clsDataChannel = new clsDataChannel();
        private readonly clsDataChannelScope _clsDataChannelScope = new clsDataChannelScope();
        private readonly clsDataChannelHttpHeader _clsDataChannelHttpHeader = new clsDataChannelHttpHeader();
        private readonly clsDataChannelPointer _clsDataChannelPointer = new clsDataChannelPointer();
        private readonly clsDataChannelFilial _clsDataChannelFilial = new clsDataChannelFilial();
        private readonly clsDataFilial _clsDataFilial = new clsDataFilial();
        private readonly clsDataParameter _clsDataParam = new clsDataParameter();
        /// <summary>
        /// Service objects used during loading for the fiscal-server check, feature types, the
        /// paid-plan check and tracing.
        /// </summary>
        private readonly clsWorkProcService varclsWorkProcSrv = new clsWorkProcService();
        private readonly clsFeatureService varclsFeatService = new clsFeatureService();
        private readonly clsSoftwareService varclsSoftwareService = new clsSoftwareService();
        private readonly clsTraceService varclsTracer = new clsTraceService();
        /// <summary>
        /// Filled in Load before any channel data is read.
        /// </summary>
        private Configuration varclsConfig;
        // The ID a new channel gets when saved; its OAuth parameters are kept under it meanwhile.
        private readonly string varIsNewChannelIdent = Guid.NewGuid().ToString();
        // Feature types ("LOCK" in them while no paid plan covers the feature).
        private string varFeatSubDirect = "LOCK", varFeatDynFolder = "LOCK", varFeatDownSemMan = "LOCK", varFeatStatSemMan = "LOCK";
        /// <summary>
        /// Unlike the four strings above, which Load sets together from one paid-plan check, each
        /// of these four comes from its own feature lookup in Load.
        /// </summary>
        private string varFeatCFeSatOut = "LOCK", varFeatXmlValJur = "LOCK", varFeatAdvancFilter = "LOCK", varFeatEvtFilter = "LOCK";
        #endregion

        /// <summary>
        /// A new channel.
        /// </summary>
        public frmChannelItem() : this(null)
        {
        }

        /// <summary>
        /// The channel to edit (null or one without ID: a new channel).
        /// </summary>
        public frmChannelItem(Channel pclsChannel)
        {
            // Must run first, because the lines below and every later method touch controls it
            // creates.
            InitializeComponent();
            // A null argument becomes an empty Channel whose ID is empty, so funcLoadChannelData
            // treats it as new and fills it with defaults.
            _clsChannel = pclsChannel ?? new Channel();
            _ProposalList = new List<clsObjectType>
            {
                new clsObjectType { Value = "RECEIV", Name = "Receber XML (importar)" },
                new clsObjectType { Value = "SENDER", Name = "Enviar XML (exportar)" }
            };
            // The type list depends on the proposal. "RECEIV" is passed as the fallback for a
            // channel whose Proposal is not set yet.
            _TypeList = clsSrvGeral.funcGetChannelTypeList(clsFunction.funcGetValue(_clsChannel.Proposal, "RECEIV"));
        }

        /// <summary>
        /// Reads the settings and the feature types (the paid plan for sub-folders and dynamic
        /// folders), then fills the form.
        /// </summary>
        private async void frmChannelItem_Load(object sender, EventArgs e)
        {
            // Set here already, before the awaits below, so the flag is true for the whole time
            // the form is not yet filled.
            _IsLoading = true;
            varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync();
            // One paid-plan check decides four features. With a plan the string is empty; without
            // one it is "LOCK". For example, no plan gives varFeatSubDirect = "LOCK", and new
            // channels then get no sub-folder defaults.
            string varPlan = await varclsSoftwareService.funcHasPayedPlanAsync(null, true) ? string.Empty : "LOCK";
            // Chained assignment: all four fields receive the same varPlan value.
            varFeatSubDirect = varFeatDynFolder = varFeatDownSemMan = varFeatStatSemMan = varPlan;
            // Each of these four lookups replaces a "LOCK" default with the type the feature
            // service reports for that feature.
            varFeatCFeSatOut = await varclsFeatService.funcGetFeatTypeAsync(clsFeatureService.consFeatScanDocCFeOut, true);
            varFeatXmlValJur = await varclsFeatService.funcGetFeatTypeAsync(clsFeatureService.consFeatXmlJuridicValidation, true);
            varFeatAdvancFilter = await varclsFeatService.funcGetFeatTypeAsync(clsFeatureService.consFeatChannelAdvFilter, true);
            varFeatEvtFilter = await varclsFeatService.funcGetFeatTypeAsync(clsFeatureService.consFeatIntegEventFilter, true);
            // Must come after the feature strings are set, since funcNewChannelAsync and the
            // CFe-SAT checks read them. It is async void and not awaited, so Load returns when it
            // reaches its first await.
            funcLoadChannelData();
        }

        /// <summary>
        /// Fills the form in a fixed order. Item lists are loaded first, then stored values are
        /// selected, and enabled states are set last. A SelectedValue can only match items that are
        /// already bound.
        /// </summary>
        private async void funcLoadChannelData()
        {
            _IsLoading = true;

            // An ID-less channel first receives its defaults, so the controls below show those
            // defaults rather than empty fields.
            if (clsFunction.IsEmpty(_clsChannel.ID))
            {
                _clsChannel = await funcNewChannelAsync(_clsChannel);
            }

            // Checked again after funcNewChannelAsync, because the channel may still have no ID;
            // in that case the scope list stays empty.
            if (!clsFunction.IsEmpty(_clsChannel.ID))
            {
                _ChannelScopeList = await _clsDataChannelScope.funcGetListByChannelAsync(_clsChannel.ID);
            }
            else
            {
                _ChannelScopeList = new List<ChannelScope>();
            }

            // Picks the key prefix for the OAuth parameters. A channel with no ID uses the form's
            // GUID, so a new channel's parameters read as "<guid>-OAuth20UserName" until it is
            // saved.
            var varChannelIdent = clsFunction.funcGetValue(_clsChannel.ID);
            if (clsFunction.IsEmpty(varChannelIdent))
            {
                varChannelIdent = varIsNewChannelIdent;
            }

            _OAuth20UserName = await _clsDataParam.funcGetAsync(varChannelIdent + "-OAuth20UserName", true, true, false);
            _OAuth20UserToken = await _clsDataParam.funcGetAsync(varChannelIdent + "-OAuth20UserToken", true, true, false);

            // These calls bind the combo and list sources. They must run before the SelectedValue
            // assignments below.
            funcLoadProposal();
            funcLoadChannelType();
            await funcLoadMachineListAsync();
            funcLoadFolderActionIn();
            funcLoadFtpActionIn("");
            funcLoadEmailActionIn();
            funcLoadCloudDriveOAuthType();
            funcLoadCloudDriveActionIn();
            await funcLoadIPAddressAsync();
            funcLoadFtpProtocol();
            await clsManGeral.funcLoadTagListAsync(cbDocInTagValue);
            // The e-mail protocol list depends on the proposal, so it is passed the channel's
            // stored proposal.
            funcLoadEmailProtocol(_clsChannel.Proposal);
            // The add-ons of the Plugins folder that are not loaded yet (added since).
            await new clsPluginService().funcSyncAsync();
            // Runs after the plugin sync so the plugin combo also lists newly added add-ons.
            funcLoadPluginList(_clsChannel.Proposal);

            // Same pattern for each combo below: if assigning the stored value throws, the combo
            // is left with no selection (-1).
            try
            {
                cbProposal.SelectedValue = _clsChannel.Proposal;
            }
            catch
            {
                cbProposal.SelectedIndex = -1;
            }

            try
            {
                cbTypeInt.SelectedValue = _clsChannel.TypeInt;
            }
            catch
            {
                cbTypeInt.SelectedIndex = -1;
            }

            try
            {
                // If the stored frequency cannot be converted, or the NumericUpDown rejects the
                // number, the value falls back to 5. A new channel also gets "5".
                txFrequency.Value = Convert.ToDecimal(_clsChannel.Frequency);
            }
            catch
            {
                txFrequency.Value = 5;
            }

            // Read back from the combo, not from _clsChannel. A stored proposal that matches no
            // item therefore loads no workflow list and leaves _IsSender false.
            var varProposal = clsFunction.funcGetValue(cbProposal.SelectedValue);
            if (varProposal.Equals("RECEIV"))
            {
                // Receiving channels list only "PROC-CHANNEL-IN" workflows; sending channels list
                // only "PROC-CHANNEL-OUT" workflows.
                await clsManGeral.funcLoadWorkFlowListAsync(cbWorkFlow, "PROC-CHANNEL-IN");
            }
            else if (varProposal.Equals("SENDER"))
            {
                _IsSender = true;
                await clsManGeral.funcLoadWorkFlowListAsync(cbWorkFlow, "PROC-CHANNEL-OUT");
            }

            await funcLoadExtSysAsync();

            txName.Text = _clsChannel.Name;

            try
            {
                // A non-empty RunOnServer takes priority over Machine and selects the
                // ZALSARIA_SERVER entry.
                if (!clsFunction.IsEmpty(_clsChannel.RunOnServer))
                {
                    cbMachine.SelectedValue = "ZALSARIA_SERVER";
                }
                else
                {
                    cbMachine.SelectedValue = _clsChannel.Machine;
                }
            }
            catch
            {
                cbMachine.SelectedIndex = -1;
            }

            txFolder_FolderIn.Text = _clsChannel.Folder_FolderIn;
            ckFolder_SubDirIn.Checked = clsFunction.funcConvStrToBool(_clsChannel.Folder_SubDirIn);

            txFolder_FolderOut.Text = _clsChannel.Folder_FolderOut;
            // Normalised through funcGetValue and written back to the channel before
            // funcSelectValue uses it.
            _clsChannel.Folder_ActionIn = clsFunction.funcGetValue(_clsChannel.Folder_ActionIn);
            try
            {
                funcSelectValue(cbFolder_ActionIn, _clsChannel.Folder_ActionIn);
            }
            catch
            {
                cbFolder_ActionIn.SelectedIndex = -1;
            }

            ckFolder_RCopyFull.Checked = clsFunction.funcConvStrToBool(_clsChannel.Folder_RCopyFull);

            try
            {
                // The stored start point is parsed by funcGetDateTime; any failure lands in the
                // catch below.
                txFolder_PointInit.Value = clsFunction.funcGetDateTime(_clsChannel.Folder_PointInit);
            }
            catch
            {
                // No stored start point (or one before the picker's first date): today.
                txFolder_PointInit.Value = DateTime.Today;
            }
            txFolder_UserId.Text = _clsChannel.Folder_UserId;
            txFolder_Password.Text = _clsChannel.Folder_Password;

            // Both paths are read through funcGetValue before the StartsWith tests below.
            var varFolderIn = clsFunction.funcGetValue(_clsChannel.Folder_FolderIn);
            var varFolderOut = clsFunction.funcGetValue(_clsChannel.Folder_FolderOut);

            // An inbound or outbound folder path that begins with a backslash enables the
            // credential fields. For example "\\srv\in" enables them and "C:\in" disables them.
            var varNetSite = false;
            if (varFolderIn.StartsWith(@"\") || varFolderIn.StartsWith(@"\\") || varFolderOut.StartsWith(@"\"))
            {
                varNetSite = true;
            }
            // Chained assignments enable each label together with its text box.
            lbFolder_UserId.Enabled = txFolder_UserId.Enabled = varNetSite;
            lbFolder_Password.Enabled = txFolder_Password.Enabled = varNetSite;

            try
            {
                cbFtp_Protocol.SelectedValue = _clsChannel.Ftp_Protocol;
            }
            catch
            {
                cbFtp_Protocol.SelectedIndex = -1;
            }
            txFtp_Server.Text = _clsChannel.Ftp_Server;
            txFtp_Port.Text = _clsChannel.Ftp_Port;
            ckFtp_Ssl.Checked = clsFunction.funcConvStrToBool(_clsChannel.Ftp_Ssl);
            ckFtp_Tls.Checked = clsFunction.funcConvStrToBool(_clsChannel.Ftp_Tls);
            txFtp_UserId.Text = _clsChannel.Ftp_UserId;
            txFtp_Password.Text = _clsChannel.Ftp_Password;
            txFtp_FolderOut.Text = _clsChannel.Ftp_FolderOut;
            txFtp_FolderIn.Text = _clsChannel.Ftp_FolderIn;
            try
            {
                cbFtp_ActionIn.SelectedValue = _clsChannel.Ftp_ActionIn;
            }
            catch
            {
                cbFtp_ActionIn.SelectedIndex = -1;
            }
            ckFtp_RCopyFull.Checked = clsFunction.funcConvStrToBool(_clsChannel.Ftp_RCopyFull);
            
            // Set through Text rather than SelectedValue, so the stored address is matched against
            // the displayed server names.
            cbHttpSrvIn_IPAddress.Text = _clsChannel.HttpSrvIn_IPAddress;
            txHttpSrvIn_Port.Text = _clsChannel.HttpSrvIn_Port;

            txHttpSrvOut_Address.Text = _clsChannel.HttpSrvOut_Address;

            var varBindHttpHeader = new BindingSource();
            // HTTP headers are read per channel ID and bound through a BindingSource, so the grid
            // shows the channel's stored header rows.
            varBindHttpHeader.DataSource = await _clsDataChannelHttpHeader.funcGetListByChannelAsync(_clsChannel.ID);
            dataHttpHeader.DataSource = varBindHttpHeader;


            cbSockSrvIn_IPAddress.Text = _clsChannel.SockSrvIn_IPAddress;
            txSockSrvIn_Port.Text = _clsChannel.SockSrvIn_Port;

            txSockSrvOut_IPAddress.Text = _clsChannel.SockSrvOut_IPAddress;
            txSockSrvOut_Port.Text = _clsChannel.SockSrvOut_Port;

            try
            {
                // The e-mail protocol is assigned through Text, like the IP address combos.
                cbEmail_Protocol.Text = _clsChannel.Email_Protocol;
            }
            catch
            {
                cbEmail_Protocol.SelectedIndex = -1;
            }

            txEmail_ServerIn.Text = _clsChannel.Email_ServerIn;
            txEmail_PortIn.Text = _clsChannel.Email_PortIn;
            ckEmail_SslIn.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_SslIn);
            ckEmail_TlsIn.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_TlsIn);
            txEmail_ServerOut.Text = _clsChannel.Email_ServerOut;
            txEmail_PortOut.Text = _clsChannel.Email_PortOut;
            ckEmail_SslOut.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_SslOut);
            ckEmail_TlsOut.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_TlsOut);
            txEmail_UserId.Text = _clsChannel.Email_UserId;
            txEmail_From.Text = _clsChannel.Email_From;
            txEmail_Password.Text = _clsChannel.Email_Password;
            txEmail_MailBox.Text = _clsChannel.Email_MailBox;
            txEmail_Subject.Text = _clsChannel.Email_Subject;
            ckEmail_OAuth20.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_OAuth20);
            ckEmail_OAuthPublic.Checked = clsFunction.funcConvStrToBool(_clsChannel.Email_OAuthPublic);
            txEmail_UrlEndpoint.Text = _clsChannel.UrlEndpoint;
            txEmail_ClientId.Text = _clsChannel.ClientId;
            txEmail_TenantId.Text = _clsChannel.TenantId;
            try
            {
                cbEmail_ActionIn.SelectedValue = _clsChannel.Email_ActionIn;
            }
            catch
            {
                cbEmail_ActionIn.SelectedIndex = -1;
            }

            // Auto-created channels cannot change their proposal, type, user ID or XML validation
            // flag. The server, port, SSL/TLS, password, protocol and action fields are disabled
            // as well when the user ID contains "@dfe-inbox.example".
            if (clsFunction.funcConvStrToBool(_clsChannel.IsAutoCreated))
            {
                //Desabilita campos da Central de DF-e
                cbProposal.Enabled = cbTypeInt.Enabled = false;
                txEmail_UserId.Enabled = ckDocInXmlJurVal.Enabled = false;
                var varDFeMail = !clsFunction.Contains(txEmail_UserId.Text, "@dfe-inbox.example");
                ckEmail_SslIn.Enabled = ckEmail_TlsIn.Enabled = varDFeMail;
                txEmail_ServerIn.Enabled = txEmail_PortIn.Enabled = varDFeMail;
                txEmail_Password.Enabled = varDFeMail;
                cbEmail_Protocol.Enabled = cbEmail_ActionIn.Enabled = varDFeMail;
            }

            try
            {
                cbPlugin_Guid.SelectedValue = _clsChannel.Plugin_Guid;
            }
            catch
            {
                cbPlugin_Guid.SelectedIndex = -1;
            }

            txQuestorIdent.Text = _clsChannel.Questor_Ident;
            txOmieAppKey.Text = _clsChannel.OmieAppKey;
            txOmieAppSecret.Text = _clsChannel.OmieAppSecret;

            txMLivreEmail.Text = _clsChannel.MLivreEmail;
            txMLivreUrlQuery.Text = _clsChannel.MLivreUrlQuery;
            // A stored token shows "Autenticado" and keeps the user ID and token in the status
            // labels' Tag properties. Without a token both Tags are emptied.
            if (!clsFunction.IsEmpty(_clsChannel.MLivreToken))
            {
                lbMLivreStatus01.Tag = _clsChannel.MLivreUserId;
                lbMLivreStatus02.Tag = _clsChannel.MLivreToken;
                lbMLivreStatus02.Text = "Autenticado";
            }
            else
            {
                lbMLivreStatus01.Tag = string.Empty;
                lbMLivreStatus02.Tag = string.Empty;
                lbMLivreStatus02.Text = "Não conectado";
            }

            txBlingEmail.Text = _clsChannel.BlingEmail;
            // Same scheme as Mercado Livre, but only the token is kept, in lbBlingStatus02.Tag.
            if (!clsFunction.IsEmpty(_clsChannel.BlingToken))
            {
                lbBlingStatus02.Tag = _clsChannel.BlingToken;
                lbBlingStatus02.Text = "Autenticado";
            }
            else
            {
                lbBlingStatus02.Tag = string.Empty;
                lbBlingStatus02.Text = "Não conectado";
            }

            // Binds a pointer grid only for OMIE, MLIVRE or BLING channels; other types leave the
            // grids unchanged.
            await funcLoadDataPointer(_clsChannel.ID, _clsChannel.TypeInt);

            try
            {
                cbCloudDriveOAuthType.SelectedValue = _clsChannel.CloudDriveOAuthType;
            }
            catch
            {
                cbCloudDriveOAuthType.SelectedIndex = -1;
            }

            txCloudDriveClientId.Text = _clsChannel.CloudDriveClientId;
            txCloudDriveTenantId.Text = _clsChannel.CloudDriveTenantId;
            lbCloudDriveUserIdent.Text = _clsChannel.CloudDriveUserIdent;

            txCloudDriveFolderIn.Text = _clsChannel.CloudDriveFolderIn;
            ckCloudDriveSubDirIn.Checked = clsFunction.funcConvStrToBool(_clsChannel.CloudDriveSubDirIn);
            txCloudDriveFolderOut.Text = _clsChannel.CloudDriveFolderOut;

            // Normalised before selection, as Folder_ActionIn is above.
            _clsChannel.CloudDriveActionIn = clsFunction.funcGetValue(_clsChannel.CloudDriveActionIn);
            try
            {
                cbCloudDriveActionIn.SelectedValue = _clsChannel.CloudDriveActionIn;
            }
            catch
            {
                cbCloudDriveActionIn.SelectedIndex = -1;
            }

            ckTrace_Active.Checked = clsFunction.funcConvStrToBool(_clsChannel.Trace_Active);

            // A non-empty combined NFeDoc flag checks both the "Tom" and "Ter" boxes and overrides
            // NFeDocTom and NFeDocTer. The same rule applies to CTeDoc below.
            if (!clsFunction.IsEmpty(_clsChannel.NFeDoc))
            {
                ckNFeDocTom.Checked = true;
                ckNFeDocTer.Checked = true;
            }
            else
            {
                ckNFeDocTom.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFeDocTom);
                ckNFeDocTer.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFeDocTer);
            }

            ckNFeDocDist.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFeDist);
            ckNFeEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFeEvt);
            ckNFCeDoc.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFCeDoc);
            ckNFCeEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFCeEvt);

            // A stored CFe-SAT flag on a sender channel whose feature type contains "LOCK" is
            // shown unchecked, with the lock picture. For example, CFeSatDoc "X" with
            // varFeatCFeSatOut "LOCK" on "SENDER" gives an unchecked box and a visible lock.
            if (!clsFunction.IsEmpty(_clsChannel.CFeSatDoc))
            {
                if (clsFunction.Contains(varFeatCFeSatOut, "LOCK") && varProposal.Equals("SENDER"))
                {
                    ckCFeSatDoc.Checked = false;
                    picCFeSATDocLock.Visible = true;
                }
                else
                {
                    ckCFeSatDoc.Checked = true;
                    picCFeSATDocLock.Visible = false;
                }
            }
            else
            {
                // With no stored flag, the box follows the flag, and the lock picture still
                // follows the feature and proposal test.
                ckCFeSatDoc.Checked = clsFunction.funcConvStrToBool(_clsChannel.CFeSatDoc);
                picCFeSATDocLock.Visible = clsFunction.Contains(varFeatCFeSatOut, "LOCK") && varProposal.Equals("SENDER");
            }

            // Same rule as CFeSatDoc, applied to the CFe-SAT event flag.
            if (!clsFunction.IsEmpty(_clsChannel.CFeSatEvt))
            {
                if (clsFunction.Contains(varFeatCFeSatOut, "LOCK") && varProposal.Equals("SENDER"))
                {
                    ckCFeSatEvt.Checked = false;
                    picCFeSATEvtLock.Visible = true;
                }
                else
                {
                    ckCFeSatEvt.Checked = true;
                    picCFeSATEvtLock.Visible = false;
                }
            }
            else
            {
                ckCFeSatEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.CFeSatEvt);
                picCFeSATEvtLock.Visible = clsFunction.Contains(varFeatCFeSatOut, "LOCK") && varProposal.Equals("SENDER");
            }

            if (!clsFunction.IsEmpty(_clsChannel.CTeDoc))
            {
                ckCTeDocTom.Checked = true;
                ckCTeDocTer.Checked = true;
            }
            else
            {
                ckCTeDocTom.Checked = clsFunction.funcConvStrToBool(_clsChannel.CTeDocTom);
                ckCTeDocTer.Checked = clsFunction.funcConvStrToBool(_clsChannel.CTeDocTer);
            }

            ckCTeEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.CTeEvt);
            
            //Verifica se possui a feature de NFSeNacional
            var varHasNacional = await screen.fiscal.io.clsScreenGeral.funcHasNFSeNacionalFeatureAsync();
            // Same rule as CFe-SAT, but gated by the NFSe Nacional feature. When NFSeDoc is empty
            // the lock picture is not changed here; only funcNewChannelAsync shows it, for a new
            // sender channel.
            if (!clsFunction.IsEmpty(_clsChannel.NFSeDoc))
            {
                if (!varHasNacional && varProposal.Equals("SENDER"))
                {
                    ckNFSeDoc.Checked = false;
                    picNFSeDocLock.Visible = true;
                }
                else
                {
                    ckNFSeDoc.Checked = true;
                    picNFSeDocLock.Visible = false;
                }
            }
            else
            {
                ckNFSeDoc.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFSeDoc);
            }

            // Same rule as NFSeDoc, applied to the NFSe event flag.
            if (!clsFunction.IsEmpty(_clsChannel.NFSeEvt))
            {
                if (!varHasNacional && varProposal.Equals("SENDER"))
                {
                    ckNFSeEvt.Checked = false;
                    picNFSeEvtLock.Visible = true;
                }
                else
                {
                    ckNFSeEvt.Checked = true;
                    picNFSeEvtLock.Visible = false;
                }
            }
            else
            {
                ckNFSeEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.NFSeEvt);
            }

            ckMDFeDoc.Checked = clsFunction.funcConvStrToBool(_clsChannel.MDFeDoc);
            ckMDFeEvt.Checked = clsFunction.funcConvStrToBool(_clsChannel.MDFeEvt);

            ckDocIn.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocIn);
            ckDocOut.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOut);

            txEventFilter.Text = clsFunction.funcGetValue(_clsChannel.EventFilter);
            ckEventIfDocHasXML.Checked = clsFunction.funcConvStrToBool(_clsChannel.EventIfDocHasXML);

            ckDocOutOnlyValid.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOutOnlyValid);
            txDocOutQuarHours.Value = clsFunction.funcConvStrToInt(_clsChannel.DocOutQuarHours);

            // The quarantine hours are editable only with "only valid" checked; otherwise they are
            // forced to 0. For example, DocOutOnlyValid "" with DocOutQuarHours "24" shows 0 in a
            // disabled field.
            lbDocOutQuarHours01.Enabled = lbDocOutQuarHours02.Enabled = ckDocOutOnlyValid.Checked;
            txDocOutQuarHours.Enabled = ckDocOutOnlyValid.Checked;
            if (!ckDocOutOnlyValid.Checked)
            {
                txDocOutQuarHours.Value = 0;
            }

            ckDocInXmlJurVal.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocInXmlJurVal);
            cbDocInTagValue.SelectedValue = clsFunction.funcGetValue(_clsChannel.DocInTagValue);
            ckDocInTagReplc.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocInTagReplc);
            
            // cbDocOutRecycle is set from the channel's FiscalConnect field.
            cbDocOutRecycle.SelectedValue = clsFunction.funcGetValue(_clsChannel.FiscalConnect);

            ckDocOutFisXmlFile.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOutFisXmlFile);
            ckDocOutFisPdfFile.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOutFisPdfFile);
            ckDocOutConembFile.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOutConembFile);
            ckDocOutNotFisFile.Checked = clsFunction.funcConvStrToBool(_clsChannel.DocOutNotFisFile);

            try
            {
                // Selected only now, after the workflow list chosen by the proposal has been
                // loaded above.
                cbWorkFlow.SelectedValue = _clsChannel.WorkFlowIdent;
            }
            catch
            {
                cbWorkFlow.SelectedIndex = -1;
            }

            ckForAllCompanies.Checked = clsFunction.funcConvStrToBool(_clsChannel.ForAllCompanies);

            // Not awaited, so the company list may still be filling when the lines below run. It
            // reads _IsSender, which has been set by this point.
            funcLoadCompaniesAsync();

            // Cleared before funcDefineEnabledFields, which runs last so enabled states reflect
            // the values just loaded.
            _IsLoading = false;

            funcDefineEnabledFields();
        }

        /// <summary>
        /// Chooses the pointer grid by channel type and binds its second column to the DFe types
        /// for that type. It then binds the grid itself to the channel's stored pointer rows.
        /// Returns false, doing nothing, for any type other than OMIE, MLIVRE or BLING.
        /// </summary>
        async System.Threading.Tasks.Task<bool> funcLoadDataPointer(string pChannelId, string pTypeInt)
        {
            DataGridViewComboBoxColumn varDFeTypeColumn;
            if (clsFunction.IsEqual(pTypeInt, "OMIE"))
            {
                // Column 1 is used as the DFe type column. If it is not a combo-box column the
                // cast gives null, binding is skipped, and the method still returns true.
                varDFeTypeColumn = dataOmiePointer.Columns[1] as DataGridViewComboBoxColumn;
            }
            else if (clsFunction.IsEqual(pTypeInt, "MLIVRE"))
            {
                varDFeTypeColumn = dataMLivrePointer.Columns[1] as DataGridViewComboBoxColumn;
            }
            else if (clsFunction.IsEqual(pTypeInt, "BLING"))
            {
                varDFeTypeColumn = dataBlingPointer.Columns[1] as DataGridViewComboBoxColumn;
            }
            else
            {
                return false;
            }

            var varDFeTypeList = _clsDataChannelPointer.funcGetDFeTypeList(pTypeInt);
            var varChannelPointerList = await _clsDataChannelPointer.funcGetListByChannelAsync(pChannelId);

            if (varDFeTypeColumn != null)
            {
                varDFeTypeColumn.DisplayMember = "Name";
                varDFeTypeColumn.ValueMember = "Value";
                varDFeTypeColumn.DataSource = varDFeTypeList;
                // The grid's rows are cleared before it is bound to the pointer list through a new
                // BindingSource.
                varDFeTypeColumn.DataGridView.Rows.Clear();
                var varOmieMLivreBlingPointerListBind = new BindingSource();
                varOmieMLivreBlingPointerListBind.DataSource = varChannelPointerList;
                varDFeTypeColumn.DataGridView.DataSource = varOmieMLivreBlingPointerListBind;
            }
            return true;
        }

        /// <summary>
        /// Invoca procedimento para definir valores iniciais para os campos da tabela gen_channel do banco de dados.
        /// A intenção é somente invocar o procedimento. Não gravar nada no banco de dados nesse momento.
        /// </summary>
        /// <param name="pclsChannel">Canal a ser inicializado</param>
        /// <returns>Canal com os valores iniciais definidos</returns>
        async System.Threading.Tasks.Task<Channel> funcNewChannelAsync(Channel pclsChannel)
        {
            var varProposal = clsFunction.funcGetValue(pclsChannel.Proposal);
            var varHasNacional = await screen.fiscal.io.clsScreenGeral.funcHasNFSeNacionalFeatureAsync();

            // Matches the frequency fallback used in funcLoadChannelData.
            pclsChannel.Frequency = "5";
            // With the sub-folder feature, new channels scan sub-folders, use action "KEEP" and
            // copy recursively ("X"). Without it, all three fields are empty.
            if (varFeatSubDirect.Contains("LOCK"))
            {
                pclsChannel.Folder_SubDirIn = "";
                pclsChannel.Folder_ActionIn = "";
                pclsChannel.Folder_RCopyFull = "";
            }
            else
            {
                pclsChannel.Folder_SubDirIn = "X";
                pclsChannel.Folder_ActionIn = "KEEP";
                pclsChannel.Folder_RCopyFull = "X";
            }

            // The data layer fills the proposal-specific defaults. The feature overrides below
            // come after it, so a locked feature always clears whatever default it set.
            pclsChannel = _clsDataChannel.funcNewChannelAsync(varProposal, pclsChannel);

            // A sender channel without NFSe Nacional starts with NFSe documents and events off,
            // and their lock pictures shown.
            if (!varHasNacional && varProposal.Equals("SENDER"))
            {
                pclsChannel.NFSeDoc = string.Empty;
                pclsChannel.NFSeEvt = string.Empty;
                picNFSeDocLock.Visible = true;
                picNFSeEvtLock.Visible = true;
            }

            // Same for CFe-SAT when its feature type contains "LOCK" on a sender channel.
            if (clsFunction.Contains(varFeatCFeSatOut, "LOCK") && varProposal.Equals("SENDER"))
            {
                pclsChannel.CFeSatDoc = string.Empty;
                pclsChannel.CFeSatEvt = string.Empty;
                picCFeSATDocLock.Visible = true;
                picCFeSATEvtLock.Visible = true;
            }

            // With XML validation, "only valid" and the juridic check start on ("X"). In both
            // branches DocInNoValDown and DocInValdQuery start empty.
            if (varFeatXmlValJur.Contains("LOCK"))
            {
                pclsChannel.DocOutOnlyValid = pclsChannel.DocInXmlJurVal = string.Empty;
                pclsChannel.DocInNoValDown = pclsChannel.DocInValdQuery = string.Empty;
            }
            else
            {
                pclsChannel.DocOutOnlyValid = "X";
                pclsChannel.DocInXmlJurVal = "X";
                pclsChannel.DocInNoValDown = "";
                pclsChannel.DocInValdQuery = "";
            }

            if (varFeatDownSemMan.Contains("LOCK"))
            {
                pclsChannel.DocInNoValDown = string.Empty;
            }

            if (varFeatStatSemMan.Contains("LOCK"))
            {
                pclsChannel.DocInValdQuery = string.Empty;
            }

            // On the fiscal server the channel runs on the server, with no machine. Elsewhere it
            // is bound to this machine's name. A non-empty RunOnServer later selects the
            // ZALSARIA_SERVER machine entry.
            if (await varclsWorkProcSrv.funcIsFiscalServerAsync())
            {
                pclsChannel.RunOnServer = "X";
                pclsChannel.Machine = string.Empty;
            }
            else
            {
                pclsChannel.RunOnServer = string.Empty;
                pclsChannel.Machine = Environment.MachineName;
            }

            return pclsChannel;
        }

        /// <summary>
        /// Lists every company with its CNPJ, name and record (in Tag). An item is checked when the
        /// channel is for all companies, or else when a link between the channel ID and that CNPJ
        /// exists. When ForAllCompanies is empty, that costs one lookup per company.
        /// </summary>
        private async void funcLoadCompaniesAsync()
        {
            // Cleared first so a repeated load does not duplicate the items.
            lstCompanies.Items.Clear();
            var varCompanyList = await _clsDataFilial.funcGetListAsync(true, _IsSender);
            foreach (var varCompany in varCompanyList)
            {
                var varItem = new ListViewItem(varCompany.CNPJView);
                varItem.Tag = varCompany;
                varItem.SubItems.Add(varCompany.NomeView);
                varItem.ImageIndex = 0;
                if (!clsFunction.IsEmpty(_clsChannel.ForAllCompanies))
                {
                    varItem.Checked = true;
                }
                else if (await _clsDataChannelFilial.funcGetItemByKeyAsync(_clsChannel.ID, varCompany.CNPJ) != null)
                {
                    varItem.Checked = true;
                }
                lstCompanies.Items.Add(varItem);
            }
        }
        
        /// <summary>
        /// Builds the listen-address choices from the server names of "Server" work processes,
        /// skipping repeats. For example, SRV1, SRV1, SRV2 gives SRV1 and SRV2. An admin also gets
        /// this machine's name, added without the repeat check.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcLoadIPAddressAsync()
        {
            var varObjList = new List<clsObjectType>();
            var varWorkProcList = await new clsDataWorkProc().funcGetListByTypeAsync("Server");
            foreach (var varWorkProc in varWorkProcList)
            {
                if (!varObjList.Any(r => r.Value.Equals(varWorkProc.SrvName)))
                {
                    var varObj = new clsObjectType {Value = varWorkProc.SrvName, Name = varWorkProc.SrvName};
                    varObjList.Add(varObj);
                }
            }
            if (clsFunction.IsAdmin)
            {
                var varObj = new clsObjectType { Value = Environment.MachineName, Name = Environment.MachineName };
                varObjList.Add(varObj);
            }

            cbSockSrvIn_IPAddress.DisplayMember = "Name";
            cbSockSrvIn_IPAddress.ValueMember = "Value";
            // Each combo binds its own copy of the list, so each keeps its own position in the
            // form's BindingContext.
            cbSockSrvIn_IPAddress.DataSource = varObjList;
            // Nothing is preselected; funcLoadChannelData later sets the stored address through
            // Text.
            cbSockSrvIn_IPAddress.SelectedIndex = -1;

            cbHttpSrvIn_IPAddress.DisplayMember = "Name";
            cbHttpSrvIn_IPAddress.ValueMember = "Value";
            cbHttpSrvIn_IPAddress.DataSource = varObjList.ToList();
            cbHttpSrvIn_IPAddress.SelectedIndex = -1;
            return true;
        }

        /// <summary>
        /// Puts the type combo back on the channel's stored TypeInt, or clears the selection if
        /// assigning it throws.
        /// </summary>
        private void funcResetChannelTypeSelection()
        {
            try
            {
                cbTypeInt.SelectedValue = _clsChannel.TypeInt;
            }
            catch
            {
                cbTypeInt.SelectedIndex = -1;
            }
        }
    }
}
