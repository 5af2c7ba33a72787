/*
 * Lets the user view and edit the program's settings, which are kept in four places: the user's
 * Configuration object, global parameters, per-user parameters, and the export deadline records.
 * Each setting is tied to its control through small dictionaries keyed by the stored name, and
 * loading and saving both go through those same dictionaries. On load, the combo-box lists are
 * filled first and the stored values are applied afterwards. On save, the control values are
 * written back to the same keys, followed by the deadline grid. A flag blocks closing while a save
 * is in progress, and a cancellation token that is cancelled on close is passed to the certificate
 * list read.
 */
using BrightIdeasSoftware;
using data.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using util.fiscal.io;

namespace manager.fiscal.io
{

    public partial class frmConfig : Form
    {
        private bool varScreenLoaded = false;
        /// <summary>
        /// Set to false by btSalvar_Click for the duration of the awaited save. While it is false,
        /// frmConfig_FormClosing cancels every close request, including those from the close and
        /// cancel buttons, so the window cannot disappear partway through a save.
        /// </summary>
        private bool varCanCloseForm = true;
        private clsDataPlugin varclsDataPlugin = new clsDataPlugin();
        /// <summary>
        /// Used only by the two paid-feature links (btChanges_Click and lkbAuthManager_LinkClicked)
        /// to add click counters. Settings themselves are read and written through
        /// varclsDataParameter.
        /// </summary>
        private clsDataParameter varclsDataParam = new clsDataParameter();
        private clsFeatureService varclsFeatService = new clsFeatureService();
        /// <summary>
        /// The form has one token source for its whole life, and it is never reset. Its token is
        /// passed to every certificate list read, and frmConfig_FormClosing cancels it so that a
        /// read still running when the window closes is asked to stop.
        /// </summary>
        private CancellationTokenSource varTokenToCancel = new CancellationTokenSource();

        /// <summary>
        /// Synced at the start of the Load handler. Afterwards it supplies this machine's list of
        /// connection entries, which funcGetDbaConStr searches by the guid of the connection in
        /// use.
        /// </summary>
        private clsDbaConStr varclsDbaConStr = new clsDbaConStr();
        private clsDataComexDeadLine varclsDataComexDeadLine = new clsDataComexDeadLine();
        /// <summary>
        /// Supplies the list of scan channels for cbDFeScanChannel. Its class also defines the
        /// three parameter-name constants used as keys in funcGetParamFields, so the names stay in
        /// step with the service that reads them.
        /// </summary>
        private clsDFeDistInService varclsDFeScanChannel = new clsDFeDistInService();
        private clsDataParameter varclsDataParameter = new clsDataParameter();
        /// <summary>
        /// Nullable, and set only by the constructor. The Load handler maps it to a tab name; a
        /// value with no tab of its own opens the Options tab.
        /// </summary>
        private enTabConfig? _TabConfig;
        private clsSingleCertificates varclsCertificates;
        /// <summary>
        /// Read on load and read again after each database dialog by funcReloadDbaAsync. Its string
        /// properties are set by reflection in funcSaveDataAsync before it is written back.
        /// funcGetDbaConStr reads it through ?., so a null object leaves the server fields empty.
        /// </summary>
        private Configuration varclsConfig;

