/*
 * Creates and configures the channel settings form's controls while layout is suspended, then
 * continues setup through four further initialization calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using data.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChannelItem));
            this.btCancelar = new System.Windows.Forms.Button();
            this.btSalvar = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.ckTrace_Active = new System.Windows.Forms.CheckBox();
            this.lkbTrace_Active = new System.Windows.Forms.LinkLabel();
            this.lbTrace_Active = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label32 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.lbFrequency02 = new System.Windows.Forms.Label();
            this.cbMachine = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.picDocOutRecycle = new System.Windows.Forms.PictureBox();
            this.btDocOutRecycle = new System.Windows.Forms.Button();
            this.lbDocOutRecycle02 = new System.Windows.Forms.Label();
            this.ckDocInTagReplc = new System.Windows.Forms.CheckBox();
            this.cbDocOutRecycle = new System.Windows.Forms.ComboBox();
            this.lbDocOutRecycle03 = new System.Windows.Forms.Label();
            this.btDocInTagValue = new System.Windows.Forms.Button();
            this.lbDocOutRecycle01 = new System.Windows.Forms.Label();
            this.cbDocInTagValue = new System.Windows.Forms.ComboBox();
            this.lbDocInTagValue02 = new System.Windows.Forms.Label();
            this.lbDocInTagValue03 = new System.Windows.Forms.Label();
            this.lbDocInTagValue01 = new System.Windows.Forms.Label();
            this.picDocInXmlJurValLocker = new System.Windows.Forms.PictureBox();
            this.ckDocInXmlJurVal = new System.Windows.Forms.CheckBox();
            this.lbDocInXmlJurVal = new System.Windows.Forms.Label();
            this.lbFrequency03 = new System.Windows.Forms.Label();
            this.cbTypeInt = new System.Windows.Forms.ComboBox();
            this.lbTypeInt = new System.Windows.Forms.Label();
            this.cbProposal = new System.Windows.Forms.ComboBox();
            this.lbProposal = new System.Windows.Forms.Label();
            this.txFrequency = new System.Windows.Forms.NumericUpDown();
            this.lbFrequency01 = new System.Windows.Forms.Label();
            this.lbFrequency = new System.Windows.Forms.Label();
            this.tabChannel = new System.Windows.Forms.TabControl();
            this.tabFolder = new System.Windows.Forms.TabPage();
            this.label27 = new System.Windows.Forms.Label();
            this.txFolder_PointInit = new System.Windows.Forms.DateTimePicker();
            this.lbFolder_PointInit = new System.Windows.Forms.Label();
            this.ckFolder_RCopyFull = new System.Windows.Forms.CheckBox();
            this.txFolder_Password = new System.Windows.Forms.TextBox();
            this.txFolder_UserId = new System.Windows.Forms.TextBox();
            this.txFolder_FolderOut = new System.Windows.Forms.TextBox();
            this.txFolder_FolderIn = new System.Windows.Forms.TextBox();
            this.lbFolder_Password = new System.Windows.Forms.Label();
            this.lbFolder_UserId = new System.Windows.Forms.Label();
            this.lbFolder_Separator = new System.Windows.Forms.Label();
            this.picFolder_DynOut = new System.Windows.Forms.PictureBox();
            this.lkbFolder_DynOut = new System.Windows.Forms.LinkLabel();
            this.picFolder_SubDirInLocker = new System.Windows.Forms.PictureBox();
            this.lbFolder_FolderIn08 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn06 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn07 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn05 = new System.Windows.Forms.Label();
            this.ckFolder_SubDirIn = new System.Windows.Forms.CheckBox();
            this.cbFolder_ActionIn = new System.Windows.Forms.ComboBox();
            this.lbFolder_FolderIn04 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn03 = new System.Windows.Forms.Label();
            this.btFolder_FolderIn = new System.Windows.Forms.Button();
            this.btFolder_FolderOut = new System.Windows.Forms.Button();
            this.lbFolder_FolderOut02 = new System.Windows.Forms.Label();
            this.lbFolder_FolderOut01 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn02 = new System.Windows.Forms.Label();
            this.lbFolder_FolderIn01 = new System.Windows.Forms.Label();
            this.tabFtp = new System.Windows.Forms.TabPage();
            this.ckFtp_RCopyFull = new System.Windows.Forms.CheckBox();
            this.picFtp_DynOut = new System.Windows.Forms.PictureBox();
            this.lkbFtp_DynOut = new System.Windows.Forms.LinkLabel();
            this.cbFtp_ActionIn = new System.Windows.Forms.ComboBox();
            this.lbFtp_FolderIn04 = new System.Windows.Forms.Label();
            this.lbFtp_FolderIn03 = new System.Windows.Forms.Label();
            this.ckFtp_Tls = new System.Windows.Forms.CheckBox();
            this.ckFtp_Ssl = new System.Windows.Forms.CheckBox();
            this.cbFtp_Protocol = new System.Windows.Forms.ComboBox();
            this.lbFtp_Protocol = new System.Windows.Forms.Label();
            this.lbFtp_FolderOut02 = new System.Windows.Forms.Label();
            this.lbFtp_FolderOut01 = new System.Windows.Forms.Label();
            this.lbFtp_FolderIn02 = new System.Windows.Forms.Label();
            this.txFtp_FolderOut = new System.Windows.Forms.TextBox();
            this.txFtp_FolderIn = new System.Windows.Forms.TextBox();
            this.txFtp_Password = new System.Windows.Forms.TextBox();
            this.txFtp_UserId = new System.Windows.Forms.TextBox();
            this.txFtp_Port = new System.Windows.Forms.TextBox();
            this.txFtp_Server = new System.Windows.Forms.TextBox();
            this.lbFtp_FolderIn01 = new System.Windows.Forms.Label();
            this.btFtp_Test = new System.Windows.Forms.Button();
            this.lbFtp_Password = new System.Windows.Forms.Label();
            this.lbFtp_UserId = new System.Windows.Forms.Label();
            this.lbFtp_Server = new System.Windows.Forms.Label();
            this.tabEmail = new System.Windows.Forms.TabPage();
            this.btEmail_Reset = new System.Windows.Forms.Button();
            this.ckEmail_OAuthPublic = new System.Windows.Forms.CheckBox();
            this.tabEmailCredential = new System.Windows.Forms.TabControl();
            this.tabEmailNormal = new System.Windows.Forms.TabPage();
            this.txEmail_ServerOut = new System.Windows.Forms.TextBox();
            this.lbEmail_ServerIn = new System.Windows.Forms.Label();
            this.lbEmail_UserId = new System.Windows.Forms.Label();
            this.lbEmail_Password = new System.Windows.Forms.Label();
            this.lbEmail_ServerOut = new System.Windows.Forms.Label();
            this.txEmail_PortOut = new System.Windows.Forms.TextBox();
            this.ckEmail_SslIn = new System.Windows.Forms.CheckBox();
            this.ckEmail_TlsIn = new System.Windows.Forms.CheckBox();
            this.ckEmail_SslOut = new System.Windows.Forms.CheckBox();
            this.txEmail_Password = new System.Windows.Forms.TextBox();
            this.ckEmail_TlsOut = new System.Windows.Forms.CheckBox();
            this.txEmail_UserId = new System.Windows.Forms.TextBox();
            this.txEmail_ServerIn = new System.Windows.Forms.TextBox();
            this.txEmail_PortIn = new System.Windows.Forms.TextBox();
            this.tabEmaiOAuth20 = new System.Windows.Forms.TabPage();
            this.lbEmail_UrlEndpoint = new System.Windows.Forms.Label();
            this.lkEmail_UrlScope = new System.Windows.Forms.LinkLabel();
            this.lbEmail_UrlScope = new System.Windows.Forms.Label();
            this.txEmail_UrlEndpoint = new System.Windows.Forms.TextBox();
            this.txEmail_ClientId = new System.Windows.Forms.TextBox();
            this.txEmail_TenantId = new System.Windows.Forms.TextBox();
            this.lbEmail_TenantId = new System.Windows.Forms.Label();
            this.lbEmail_ClientId = new System.Windows.Forms.Label();
            this.tabEmailAuthPublic = new System.Windows.Forms.TabPage();
            this.lbEmail_OAuthPublic02 = new System.Windows.Forms.Label();
            this.lbEmail_OAuthPublic01 = new System.Windows.Forms.Label();
            this.ckEmail_OAuth20 = new System.Windows.Forms.CheckBox();
            this.txEmail_From = new System.Windows.Forms.TextBox();
            this.lbEmail_From = new System.Windows.Forms.Label();
            this.lkbEmail_Subject = new System.Windows.Forms.LinkLabel();
            this.txEmail_Subject = new System.Windows.Forms.TextBox();
            this.txEmail_MailBox = new System.Windows.Forms.TextBox();
            this.lbEmail_Subject01 = new System.Windows.Forms.Label();
            this.lbEmail_Subject = new System.Windows.Forms.Label();
            this.cbEmail_ActionIn = new System.Windows.Forms.ComboBox();
            this.lbEmail_DeleteIn02 = new System.Windows.Forms.Label();
            this.lbEmail_DeleteIn01 = new System.Windows.Forms.Label();
            this.lbEmail_MailBox01 = new System.Windows.Forms.Label();
            this.btEmail_Test = new System.Windows.Forms.Button();
            this.lbEmail_MailBox02 = new System.Windows.Forms.Label();
            this.cbEmail_Protocol = new System.Windows.Forms.ComboBox();
            this.lbEmail_Protocol = new System.Windows.Forms.Label();
            this.tabApiWeb = new System.Windows.Forms.TabPage();
            this.lbHttpSrvOut03_HttpHeader = new System.Windows.Forms.Label();
            this.pnHttpSrvIn = new System.Windows.Forms.Panel();
            this.lbkHttpSrvFiscalServer = new System.Windows.Forms.LinkLabel();
            this.lbkHttpSrvDbaServer = new System.Windows.Forms.LinkLabel();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txHttpSrvOut_Address = new System.Windows.Forms.TextBox();
            this.txHttpSrvIn_Port = new System.Windows.Forms.TextBox();
            this.lbHttpSrvOut01_Address = new System.Windows.Forms.Label();
            this.lbHttpSrvOut02_Address = new System.Windows.Forms.Label();
            this.lbHttpSrvIn01_IPAddress = new System.Windows.Forms.Label();
            this.lbHttpSrvIn_Port = new System.Windows.Forms.Label();
            this.lbHttpSrvIn02_IPAddress = new System.Windows.Forms.Label();
            this.cbHttpSrvIn_IPAddress = new System.Windows.Forms.ComboBox();
            this.dataHttpHeader = new System.Windows.Forms.DataGridView();
            this.ChannelId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPointer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KeyValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabApiSocket = new System.Windows.Forms.TabPage();
            this.pnSockSrvIn = new System.Windows.Forms.Panel();
            this.lbkSockSrvFiscalServer = new System.Windows.Forms.LinkLabel();
            this.lbkSockSrvDbaServer = new System.Windows.Forms.LinkLabel();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txSockSrvOut_IPAddress = new System.Windows.Forms.TextBox();
            this.txSockSrvOut_Port = new System.Windows.Forms.TextBox();
            this.txSockSrvIn_Port = new System.Windows.Forms.TextBox();
            this.lbSockSrvOut01_IPAddress = new System.Windows.Forms.Label();
            this.lbSockSrvOut_Port = new System.Windows.Forms.Label();
            this.lbSockSrvOut02_IPAddress = new System.Windows.Forms.Label();
            this.lbSockSrvIn01_IPAddress = new System.Windows.Forms.Label();
            this.lbSockSrvIn_Port = new System.Windows.Forms.Label();
            this.lbSockSrvIn02_IPAddress = new System.Windows.Forms.Label();
            this.cbSockSrvIn_IPAddress = new System.Windows.Forms.ComboBox();
            this.tabQuestor = new System.Windows.Forms.TabPage();
            this.lbQuestorIdent01 = new System.Windows.Forms.Label();
            this.txQuestorIdent = new System.Windows.Forms.TextBox();
            this.lbQuestorIdent02 = new System.Windows.Forms.Label();
            this.tabMLivre = new System.Windows.Forms.TabPage();
            this.TabMLivreSub = new System.Windows.Forms.TabControl();
            this.tabMLivreAuth = new System.Windows.Forms.TabPage();
            this.label19 = new System.Windows.Forms.Label();
            this.lbMLivreTitle01 = new System.Windows.Forms.Label();
            this.btMLivreStatus = new System.Windows.Forms.Button();
            this.lbMLivreStatus02 = new System.Windows.Forms.Label();
            this.lbMLivreTitle02 = new System.Windows.Forms.Label();
            this.lbMLivreStatus01 = new System.Windows.Forms.Label();
            this.lbMLivreTitle04 = new System.Windows.Forms.Label();
            this.lbMLivreTitle03 = new System.Windows.Forms.Label();
            this.txMLivreEmail = new System.Windows.Forms.TextBox();
            this.btMLivreSend = new System.Windows.Forms.Button();
            this.lbMLivreEmail = new System.Windows.Forms.Label();
            this.btMLivreAuth = new System.Windows.Forms.Button();
            this.tabMLivrePointer = new System.Windows.Forms.TabPage();
            this.txMLivreUrlQuery = new System.Windows.Forms.TextBox();
            this.lkbMLivrePointer03 = new System.Windows.Forms.LinkLabel();
            this.lbMLivrePointer03 = new System.Windows.Forms.Label();
            this.lbMLivrePointer02 = new System.Windows.Forms.Label();
            this.lbMLivrePointer01 = new System.Windows.Forms.Label();
            this.dataMLivrePointer = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabBling = new System.Windows.Forms.TabPage();
            this.TabBlingSub = new System.Windows.Forms.TabControl();
            this.tabBlingAuth = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.lbBlingTitle01 = new System.Windows.Forms.Label();
            this.btBlingStatus = new System.Windows.Forms.Button();
            this.lbBlingStatus02 = new System.Windows.Forms.Label();
            this.lbBlingTitle02 = new System.Windows.Forms.Label();
            this.lbBlingStatus01 = new System.Windows.Forms.Label();
            this.lbBlingTitle04 = new System.Windows.Forms.Label();
            this.lbBlingTitle03 = new System.Windows.Forms.Label();
            this.txBlingEmail = new System.Windows.Forms.TextBox();
            this.btBlingSend = new System.Windows.Forms.Button();
            this.lbBlingEmail = new System.Windows.Forms.Label();
            this.btBlingAuth = new System.Windows.Forms.Button();
            this.tabBlingPointer = new System.Windows.Forms.TabPage();
            this.label38 = new System.Windows.Forms.Label();
            this.lbBlingPointer01 = new System.Windows.Forms.Label();
            this.dataBlingPointer = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabOmie = new System.Windows.Forms.TabPage();
            this.lbOmiePointer02 = new System.Windows.Forms.Label();
            this.lbOmiePointer01 = new System.Windows.Forms.Label();
            this.dataOmiePointer = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DFeType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DFePointer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbOmieSep01 = new System.Windows.Forms.Label();
            this.lbOmieLink = new System.Windows.Forms.Label();
            this.lkbOmieLink = new System.Windows.Forms.LinkLabel();
            this.lbOmieTitle = new System.Windows.Forms.Label();
            this.lbOmieAppKey = new System.Windows.Forms.Label();
            this.txOmieAppKey = new System.Windows.Forms.TextBox();
            this.txOmieAppSecret = new System.Windows.Forms.TextBox();
            this.lbOmieAppSecret = new System.Windows.Forms.Label();
            this.tabPlugin = new System.Windows.Forms.TabPage();
            this.label30 = new System.Windows.Forms.Label();
            this.lbPlugin01_Guid = new System.Windows.Forms.Label();
            this.lbPlugin02_Guid = new System.Windows.Forms.Label();
            this.cbPlugin_Guid = new System.Windows.Forms.ComboBox();
            this.tabCloudDrive = new System.Windows.Forms.TabPage();
            this.lbCloudDrivePublic = new System.Windows.Forms.Label();
            this.btCloudDriveReset = new System.Windows.Forms.Button();
            this.btCloudDriveTest = new System.Windows.Forms.Button();
            this.lbCloudDriveType = new System.Windows.Forms.Label();
            this.cbCloudDriveOAuthType = new System.Windows.Forms.ComboBox();
            this.tabCloudDriveDet = new System.Windows.Forms.TabControl();
            this.tabCloudDriveOAuthPrivate = new System.Windows.Forms.TabPage();
            this.lkCloudDriveUrlScope = new System.Windows.Forms.LinkLabel();
            this.txCloudDriveUrlScope = new System.Windows.Forms.Label();
            this.txCloudDriveClientId = new System.Windows.Forms.TextBox();
            this.txCloudDriveTenantId = new System.Windows.Forms.TextBox();
            this.lbCloudDriveTenantId = new System.Windows.Forms.Label();
            this.lbCloudDriveClientId = new System.Windows.Forms.Label();
            this.tabCloudDriveOAuthPublic = new System.Windows.Forms.TabPage();
            this.lbCloudDriveOAuthPublic02 = new System.Windows.Forms.Label();
            this.lbCloudDriveOAuthPublic01 = new System.Windows.Forms.Label();
            this.tabCloudDriveDirIn = new System.Windows.Forms.TabPage();
            this.lbCloudDriveFolderIn05 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn09 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn07 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn08 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn06 = new System.Windows.Forms.Label();
            this.cbCloudDriveActionIn = new System.Windows.Forms.ComboBox();
            this.lbCloudDriveFolderIn04 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn03 = new System.Windows.Forms.Label();
            this.txCloudDriveFolderIn = new System.Windows.Forms.TextBox();
            this.picCloudDriveSubDirInLocker = new System.Windows.Forms.PictureBox();
            this.ckCloudDriveSubDirIn = new System.Windows.Forms.CheckBox();
            this.lbCloudDriveFolderIn02 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderIn01 = new System.Windows.Forms.Label();
            this.tabCloudDriveDirOut = new System.Windows.Forms.TabPage();
            this.txCloudDriveFolderOut = new System.Windows.Forms.TextBox();
            this.picCloudDriveDynOut = new System.Windows.Forms.PictureBox();
            this.lkbCloudDriveDynOut = new System.Windows.Forms.LinkLabel();
            this.lbCloudDriveFolderOut02 = new System.Windows.Forms.Label();
            this.lbCloudDriveFolderOut01 = new System.Windows.Forms.Label();
            this.ckNFeDocTom = new System.Windows.Forms.CheckBox();
            this.lbNFeContent = new System.Windows.Forms.Label();
            this.ckNFeEvt = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.ckNFeDocDist = new System.Windows.Forms.CheckBox();
            this.ckMDFeDoc = new System.Windows.Forms.CheckBox();
            this.lbMDFeContent = new System.Windows.Forms.Label();
            this.ckMDFeEvt = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.ckCTeDocTom = new System.Windows.Forms.CheckBox();
            this.lbCTeContent = new System.Windows.Forms.Label();
            this.ckCTeEvt = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lstCompanies = new System.Windows.Forms.ListView();
            this.clID = new System.Windows.Forms.ColumnHeader();
            this.clName = new System.Windows.Forms.ColumnHeader();
            this.imageList01 = new System.Windows.Forms.ImageList(this.components);
            this.ckForAllCompanies = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.picCFeSATEvtLock = new System.Windows.Forms.PictureBox();
            this.picCFeSATDocLock = new System.Windows.Forms.PictureBox();
            this.picNFSeEvtLock = new System.Windows.Forms.PictureBox();
            this.picNFSeDocLock = new System.Windows.Forms.PictureBox();
            this.ckNFSeDoc = new System.Windows.Forms.CheckBox();
            this.lbNFSeContent = new System.Windows.Forms.Label();
            this.ckNFSeEvt = new System.Windows.Forms.CheckBox();
            this.label28 = new System.Windows.Forms.Label();
            this.picWorkFlow = new System.Windows.Forms.PictureBox();
            this.lbWorkFlow02 = new System.Windows.Forms.Label();
            this.cbWorkFlow = new System.Windows.Forms.ComboBox();
            this.btWorkFlow = new System.Windows.Forms.Button();
            this.lbWorkFlow01 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.ckCFeSatEvt = new System.Windows.Forms.CheckBox();
            this.lbCFeSatContent = new System.Windows.Forms.Label();
            this.ckCFeSatDoc = new System.Windows.Forms.CheckBox();
            this.lbDocOutQuarHours01 = new System.Windows.Forms.Label();
            this.lbDocOutQuarHours02 = new System.Windows.Forms.Label();
            this.txDocOutQuarHours = new System.Windows.Forms.NumericUpDown();
            this.picEventFilterLocker = new System.Windows.Forms.PictureBox();
            this.picDocOutXmlValidLocker = new System.Windows.Forms.PictureBox();
            this.ckDocOutOnlyValid = new System.Windows.Forms.CheckBox();
            this.ckEventIfDocHasXML = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ckNFeDocTer = new System.Windows.Forms.CheckBox();
            this.txEventFilter = new System.Windows.Forms.TextBox();
            this.lbEventFilter = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.ckCTeDocTer = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ckNFCeEvt = new System.Windows.Forms.CheckBox();
            this.lbNFCeContent = new System.Windows.Forms.Label();
            this.ckNFCeDoc = new System.Windows.Forms.CheckBox();
            this.ckDocOut = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ckDocIn = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.btProxy = new System.Windows.Forms.Button();
            this.toolTipInfAdd = new System.Windows.Forms.ToolTip(this.components);
            this.panel7 = new System.Windows.Forms.Panel();
            this.lkbDocOutNameLayout = new System.Windows.Forms.LinkLabel();
            this.label12 = new System.Windows.Forms.Label();
            this.ckDocOutNotFisFile = new System.Windows.Forms.CheckBox();
            this.ckDocOutConembFile = new System.Windows.Forms.CheckBox();
            this.ckDocOutFisPdfFile = new System.Windows.Forms.CheckBox();
            this.ckDocOutFisXmlFile = new System.Windows.Forms.CheckBox();
            this.pnForm = new System.Windows.Forms.Panel();
            this.pnContent = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pnTitleBar = new System.Windows.Forms.Panel();
            this.btChanges = new System.Windows.Forms.Button();
            this.picTitleBar = new System.Windows.Forms.PictureBox();
            this.btHelp = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.lbTitleBar = new System.Windows.Forms.Label();
            this.highlightTextRenderer1 = new BrightIdeasSoftware.HighlightTextRenderer();
            this.lbCloudDriveUserIdent = new System.Windows.Forms.Label();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDocOutRecycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocInXmlJurValLocker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txFrequency)).BeginInit();
            this.tabChannel.SuspendLayout();
            this.tabFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFolder_DynOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFolder_SubDirInLocker)).BeginInit();
            this.tabFtp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFtp_DynOut)).BeginInit();
            this.tabEmail.SuspendLayout();
            this.tabEmailCredential.SuspendLayout();
            this.tabEmailNormal.SuspendLayout();
            this.tabEmaiOAuth20.SuspendLayout();
            this.tabEmailAuthPublic.SuspendLayout();
            this.tabApiWeb.SuspendLayout();
            this.pnHttpSrvIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataHttpHeader)).BeginInit();
            this.tabApiSocket.SuspendLayout();
            this.pnSockSrvIn.SuspendLayout();
            this.tabQuestor.SuspendLayout();
            this.tabMLivre.SuspendLayout();
            this.TabMLivreSub.SuspendLayout();
            this.tabMLivreAuth.SuspendLayout();
            this.tabMLivrePointer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataMLivrePointer)).BeginInit();
            this.tabBling.SuspendLayout();
            this.TabBlingSub.SuspendLayout();
            this.tabBlingAuth.SuspendLayout();
            this.tabBlingPointer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataBlingPointer)).BeginInit();
            this.tabOmie.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataOmiePointer)).BeginInit();
            this.tabPlugin.SuspendLayout();
            this.tabCloudDrive.SuspendLayout();
            this.tabCloudDriveDet.SuspendLayout();
            this.tabCloudDriveOAuthPrivate.SuspendLayout();
            this.tabCloudDriveOAuthPublic.SuspendLayout();
            this.tabCloudDriveDirIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCloudDriveSubDirInLocker)).BeginInit();
            this.tabCloudDriveDirOut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCloudDriveDynOut)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCFeSATEvtLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCFeSATDocLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNFSeEvtLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNFSeDocLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWorkFlow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txDocOutQuarHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEventFilterLocker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocOutXmlValidLocker)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnForm.SuspendLayout();
            this.pnContent.SuspendLayout();
            this.panel8.SuspendLayout();
            this.pnTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitleBar)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(4, 46);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(87, 34);
            this.btCancelar.TabIndex = 53;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // btSalvar
            // 
            this.btSalvar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSalvar.Location = new System.Drawing.Point(4, 6);
            this.btSalvar.Name = "btSalvar";
            this.btSalvar.Size = new System.Drawing.Size(87, 34);
            this.btSalvar.TabIndex = 54;
            this.btSalvar.Text = "&Salvar";
            this.btSalvar.UseVisualStyleBackColor = true;
            this.btSalvar.Click += new System.EventHandler(this.btSalvar_Click);
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label9.Location = new System.Drawing.Point(7, 623);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(548, 2);
            this.label9.TabIndex = 121;
            // 
            // ckTrace_Active
            // 
            this.ckTrace_Active.AutoSize = true;
            this.ckTrace_Active.Enabled = false;
            this.ckTrace_Active.Location = new System.Drawing.Point(10, 649);
            this.ckTrace_Active.Name = "ckTrace_Active";
            this.ckTrace_Active.Size = new System.Drawing.Size(162, 17);
            this.ckTrace_Active.TabIndex = 51;
            this.ckTrace_Active.Text = "Habilitar rastreabilidade";
            this.ckTrace_Active.UseVisualStyleBackColor = true;
            this.ckTrace_Active.CheckedChanged += new System.EventHandler(this.ckTrace_Active_CheckedChanged);
            // 
            // lkbTrace_Active
            // 
            this.lkbTrace_Active.AutoSize = true;
            this.lkbTrace_Active.Location = new System.Drawing.Point(248, 651);
            this.lkbTrace_Active.Name = "lkbTrace_Active";
            this.lkbTrace_Active.Size = new System.Drawing.Size(265, 13);
            this.lkbTrace_Active.TabIndex = 52;
            this.lkbTrace_Active.TabStop = true;
            this.lkbTrace_Active.Text = "Visualizar resultado ( log ) de rastreabilidade";
            this.lkbTrace_Active.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkbTrace_Active_LinkClicked);
            // 
            // lbTrace_Active
            // 
            this.lbTrace_Active.AutoSize = true;
            this.lbTrace_Active.Enabled = false;
            this.lbTrace_Active.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbTrace_Active.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lbTrace_Active.Location = new System.Drawing.Point(8, 631);
            this.lbTrace_Active.Name = "lbTrace_Active";
            this.lbTrace_Active.Size = new System.Drawing.Size(382, 13);
            this.lbTrace_Active.TabIndex = 124;
            this.lbTrace_Active.Text = "Análise da integração e comunicação conforme canal configurado";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.White;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.label32);
            this.panel5.Location = new System.Drawing.Point(3, 7);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(567, 29);
            this.panel5.TabIndex = 165;
            // 
            // label32
            // 
            this.label32.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label32.ForeColor = System.Drawing.Color.Blue;
            this.label32.Location = new System.Drawing.Point(3, 7);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(378, 13);
            this.label32.TabIndex = 162;
            this.label32.Text = "Passo 01) Configurar canal de comunicação";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.label5);
            this.panel6.Controls.Add(this.lbFrequency02);
            this.panel6.Controls.Add(this.cbMachine);
            this.panel6.Controls.Add(this.label13);
            this.panel6.Controls.Add(this.lbName);
            this.panel6.Controls.Add(this.txName);
            this.panel6.Controls.Add(this.picDocOutRecycle);
            this.panel6.Controls.Add(this.btDocOutRecycle);
            this.panel6.Controls.Add(this.lbDocOutRecycle02);
            this.panel6.Controls.Add(this.ckDocInTagReplc);
            this.panel6.Controls.Add(this.cbDocOutRecycle);
            this.panel6.Controls.Add(this.lbDocOutRecycle03);
            this.panel6.Controls.Add(this.btDocInTagValue);
            this.panel6.Controls.Add(this.lbDocOutRecycle01);
            this.panel6.Controls.Add(this.cbDocInTagValue);
            this.panel6.Controls.Add(this.lbDocInTagValue02);
            this.panel6.Controls.Add(this.lbDocInTagValue03);
            this.panel6.Controls.Add(this.lbDocInTagValue01);
            this.panel6.Controls.Add(this.picDocInXmlJurValLocker);
            this.panel6.Controls.Add(this.ckDocInXmlJurVal);
            this.panel6.Controls.Add(this.lbDocInXmlJurVal);
            this.panel6.Controls.Add(this.lbFrequency03);
            this.panel6.Controls.Add(this.cbTypeInt);
            this.panel6.Controls.Add(this.lbTypeInt);
            this.panel6.Controls.Add(this.cbProposal);
            this.panel6.Controls.Add(this.lbProposal);
            this.panel6.Controls.Add(this.txFrequency);
            this.panel6.Controls.Add(this.lbFrequency01);
            this.panel6.Controls.Add(this.lbFrequency);
            this.panel6.Controls.Add(this.tabChannel);
            this.panel6.Controls.Add(this.label9);
            this.panel6.Controls.Add(this.lbTrace_Active);
            this.panel6.Controls.Add(this.lkbTrace_Active);
            this.panel6.Controls.Add(this.ckTrace_Active);
            this.panel6.Location = new System.Drawing.Point(3, 35);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(567, 676);
            this.panel6.TabIndex = 164;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.label5.Location = new System.Drawing.Point(291, 64);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(209, 13);
            this.label5.TabIndex = 314;
            this.label5.Text = "Computador que executará o canal";
            // 
            // lbFrequency02
            // 
            this.lbFrequency02.AutoSize = true;
            this.lbFrequency02.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbFrequency02.Location = new System.Drawing.Point(291, 91);
            this.lbFrequency02.Name = "lbFrequency02";
            this.lbFrequency02.Size = new System.Drawing.Size(197, 13);
            this.lbFrequency02.TabIndex = 144;
            this.lbFrequency02.Text = "Frequência de execução do canal";
            // 
            // cbMachine
            // 
            this.cbMachine.BackColor = System.Drawing.SystemColors.Info;
            this.cbMachine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMachine.FormattingEnabled = true;
            this.cbMachine.Location = new System.Drawing.Point(71, 60);
            this.cbMachine.Name = "cbMachine";
            this.cbMachine.Size = new System.Drawing.Size(210, 21);
            this.cbMachine.TabIndex = 180;
            this.cbMachine.Tag = "#SOCKSRV#RECEIV";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.label13.Location = new System.Drawing.Point(21, 64);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(45, 13);
            this.label13.TabIndex = 313;
            this.label13.Text = "Local :";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbName.Location = new System.Drawing.Point(17, 9);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(49, 13);
            this.lbName.TabIndex = 312;
            this.lbName.Text = "Nome :";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txName
            // 
            this.txName.BackColor = System.Drawing.SystemColors.Info;
            this.txName.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txName.Location = new System.Drawing.Point(71, 6);
            this.txName.MaxLength = 200;
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(484, 21);
            this.txName.TabIndex = 0;
            this.txName.Tag = "";
            // 
            // picDocOutRecycle
            // 
            this.picDocOutRecycle.Image = ((System.Drawing.Image)(resources.GetObject("picDocOutRecycle.Image")));
            this.picDocOutRecycle.Location = new System.Drawing.Point(533, 596);
            this.picDocOutRecycle.Name = "picDocOutRecycle";
            this.picDocOutRecycle.Size = new System.Drawing.Size(17, 16);
            this.picDocOutRecycle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picDocOutRecycle.TabIndex = 297;
            this.picDocOutRecycle.TabStop = false;
            this.picDocOutRecycle.Tag = "#FOLDER#SENDER";
            this.picDocOutRecycle.Click += new System.EventHandler(this.picDocOutRecycle_Click);
            // 
            // btDocOutRecycle
            // 
            this.btDocOutRecycle.Location = new System.Drawing.Point(501, 593);
            this.btDocOutRecycle.Name = "btDocOutRecycle";
            this.btDocOutRecycle.Size = new System.Drawing.Size(27, 23);
            this.btDocOutRecycle.TabIndex = 296;
            this.btDocOutRecycle.Tag = "#FOLDER#SENDER";
            this.btDocOutRecycle.Text = "...";
            this.btDocOutRecycle.UseVisualStyleBackColor = true;
            this.btDocOutRecycle.Click += new System.EventHandler(this.btDocOutRecycle_Click);
            // 
            // lbDocOutRecycle02
            // 
            this.lbDocOutRecycle02.AutoSize = true;
            this.lbDocOutRecycle02.Location = new System.Drawing.Point(9, 575);
            this.lbDocOutRecycle02.Name = "lbDocOutRecycle02";
            this.lbDocOutRecycle02.Size = new System.Drawing.Size(372, 13);
            this.lbDocOutRecycle02.TabIndex = 295;
            this.lbDocOutRecycle02.Tag = "#FOLDER#SENDER";
            this.lbDocOutRecycle02.Text = "Reciclagem de arquivos XML após escrituração dos documentos";
            // 
            // ckDocInTagReplc
            // 
            this.ckDocInTagReplc.AutoSize = true;
            this.ckDocInTagReplc.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckDocInTagReplc.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckDocInTagReplc.Location = new System.Drawing.Point(448, 540);
            this.ckDocInTagReplc.Name = "ckDocInTagReplc";
            this.ckDocInTagReplc.Size = new System.Drawing.Size(102, 17);
            this.ckDocInTagReplc.TabIndex = 287;
            this.ckDocInTagReplc.Tag = "#FOLDER#RECEIV";
            this.ckDocInTagReplc.Text = "sobregravar?";
            this.ckDocInTagReplc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTipInfAdd.SetToolTip(this.ckDocInTagReplc, "Se o documento já existir no Monitor com uma etiqueta, \r\nela será substituida pela" +
        " nova etiqueta informada nesta tela.");
            this.ckDocInTagReplc.UseVisualStyleBackColor = true;
            // 
            // cbDocOutRecycle
            // 
            this.cbDocOutRecycle.BackColor = System.Drawing.SystemColors.Info;
            this.cbDocOutRecycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDocOutRecycle.FormattingEnabled = true;
            this.cbDocOutRecycle.Location = new System.Drawing.Point(126, 594);
            this.cbDocOutRecycle.Name = "cbDocOutRecycle";
            this.cbDocOutRecycle.Size = new System.Drawing.Size(372, 21);
            this.cbDocOutRecycle.TabIndex = 293;
            this.cbDocOutRecycle.Tag = "#FOLDER#SENDER";
            this.cbDocOutRecycle.SelectedIndexChanged += new System.EventHandler(this.cbDocOutRecycle_SelectedIndexChanged);
			// 
			// lbDocOutRecycle03
			// 
			this.lbDocOutRecycle03.AutoSize = true;
			this.lbDocOutRecycle03.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbDocOutRecycle03.Location = new System.Drawing.Point(9, 598);
			this.lbDocOutRecycle03.Name = "lbDocOutRecycle03";
			this.lbDocOutRecycle03.Size = new System.Drawing.Size(112, 13);
			this.lbDocOutRecycle03.TabIndex = 294;
			this.lbDocOutRecycle03.Tag = "#FOLDER#SENDER";
			this.lbDocOutRecycle03.Text = "Fiscal.io Connect :";
			this.lbDocOutRecycle03.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btDocInTagValue
			// 
			this.btDocInTagValue.Location = new System.Drawing.Point(406, 537);
			this.btDocInTagValue.Name = "btDocInTagValue";
			this.btDocInTagValue.Size = new System.Drawing.Size(27, 22);
			this.btDocInTagValue.TabIndex = 285;
			this.btDocInTagValue.Tag = "#FOLDER#RECEIV";
			this.btDocInTagValue.Text = "...";
			this.btDocInTagValue.UseVisualStyleBackColor = true;
			this.btDocInTagValue.Click += new System.EventHandler(this.btDocInTagValue_Click);
			// 
			// lbDocOutRecycle01
			// 
			this.lbDocOutRecycle01.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lbDocOutRecycle01.Location = new System.Drawing.Point(9, 567);
			this.lbDocOutRecycle01.Name = "lbDocOutRecycle01";
			this.lbDocOutRecycle01.Size = new System.Drawing.Size(548, 2);
			this.lbDocOutRecycle01.TabIndex = 292;
			this.lbDocOutRecycle01.Tag = "#FOLDER#SENDER";
			// 
			// cbDocInTagValue
			// 
			this.cbDocInTagValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDocInTagValue.FormattingEnabled = true;
			this.cbDocInTagValue.Location = new System.Drawing.Point(80, 538);
			this.cbDocInTagValue.Name = "cbDocInTagValue";
			this.cbDocInTagValue.Size = new System.Drawing.Size(321, 21);
			this.cbDocInTagValue.TabIndex = 277;
			this.cbDocInTagValue.Tag = "#FOLDER#RECEIV";
			// 
			// lbDocInTagValue02
			// 
			this.lbDocInTagValue02.AutoSize = true;
			this.lbDocInTagValue02.Location = new System.Drawing.Point(9, 519);
			this.lbDocInTagValue02.Name = "lbDocInTagValue02";
			this.lbDocInTagValue02.Size = new System.Drawing.Size(262, 13);
			this.lbDocInTagValue02.TabIndex = 279;
			this.lbDocInTagValue02.Tag = "#FOLDER#RECEIV";
			this.lbDocInTagValue02.Text = "Atribuir etiqueta ao receber os arquivos XML";
			// 
			// lbDocInTagValue03
			// 
			this.lbDocInTagValue03.AutoSize = true;
			this.lbDocInTagValue03.Location = new System.Drawing.Point(9, 542);
			this.lbDocInTagValue03.Name = "lbDocInTagValue03";
			this.lbDocInTagValue03.Size = new System.Drawing.Size(62, 13);
			this.lbDocInTagValue03.TabIndex = 278;
			this.lbDocInTagValue03.Tag = "#FOLDER#RECEIV";
			this.lbDocInTagValue03.Text = "Etiqueta :";
			// 
			// lbDocInTagValue01
			// 
			this.lbDocInTagValue01.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lbDocInTagValue01.Location = new System.Drawing.Point(7, 511);
			this.lbDocInTagValue01.Name = "lbDocInTagValue01";
			this.lbDocInTagValue01.Size = new System.Drawing.Size(548, 2);
			this.lbDocInTagValue01.TabIndex = 276;
			this.lbDocInTagValue01.Tag = "#FOLDER#RECEIV";
			// 
			// picDocInXmlJurValLocker
			// 
			this.picDocInXmlJurValLocker.Image = ((System.Drawing.Image)(resources.GetObject("picDocInXmlJurValLocker.Image")));
			this.picDocInXmlJurValLocker.Location = new System.Drawing.Point(533, 489);
			this.picDocInXmlJurValLocker.Name = "picDocInXmlJurValLocker";
			this.picDocInXmlJurValLocker.Size = new System.Drawing.Size(17, 16);
			this.picDocInXmlJurValLocker.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picDocInXmlJurValLocker.TabIndex = 236;
			this.picDocInXmlJurValLocker.TabStop = false;
			this.picDocInXmlJurValLocker.Tag = "#FOLDER#RECEIV";
			this.picDocInXmlJurValLocker.Click += new System.EventHandler(this.picDocInXmlJurValLocker_Click);
			// 
			// ckDocInXmlJurVal
			// 
			this.ckDocInXmlJurVal.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.ckDocInXmlJurVal.Location = new System.Drawing.Point(10, 489);
			this.ckDocInXmlJurVal.Name = "ckDocInXmlJurVal";
			this.ckDocInXmlJurVal.Size = new System.Drawing.Size(518, 17);
			this.ckDocInXmlJurVal.TabIndex = 180;
			this.ckDocInXmlJurVal.Tag = "#FOLDER#RECEIV";
			this.ckDocInXmlJurVal.Text = "Verificar a validade jurídica dos XMLs durante a importação";
			this.ckDocInXmlJurVal.UseVisualStyleBackColor = true;
			this.ckDocInXmlJurVal.CheckedChanged += new System.EventHandler(this.ckDocInXmlJurVal_CheckedChanged);
			// 
			// lbDocInXmlJurVal
			// 
			this.lbDocInXmlJurVal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lbDocInXmlJurVal.Location = new System.Drawing.Point(7, 481);
			this.lbDocInXmlJurVal.Name = "lbDocInXmlJurVal";
			this.lbDocInXmlJurVal.Size = new System.Drawing.Size(548, 2);
			this.lbDocInXmlJurVal.TabIndex = 152;
			// 
			// lbFrequency03
			// 
			this.lbFrequency03.AutoSize = true;
			this.lbFrequency03.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbFrequency03.Location = new System.Drawing.Point(69, 91);
			this.lbFrequency03.Name = "lbFrequency03";
			this.lbFrequency03.Size = new System.Drawing.Size(270, 13);
			this.lbFrequency03.TabIndex = 150;
			this.lbFrequency03.Text = "Logo após o Fiscal.io receber o arquivo XML...";
			// 
			// cbTypeInt
			// 
			this.cbTypeInt.BackColor = System.Drawing.SystemColors.Info;
			this.cbTypeInt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTypeInt.FormattingEnabled = true;
			this.cbTypeInt.Location = new System.Drawing.Point(342, 32);
			this.cbTypeInt.Name = "cbTypeInt";
			this.cbTypeInt.Size = new System.Drawing.Size(213, 21);
			this.cbTypeInt.TabIndex = 2;
			this.cbTypeInt.SelectedIndexChanged += new System.EventHandler(this.cbTypeInt_SelectedIndexChanged);
			// 
			// lbTypeInt
			// 
			this.lbTypeInt.AutoSize = true;
			this.lbTypeInt.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbTypeInt.Location = new System.Drawing.Point(291, 36);
			this.lbTypeInt.Name = "lbTypeInt";
			this.lbTypeInt.Size = new System.Drawing.Size(46, 13);
			this.lbTypeInt.TabIndex = 149;
			this.lbTypeInt.Text = "Meio  :";
			this.lbTypeInt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbProposal
			// 
			this.cbProposal.BackColor = System.Drawing.SystemColors.Info;
			this.cbProposal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbProposal.FormattingEnabled = true;
			this.cbProposal.Location = new System.Drawing.Point(71, 32);
			this.cbProposal.Name = "cbProposal";
			this.cbProposal.Size = new System.Drawing.Size(210, 21);
			this.cbProposal.TabIndex = 1;
			this.cbProposal.SelectedIndexChanged += new System.EventHandler(this.cbProposal_SelectedIndexChanged);
			// 
			// lbProposal
			// 
			this.lbProposal.AutoSize = true;
			this.lbProposal.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbProposal.Location = new System.Drawing.Point(2, 35);
			this.lbProposal.Name = "lbProposal";
			this.lbProposal.Size = new System.Drawing.Size(64, 13);
			this.lbProposal.TabIndex = 148;
			this.lbProposal.Text = "Objetivo :";
			this.lbProposal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txFrequency
			// 
			this.txFrequency.BackColor = System.Drawing.SystemColors.Info;
			this.txFrequency.Location = new System.Drawing.Point(71, 87);
			this.txFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txFrequency.Name = "txFrequency";
			this.txFrequency.Size = new System.Drawing.Size(56, 21);
			this.txFrequency.TabIndex = 3;
			this.txFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txFrequency.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// lbFrequency01
			// 
			this.lbFrequency01.AutoSize = true;
			this.lbFrequency01.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbFrequency01.Location = new System.Drawing.Point(128, 91);
			this.lbFrequency01.Name = "lbFrequency01";
			this.lbFrequency01.Size = new System.Drawing.Size(50, 13);
			this.lbFrequency01.TabIndex = 146;
			this.lbFrequency01.Text = "Minutos";
			this.lbFrequency01.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbFrequency
			// 
			this.lbFrequency.AutoSize = true;
			this.lbFrequency.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lbFrequency.Location = new System.Drawing.Point(6, 91);
			this.lbFrequency.Name = "lbFrequency";
			this.lbFrequency.Size = new System.Drawing.Size(60, 13);
			this.lbFrequency.TabIndex = 142;
			this.lbFrequency.Text = "Quando :";
			this.lbFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tabChannel
			// 
			this.tabChannel.Controls.Add(this.tabFolder);
			this.tabChannel.Controls.Add(this.tabFtp);
			this.tabChannel.Controls.Add(this.tabEmail);
			this.tabChannel.Controls.Add(this.tabApiWeb);
			this.tabChannel.Controls.Add(this.tabApiSocket);
			this.tabChannel.Controls.Add(this.tabQuestor);
			this.tabChannel.Controls.Add(this.tabMLivre);
			this.tabChannel.Controls.Add(this.tabBling);
			this.tabChannel.Controls.Add(this.tabOmie);
			this.tabChannel.Controls.Add(this.tabPlugin);
			this.tabChannel.Controls.Add(this.tabCloudDrive);
			this.tabChannel.Location = new System.Drawing.Point(11, 115);
			this.tabChannel.Name = "tabChannel";
			this.tabChannel.SelectedIndex = 0;
			this.tabChannel.Size = new System.Drawing.Size(547, 358);
			this.tabChannel.TabIndex = 11;
			// 
			// tabFolder
			// 
			this.tabFolder.Controls.Add(this.label27);
			this.tabFolder.Controls.Add(this.txFolder_PointInit);
			this.tabFolder.Controls.Add(this.lbFolder_PointInit);
			this.tabFolder.Controls.Add(this.ckFolder_RCopyFull);
			this.tabFolder.Controls.Add(this.txFolder_Password);
			this.tabFolder.Controls.Add(this.txFolder_UserId);
			this.tabFolder.Controls.Add(this.txFolder_FolderOut);
			this.tabFolder.Controls.Add(this.txFolder_FolderIn);
			this.tabFolder.Controls.Add(this.lbFolder_Password);
			this.tabFolder.Controls.Add(this.lbFolder_UserId);
			this.tabFolder.Controls.Add(this.lbFolder_Separator);
			this.tabFolder.Controls.Add(this.picFolder_DynOut);
			this.tabFolder.Controls.Add(this.lkbFolder_DynOut);
			this.tabFolder.Controls.Add(this.picFolder_SubDirInLocker);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn08);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn06);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn07);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn05);
			this.tabFolder.Controls.Add(this.ckFolder_SubDirIn);
			this.tabFolder.Controls.Add(this.cbFolder_ActionIn);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn04);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn03);
			this.tabFolder.Controls.Add(this.btFolder_FolderIn);
			this.tabFolder.Controls.Add(this.btFolder_FolderOut);
			this.tabFolder.Controls.Add(this.lbFolder_FolderOut02);
			this.tabFolder.Controls.Add(this.lbFolder_FolderOut01);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn02);
			this.tabFolder.Controls.Add(this.lbFolder_FolderIn01);
			this.tabFolder.Location = new System.Drawing.Point(4, 22);
			this.tabFolder.Name = "tabFolder";
			this.tabFolder.Padding = new System.Windows.Forms.Padding(3);
			this.tabFolder.Size = new System.Drawing.Size(539, 332);
			this.tabFolder.TabIndex = 0;
			this.tabFolder.Text = "Diretório";
			this.tabFolder.UseVisualStyleBackColor = true;
			// 
			// label27
			// 
			this.label27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label27.Location = new System.Drawing.Point(12, 219);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(516, 1);
			this.label27.TabIndex = 310;
			this.label27.Tag = "#FOLDER#RECEIV";
			// 
			// txFolder_PointInit
			// 
			this.txFolder_PointInit.CustomFormat = "yyyy-MM-dd";
			this.txFolder_PointInit.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.txFolder_PointInit.Location = new System.Drawing.Point(234, 191);
			this.txFolder_PointInit.Name = "txFolder_PointInit";
			this.txFolder_PointInit.Size = new System.Drawing.Size(132, 21);
			this.txFolder_PointInit.TabIndex = 309;
			this.txFolder_PointInit.Tag = "#FOLDER#RECEIV";
			// 
			// lbFolder_PointInit
			// 
			this.lbFolder_PointInit.AutoSize = true;
			this.lbFolder_PointInit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbFolder_PointInit.Location = new System.Drawing.Point(10, 195);
			this.lbFolder_PointInit.Name = "lbFolder_PointInit";
			this.lbFolder_PointInit.Size = new System.Drawing.Size(217, 13);
			this.lbFolder_PointInit.TabIndex = 308;
			this.lbFolder_PointInit.Tag = "#FOLDER#RECEIV";
			this.lbFolder_PointInit.Text = "Buscar arquivos criados a partir de :";
			// 
			// ckFolder_RCopyFull
			// 
			this.ckFolder_RCopyFull.AutoSize = true;
			this.ckFolder_RCopyFull.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ckFolder_RCopyFull.Location = new System.Drawing.Point(372, 166);
			this.ckFolder_RCopyFull.Name = "ckFolder_RCopyFull";
			this.ckFolder_RCopyFull.Size = new System.Drawing.Size(156, 17);
			this.ckFolder_RCopyFull.TabIndex = 246;
			this.ckFolder_RCopyFull.Tag = "#FOLDER#RECEIV";
			this.ckFolder_RCopyFull.Text = "Executar cópia inicial ?";
			this.ckFolder_RCopyFull.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTipInfAdd.SetToolTip(this.ckFolder_RCopyFull, "Se marcado, na próxima execução o sistema realizará a cópia completa de todos os " +
        "arquivos\r\nSe não marcado, as próximas leituras o sistema considera somente novo" +
        "s arquivos inseridos no diretório");
			this.ckFolder_RCopyFull.UseVisualStyleBackColor = true;
			// 
			// txFolder_Password
			// 
			this.txFolder_Password.BackColor = System.Drawing.SystemColors.Info;
			this.txFolder_Password.Location = new System.Drawing.Point(384, 283);
			this.txFolder_Password.Name = "txFolder_Password";
			this.txFolder_Password.PasswordChar = '*';
			this.txFolder_Password.Size = new System.Drawing.Size(144, 21);
			this.txFolder_Password.TabIndex = 242;
			this.txFolder_Password.Tag = "#FTP";
			// 
			// txFolder_UserId
			// 
			this.txFolder_UserId.BackColor = System.Drawing.SystemColors.Info;
			this.txFolder_UserId.Location = new System.Drawing.Point(126, 283);
			this.txFolder_UserId.Name = "txFolder_UserId";
			this.txFolder_UserId.Size = new System.Drawing.Size(189, 21);
			this.txFolder_UserId.TabIndex = 241;
			this.txFolder_UserId.Tag = "#FTP";
			// 
			// txFolder_FolderOut
			// 
			this.txFolder_FolderOut.BackColor = System.Drawing.SystemColors.Info;
			this.txFolder_FolderOut.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txFolder_FolderOut.Location = new System.Drawing.Point(13, 29);
			this.txFolder_FolderOut.Name = "txFolder_FolderOut";
			this.txFolder_FolderOut.Size = new System.Drawing.Size(486, 21);
			this.txFolder_FolderOut.TabIndex = 8;
			this.txFolder_FolderOut.Tag = "#FOLDER#SENDER";
			this.txFolder_FolderOut.TextChanged += new System.EventHandler(this.txFolder_FolderOut_TextChanged);
			// 
			// txFolder_FolderIn
			// 
			this.txFolder_FolderIn.BackColor = System.Drawing.SystemColors.Info;
			this.txFolder_FolderIn.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txFolder_FolderIn.Location = new System.Drawing.Point(13, 94);
			this.txFolder_FolderIn.Name = "txFolder_FolderIn";
			this.txFolder_FolderIn.Size = new System.Drawing.Size(486, 21);
			this.txFolder_FolderIn.TabIndex = 10;
			this.txFolder_FolderIn.Tag = "#FOLDER#RECEIV";
			this.txFolder_FolderIn.TextChanged += new System.EventHandler(this.txFolder_FolderIn_TextChanged);
			//
			// lbFolder_Password
			//
			this.lbFolder_Password.AutoSize = true;
			this.lbFolder_Password.Location = new System.Drawing.Point(326, 286);
			this.lbFolder_Password.Name = "lbFolder_Password";
			this.lbFolder_Password.Size = new System.Drawing.Size(52, 13);
			this.lbFolder_Password.TabIndex = 244;
			this.lbFolder_Password.Tag = "#FTP";
			this.lbFolder_Password.Text = "Senha :";
			//
			// lbFolder_UserId
			//
			this.lbFolder_UserId.AutoSize = true;
			this.lbFolder_UserId.Location = new System.Drawing.Point(10, 286);
			this.lbFolder_UserId.Name = "lbFolder_UserId";
			this.lbFolder_UserId.Size = new System.Drawing.Size(111, 13);
			this.lbFolder_UserId.TabIndex = 243;
			this.lbFolder_UserId.Tag = "#FTP";
			this.lbFolder_UserId.Text = "Domínio\\Usuário :";
			//
			// lbFolder_Separator
			//
			this.lbFolder_Separator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lbFolder_Separator.Location = new System.Drawing.Point(13, 273);
			this.lbFolder_Separator.Name = "lbFolder_Separator";
			this.lbFolder_Separator.Size = new System.Drawing.Size(516, 1);
			this.lbFolder_Separator.TabIndex = 240;
			//
			// picFolder_DynOut
			//
			this.picFolder_DynOut.Image = ((System.Drawing.Image)(resources.GetObject("picFolder_DynOut.Image")));
			this.picFolder_DynOut.Location = new System.Drawing.Point(513, 55);
			this.picFolder_DynOut.Name = "picFolder_DynOut";
			this.picFolder_DynOut.Size = new System.Drawing.Size(17, 16);
			this.picFolder_DynOut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picFolder_DynOut.TabIndex = 239;
			this.picFolder_DynOut.TabStop = false;
			//
			// lkbFolder_DynOut
			//
			this.lkbFolder_DynOut.AutoSize = true;
			this.lkbFolder_DynOut.Location = new System.Drawing.Point(13, 55);
			this.lkbFolder_DynOut.Name = "lkbFolder_DynOut";
			this.lkbFolder_DynOut.Size = new System.Drawing.Size(302, 13);
			this.lkbFolder_DynOut.TabIndex = 238;
			this.lkbFolder_DynOut.TabStop = true;
			this.lkbFolder_DynOut.Tag = "#FOLDER#SENDER";
			this.lkbFolder_DynOut.Text = "Clique aqui para configurar subdiretórios dinâmicos";
			this.lkbFolder_DynOut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkbFolder_DynOut_LinkClicked);
			//
			// picFolder_SubDirInLocker
			//
			this.picFolder_SubDirInLocker.Image = ((System.Drawing.Image)(resources.GetObject("picFolder_SubDirInLocker.Image")));
			this.picFolder_SubDirInLocker.Location = new System.Drawing.Point(513, 123);
			this.picFolder_SubDirInLocker.Name = "picFolder_SubDirInLocker";
			this.picFolder_SubDirInLocker.Size = new System.Drawing.Size(17, 16);
			this.picFolder_SubDirInLocker.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picFolder_SubDirInLocker.TabIndex = 237;
			this.picFolder_SubDirInLocker.TabStop = false;
			this.picFolder_SubDirInLocker.Tag = "#FOLDER#RECEIV";
			this.picFolder_SubDirInLocker.Click += new System.EventHandler(this.picFolder_SubDirInLocker_Click);

            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
        }
    }
}
