using BrightIdeasSoftware;
using data.fiscal.io;
using srv.fiscal.io;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using util.fiscal.io;

namespace manager.fiscal.io
{

    public partial class frmConfig : Form
    {
        private bool varScreenLoaded = false;
        private bool varCanCloseForm = true;
        private clsDataPlugin varclsDataPlugin = new clsDataPlugin();
        private clsDataParameter varclsDataParam = new clsDataParameter();
        private clsFeatureService varclsFeatService = new clsFeatureService();
        private CancellationTokenSource varTokenToCancel = new CancellationTokenSource();

        private clsDbaConStr varclsDbaConStr = new clsDbaConStr();
        private clsDataComexDeadLine varclsDataComexDeadLine = new clsDataComexDeadLine();
        private clsDFeDistInService varclsDFeScanChannel = new clsDFeDistInService();
        private clsDataParameter varclsDataParameter = new clsDataParameter();
        private enTabConfig? _TabConfig;
        private clsSingleCertificates varclsCertificates;
        private Configuration varclsConfig;

        private IContainer components;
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
            await funcLoadTimeToScanAsync();
            funcLoadDFeScanChannel();
            funcLoadLoggerData();
            // The same priority list is loaded into the client and the server combo boxes. Each
            // combo box gets its own call.
            varclsManGeral.funcLoadProcessPriorit(cbClientThreadPrior);
            varclsManGeral.funcLoadProcessPriorit(cbServerThreadPrior);
            await funcLoadComexDataAsync();
            // The saved settings are applied here, after all the lists above have been loaded.
            await funcLoadConfigAsync(varclsConfig);
            await funcLoadEdiProcDataAsync();
            // The list view layout is set up before the plugin rows are loaded into it.
            funcDefineListViewLayout();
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
                // This is the fallback name used when none of the listed enTabConfig values
                // matches.
                varTabName = "tabConfig";
            }

            // The tab is selected by its Name string, so these literals must match the designer
            // names of the tab pages.
            tabData.SelectTab(varTabName);
            tabData.TabPages[varTabName].Select();
            tabData.TabPages[varTabName].Show();
            // This is set only after every load step has completed and the tab has been shown. If
            // any awaited step throws, execution never reaches this line and the flag keeps its
            // false value.
            varScreenLoaded = true;
        }
    }
}