        private IContainer components;
        /// <summary>
        /// These controls are created by InitializeComponent. Many of them are tied to a stored key
        /// in the FIELDS region, so renaming or removing one of those controls also means changing
        /// its dictionary entry.
        /// </summary>
        private Button btCancelar;
        private Button btSalvar;
        private TabControl tabData;
        private TabPage tabProxy;
        private Label label5;
        private Label label4;
        private TextBox txDominio;
        private Label lbDominio;
        private Label lbSenha;
        private TextBox txSenha;
        private TextBox txUserID;
        private Label lbUserID;
        private CheckBox ckProxyNotForLocal;
        private TextBox txProxyPort;
        private TextBox txProxyAddress;
        private Label lbProxyAddress;
        private Label label2;
        private Label lbProxyPort;
        private ImageList ImgLibrary01;
        private TabPage tabOption;
        private CheckBox ckbInfoAddXmlNFe;
        private Label label16;
        private TabControl tabDatabase;
        private TabPage tabLocalBase;
        private TabPage tabServerBase;
        private TextBox txXmlFilePath;
        private Label lbXmlFilePath;
        private TextBox txDbaFilePath;
        private Label lbDbaFilePath;
        private Label lbLocalAdvise;
        private Label lbDbaPort;
        private TextBox txDbaPassword;
        private TextBox txDbaUserId;
        private TextBox txDbaPort;
        private TextBox txDbaServer;
        private Label lbFtp_Password;
        private Label lbFtp_UserId;
        private Label lbDbaServer;
        private TextBox txDbaName;
        private Label lbDbaName;
        private Button btDbaWizard;
        private Label label17;
        private TextBox txDbaConStr;
        private Button btDbaTest;
        private Button btServerManager;
        private CheckBox ckShowRepSum;
        private TextBox txDbaService;
        private Label lbDbaService;
        private Label lbSearchTermCounter01;
        private NumericUpDown txSearchTermCounter;
        private ToolTip toolTipInfAdd;
        private ImageList ImgLibrary02;
        private TabPage tabEdiProc;
        private Panel panel2;
        private TextBox txDocOutSecCatValue;
        private Label lbDocOutSecCatValue;
        private TextBox txDocOutDispatchValue;
        private Label lbDocOutDispatchValue;
        private TextBox txDocOutTollValue;
        private Label lbDocOutTollValue;
        private TextBox txDocOutAdemeValue;
        private Label lbDocOutAdemeValue;
        private TextBox txDocOutItrValue;
        private Label lbDocOutItrValue;
        private TextBox txDocOutFreightValue;
        private Label lbDocOutFreightValue;
        private TextBox txDocOutFreightWgtVol;
        private Label lbDocOutFreightWgtVol;
        private TextBox txDocOutEdiWeight;
        private Label lbDocOutEdiWeight;
        private Label label23;
        private Label label24;
        private TextBox txDocOutOtherExpValue;
        private Label lbDocOutOtherExpValue;
        private Label lbDbaFileStore;
        private Label txDbaFileStore;
        private CheckBox ckProxyNotWin;
        private Label label8;
        private NumericUpDown txRoundQtd;
        private Label label1;
        private NumericUpDown txRoundValue;
        private Label label3;
        private Label label11;
        private Label label9;
        private Label label10;
        private Label label12;
        private Label label13;
        private CheckBox ckbNotFilterByClick;
        private CheckBox ckbNotAutAddFilial;
        private CheckBox ckbNotAutoStartup;
        private TabPage tabPlugin;
        private ToolStrip tbOutDocData;
        private ToolStripButton tsbPlugRefresh;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbPlugInsert;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripButton tsbPlugDelete;
        private Label lbPlugDetail;
        private Label lbPlugDescription;
        private ObjectListView lsvPlugList;
        private OLVColumn olvplName;
        private OLVColumn olvplVersion;
        private OLVColumn olvplAuthor;
        private TabPage tabAdvanced;
        private Button btConfigUpdates;
        private Button btCheckUpdates;
        private Label label20;
        private Label label21;
        private Label label19;
        private Label label18;
        private Label label15;
        private Label lbServerThreadPrior;
        private ComboBox cbServerThreadPrior;
        private ComboBox cbClientThreadPrior;
        private Label lbClientThreadPrior;
        private ComboBox cbLoggerType;
        private Label lbLoggerType;
        private CheckBox ckbActiveNsuTracer;
        private CheckBox ckScanWinCert;
        private Label lbParallelThreads;
        private NumericUpDown txParallelThreads;
        private ComboBox cbParallelProcess;
        private Label lbParallelProcess;
        private Label lbCommandTimeout02;
        private NumericUpDown txCommandTimeout;
        private Label lbCommandTimeout01;
        private CheckBox ckbNotStatusQuery;
        private Button btInternet;
        private Label lbFilialDefault;
        private Label label27;
        private Label label7;
        private TextBox txFilialDefault;
        private Button btFilialDefault;
        private CheckBox ckNotShowFirstAct;
        private TabPage tabExport;
        private Label lbIndRemeCfop;
        private TextBox txIndRemeCfop;
        private Label lbDirRemeCfop;
        private TextBox txDirRemeCfop;
        private Label lbDirMainCfop;
        private Label lbExportCfops;
        private TextBox txDirMainCfop;
        private Label lbExpSep01;
        private Label lbWarning02;
        private Label lbExpSep02;
        private CheckBox ckSiscomexIsActive;
        private Label lbScanComex;
        private Label lbExpSep04;
        private Label lbCertificate;
        private Label lbExpSep03;
        private CheckBox ckExpQueryDueData;
        private CheckBox ckExpDowAutoNFe;
        private CheckBox ckDbaFileStore02;
        private Label label33;
        private NumericUpDown txTimesManifest;
        private Label label34;
        private Label label35;
        private NumericUpDown txRequestTimeout;
        private Label label36;
        private Label label38;
        private Label label37;
        private Label lbExpSep07;
        private Panel pnCertificA3Win;
        private Label lbCertA3Info;
        private LinkLabel lkbCertA1Import;
        private ComboBox cbCertA1Win;
        private Label lbCertA1Win;
        private PictureBox btnRefresh;
        private RadioButton rdbCertificA1Win;
        private RadioButton rdbCertificA3Win;
        private CheckBox ckComplementaryPdf;
        private Label label28;
        private TextBox txIndirMainCfop;
        private CheckBox ckShowRegFields;
        private Button btDbaConStr;
        private Label label31;
        private Label label30;
        private Label lbCFeSatInterval02;
        private NumericUpDown txCFeSatInterval;
        private Label lbCFeSatInterval01;
        private MaskedTextBox txDFeScanBegin;
        private MaskedTextBox txDFeScanEndOf;
        private Label lbScanPeriod02;
        private Label lbDFeScanChannel;
        private ComboBox cbDFeScanChannel;
        private Label label32;
        private Label label39;
        private Label label41;
        private Label label40;
        private Label label42;
        private CheckBox ckNotScanNsuSeq;
        private CheckBox ckGetMDFeLinked;
        private Label label22;
        private ComboBox cbTimerScan;
        private CheckBox ckMDFeInScanChannel;
        private CheckBox ckCTeInScanChannel;
        private CheckBox ckNFeInScanChannel;
        private Label label26;
        private ComboBox cbUnitValueType;
        private Label lbUnitValueType;
        private Panel pnForm;
        private Panel pnContent;
        private Panel pnTitleBar;
        private PictureBox picTitleBar;
        private Button btHelp;
        private Button btClose;
        private Label lbTitleBar;
        private Label label6;
        private DataGridView dataGridDeadLines;
        private DataGridViewComboBoxColumn colScope;
        private DataGridViewTextBoxColumn colNome;
        private DataGridViewTextBoxColumn colNCM;
        private DataGridViewTextBoxColumn colAlerta;
        private DataGridViewTextBoxColumn colDeadLine;
        private Label label25;
        private Label lbTaskRunInterval01;
        private NumericUpDown txTaskRunInterval;
        private Label lbTaskRunInterval02;
        private LinkLabel lkbAuthManager;
        private LinkLabel lkbChangeManger;
        private Label label29;
        private Button btChanges;
        private CheckBox ckDbaQueryLimit;
        private Label lbDbaQuery01;
        private Label lbDbaQueryDtInt;
        private ComboBox cbDbaQueryDtInt;
        private Label lbSiscomexProfile;
        private ComboBox cbSiscomexProfile;
        private Label lbExpSep05;
        private Label lbExpSep06;
        private Panel pnCertificA1Win;
        private CheckBox ckNotExportWithoutJurVal;
        private CheckBox ckNFSeInScanChannel;
        private CheckBox ckDisableReportOrderBy;
        private Label lbStatusSave;
        private Label label14;
        private TextBox txtDocOutVolume;
        private ComboBox cbViewerPDFType;
        private Label label43;
        private Panel panel1;
        private CheckBox ckbEmitDocInb;
        private Label label45;
        private NumericUpDown txSqlParamLimit;
        private TextBox txtOutNetWeight;
        private Label lbOutNetWeight;
        private TextBox txtOutGrossWeight;
        private Label lbOutGrossWeight;
        private Label label46;
        private Label label44;
        private Label lbSiscomexEmailAlert;
        private TextBox txSiscomexEmailAlert;
        private TextBox txtAmountValue;
        private Label lbAmount;
        private CheckBox ckDbaFileStore01;

        /// <summary>
        /// Opens on the Options tab unless the caller names another. The tab is only remembered
        /// here; it is selected at the end of the Load handler, once every control has been filled.
        /// </summary>
        public frmConfig(enTabConfig pTabConfig = enTabConfig.OptionData)
        {
            // Must run first, because the title bar text and every loader below work on controls
            // that this call creates.
            InitializeComponent();
            // Administrators see the form's internal name in the title bar, placed in front of the
            // designer caption, so they can tell which window is open.
            if (clsFunction.IsAdmin)
            {
                lbTitleBar.Text = this.Name + " | " + lbTitleBar.Text;
            }
            _TabConfig = pTabConfig;
            // Holds the shared certificate instance rather than creating a new one, so this window
            // works with the same certificate state as the rest of the program.
            varclsCertificates = clsSingleCertificates.Instance;
        }

        /// <summary>
        /// This is async void because it is an event handler. The awaits run one after another on
        /// the UI thread, so each step finishes before the next one starts. An exception thrown
        /// here is not returned to any caller.
        /// </summary>
        private async void frmConfig_Load(object sender, EventArgs e)
        {
            // Stays false while the loaders below fill the controls. It becomes true only on the
            // last line, after the requested tab is shown, so code that checks it can tell user
            // edits apart from values filled in at load time.
            varScreenLoaded = false;
            // Used only to fill the two process-priority combo boxes a few lines below.
            clsManGeral varclsManGeral = new clsManGeral();
            // The configuration is read first and stored in a field. funcLoadConfigAsync receives
            // it later, so this await has to finish before that call.
            varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync(string.Empty, false);
            // The connection string settings are synchronised before anything else is loaded.
            await varclsDbaConStr.funcSyncConfigDbaConStrAsync();
            // The certificate list is filled early. The false argument is passed as shown.
            await funcLoadCertificateListAsync(false);
            // These loaders fill the combo boxes and other lookup data. They all run before
            // funcLoadConfigAsync, so the lists already exist when the saved settings are applied
            // to the controls.
            funcLoadUnitTypeData();
            funcLoadViewerPDF();
            funcLoadDbaQueryDateInt();
            funcLoadMasterData();
            // This loader is awaited because, after building the interval list, it reads the
            // stored TimerScan value and selects it.
            await funcLoadTimeToScanAsync();
            funcLoadDFeScanChannel();
            funcLoadLoggerData();
            // The same priority list is loaded into the client and the server combo boxes. Each
            // combo box gets its own call.
            varclsManGeral.funcLoadProcessPriorit(cbClientThreadPrior);
            varclsManGeral.funcLoadProcessPriorit(cbServerThreadPrior);
            // Applies the saved export parameters, including SiscomexCertA1. The certificate list
            // was filled earlier, so the stored serial number can select an existing entry. This
            // step also fills the deadline grid.
            await funcLoadComexDataAsync();
            // The saved settings are applied here, after all the lists above have been loaded.
            await funcLoadConfigAsync(varclsConfig);
            // Reads the EDI parameters, which are global, into the text boxes of the EDI tab.
            await funcLoadEdiProcDataAsync();
            // The list view layout is set up before the plugin rows are loaded into it.
            funcDefineListViewLayout();
            // Replaces the plugin rows and clears the detail label.
            await funcLoadPluginDataAsync();

            // Maps the requested enTabConfig value to the Name of a TabPage in tabData. A value
            // with no branch of its own falls through to the final else.
            string varTabName = string.Empty;

            if (_TabConfig == enTabConfig.ProxyData)
                varTabName = "tabProxy";
            else if (_TabConfig == enTabConfig.OptionData)
                varTabName = "tabOption";
            else if (_TabConfig == enTabConfig.EdiProceda)
                varTabName = "tabEdiProc";
            else if (_TabConfig == enTabConfig.Advanced)
                varTabName = "tabAdvanced";
            else if (_TabConfig == enTabConfig.Plugin)
                varTabName = "tabPlugin";
            else if (_TabConfig == enTabConfig.Export)
                varTabName = "tabExport";
            else
            {
                // A value with no tab of its own opens the Options tab.
                varTabName = "tabOption";
            }

            // The tab is selected by its Name string, so these literals must match the designer
            // names of the tab pages.
            tabData.SelectTab(varTabName);
            // Looks up the page chosen above by the same name string, so that all three calls act
            // on one page.
            tabData.TabPages[varTabName].Select();
            tabData.TabPages[varTabName].Show();
            // This is set only after every load step has completed and the tab has been shown. If
            // any awaited step throws, execution never reaches this line and the flag keeps its
            // false value.
            varScreenLoaded = true;
        }

        /// <summary>
        /// Used in two places. Load maps each value to a tab page. funcGetParamFields has its own
        /// branches for EdiProceda and Export, and every other value gets the advanced set; for
        /// example, ProxyData would also return the advanced parameters.
        /// </summary>
        public enum enTabConfig { ProxyData, OptionData, EdiProceda, Advanced, Plugin, Export }

        #region [FIELDS]

        /// <summary>
        /// The Configuration property each control stands for (the proxy password and the file
        /// store are kept apart).
        /// </summary>
        private Dictionary<string, Control> funcGetConfigFields()
        {
            // Each key is passed to typeof(Configuration).GetProperty in both load and save, so it
            // must match a public string property of Configuration exactly. A misspelt key gives a
            // null PropertyInfo, and load or save then throws. A new dictionary is built on each
            // call, in a fixed order.
            return new Dictionary<string, Control>
            {
                { "ProxyAddress", txProxyAddress }, { "ProxyPort", txProxyPort }, { "ProxyUserId", txUserID },
                { "ProxyDomain", txDominio }, { "ProxyNotForLocal", ckProxyNotForLocal }, { "ProxyNotWin", ckProxyNotWin },
                { "InfoAddXmlNFe", ckbInfoAddXmlNFe }, { "ShowRepSum", ckShowRepSum }, { "SearchTermCounter", txSearchTermCounter },
                { "RoundQtd", txRoundQtd }, { "RoundValue", txRoundValue }, { "NotFilterByClick", ckbNotFilterByClick },
                { "NotAutAddFilial", ckbNotAutAddFilial }, { "NotAutoStartup", ckbNotAutoStartup }, { "NotShowFirstAct", ckNotShowFirstAct },
                { "FilialDefault", txFilialDefault }, { "ComplementaryPdf", ckComplementaryPdf }, { "ShowRegFields", ckShowRegFields },
                { "UnitValueType", cbUnitValueType }, { "DisableReportOrderBy", ckDisableReportOrderBy }, { "ViewerPDFType", cbViewerPDFType },
                { "EmitDocInb", ckbEmitDocInb }, { "DbaQueryLimit", ckDbaQueryLimit }, { "DbaQueryDtInt", cbDbaQueryDtInt }
            };
        }

        /// <summary>
        /// The global parameters of a tab and the control of each (keys as the service reads them).
        /// </summary>
        private Dictionary<string, Control> funcGetParamFields(enTabConfig pTab)
        {
            // The EDI keys carry the "EDIPROC-" prefix. Load and save both call this method, so a
            // key added here is read and written with no further change.
            if (pTab == enTabConfig.EdiProceda)
                return new Dictionary<string, Control>
                {
                    { "EDIPROC-DocOutFreightValue", txDocOutFreightValue }, { "EDIPROC-DocOutFreightWgtVol", txDocOutFreightWgtVol },
                    { "EDIPROC-DocOutEdiWeight", txDocOutEdiWeight }, { "EDIPROC-DocOutItrValue", txDocOutItrValue },
                    { "EDIPROC-DocOutAdemeValue", txDocOutAdemeValue }, { "EDIPROC-DocOutTollValue", txDocOutTollValue },
                    { "EDIPROC-DocOutDispatchValue", txDocOutDispatchValue }, { "EDIPROC-DocOutSecCatValue", txDocOutSecCatValue },
                    { "EDIPROC-DocOutOtherExpValue", txDocOutOtherExpValue }, { "EDIPROC-DocOutVolume", txtDocOutVolume },
                    { "EDIPROC-OutNetWeight", txtOutNetWeight }, { "EDIPROC-OutGrossWeight", txtOutGrossWeight },
                    { "EDIPROC-AmountValue", txtAmountValue }
                };
            // SiscomexCertA1 is bound to cbCertA1Win, whose ValueMember is the certificate serial
            // number, so that serial number is what gets stored and read back.
            if (pTab == enTabConfig.Export)
                return new Dictionary<string, Control>
                {
                    { "DirMainCfop", txDirMainCfop }, { "IndirMainCfop", txIndirMainCfop }, { "DirRemeCfop", txDirRemeCfop },
                    { "IndRemeCfop", txIndRemeCfop }, { "SiscomexIsActive", ckSiscomexIsActive }, { "SiscomexProfile", cbSiscomexProfile },
                    { "SiscomexEmailAlert", txSiscomexEmailAlert }, { "ExpQueryDueData", ckExpQueryDueData },
                    { "ExpDowAutoNFe", ckExpDowAutoNFe }, { "SiscomexCertA1", cbCertA1Win }
                };
            // The advanced set, returned for any tab other than EdiProceda or Export. Both load
            // and save use it with enTabConfig.Advanced, and both pass true for global scope.
            return new Dictionary<string, Control>
            {
                { "NotExportWithoutJurVal", ckNotExportWithoutJurVal }, { "ParallelProcess", cbParallelProcess },
                { "ParallelThreads", txParallelThreads }, { "TaskRunInterval", txTaskRunInterval }, { "DbaCommandTimeOut", txCommandTimeout },
                { "SqlParamLimit", txSqlParamLimit }, { "RequestTimeout", txRequestTimeout }, { "ActiveNsuTracer", ckbActiveNsuTracer },
                { "NotStatusQuery", ckbNotStatusQuery }, { "ScanWinCert", ckScanWinCert }, { "TimesManifest", txTimesManifest },
                { "CFeSatInterval", txCFeSatInterval }, { "NotScanNsuSeq", ckNotScanNsuSeq }, { "GetMDFeLinked", ckGetMDFeLinked },
                { clsDFeDistInService.consScanBeginParam, txDFeScanBegin }, { clsDFeDistInService.consScanEndOfParam, txDFeScanEndOf },
                { clsDFeDistInService.consScanChannelParam, cbDFeScanChannel }, { "NFeInScanChannel", ckNFeInScanChannel },
                { "CTeInScanChannel", ckCTeInScanChannel }, { "MDFeInScanChannel", ckMDFeInScanChannel }, { "NFSeInScanChannel", ckNFSeInScanChannel }
            };
        }

        /// <summary>
        /// The parameters of the user (the service reads them with its user).
        /// </summary>
        private Dictionary<string, Control> funcGetUserParamFields()
        {
            // These three keys are loaded and saved with pGlobal false, so each user keeps their
            // own logger type and priorities.
            return new Dictionary<string, Control> { { "ServerThreadPrior", cbServerThreadPrior }, { "ClientThreadPrior", cbClientThreadPrior }, { "LoggerType", cbLoggerType } };
        }

        /// <summary>
        /// The value a control stands for: "S" or "" for a check box, the number of a counter, the
        /// value chosen in a list, "" for a mask not filled, else the text.
        /// </summary>
        private static string funcGetControlValue(Control pControl)
        {
            if (pControl is CheckBox) return ((CheckBox)pControl).Checked ? "S" : "";
            // The decimal is cast to int, which truncates toward zero. For example, a counter
            // showing 2.7 is stored as "2", and -1.5 as "-1".
            if (pControl is NumericUpDown) return ((int)((NumericUpDown)pControl).Value).ToString();
            // A combo box stores its SelectedValue, not its displayed text, with "" given as the
            // fallback when nothing is selected. For cbParallelProcess this gives "S" or "N", not
            // the check-box pair "S" or "".
            if (pControl is ComboBox) return clsFunction.funcGetValue(((ComboBox)pControl).SelectedValue, "");
            // A mask whose required positions are not all filled, such as a half-typed date, is
            // stored as "" rather than as partial text.
            if (pControl is MaskedTextBox) return ((MaskedTextBox)pControl).MaskCompleted ? pControl.Text : "";
            return pControl.Text;
        }

        /// <summary>
        /// Shows a stored value; an empty one leaves counters and lists on their defaults.
        /// </summary>
        private static void funcSetControlValue(Control pControl, string pValue)
        {
            // Cast once, because the numeric control is needed by both the empty check and the
            // assignment branch.
            NumericUpDown varNumeric = pControl as NumericUpDown;
            // Check boxes are handled first, so an empty stored value unchecks the box instead of
            // being skipped. The comparison passes true as its third argument, as shown.
            if (pControl is CheckBox)
                ((CheckBox)pControl).Checked = clsFunction.IsEqual(pValue, "S", true);
            else if (clsFunction.IsEmpty(pValue) && (varNumeric != null || pControl is ComboBox))
                return;
            else if (varNumeric != null)
                varNumeric.Value = Math.Max(varNumeric.Minimum, Math.Min(varNumeric.Maximum, (decimal)clsFunction.funcConvStrToDouble(pValue)));
            else if (pControl is ComboBox)
                ((ComboBox)pControl).SelectedValue = pValue;
            else
                pControl.Text = pValue;
        }

        /// <summary>
        /// Reads one key at a time, awaiting each read, so the controls are filled in dictionary
        /// order on the UI thread. pGlobal chooses between global and per-user scope. The other
        /// arguments are passed as shown.
        /// </summary>
        private async Task funcLoadParamAsync(Dictionary<string, Control> pFields, bool pGlobal)
        {
            foreach (KeyValuePair<string, Control> varField in pFields)
                funcSetControlValue(varField.Value, await varclsDataParameter.funcGetAsync(varField.Key, false, pGlobal, false));
        }

        /// <summary>
        /// Writes every key in the dictionary, including unchanged ones, one after another. If a
        /// write throws, the loop stops and the keys already written stay written;
        /// funcSaveDataAsync catches the exception.
        /// </summary>
        private async Task funcSaveParamAsync(Dictionary<string, Control> pFields, bool pGlobal)
        {
            foreach (KeyValuePair<string, Control> varField in pFields)
                await varclsDataParameter.funcSetAsync(varField.Key, funcGetControlValue(varField.Value), pGlobal, false);
        }

        /// <summary>
        /// Takes alternating value and name pairs. For example, ("N", "Desativado", "S", "Ativado")
        /// gives two items with values N and S. An odd number of strings makes the last i + 1 read
        /// past the end of the array.
        /// </summary>
        private static void funcLoadList(ComboBox pComboBox, params string[] pValueName)
        {
            List<clsObjectType> varList = new List<clsObjectType>();
            for (int i = 0; i < pValueName.Length; i += 2)
                varList.Add(new clsObjectType { Value = pValueName[i], Name = pValueName[i + 1] });
            // The members are named before DataSource is assigned, so the list binds with the
            // right display and value fields from the start.
            pComboBox.DisplayMember = "Name";
            pComboBox.ValueMember = "Value";
            pComboBox.DataSource = varList;
        }

        #endregion

        #region [LOADERS]

        /// <summary>
        /// The A1 certificates of the program for the Siscomex; pRefresh reads them again.
        /// </summary>
        private async Task funcLoadCertificateListAsync(bool pRefresh)
        {
            // Remembered before the DataSource is replaced, because binding a new list resets the
            // selection. On the first call during Load nothing is selected yet, so nothing is
            // restored.
            object varSelected = cbCertA1Win.SelectedValue;
            // pRefresh asks the shared instance to read the certificates again rather than reuse
            // what it holds. The form's token lets closing the window cancel the read.
            List<X509Certificate2> varList = await varclsCertificates.funcGetListAsync(varTokenToCancel.Token, null, pRefresh);
            cbCertA1Win.DisplayMember = "Name";
            cbCertA1Win.ValueMember = "Value";
            // The value is the serial number that is stored as SiscomexCertA1. The text shows the
            // certificate's simple name followed by its NotAfter date, formatted dd/MM/yyyy.
            cbCertA1Win.DataSource = varList.Select(r => new clsObjectType { Value = r.SerialNumber, Name = r.GetNameInfo(X509NameType.SimpleName, false) + " - " + r.NotAfter.ToString("dd/MM/yyyy") }).ToList();
            // After a refresh or an import, the previous choice is selected again by its serial
            // number.
            if (varSelected != null) cbCertA1Win.SelectedValue = varSelected;
        }

        private void funcLoadUnitTypeData()
        {
            funcLoadList(cbUnitValueType, "COM", "Unidade comercial", "TRIB", "Unidade tributável");
        }

        private void funcLoadViewerPDF()
        {
            funcLoadList(cbViewerPDFType, "INTERNAL", "Visualizador do programa", "SYSTEM", "Programa padrão do Windows");
        }

        private void funcLoadDbaQueryDateInt()
        {
            // The values are day counts kept as strings; "365" is shown as one year.
            funcLoadList(cbDbaQueryDtInt, "30", "30 dias", "60", "60 dias", "90", "90 dias", "180", "180 dias", "365", "1 ano");
        }

        /// <summary>
        /// The fixed lists: parallel processing, Siscomex profiles and the kinds of export.
        /// </summary>
        private void funcLoadMasterData()
        {
            // The parallel-processing setting is a list, so it stores "N" or "S" through
            // SelectedValue.
            funcLoadList(cbParallelProcess, "N", "Desativado", "S", "Ativado");
            funcLoadList(cbSiscomexProfile, "IMPEXP", "Importador / Exportador", "DEPOSIT", "Depositário", "OPERPORT", "Operador portuário", "TRANSPORT", "Transportador");
            // colScope is the combo-box column of the deadline grid. A stored CdlScope must be one
            // of these four values to display; any other value raises the grid's DataError event,
            // which dataGridDeadLines_DataError handles.
            colScope.DisplayMember = "Name";
            colScope.ValueMember = "Value";
            colScope.DataSource = new List<clsObjectType>
            {
                new clsObjectType { Value = "DIR", Name = "Exportação direta" }, new clsObjectType { Value = "IND", Name = "Exportação indireta" },
                new clsObjectType { Value = "DIRREME", Name = "Remessa - exportação direta" }, new clsObjectType { Value = "INDREME", Name = "Remessa - exportação indireta" }
            };
        }

        /// <summary>
        /// The intervals (minutes) of the document scan of each company, with the stored one.
        /// </summary>
        private async Task funcLoadTimeToScanAsync()
        {
            // The values are minutes. For example, 1440 is 24 × 60, which the list shows as once a
            // day.
            funcLoadList(cbTimerScan, "60", "A cada 1 hora", "120", "A cada 2 horas", "240", "A cada 4 horas", "480", "A cada 8 horas", "720", "A cada 12 horas", "1440", "Uma vez por dia");
            // TimerScan is global and is in none of the dictionaries, so it is loaded here and
            // saved on its own in funcSaveDataAsync.
            funcSetControlValue(cbTimerScan, await varclsDataParameter.funcGetAsync("TimerScan", false, true, false));
        }

        private void funcLoadDFeScanChannel()
        {
            cbDFeScanChannel.DisplayMember = "Name";
            cbDFeScanChannel.ValueMember = "Value";
            // The channel list comes from the service class, whose ValueMember values are what the
            // scan-channel parameter stores.
            cbDFeScanChannel.DataSource = varclsDFeScanChannel.funcGetScanChannelList();
        }

        private void funcLoadLoggerData()
        {
            funcLoadList(cbLoggerType, "LOGRES", "Resumido (avisos e erros)", "LOGFULL", "Completo (todas as mensagens)");
        }

        /// <summary>
        /// The Siscomex settings, the certificate used for it and the deadlines of the exports.
        /// </summary>
        private async Task funcLoadComexDataAsync()
        {
            // The export parameters are global. They include the Siscomex profile, which
            // funcLoadMasterData has already listed.
            await funcLoadParamAsync(funcGetParamFields(enTabConfig.Export), true);
            // Only a stored "A3" selects the A3 option. Any other value, including empty, leaves
            // A3 unchecked, and the next line then selects A1.
            rdbCertificA3Win.Checked = clsFunction.IsEqual(await varclsDataParameter.funcGetAsync("SiscomexCertType", false, true, false), "A3");
            // Exactly one of the two radio buttons ends up checked, and their CheckedChanged
            // handler shows the matching panel.
            rdbCertificA1Win.Checked = !rdbCertificA3Win.Checked;
            // The grid is cleared before it is filled, so a second call does not duplicate rows.
            dataGridDeadLines.Rows.Clear();
            foreach (ComexDeadLine varItem in await varclsDataComexDeadLine.funcGetListAsync())
                dataGridDeadLines.Rows[dataGridDeadLines.Rows.Add(varItem.CdlScope, varItem.CdlName, varItem.CdlNCM, varItem.CdlAlert, varItem.CdlDeadLine)].Tag = varItem.CdlId;
        }

        /// <summary>
        /// The user's Configuration (proxy, options, file store), the database in use and the
        /// parameters of the advanced tab.
        /// </summary>
        private async Task funcLoadConfigAsync(Configuration pclsConfig)
        {
            // Reads each Configuration property by its name through reflection and casts it to
            // string before showing it.
            foreach (KeyValuePair<string, Control> varField in funcGetConfigFields())
                funcSetControlValue(varField.Value, (string)typeof(Configuration).GetProperty(varField.Key).GetValue(pclsConfig));
            // The proxy password is stored encrypted. An empty value is shown as empty without
            // being decrypted, and any other value is decrypted into the password box.
            txSenha.Text = clsFunction.IsEmpty(pclsConfig.ProxyPassword) ? "" : new clsSecurity().funcDecryptSymetric(pclsConfig.ProxyPassword, false);
            // Both file-store boxes take the same value: checked when the stored value is
            // "DBASRV", and unchecked for anything else.
            ckDbaFileStore01.Checked = ckDbaFileStore02.Checked = clsFunction.IsEqual(pclsConfig.DbaFileStore, "DBASRV");
            // This runs after the file-store boxes are set. It fills txXmlFilePath before calling
            // funcShowFileStore, so the label describes the right folder.
            funcLoadDbaData();

            // The advanced parameters use global scope. The user parameters use per-user scope and
            // fill the priority combo boxes that the Load handler has already listed.
            await funcLoadParamAsync(funcGetParamFields(enTabConfig.Advanced), true);
            await funcLoadParamAsync(funcGetUserParamFields(), false);
        }

        private async Task funcLoadEdiProcDataAsync()
        {
            await funcLoadParamAsync(funcGetParamFields(enTabConfig.EdiProceda), true);
        }

        private void funcDefineListViewLayout()
        {
            // Only administrators run the column check against the Plugin type before the columns
            // are applied.
            if (clsFunction.IsAdmin)
                clsScreenGeral.funcCheckListViewDdic(typeof(Plugin), lsvPlugList);
            clsScreenGeral.funcSetColumnsObjectListView(this, lsvPlugList);
        }

        private async Task funcLoadPluginDataAsync()
        {
            // SetObjects replaces all rows, which drops any selection, so the detail label is
            // cleared to match.
            lsvPlugList.SetObjects(await varclsDataPlugin.funcGetListAsync());
            lbPlugDetail.Text = string.Empty;
        }

        #endregion

        #region [DATABASE]

        /// <summary>
        /// The connection in use: its entry in the connection list of this machine, else what the
        /// factory and the Configuration know of it.
        /// </summary>
        private DbaConStrModel funcGetDbaConStr()
        {
            clsDbaFactory varclsFactory = new clsDbaFactory();
            // Looks for this machine's connection entry whose DbaGuid matches the factory's guid.
            DbaConStrModel varModel = varclsDbaConStr.funcLoadDbaConfigBuffer().FirstOrDefault(r => clsFunction.IsEqual(r.DbaGuid, varclsFactory.funcGetDbaGuid()));
            // When no entry matches, a model is built from the factory and the Configuration. It
            // has no DbaService or DbaPassword, so those boxes show empty.
            return varModel ?? new DbaConStrModel
            {
                DbaGuid = varclsFactory.funcGetDbaGuid(), DbaType = varclsFactory.funcGetDbaType(), DbaName = varclsFactory.funcGetDbaName(),
                DbaServer = varclsConfig?.DbaServer, DbaPort = varclsConfig?.DbaPort, DbaUserId = varclsConfig?.DbaUserId
            };
        }

        /// <summary>
        /// Shows the database in use on its tab (local or server); the password of the connection
        /// string is hidden.
        /// </summary>
        private void funcLoadDbaData()
        {
            clsDbaFactory varclsFactory = new clsDbaFactory();
            DbaConStrModel varModel = funcGetDbaConStr();
            // Masks the password in the connection string while keeping the key as it was typed,
            // in any letter case. For example, "Server=a;pwd=123;Database=b" becomes
            // "Server=a;pwd=*****;Database=b".
            string varConStr = System.Text.RegularExpressions.Regex.Replace(varclsFactory.funcGetDbaCStr(), "(?i)(password|pwd)=[^;]*", "$1=*****");

            txDbaServer.Text = varModel.DbaServer;
            txDbaPort.Text = varModel.DbaPort;
            txDbaName.Text = varModel.DbaName;
            txDbaService.Text = varModel.DbaService;
            txDbaUserId.Text = varModel.DbaUserId;
            txDbaPassword.Text = varModel.DbaPassword;
            txDbaConStr.Text = varConStr;
            // The same masked string is shown on the local-database tab in the file path box.
            txDbaFilePath.Text = varConStr;
            txXmlFilePath.Text = new clsFileManager().funcGetDataFolder();
            funcShowFileStore();
            // Opens the local or the server tab according to the connection in use.
            tabDatabase.SelectedTab = varclsFactory.funcIsLocalDba() ? tabLocalBase : tabServerBase;
        }

        private void funcShowFileStore()
        {
            // The text depends on box 02 and on the data folder path. Both database tabs share
            // this label.
            txDbaFileStore.Text = ckDbaFileStore02.Checked ? "No servidor de banco de dados" : "Na pasta " + txXmlFilePath.Text;
        }

        /// <summary>
        /// The two boxes (one on each database tab) are the same setting.
        /// </summary>
        private void ckDbaFileStore_CheckedChanged(object sender, EventArgs e)
        {
            // The sender's state is copied to both boxes. Assigning a check box the value it
            // already has raises no further CheckedChanged, so this does not loop.
            ckDbaFileStore01.Checked = ckDbaFileStore02.Checked = ((CheckBox)sender).Checked;
            funcShowFileStore();
        }

        private async void btDbaTest_Click(object sender, EventArgs e)
        {
            // Tests the connection the factory is currently set up with, not the values typed on
            // this tab. The using block disposes the database object afterwards.
            using (intDatabase varDatabase = await new clsDbaFactory().funcGetClassAsync())
            {
                clsReturn varclsReturn = await varDatabase.funcOpenAsync();
                if (varclsReturn.HasError)
                    clsScreenGeral.funcShowUserMessage(this, varclsReturn, true);
                else
                    MessageBox.Show(this, "Conexão realizada com sucesso.", "Teste de conexão", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The connection is closed after the message box, whether or not it opened.
                await varDatabase.funcCloseAsync();
            }
        }

        private async void btDbaConStr_Click(object sender, EventArgs e)
        {
            // The dialog starts from the connection in use. Whatever the dialog returns, the
            // Configuration and the displayed connection are read again afterwards.
            using (frmDbaItem varForm = new frmDbaItem(funcGetDbaConStr()))
                varForm.ShowDialog(this);
            await funcReloadDbaAsync();
        }

        /// <summary>
        /// After the database screens: the Configuration of the database in use (the edits of
        /// this window stay on screen) and the connection shown.
        /// </summary>
        private async Task funcReloadDbaAsync()
        {
            // The reloaded object replaces the field. The edits typed in this window are not
            // copied into it, so a later save sets the control values onto this new object.
            varclsConfig = await new clsDataConfig().funcGetItemByKeyAsync(string.Empty, false);
            funcLoadDbaData();
        }

        private async void btDbaWizard_Click(object sender, EventArgs e)
        {
            // Opens the database selection dialog, then reloads in case the connection changed.
            using (frmDatabase varForm = new frmDatabase(frmDatabase.enDataType.DbaSelection))
                varForm.ShowDialog(this);
            await funcReloadDbaAsync();
        }

        private async void btServerManager_Click(object sender, EventArgs e)
        {
            // Returns without opening the dialog when the user lacks the SERVER-MANAGER access.
            if (!await clsScreenGeral.funcHasAccessAsync("SERVER-MANAGER"))
                return;
            using (frmServerManager varForm = new frmServerManager())
                varForm.ShowDialog(this);
            await funcReloadDbaAsync();
        }

        /// <summary>
        /// The history of changes of the Configuration (a paid feature).
        /// </summary>
        private async void btChanges_Click(object sender, EventArgs e)
        {
            string varFeatureIdCode = clsFeatureService.consChangeManager;
            // The click is counted before the lock check, so clicks on a locked feature are
            // counted too.
            await varclsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");

            // A feature type that contains "LOCK" leads to the sales action instead of the dialog.
            if (clsFunction.Contains(await varclsFeatService.funcGetFeatTypeAsync(varFeatureIdCode), "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                return;
            }

            // The access check receives the access code, its group and the name of the
            // Configuration type, as shown.
            if (!await clsScreenGeral.funcHasAccessAsync("CHANGE-MANAGER", "MANAGER", typeof(Configuration).Name))
                return;

            // The change history dialog receives the Configuration currently held by the form.
            using (frmChangeManager varForm = new frmChangeManager(varclsConfig))
                varForm.ShowDialog(this);
        }

        #endregion

        #region [SAVE / CLOSE]

        /// <summary>
        /// Writes the user's Configuration, the parameters of every tab and the export deadlines,
        /// then sets this process's priority as chosen.
        /// </summary>
        private async Task<clsReturn> funcSaveDataAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Each control value is written to the Configuration property of the same name,
                // which is the reverse of funcLoadConfigAsync.
                foreach (KeyValuePair<string, Control> varField in funcGetConfigFields())
                    typeof(Configuration).GetProperty(varField.Key).SetValue(varclsConfig, funcGetControlValue(varField.Value));
                // A non-empty password is encrypted before it is stored, and an empty one is
                // stored as "".
                varclsConfig.ProxyPassword = clsFunction.IsEmpty(txSenha.Text) ? "" : new clsSecurity().funcEncryptTextSymetric(txSenha.Text, false);
                varclsConfig.DbaFileStore = ckDbaFileStore02.Checked ? "DBASRV" : "";
                // A local timestamp in the year-month-day T hour:minute:second format.
                varclsConfig.DateModified = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // The Configuration is written first. If a later step throws, this write stays
                // done and ActionDone stays false.
                await new clsDataConfig().funcUpdateAsync(varclsConfig);

                // Global parameters of the three tabs, in this order, then the per-user ones, then
                // the two settings that are in no dictionary.
                foreach (enTabConfig varTab in new[] { enTabConfig.Advanced, enTabConfig.EdiProceda, enTabConfig.Export })
                    await funcSaveParamAsync(funcGetParamFields(varTab), true);
                await funcSaveParamAsync(funcGetUserParamFields(), false);
                await varclsDataParameter.funcSetAsync("TimerScan", funcGetControlValue(cbTimerScan), true, false);
                await varclsDataParameter.funcSetAsync("SiscomexCertType", rdbCertificA3Win.Checked ? "A3" : "A1", true, false);
                // The deadlines are written last, after every parameter.
                await funcSaveComexDeadLineAsync();

                // Applies the client priority to the running process at once, with Normal passed
                // as shown.
                clsFunction.funcSetProcessPriority(funcGetControlValue(cbClientThreadPrior), ProcessPriorityClass.Normal);
                // Reached only when every step above has finished without throwing.
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                // Any exception from any step is recorded here instead of escaping, and the
                // remaining steps are skipped.
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// The grid's rows replace the stored deadlines: a new row gets its id (kept in its Tag).
        /// </summary>
        private async Task funcSaveComexDeadLineAsync()
        {
            // Commits the cell still being edited, so its value is read below.
            dataGridDeadLines.EndEdit();
            // The grid's empty new-row placeholder is left out.
            List<DataGridViewRow> varRows = dataGridDeadLines.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();

            // A stored record whose id matches no row's Tag was removed from the grid, so it is
            // deleted. New rows have a null Tag and match no stored id.
            foreach (ComexDeadLine varItem in await varclsDataComexDeadLine.funcGetListAsync())
                if (!varRows.Any(r => clsFunction.IsEqual((string)r.Tag, varItem.CdlId)))
                    await varclsDataComexDeadLine.funcDeleteAsync(varItem);

            foreach (DataGridViewRow varRow in varRows)
            {
                ComexDeadLine varItem = new ComexDeadLine
                {
                    CdlId = (string)varRow.Tag, CdlScope = clsFunction.funcGetValue(varRow.Cells[colScope.Index].Value, ""),
                    CdlName = clsFunction.funcGetValue(varRow.Cells[colNome.Index].Value, ""), CdlNCM = clsFunction.funcGetValue(varRow.Cells[colNCM.Index].Value, ""),
                    CdlAlert = clsFunction.funcGetValue(varRow.Cells[colAlerta.Index].Value, ""), CdlDeadLine = clsFunction.funcGetValue(varRow.Cells[colDeadLine.Index].Value, "")
                };
                // A row with no id is new. It gets a fresh guid and is inserted, and any other row
                // updates the record with its id.
                if (clsFunction.IsEmpty(varItem.CdlId))
                {
                    varItem.CdlId = Guid.NewGuid().ToString();
                    await varclsDataComexDeadLine.funcInsertAsync(varItem);
                    // The Tag is set so that saving again in the same window updates the record
                    // instead of inserting a duplicate.
                    varRow.Tag = varItem.CdlId;
                }
                else
                    await varclsDataComexDeadLine.funcUpdateAsync(varItem);
            }
        }

        private async void btSalvar_Click(object sender, EventArgs e)
        {
            // The window stays open while saving.
            varCanCloseForm = false;
            // The status label shows while the save is awaited and is cleared afterwards, on
            // success or failure.
            lbStatusSave.Text = "Salvando as configurações...";
            clsReturn varclsReturn = await funcSaveDataAsync();
            varCanCloseForm = true;
            lbStatusSave.Text = string.Empty;

            // On failure the window stays open with the message and the user's edits still in the
            // controls. On success it closes.
            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
                return;
            }
            Close();
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close request is cancelled while a save is still running.
            if (!varCanCloseForm)
            {
                e.Cancel = true;
                return;
            }
            // Cancels the token, so any certificate read still running is asked to stop.
            varTokenToCancel.Cancel();
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            clsHelpService.funcCallHelpCenterAsync();
        }

        private void frmConfig_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            clsHelpService.funcCallHelpCenterAsync();
        }

        private void lbTitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            // The custom title bar has no native drag, so a left-button press hands the window
            // handle to the drag helper.
            if (e.Button == MouseButtons.Left)
                clsScreenGeral.funcFormMouseMove(Handle);
        }

        #endregion

        #region [PROXY / OPTIONS]

        private async void btInternet_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturn = await funcTestInternetAsync();
            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show(this, "Conexão com a Internet realizada com sucesso.", "Teste de conexão", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reaches the maker's web services through the proxy typed on this window (any answer of
        /// the server means the Internet is reached).
        /// </summary>
        private async Task<clsReturn> funcTestInternetAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                // Checking ckProxyNotWin turns off the system proxy. If an address is typed below,
                // UseProxy is set back to true and that proxy is used instead.
                HttpClientHandler varHandler = new HttpClientHandler { UseProxy = !ckProxyNotWin.Checked };
                if (!clsFunction.IsEmpty(txProxyAddress.Text))
                {
                    // Builds "address:port" when a port is typed; for example "host" and "8080"
                    // give "host:8080". The second argument makes local addresses bypass the
                    // proxy.
                    WebProxy varProxy = new WebProxy(txProxyAddress.Text.Trim() + (clsFunction.IsEmpty(txProxyPort.Text) ? "" : ":" + txProxyPort.Text.Trim()), ckProxyNotForLocal.Checked);
                    // Credentials are attached only when a user id is typed, together with the
                    // password and domain from this window.
                    if (!clsFunction.IsEmpty(txUserID.Text))
                        varProxy.Credentials = new NetworkCredential(txUserID.Text, txSenha.Text, txDominio.Text);
                    varHandler.Proxy = varProxy;
                    varHandler.UseProxy = true;
                }
                // Uses a 30-second timeout. Any response, whatever its status code, counts as
                // success; a timeout or a connection failure throws and is recorded in the catch.
                using (HttpClient varClient = new HttpClient(varHandler) { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpResponseMessage varResponse = await varClient.GetAsync(clsFiscalApi.funcGetBaseUrl()))
                    varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        private void btFilialDefault_Click(object sender, EventArgs e)
        {
            using (frmFilialSingleSelect varForm = new frmFilialSingleSelect(null, true, false))
            {
                varForm.ShowDialog(this);
                // The choice is kept only when a branch was picked, and its CNPJ is put into the
                // default-branch box.
                if (varForm.funcGetFilial() != null)
                    txFilialDefault.Text = varForm.funcGetFilial().CNPJ;
            }
        }

        private async void lkbAuthManager_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string varFeatureIdCode = clsFeatureService.consAccessManager;
            // The click is counted before the lock check, as in btChanges_Click.
            await varclsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");

            if (clsFunction.Contains(await varclsFeatService.funcGetFeatTypeAsync(varFeatureIdCode), "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                return;
            }

            // The access check receives the ACCESS-MANAGER code and true, as shown.
            if (!await clsScreenGeral.funcHasAccessAsync("ACCESS-MANAGER", true))
                return;

            using (frmAuthManager varForm = new frmAuthManager())
                varForm.ShowDialog(this);
        }

        #endregion

        #region [PLUGINS]

        private async void tsbPlugRefresh_Click(object sender, EventArgs e)
        {
            await funcLoadPluginDataAsync();
        }

        private async void tsbPlugInsert_Click(object sender, EventArgs e)
        {
            // Only .dll files are offered. Cancelling the dialog leaves the list unchanged.
            using (OpenFileDialog varDialog = new OpenFileDialog { Filter = "Plugins (*.dll)|*.dll", Title = "Adicionar plugin" })
            {
                if (varDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                await funcAddPluginAsync(varDialog.FileName);
            }
        }

        private async Task funcAddPluginAsync(string pFilePath)
        {
            // The list is reloaded after the attempt whether it succeeded or failed, so the rows
            // show what is actually stored.
            clsReturn varclsReturn = await new clsPluginService().funcAddPluginFileAsync(pFilePath);
            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            await funcLoadPluginDataAsync();
        }

        private async void tsbPlugDelete_Click(object sender, EventArgs e)
        {
            Plugin varclsPlugin = lsvPlugList.SelectedObject as Plugin;
            // Does nothing when no plugin is selected.
            if (varclsPlugin == null)
                return;
            // The plugin is removed only when the user answers Yes.
            if (MessageBox.Show(this, "Deseja remover o plugin [ " + varclsPlugin.PlugName + " ] ?", "Plugins", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            await funcRemovePluginAsync(varclsPlugin);
        }

        private async Task funcRemovePluginAsync(Plugin pclsPlugin)
        {
            // As with adding, the list is reloaded after the attempt whether it succeeded or
            // failed.
            clsReturn varclsReturn = await new clsPluginService().funcRemovePluginFileAsync(pclsPlugin);
            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            await funcLoadPluginDataAsync();
        }

        private void lsvPlugList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Plugin varclsPlugin = lsvPlugList.SelectedObject as Plugin;
            // Shows the description, a blank line and the plugin's file; with no selection the
            // label is cleared.
            lbPlugDetail.Text = varclsPlugin == null ? "" : varclsPlugin.PlugDesc + Environment.NewLine + Environment.NewLine + "Arquivo: " + varclsPlugin.PlugFile;
        }

        #endregion

        #region [EXPORT]

        private void rdbCertificWin_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves both radio buttons, so only the panel of the checked option is
            // visible.
            pnCertificA1Win.Visible = rdbCertificA1Win.Checked;
            pnCertificA3Win.Visible = rdbCertificA3Win.Checked;
        }

        /// <summary>
        /// A new A1 certificate (its PFX file and password), then the list again.
        /// </summary>
        private async void lkbCertA1Import_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Whatever the import dialog returns, the list is read again with refresh on. The
            // previous selection is kept when its serial number is still present.
            using (frmCertItem varForm = new frmCertItem())
                varForm.ShowDialog(this);
            await funcLoadCertificateListAsync(true);
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            // Reads the certificates again, keeping the current selection.
            await funcLoadCertificateListAsync(true);
        }

        /// <summary>
        /// A stored kind of export that the list does not have shows empty instead of an error.
        /// </summary>
        private void dataGridDeadLines_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The grid does not raise its error dialog; the cell stays empty.
            e.ThrowException = false;
        }

        #endregion
    }
}
