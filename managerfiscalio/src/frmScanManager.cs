/*
 * Lets the user request paid searches of past NFe and CTe documents for one branch, or for all
 * branches, over a month range, and lists the requests stored so far. On load, the form asks the
 * work-process service whether a fiscal server exists and keeps the answer in _HasFiscalServer,
 * which decides where certificates come from, which certificate fields show and whether "ALL" is
 * offered. A submit runs funcCheckDataAsync, then funcGetFormDataAsync to build one batch per
 * branch and document type, then a confirmation dialog. Each batch is then checked for duplicates,
 * paired with encrypted certificate content and a password, sent through clsBatchScanService and
 * stored locally as the object the service returns. The request list is rebuilt from local
 * storage, and the refresh button first syncs request states with the service. Column width and
 * order changes are written through clsFunction.funcSetRegisterValue.
 */
namespace manager.fiscal.io
{
    using manager.fiscal.io.Properties;
    using data.fiscal.io;
    using screen.fiscal.io;
    using srv.fiscal.io;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using util.fiscal.io;

    /// <summary>
    /// The screen for requesting paid searches of past NFe and CTe documents per branch and month
    /// range, and for listing earlier requests.
    /// </summary>
    public class frmScanManager : Form
    {
        /// <summary>
        /// When true, each branch's certificate comes from stored CertContent and the file and
        /// password fields are hidden. When false, the user's file and password are used for every
        /// batch.
        /// </summary>
        private bool _HasFiscalServer;
        /// <summary>
        /// Owns the components created with it, such as imageList01, and Dispose releases them with
        /// the form.
        /// </summary>
        private IContainer components;
        private ImageList imageList01;
        private SplitContainer splitMain;
        private SplitContainer splitList;
        private Panel pnEmailData;
        private Panel pnPastScanPrice;
        private Panel panel6;
        /// <summary>
        /// Each row's Tag holds the BatchScan it shows. The list is cleared and refilled on every
        /// load, so rows are never updated in place.
        /// </summary>
        private ListView lstBatchs;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private Panel panel4;
        private PictureBox pictureBox1;
        private PictureBox pictureBox4;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private Label lbEndDate;
        private TextBox txBeginDateMonth;
        private Label lbBeginDate;
        /// <summary>
        /// Bound to a dictionary whose keys are branch CNPJs, plus "ALL" when offered.
        /// SelectedValue is therefore the key, and the description is only displayed.
        /// </summary>
        private ComboBox cbCompany;
        private Label lbCompany;
        private Label label4;
        private Label label12;
        private Label label13;
        private Label label17;
        private Label label11;
        private Label label10;
        private Label label16;
        private Label label1;
        private Label label7;
        private Label label9;
        private Label label6;
        private Label label8;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private PictureBox picFreeDoubt;
        private Label label15;
        private LinkLabel lkbSupportEmail;
        private Label label22;
        private LinkLabel lbkComercialEmail;
        /// <summary>
        /// Each checked box adds one batch per selected branch. At least one of the two must be
        /// checked to submit.
        /// </summary>
        private CheckBox ckCTeDoc;
        private CheckBox ckNFeDoc;
        private Label label14;
        private Panel panel1;
        private Button btScanDoc;
        private LinkLabel lkbPriceTable;
        private ColumnHeader clCompany;
        private ColumnHeader clBeginDate;
        private ColumnHeader clEndDate;
        private ColumnHeader clDocType;
        private ColumnHeader clStatus;
        private Label lbCertificate;
        /// <summary>
        /// Holds the path of the certificate file. funcCheckDataAsync opens it to validate, and
        /// btScanDoc_Click reads its bytes for each batch, but only when _HasFiscalServer is false.
        /// </summary>
        private TextBox txCertificate;
        private Button btCertificate;
        private TextBox txPassword;
        private Label lbPassword;
        private Label label25;
        private ToolStripButton tsbSupport;
        private ToolStripButton tsbRefreshLocal;
        private TextBox txEndDateYear;
        private TextBox txEndDateMonth;
        private Label txEndDateSep;
        private TextBox txBeginDateYear;
        private Label lbBeginDateSep;
        private ColumnHeader clTotDocs;
        private ColumnHeader clTotValue;
        private ToolStripButton tsbTasks;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbChannels;
        private ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// Its Top is set at load, either below the price panel or in its place, depending on the
        /// HIDE_PRICE parameter.
        /// </summary>
        private Panel pnPastScanContract;
        private LinkLabel lkbContract;
        private CheckBox ckContractAccept;
        private LinkLabel lkbFaq;
        private ColumnHeader clDowPerc;
        /// <summary>
        /// Shown and hidden together with the certificate and password fields.
        /// </summary>
        private Label lbCertA3Advise;

        /// <summary>
        /// Only builds the controls. Data, defaults and field visibility are set later, in
        /// frmScanManager_Load.
        /// </summary>
        public frmScanManager()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick any file as the certificate. The path is only copied into
        /// txCertificate here, and the file is opened and checked at submit time.
        /// </summary>
        private void btCertificate_Click(object sender, EventArgs e)
        {
            OpenFileDialog varDialog = new OpenFileDialog {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Multiselect = false,
                Filter = "Todos (*.*;)|*.*",
                Title = "Informe o certificado que deseja importar"
            };
            // On cancel the text box keeps its previous path.
            if (varDialog.ShowDialog() == DialogResult.OK)
            {
                this.txCertificate.Text = varDialog.FileName;
            }
            varDialog.Dispose();
        }

        /// <summary>
        /// Runs the whole submit: validation, batch building, confirmation, then sending batches
        /// one by one. Returning at validation or confirmation happens before the wait cursor is
        /// set, so nothing is sent and no cursor needs restoring.
        /// </summary>
        private async void btScanDoc_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            clsSecurity varclsSecurity = new clsSecurity();
            clsDataBatchScan varclsDataBatchScan = new clsDataBatchScan();
            // This becomes true once at least one request has been sent and stored. The success
            // message depends on it, so declining every duplicate or skipping every batch shows
            // nothing.
            bool varHasSaved = false;
            try
            {
                // A false result means funcCheckDataAsync has already shown the list of problems.
                if (!(await this.funcCheckDataAsync()))
                {
                    return;
                }
                // Branch lookups happen here, before the confirmation dialog, so a cancel at the
                // dialog still has queried the branches.
                List<BatchScan> varBatchList = await this.funcGetFormDataAsync();
                // Any result other than OK, including closing the dialog, cancels the whole
                // submit.
                using (frmScanConfirm varfrmConfirm = new frmScanConfirm())
                {
                    if (!varfrmConfirm.ShowDialog(this).Equals(DialogResult.OK))
                    {
                        return;
                    }
                }
                // The certificate list is loaded once before the loop and searched for each batch.
                List<CertContent> varCertList = new List<CertContent>();
                if (this._HasFiscalServer)
                {
                    varCertList = await new clsDataCertContent().funcGetListAsync();
                }
                // The catch below absorbs every exception, so the reset after it always runs once
                // this line is reached.
                Cursor.Current = Cursors.WaitCursor;
                foreach (BatchScan varBatchScan in varBatchList)
                {
                    // A false here means the user declined to repeat an existing request. Only
                    // that batch is skipped.
                    if (!(await this.funcCheckDuplicateAsync(varBatchScan)))
                    {
                        continue;
                    }
                    string password = string.Empty;
                    string varCertContent = string.Empty;
                    if (this._HasFiscalServer)
                    {
                        // The branch is looked up again for every batch, so with both document
                        // types checked each branch is fetched twice.
                        FilialView varclsFilial = await new clsDataFilial().funcGetItemByKeyAsync(varBatchScan.BtsComIdnt, false);
                        // The branch's stored certificate serial selects the stored content. With
                        // no match, the batch is skipped without adding any message.
                        CertContent content = varCertList.FirstOrDefault<CertContent>(r => r.Serial.Equals(varclsFilial.Certificado));
                        if (content == null)
                        {
                            continue;
                        }
                        // The stored password is passed as CertContent holds it, while the typed
                        // password in the other branch goes through funcEncryptTextSymetric first.
                        password = content.Password;
                        varCertContent = varclsSecurity.funcEncryptBytesSymetric(content.Content.ToArray(), true);
                    }
                    else
                    {
                        // The typed password is encrypted again for every batch, in the same way
                        // each time.
                        password = varclsSecurity.funcEncryptTextSymetric(this.txPassword.Text, true);
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // The certificate file is read again for every batch.
                            // funcCheckDataAsync already checked that it exists and opens with the
                            // typed password.
                            using (FileStream varFileStream = File.OpenRead(this.txCertificate.Text))
                            {
                                varFileStream.CopyTo(stream);
                            }
                            varCertContent = varclsSecurity.funcEncryptBytesSymetric(stream.ToArray(), true);
                        }
                    }
                    // A new service object is created for each batch.
                    clsBatchScanService service = new clsBatchScanService(null);
                    // Each request gets its own BtsId just before sending. BtsRootKey, set once
                    // per click in funcGetFormDataAsync, ties together all batches from the same
                    // click.
                    varBatchScan.BtsId = Guid.NewGuid().ToString().ToUpper();
                    // The service receives the batch together with the encrypted certificate
                    // content and the password chosen above. Its result carries both messages and,
                    // on success, the batch object to store.
                    clsReturn varclsReturnSend = await service.funcSendDataAsync(varBatchScan, varCertContent, password);
                    if (!varclsReturnSend.HasError)
                    {
                        // What gets stored is the object returned by the service, not the local
                        // varBatchScan.
                        await varclsDataBatchScan.funcInsertAsync((BatchScan) varclsReturnSend.GetObject("Object"));
                        varHasSaved = true;
                    }
                    // Messages are collected even when the send succeeded. Only HasError decides
                    // whether they are shown.
                    varclsReturnFunc.AddRange(varclsReturnSend.Messages);
                }
            }
            catch (Exception exception)
            {
                // An exception stops the loop. Batches already sent and inserted stay saved, and
                // the rest are not sent.
                varclsReturnFunc.AddMessage(new clsMessage("E", "999", "Erro ao salvar a solicitação de busca.", exception, ""));
            }
            // Restored after the loop ends normally or after the catch, so the cursor does not
            // stay busy after a failure.
            Cursor.Current = Cursors.Default;
            // Errors take precedence over success. If any batch failed, no success message is
            // shown and the form is neither cleared nor reloaded, even when other batches were
            // saved.
            if (varclsReturnFunc.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, false);
            }
            else if (varHasSaved)
            {
                string message = "Busca do passado registrada com sucesso!" + Environment.NewLine + Environment.NewLine;
                message = message + "Em alguns minutos o processamento será iniciado." + Environment.NewLine + Environment.NewLine;
                message = message + "Você será informado por e-mail sobre o avanço de cada etapa." + Environment.NewLine;
                MessageBox.Show(this, message, "Operação com sucesso", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Clears only the company selection.
                this.funcClearParameters();
                // Reloads from local storage without syncing with the service, and is not awaited,
                // so the message box has already closed when the list refills.
                this.funcLoadBatchsAsync(false);
            }
        }

        /// <summary>
        /// Collects every problem into one message and returns true only when none was found. The
        /// date fields are joined as text, e.g. year "2016" and month "02" give "20160201" for the
        /// first day of the month.
        /// </summary>
        private async Task<bool> funcCheckDataAsync()
        {
            string varMessage = string.Empty;
            if (!this.ckContractAccept.Checked)
            {
                varMessage = varMessage + Environment.NewLine + "--> Confirme que está de acordo com o contrato de prestação de serviço!";
            }
            if (this.cbCompany.SelectedIndex == -1)
            {
                varMessage = varMessage + Environment.NewLine + "--> A empresa não foi informada!";
            }
            if (string.IsNullOrEmpty(this.txBeginDateMonth.Text))
            {
                varMessage = varMessage + Environment.NewLine + "--> O mês de inicío não foi informado!";
            }
            if (string.IsNullOrEmpty(this.txBeginDateYear.Text))
            {
                varMessage = varMessage + Environment.NewLine + "--> O ano de inicío não foi informado!";
            }
            if (string.IsNullOrEmpty(this.txEndDateMonth.Text))
            {
                varMessage = varMessage + Environment.NewLine + "--> O mês de fim não foi informado!";
            }
            if (string.IsNullOrEmpty(this.txEndDateYear.Text))
            {
                varMessage = varMessage + Environment.NewLine + "--> O ano de fim não foi informado!";
            }
            // The begin date is always the first day of the begin month, e.g. "2015" and "01" give
            // "20150101".
            string varBeginDate = this.txBeginDateYear.Text + this.txBeginDateMonth.Text + "01";
            // varEndDate is the last day of the end month: take the 1st, add one month, subtract one
            // day. For end month 02, the 1st of month 03 minus one day gives the 28th or the 29th.
            DateTime time = clsFunction.funcGetDate(this.txEndDateYear.Text + this.txEndDateMonth.Text + "01");
            string varEndDate = time.AddMonths(1).AddDays(-1.0).ToString("yyyyMMdd");
            // These are ordinal string comparisons of yyyyMMdd text. They order like dates only
            // when the year has four digits and the month has two, as in 20150101 against
            // 20181231.
            if (varBeginDate.CompareTo(varEndDate) > 0)
            {
                varMessage = varMessage + Environment.NewLine + "--> O período de início não pode ser superior ao final!";
            }
            // Builds the last day of the current month, so an end month equal to the current month
            // passes this check and a later one fails.
            time = clsFunction.funcGetDate(string.Format("{0:yyyyMM}01", DateTime.Now));
            string varMonthEnd = time.AddMonths(1).AddDays(-1.0).ToString("yyyyMMdd");
            if (varEndDate.CompareTo(varMonthEnd) > 0)
            {
                varMessage = varMessage + Environment.NewLine + "--> O período de fim não pode ser superior ao atual!";
            }
            // The cutoff is today minus 90 days plus one month. With today the 15th of month 6,
            // that is the 17th of month 3 and then the 17th of month 4. An end month of 3 passes
            // because its last day, the 31st, falls before that. An end month of 4 is refused
            // because its 30th falls after it.
            string varCutoffDate = DateTime.Now.AddDays(-90.0).AddMonths(1).ToString("yyyyMMdd");
            if (varEndDate.CompareTo(varCutoffDate) > 0)
            {
                varMessage = (varMessage + Environment.NewLine + "--> A busca até 90 dias atrás já feita gratuitamente pelo Monitor !") + Environment.NewLine + "--> Utilize a busca do passado para períodos inferiores a 90 dias!";
            }
            if (!(this.ckNFeDoc.Checked || this.ckCTeDoc.Checked))
            {
                varMessage = varMessage + Environment.NewLine + "--> O tipo de documento não foi informado!";
            }
            // With a fiscal server, certificates come from storage per branch, so no file or
            // password is checked here.
            if (!this._HasFiscalServer)
            {
                if (string.IsNullOrEmpty(this.txCertificate.Text))
                {
                    varMessage = varMessage + Environment.NewLine + "--> O certificado digital não foi informado!";
                }
                else if (!File.Exists(this.txCertificate.Text))
                {
                    varMessage = varMessage + Environment.NewLine + "--> O certificado digital informado não existe!";
                }
                if (string.IsNullOrEmpty(this.txPassword.Text))
                {
                    varMessage = varMessage + Environment.NewLine + "--> A senha do certificado não foi informada!";
                }
                try
                {
                    // Any exception from opening the certificate adds only the password message.
                    // That includes an empty or missing path already reported above, and a failure
                    // inside the validity check.
                    X509Certificate2 varCertificate = new X509Certificate2(this.txCertificate.Text, this.txPassword.Text);
                    // The company list offers "ALL" only when _HasFiscalServer is true, and this
                    // branch runs only when it is false, so the value here is a branch CNPJ.
                    string varComId = clsFunction.funcGetValue(this.cbCompany.SelectedValue, "");
                    // funcHasValidCertificate receives the message built so far and returns it,
                    // possibly extended, after checking the certificate against the selected
                    // branch's record.
                    varMessage = clsScreenGeral.funcHasValidCertificate(varMessage, await new clsDataFilial().funcGetItemByKeyAsync(varComId, false), varCertificate);
                }
                catch (Exception)
                {
                    varMessage = varMessage + Environment.NewLine + "--> A senha do certificado digital não é valida!";
                }
            }
            // All problems are collected and shown together, and any one of them cancels the
            // submit.
            if (!string.IsNullOrEmpty(varMessage))
            {
                // The problems are appended after a fixed heading, one per line, each starting
                // with "-->".
                MessageBox.Show(this, "Confirme os dados para continuar" + varMessage, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when no matching request exists or when the user confirms repeating it.
        /// </summary>
        private async Task<bool> funcCheckDuplicateAsync(BatchScan pclsBatchScan)
        {
            if (await new clsDataBatchScan().funcGetItemByBatchScanAsync(pclsBatchScan) == null)
            {
                return true;
            }
            // The dates are shown as MM/yyyy, since requests always cover whole months.
            string varBeginMonth = clsFunction.funcGetDate(pclsBatchScan.BtsBeginDate).ToString("MM/yyyy");
            string varEndMonth = clsFunction.funcGetDate(pclsBatchScan.BtsEndDate).ToString("MM/yyyy");
            string varMessage = "Atenção! Já existe uma solicitação para " + pclsBatchScan.BtsDocType + " com estes parâmetros.";
            varMessage = varMessage + Environment.NewLine + Environment.NewLine;
            varMessage = varMessage + "Empresa : " + pclsBatchScan.BtsComIdnt + " - " + pclsBatchScan.BtsComDesc + Environment.NewLine;
            varMessage = varMessage + "Período : " + varBeginMonth + " a " + varEndMonth;
            varMessage = varMessage + Environment.NewLine + Environment.NewLine;
            varMessage = varMessage + "Mesmo assim deseja continuar com a solicitação?";
            // Yes repeats the request. No, or closing the box, skips only this batch.
            DialogResult result = MessageBox.Show(this, varMessage, "Pergunta", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (result.Equals(DialogResult.Yes))
            {
                return true;
            }
            return false;
        }

        private void funcClearParameters()
        {
            // Only the company is reset. Dates, document types and certificate fields keep their
            // values, and the next submit requires a company to be chosen again.
            this.cbCompany.SelectedIndex = -1;
        }

        /// <summary>
        /// Sets up the form each time it loads: server mode, company list, request list, date
        /// defaults, field visibility and panel layout. The awaits below run on the UI thread, so
        /// the controls are changed only after each result arrives.
        /// </summary>
        private async void frmScanManager_Load(object sender, EventArgs e)
        {
            // This is awaited before the combo box is filled because funcLoadMasterDataAsync reads
            // _HasFiscalServer to decide whether to offer "ALL".
            this._HasFiscalServer = await new clsWorkProcService().funcHasFiscalServerAsync();
            // Neither load is awaited, so both run while the rest of this method continues.
            this.funcLoadMasterDataAsync();
            this.funcLoadBatchsAsync(false);
            // These defaults replace the designer's values, including its fixed end month and
            // year.
            this.txBeginDateMonth.Text = "01";
            this.txBeginDateYear.Text = "2015";
            // The default end month is three months before the current one: from month 6, it gives
            // 03 of the same year.
            this.txEndDateMonth.Text = DateTime.Now.AddMonths(-3).ToString("MM");
            this.txEndDateYear.Text = DateTime.Now.AddMonths(-3).ToString("yyyy");
            clsFunction.funcSetColumnsConfiguration(this, this.lstBatchs);
            clsFunction.funcGetValue((await new clsDataConfig().funcGetItemByKeyAsync("", true)).UserEmail, "").ToUpper();
            // The certificate label, path, browse button, password and A3 notice are shown or
            // hidden together, matching whether funcCheckDataAsync validates them.
            if (this._HasFiscalServer)
            {
                this.lbCertificate.Visible = this.txCertificate.Visible = this.btCertificate.Visible = false;
                this.lbPassword.Visible = this.txPassword.Visible = this.lbCertA3Advise.Visible = false;
            }
            else
            {
                this.lbCertificate.Visible = this.txCertificate.Visible = this.btCertificate.Visible = true;
                this.lbPassword.Visible = this.txPassword.Visible = this.lbCertA3Advise.Visible = true;
            }
            // When HIDE_PRICE is empty, the price panel shows and the contract panel sits 5 pixels
            // below it. Otherwise the contract panel takes the price panel's place.
            if (string.IsNullOrEmpty(await new clsDataParameter().funcGetAsync("HIDE_PRICE", false, true, false)))
            {
                this.pnPastScanPrice.Visible = true;
                this.pnPastScanContract.Top = this.pnPastScanPrice.Top + this.pnPastScanPrice.Height + 5;
            }
            else
            {
                this.pnPastScanPrice.Visible = false;
                this.pnPastScanContract.Top = this.pnPastScanPrice.Top;
            }
        }

        /// <summary>
        /// Builds one BatchScan for each branch and each checked document type. For example, three
        /// branches with both NFe and CTe checked give six batches.
        /// </summary>
        private async Task<List<BatchScan>> funcGetFormDataAsync()
        {
            // funcCheckDataAsync has already ensured a selection. The value is either a CNPJ key
            // or "ALL".
            string varComId = (string) this.cbCompany.SelectedValue;
            List<FilialView> varFilialList = new List<FilialView>();
            // "ALL" expands to every branch returned by clsDataFilial. Any other key gives a list
            // with one branch.
            if (varComId.Equals("ALL"))
            {
                varFilialList = await new clsDataFilial().funcGetListAsync(false, false);
            }
            else
            {
                FilialView varclsFilial = await new clsDataFilial().funcGetItemByKeyAsync(varComId, false);
                varFilialList.Add(varclsFilial);
            }
            // One root key per submit. Every batch in the returned list carries it.
            string varRootKey = Guid.NewGuid().ToString().ToUpper();
            List<BatchScan> varBatchList = new List<BatchScan>();
            foreach (FilialView varclsFilial in varFilialList)
            {
                DateTime time;
                BatchScan item = new BatchScan {
                    BtsRootKey = varRootKey,
                    BtsComIdnt = varclsFilial.CNPJ,
                    BtsComDesc = varclsFilial.NomeView,
                    BtsUfCode = varclsFilial.Estado
                };
                item.BtsBeginDate = this.txBeginDateYear.Text + this.txBeginDateMonth.Text + "01";
                // The end date is the last day of the end month, e.g. end month 02 of 2016 becomes
                // the 1st of month 03, then 20160229 after subtracting one day.
                time = clsFunction.funcGetDate(this.txEndDateYear.Text + this.txEndDateMonth.Text + "01").AddMonths(1);
                time = time.AddDays(-1.0);
                item.BtsEndDate = time.ToString("yyyyMMdd");
                // New batches start in status CREATED. Later states come from the service through
                // funcSyncServerDataAsync.
                item.BtsStCode = "CREATED";
                item.BtsStDesc = "Solicitação criada";
                if (this.ckNFeDoc.Checked)
                {
                    // Each document type gets its own clone, so setting BtsDocType does not change
                    // the other entry.
                    BatchScan varBatchNFe = (BatchScan) item.Clone();
                    varBatchNFe.BtsDocType = "NFe";
                    varBatchList.Add(varBatchNFe);
                }
                if (this.ckCTeDoc.Checked)
                {
                    BatchScan varBatchCTe = (BatchScan) item.Clone();
                    varBatchCTe.BtsDocType = "CTe";
                    varBatchList.Add(varBatchCTe);
                }
            }
            return varBatchList;
        }

        /// <summary>
        /// Rebuilds lstBatchs from local storage. With pSyncData true, as the refresh button
        /// passes, request states are first synced with the service. The list is cleared only after
        /// the stored batches are fetched, so the old rows stay visible while waiting.
        /// </summary>
        private async void funcLoadBatchsAsync(bool pSyncData)
        {
            clsDataBatchScan varclsDataBatchScan = new clsDataBatchScan();
            if (pSyncData)
            {
                await this.funcSyncServerDataAsync();
            }
            List<BatchScan> varBatchList = await varclsDataBatchScan.funcGetListAsync();
            this.lstBatchs.Items.Clear();
            // This item is replaced by the one Items.Add returns for each batch.
            ListViewItem item = new ListViewItem();
            foreach (BatchScan varBatchScan in varBatchList)
            {
                FilialView varclsFilial = await new clsDataFilial().funcGetItemByKeyAsync(varBatchScan.BtsComIdnt, false);
                // Batches whose branch can no longer be found are left out of the list.
                if (varclsFilial == null)
                {
                    continue;
                }
                string varDescription = clsFunction.funcFormatDoc(varclsFilial.CNPJView) + " - " + varclsFilial.NomeView;
                // The first column shows the formatted CNPJ and branch name, looked up for each
                // batch, not the description stored in the batch.
                item = this.lstBatchs.Items.Add(varDescription);
                item.Tag = varBatchScan;
                // The stored yyyyMMdd dates are shown as dd.MM.yyyy.
                item.SubItems.Add(clsFunction.funcGetDate(varBatchScan.BtsBeginDate).ToString("dd.MM.yyyy"));
                item.SubItems.Add(clsFunction.funcGetDate(varBatchScan.BtsEndDate).ToString("dd.MM.yyyy"));
                item.SubItems.Add(varBatchScan.BtsDocType);
                item.SubItems.Add(varBatchScan.BtsStDesc);
                // long.Parse throws when either total is null, empty or not numeric.
                long totDocs = long.Parse(varBatchScan.BtsTotDocsXml) + long.Parse(varBatchScan.BtsTotDocsDFe);
                // Shows the two counts added together, e.g. "120" and "35" give 155.
                item.SubItems.Add(totDocs.ToString());
                // The amount is shown as stored, after an "R$ " prefix, with no numeric
                // formatting.
                item.SubItems.Add("R$ " + varBatchScan.BtsTotAmount);
                // The download column stays blank until the percentage is above zero.
                if (clsFunction.funcConvStrToInt(varBatchScan.BtsDownPerc) > 0)
                {
                    item.SubItems.Add(varBatchScan.BtsDownPerc + " %");
                }
                else
                {
                    item.SubItems.Add(string.Empty);
                }
                // Every row is checked. Nothing in this form reads the check state.
                item.Checked = true;
            }
        }

        /// <summary>
        /// Fills cbCompany from the branch list. When offered, "ALL" is added first, so index 0
        /// selects it. With a single branch, index 0 selects that branch.
        /// </summary>
        private async void funcLoadMasterDataAsync()
        {
            List<FilialView> varFilialList = await new clsDataFilial().funcGetListAsync(false, false);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // "ALL" is offered only with a fiscal server, where each branch's certificate comes
            // from storage, and only when there is more than one branch.
            if (this._HasFiscalServer && varFilialList.Count > 1)
            {
                dictionary.Add("ALL", "Todas as empresas");
            }
            foreach (FilialView filial in varFilialList)
            {
                string varDescription = clsFunction.funcFormatDoc(filial.CNPJView) + " - " + filial.NomeView;
                // Dictionary.Add throws if two branches share the same CNPJ.
                dictionary.Add(filial.CNPJ, varDescription);
            }
            // Binding the dictionary through a BindingSource exposes KeyValuePair items, whose Key
            // and Value properties are named here.
            this.cbCompany.ValueMember = "Key";
            this.cbCompany.DisplayMember = "Value";
            this.cbCompany.DataSource = new BindingSource(dictionary, null);
            // Setting index 0 throws when there are no branches, because the list is then empty.
            this.cbCompany.SelectedIndex = 0;
        }

        /// <summary>
        /// Errors are only shown. The caller reloads the local list afterwards, whether or not the
        /// sync failed.
        /// </summary>
        private async Task funcSyncServerDataAsync()
        {
            // The state of each request (payment, search, download) comes from the service.
            clsReturn varclsReturn = await new clsBatchScanService(null).funcSyncDataAsync();
            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            }
        }

        /// <summary>
        /// Disposes the designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control, sets the designer defaults and wires the event
        /// handlers. Defaults include both document types checked, the password masked with '*' and
        /// checkboxes on the request list. Handlers are wired for Load, the submit and browse
        /// buttons, the begin year's Validating event, the list's column events, the toolbar
        /// buttons and the links.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmScanManager));
            this.imageList01 = new ImageList(this.components);
            this.splitMain = new SplitContainer();
            this.panel4 = new Panel();
            this.lkbFaq = new LinkLabel();
            this.label15 = new Label();
            this.lkbSupportEmail = new LinkLabel();
            this.label22 = new Label();
            this.lbkComercialEmail = new LinkLabel();
            this.picFreeDoubt = new PictureBox();
            this.label19 = new Label();
            this.label20 = new Label();
            this.label21 = new Label();
            this.label4 = new Label();
            this.label18 = new Label();
            this.pictureBox4 = new PictureBox();
            this.label12 = new Label();
            this.label13 = new Label();
            this.label17 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.label16 = new Label();
            this.pictureBox3 = new PictureBox();
            this.label1 = new Label();
            this.label7 = new Label();
            this.label9 = new Label();
            this.label6 = new Label();
            this.label8 = new Label();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.splitList = new SplitContainer();
            this.pnEmailData = new Panel();
            this.pnPastScanContract = new Panel();
            this.lkbContract = new LinkLabel();
            this.ckContractAccept = new CheckBox();
            this.panel1 = new Panel();
            this.btScanDoc = new Button();
            this.pnPastScanPrice = new Panel();
            this.lkbPriceTable = new LinkLabel();
            this.panel6 = new Panel();
            this.lbCertA3Advise = new Label();
            this.txEndDateYear = new TextBox();
            this.txEndDateMonth = new TextBox();
            this.txEndDateSep = new Label();
            this.txBeginDateYear = new TextBox();
            this.lbCertificate = new Label();
            this.txCertificate = new TextBox();
            this.btCertificate = new Button();
            this.txPassword = new TextBox();
            this.lbPassword = new Label();
            this.label25 = new Label();
            this.label14 = new Label();
            this.ckCTeDoc = new CheckBox();
            this.ckNFeDoc = new CheckBox();
            this.lbEndDate = new Label();
            this.txBeginDateMonth = new TextBox();
            this.lbBeginDate = new Label();
            this.cbCompany = new ComboBox();
            this.lbCompany = new Label();
            this.lbBeginDateSep = new Label();
            this.lstBatchs = new ListView();
            this.clCompany = new ColumnHeader();
            this.clBeginDate = new ColumnHeader();
            this.clEndDate = new ColumnHeader();
            this.clDocType = new ColumnHeader();
            this.clStatus = new ColumnHeader();
            this.clTotDocs = new ColumnHeader();
            this.clTotValue = new ColumnHeader();
            this.clDowPerc = new ColumnHeader();
            this.toolStrip1 = new ToolStrip();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tsbRefreshLocal = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsbSupport = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsbTasks = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.tsbChannels = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            ((ISupportInitialize) this.splitMain).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.panel4.SuspendLayout();
            ((ISupportInitialize) this.picFreeDoubt).BeginInit();
            ((ISupportInitialize) this.pictureBox4).BeginInit();
            ((ISupportInitialize) this.pictureBox3).BeginInit();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            ((ISupportInitialize) this.pictureBox2).BeginInit();
            ((ISupportInitialize) this.splitList).BeginInit();
            this.splitList.Panel1.SuspendLayout();
            this.splitList.Panel2.SuspendLayout();
            this.splitList.SuspendLayout();
            this.pnEmailData.SuspendLayout();
            this.pnPastScanContract.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnPastScanPrice.SuspendLayout();
            this.panel6.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            base.SuspendLayout();
            this.imageList01.ImageStream = (ImageListStreamer) resources.GetObject("imageList01.ImageStream");
            this.imageList01.TransparentColor = Color.Transparent;
            this.imageList01.Images.SetKeyName(0, "image_default.jpg");
            this.splitMain.Dock = DockStyle.Fill;
            this.splitMain.Location = new Point(0, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.panel4);
            this.splitMain.Panel2.Controls.Add(this.splitList);
            this.splitMain.Size = new Size(0x45f, 0x229);
            this.splitMain.SplitterDistance = 0xdd;
            this.splitMain.TabIndex = 4;
            this.panel4.BackColor = Color.White;
            this.panel4.BorderStyle = BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.lkbFaq);
            this.panel4.Controls.Add(this.label15);
            this.panel4.Controls.Add(this.lkbSupportEmail);
            this.panel4.Controls.Add(this.label22);
            this.panel4.Controls.Add(this.lbkComercialEmail);
            this.panel4.Controls.Add(this.picFreeDoubt);
            this.panel4.Controls.Add(this.label19);
            this.panel4.Controls.Add(this.label20);
            this.panel4.Controls.Add(this.label21);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.label18);
            this.panel4.Controls.Add(this.pictureBox4);
            this.panel4.Controls.Add(this.label12);
            this.panel4.Controls.Add(this.label13);
            this.panel4.Controls.Add(this.label17);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Controls.Add(this.label16);
            this.panel4.Controls.Add(this.pictureBox3);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Controls.Add(this.label9);
            this.panel4.Controls.Add(this.label6);
            this.panel4.Controls.Add(this.label8);
            this.panel4.Controls.Add(this.pictureBox1);
            this.panel4.Controls.Add(this.pictureBox2);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0xdd, 0x229);
            this.panel4.TabIndex = 170;
            this.lkbFaq.AutoSize = true;
            this.lkbFaq.Font = new Font("Tahoma", 9f);
            this.lkbFaq.ForeColor = SystemColors.ControlDarkDark;
            this.lkbFaq.Location = new Point(0x30, 0x1a5);
            this.lkbFaq.Name = "lkbFaq";
            this.lkbFaq.Size = new Size(0x7e, 14);
            this.lkbFaq.TabIndex = 0xca;
            this.lkbFaq.TabStop = true;
            this.lkbFaq.Text = "Perguntas frequentes";
            this.lkbFaq.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbFaq_LinkClicked);
            this.label15.AutoSize = true;
            this.label15.Font = new Font("Tahoma", 9f);
            this.label15.ForeColor = Color.Black;
            this.label15.Location = new Point(0x3a, 0x1c7);
            this.label15.Name = "label15";
            this.label15.Size = new Size(0x6b, 14);
            this.label15.TabIndex = 0xc9;
            this.label15.Text = "Dúvidas comerciais";
            this.lkbSupportEmail.AutoSize = true;
            this.lkbSupportEmail.Font = new Font("Tahoma", 9f);
            this.lkbSupportEmail.ForeColor = SystemColors.ControlDarkDark;
            this.lkbSupportEmail.Location = new Point(0x3e, 0x208);
            this.lkbSupportEmail.Name = "lkbSupportEmail";
            this.lkbSupportEmail.Size = new Size(0x62, 14);
            this.lkbSupportEmail.TabIndex = 0xc8;
            this.lkbSupportEmail.TabStop = true;
            this.lkbSupportEmail.Text = "suporte@zentrix.example";
            this.lkbSupportEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbSupportEmail_LinkClicked);
            this.label22.AutoSize = true;
            this.label22.Font = new Font("Tahoma", 9f);
            this.label22.ForeColor = Color.Black;
            this.label22.Location = new Point(0x3f, 0x1f6);
            this.label22.Name = "label22";
            this.label22.Size = new Size(0x60, 14);
            this.label22.TabIndex = 0xc7;
            this.label22.Text = "Dúvidas técnicas";
            this.lbkComercialEmail.AutoSize = true;
            this.lbkComercialEmail.Font = new Font("Tahoma", 9f);
            this.lbkComercialEmail.ForeColor = SystemColors.ControlDarkDark;
            this.lbkComercialEmail.Location = new Point(0x3a, 0x1d9);
            this.lbkComercialEmail.Name = "lbkComercialEmail";
            this.lbkComercialEmail.Size = new Size(0x6a, 14);
            this.lbkComercialEmail.TabIndex = 0xc6;
            this.lbkComercialEmail.TabStop = true;
            this.lbkComercialEmail.Text = "comercial@zentrix.example";
            this.lbkComercialEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lbkComercialEmail_LinkClicked);
            this.picFreeDoubt.Image = Resources.image_help;
            this.picFreeDoubt.Location = new Point(0x60, 0x17d);
            this.picFreeDoubt.Name = "picFreeDoubt";
            this.picFreeDoubt.Size = new Size(30, 30);
            this.picFreeDoubt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picFreeDoubt.TabIndex = 0xc4;
            this.picFreeDoubt.TabStop = false;
            this.label19.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label19.ForeColor = Color.FromArgb(40, 0xb1, 0xbd);
            this.label19.Location = new Point(0x26, 0x138);
            this.label19.Name = "label19";
            this.label19.Size = new Size(2, 40);
            this.label19.TabIndex = 0xc3;
            this.label20.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
            this.label20.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label20.Location = new Point(0x2a, 0x138);
            this.label20.Name = "label20";
            this.label20.Size = new Size(0xae, 40);
            this.label20.TabIndex = 0xc2;
            this.label20.Text = "Zentrix libera os documentos conforme consulta";
            this.label20.TextAlign = ContentAlignment.MiddleCenter;
            this.label21.Font = new Font("Verdana", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label21.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label21.Location = new Point(11, 0x13c);
            this.label21.Name = "label21";
            this.label21.Size = new Size(0x19, 0x20);
            this.label21.TabIndex = 0xc1;
            this.label21.Text = "5";
            this.label21.TextAlign = ContentAlignment.MiddleCenter;
            this.label4.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label4.Location = new Point(8, 0x174);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0xcd, 2);
            this.label4.TabIndex = 0xb7;
            this.label18.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label18.ForeColor = Color.FromArgb(40, 0xb1, 0xbd);
            this.label18.Location = new Point(0x26, 0xec);
            this.label18.Name = "label18";
            this.label18.Size = new Size(2, 40);
            this.label18.TabIndex = 0xbf;
            this.pictureBox4.Image = Resources.image_next_step;
            this.pictureBox4.Location = new Point(120, 0x11c);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(20, 20);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 0xb6;
            this.pictureBox4.TabStop = false;
            this.label12.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
            this.label12.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label12.Location = new Point(0x2a, 0xec);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0xae, 40);
            this.label12.TabIndex = 190;
            this.label12.Text = "Você realiza o pagamento via Boleto ou Cartão de Crédito";
            this.label12.TextAlign = ContentAlignment.MiddleCenter;
            this.label13.Font = new Font("Verdana", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label13.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label13.Location = new Point(11, 240);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x19, 0x20);
            this.label13.TabIndex = 0xbd;
            this.label13.Text = "4";
            this.label13.TextAlign = ContentAlignment.MiddleCenter;
            this.label17.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label17.ForeColor = Color.FromArgb(40, 0xb1, 0xbd);
            this.label17.Location = new Point(0x26, 160);
            this.label17.Name = "label17";
            this.label17.Size = new Size(2, 40);
            this.label17.TabIndex = 0xbc;
            this.label11.Font = new Font("Verdana", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label11.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label11.Location = new Point(11, 0xa4);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x19, 0x20);
            this.label11.TabIndex = 0xba;
            this.label11.Text = "3";
            this.label11.TextAlign = ContentAlignment.MiddleCenter;
            this.label10.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
            this.label10.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label10.Location = new Point(0x2a, 160);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0xae, 40);
            this.label10.TabIndex = 0xbb;
            this.label10.Text = "Zentrix apresenta um resumo da busca e solicita o pagamento";
            this.label10.TextAlign = ContentAlignment.MiddleCenter;
            this.label16.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label16.Location = new Point(0x26, 0x54);
            this.label16.Name = "label16";
            this.label16.Size = new Size(2, 40);
            this.label16.TabIndex = 0xb9;
            this.pictureBox3.Image = Resources.image_next_step;
            this.pictureBox3.Location = new Point(120, 0xd0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(20, 20);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 0xb3;
            this.pictureBox3.TabStop = false;
            this.label1.BackColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label1.Location = new Point(0x26, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(2, 40);
            this.label1.TabIndex = 0xb8;
            this.label7.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
            this.label7.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label7.Location = new Point(0x2a, 0x54);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0xae, 40);
            this.label7.TabIndex = 0xaf;
            this.label7.Text = "Zentrix realiza a busca na SEFAZ conforme parâmetros";
            this.label7.TextAlign = ContentAlignment.MiddleCenter;
            this.label9.Font = new Font("Verdana", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label9.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label9.Location = new Point(11, 0x58);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x19, 0x20);
            this.label9.TabIndex = 0xae;
            this.label9.Text = "2";
            this.label9.TextAlign = ContentAlignment.MiddleCenter;
            this.label6.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
            this.label6.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label6.Location = new Point(0x2a, 8);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0xae, 40);
            this.label6.TabIndex = 0xa7;
            this.label6.Text = "Você define os parâmetros de busca na SEFAZ";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            this.label8.Font = new Font("Verdana", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label8.ForeColor = Color.FromArgb(14, 0x4a, 0xcc);
            this.label8.Location = new Point(11, 12);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x19, 0x20);
            this.label8.TabIndex = 0xa6;
            this.label8.Text = "1";
            this.label8.TextAlign = ContentAlignment.MiddleCenter;
            this.pictureBox1.Image = Resources.image_next_step;
            this.pictureBox1.Location = new Point(120, 0x38);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(20, 20);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0xad;
            this.pictureBox1.TabStop = false;
            this.pictureBox2.Image = Resources.image_next_step;
            this.pictureBox2.Location = new Point(120, 0x84);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(20, 20);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 0xb0;
            this.pictureBox2.TabStop = false;
            this.splitList.Dock = DockStyle.Fill;
            this.splitList.FixedPanel = FixedPanel.Panel1;
            this.splitList.Location = new Point(0, 0);
            this.splitList.Name = "splitList";
            this.splitList.Orientation = Orientation.Horizontal;
            this.splitList.Panel1.Controls.Add(this.pnEmailData);
            this.splitList.Panel1MinSize = 0x71;
            this.splitList.Panel2.Controls.Add(this.lstBatchs);
            this.splitList.Panel2.Controls.Add(this.toolStrip1);
            this.splitList.Size = new Size(890, 0x229);
            this.splitList.SplitterDistance = 180;
            this.splitList.TabIndex = 4;
            this.pnEmailData.Controls.Add(this.pnPastScanContract);
            this.pnEmailData.Controls.Add(this.panel1);
            this.pnEmailData.Controls.Add(this.pnPastScanPrice);
            this.pnEmailData.Controls.Add(this.panel6);
            this.pnEmailData.Dock = DockStyle.Fill;
            this.pnEmailData.Location = new Point(0, 0);
            this.pnEmailData.Name = "pnEmailData";
            this.pnEmailData.Size = new Size(890, 180);
            this.pnEmailData.TabIndex = 0x65;
            this.pnPastScanContract.BackColor = Color.White;
            this.pnPastScanContract.BorderStyle = BorderStyle.FixedSingle;
            this.pnPastScanContract.Controls.Add(this.lkbContract);
            this.pnPastScanContract.Controls.Add(this.ckContractAccept);
            this.pnPastScanContract.Location = new Point(0x245, 0x41);
            this.pnPastScanContract.Name = "pnPastScanContract";
            this.pnPastScanContract.Size = new Size(0x130, 50);
            this.pnPastScanContract.TabIndex = 0xaf;
            this.lkbContract.AutoSize = true;
            this.lkbContract.Font = new Font("Tahoma", 9f);
            this.lkbContract.ForeColor = SystemColors.ControlDarkDark;
            this.lkbContract.Location = new Point(0x39, 0x1b);
            this.lkbContract.Name = "lkbContract";
            this.lkbContract.Size = new Size(0xbd, 14);
            this.lkbContract.TabIndex = 200;
            this.lkbContract.TabStop = true;
            this.lkbContract.Text = "Contrato de prestação de serviço";
            this.lkbContract.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbContract_LinkClicked);
            this.ckContractAccept.AutoSize = true;
            this.ckContractAccept.Font = new Font("Tahoma", 9f);
            this.ckContractAccept.Location = new Point(0x10, 5);
            this.ckContractAccept.Name = "ckContractAccept";
            this.ckContractAccept.Size = new Size(270, 0x12);
            this.ckContractAccept.TabIndex = 9;
            this.ckContractAccept.Text = "Estou de acordo com os termos do contrato";
            this.ckContractAccept.UseVisualStyleBackColor = true;
            this.panel1.BackColor = Color.White;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btScanDoc);
            this.panel1.Location = new Point(0x245, 0x77);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x130, 0x3a);
            this.panel1.TabIndex = 0xad;
            this.btScanDoc.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btScanDoc.Location = new Point(0x4f, 10);
            this.btScanDoc.Name = "btScanDoc";
            this.btScanDoc.Size = new Size(0x91, 0x22);
            this.btScanDoc.TabIndex = 10;
            this.btScanDoc.Text = "&Iniciar busca";
            this.btScanDoc.UseVisualStyleBackColor = true;
            this.btScanDoc.Click += new EventHandler(this.btScanDoc_Click);
            this.pnPastScanPrice.BackColor = Color.White;
            this.pnPastScanPrice.BorderStyle = BorderStyle.FixedSingle;
            this.pnPastScanPrice.Controls.Add(this.lkbPriceTable);
            this.pnPastScanPrice.Location = new Point(0x245, 5);
            this.pnPastScanPrice.Name = "pnPastScanPrice";
            this.pnPastScanPrice.Size = new Size(0x130, 0x3b);
            this.pnPastScanPrice.TabIndex = 0xac;
            this.lkbPriceTable.Font = new Font("Tahoma", 10f);
            this.lkbPriceTable.ForeColor = SystemColors.ControlDarkDark;
            this.lkbPriceTable.Location = new Point(2, 0);
            this.lkbPriceTable.Name = "lkbPriceTable";
            this.lkbPriceTable.Size = new Size(0x129, 0x35);
            this.lkbPriceTable.TabIndex = 0xc7;
            this.lkbPriceTable.TabStop = true;
            this.lkbPriceTable.Text = "TABELA DE PREÇOS";
            this.lkbPriceTable.TextAlign = ContentAlignment.MiddleCenter;
            this.lkbPriceTable.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbPriceTable_LinkClicked);
            this.panel6.BackColor = Color.White;
            this.panel6.BorderStyle = BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.lbCertA3Advise);
            this.panel6.Controls.Add(this.txEndDateYear);
            this.panel6.Controls.Add(this.txEndDateMonth);
            this.panel6.Controls.Add(this.txEndDateSep);
            this.panel6.Controls.Add(this.txBeginDateYear);
            this.panel6.Controls.Add(this.lbCertificate);
            this.panel6.Controls.Add(this.txCertificate);
            this.panel6.Controls.Add(this.btCertificate);
            this.panel6.Controls.Add(this.txPassword);
            this.panel6.Controls.Add(this.lbPassword);
            this.panel6.Controls.Add(this.label25);
            this.panel6.Controls.Add(this.label14);
            this.panel6.Controls.Add(this.ckCTeDoc);
            this.panel6.Controls.Add(this.ckNFeDoc);
            this.panel6.Controls.Add(this.lbEndDate);
            this.panel6.Controls.Add(this.txBeginDateMonth);
            this.panel6.Controls.Add(this.lbBeginDate);
            this.panel6.Controls.Add(this.cbCompany);
            this.panel6.Controls.Add(this.lbCompany);
            this.panel6.Controls.Add(this.lbBeginDateSep);
            this.panel6.Location = new Point(3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(572, 0xae);
            this.panel6.TabIndex = 0xa6;
            this.lbCertA3Advise.AutoSize = true;
            this.lbCertA3Advise.Font = new Font("Verdana", 7f);
            this.lbCertA3Advise.ForeColor = SystemColors.ControlDarkDark;
            this.lbCertA3Advise.Location = new Point(12, 0x9b);
            this.lbCertA3Advise.Name = "lbCertA3Advise";
            this.lbCertA3Advise.Size = new Size(0x1d0, 12);
            this.lbCertA3Advise.TabIndex = 0xc0;
            this.lbCertA3Advise.Tag = "";
            this.lbCertA3Advise.Text = "Para utilizar certificado A3, entre em contato através do e-mail comercial@zentrix.example";
            this.txEndDateYear.Location = new Point(0x144, 0x22);
            this.txEndDateYear.MaxLength = 4;
            this.txEndDateYear.Name = "txEndDateYear";
            this.txEndDateYear.Size = new Size(0x31, 0x15);
            this.txEndDateYear.TabIndex = 4;
            this.txEndDateYear.Text = "2018";
            this.txEndDateYear.TextAlign = HorizontalAlignment.Center;
            this.txEndDateMonth.Location = new Point(0x116, 0x22);
            this.txEndDateMonth.MaxLength = 2;
            this.txEndDateMonth.Name = "txEndDateMonth";
            this.txEndDateMonth.Size = new Size(30, 0x15);
            this.txEndDateMonth.TabIndex = 3;
            this.txEndDateMonth.Text = "12";
            this.txEndDateMonth.TextAlign = HorizontalAlignment.Center;
            this.txEndDateSep.AutoSize = true;
            this.txEndDateSep.Font = new Font("Verdana", 8.25f);
            this.txEndDateSep.Location = new Point(310, 0x29);
            this.txEndDateSep.Name = "txEndDateSep";
            this.txEndDateSep.Size = new Size(12, 13);
            this.txEndDateSep.TabIndex = 0xbf;
            this.txEndDateSep.Tag = "";
            this.txEndDateSep.Text = "/";
            this.txEndDateSep.TextAlign = ContentAlignment.MiddleRight;
            this.txBeginDateYear.Location = new Point(0x8a, 0x22);
            this.txBeginDateYear.MaxLength = 4;
            this.txBeginDateYear.Name = "txBeginDateYear";
            this.txBeginDateYear.Size = new Size(0x31, 0x15);
            this.txBeginDateYear.TabIndex = 2;
            this.txBeginDateYear.Text = "2015";
            this.txBeginDateYear.TextAlign = HorizontalAlignment.Center;
            this.txBeginDateYear.Validating += new CancelEventHandler(this.txBeginDateYear_Validating);
            this.lbCertificate.AutoSize = true;
            this.lbCertificate.Font = new Font("Verdana", 8.25f);
            this.lbCertificate.Location = new Point(12, 0x84);
            this.lbCertificate.Name = "lbCertificate";
            this.lbCertificate.Size = new Size(0x5d, 13);
            this.lbCertificate.TabIndex = 0xb9;
            this.lbCertificate.Tag = "";
            this.lbCertificate.Text = "Certificado A1:";
            this.txCertificate.BackColor = SystemColors.Window;
            this.txCertificate.Font = new Font("Verdana", 8.25f);
            this.txCertificate.Location = new Point(0x6d, 0x80);
            this.txCertificate.Name = "txCertificate";
            this.txCertificate.Size = new Size(250, 0x15);
            this.txCertificate.TabIndex = 7;
            this.btCertificate.Location = new Point(0x16b, 0x7f);
            this.btCertificate.Name = "btCertificate";
            this.btCertificate.Size = new Size(0x1b, 0x16);
            this.btCertificate.TabIndex = 6;
            this.btCertificate.TabStop = false;
            this.btCertificate.Text = "...";
            this.btCertificate.UseVisualStyleBackColor = true;
            this.btCertificate.Click += new EventHandler(this.btCertificate_Click);
            this.txPassword.Location = new Point(460, 0x80);
            this.txPassword.Name = "txPassword";
            this.txPassword.PasswordChar = '*';
            this.txPassword.Size = new Size(0x5c, 0x15);
            this.txPassword.TabIndex = 8;
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new Point(0x18f, 0x84);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new Size(0x34, 13);
            this.lbPassword.TabIndex = 0xba;
            this.lbPassword.Text = "Senha :";
            this.label25.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.label25.Location = new Point(15, 0x76);
            this.label25.Name = "label25";
            this.label25.Size = new Size(0x21c, 2);
            this.label25.TabIndex = 0xb5;
            this.label14.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.label14.Location = new Point(15, 0x3f);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0x21c, 2);
            this.label14.TabIndex = 0xb3;
            this.ckCTeDoc.AutoSize = true;
            this.ckCTeDoc.Checked = true;
            this.ckCTeDoc.CheckState = CheckState.Checked;
            this.ckCTeDoc.Location = new Point(0x10, 0x5e);
            this.ckCTeDoc.Name = "ckCTeDoc";
            this.ckCTeDoc.Size = new Size(0x197, 0x11);
            this.ckCTeDoc.TabIndex = 6;
            this.ckCTeDoc.Text = "CTe : Resumo dos CTes, XML dos Eventos e XML de todos os CTes";
            this.ckCTeDoc.UseVisualStyleBackColor = true;
            this.ckNFeDoc.AutoSize = true;
            this.ckNFeDoc.Checked = true;
            this.ckNFeDoc.CheckState = CheckState.Checked;
            this.ckNFeDoc.Location = new Point(0x10, 0x47);
            this.ckNFeDoc.Name = "ckNFeDoc";
            this.ckNFeDoc.Size = new Size(0x1fd, 0x11);
            this.ckNFeDoc.TabIndex = 5;
            this.ckNFeDoc.Text = "NFe : Resumo das NFes, XML dos Eventos e XML das NFes que tiveram Manifestação";
            this.ckNFeDoc.UseVisualStyleBackColor = true;
            this.lbEndDate.AutoSize = true;
            this.lbEndDate.Font = new Font("Verdana", 8.25f);
            this.lbEndDate.Location = new Point(0xce, 0x26);
            this.lbEndDate.Name = "lbEndDate";
            this.lbEndDate.Size = new Size(68, 13);
            this.lbEndDate.TabIndex = 0xa9;
            this.lbEndDate.Tag = "";
            this.lbEndDate.Text = "Mês Final :";
            this.txBeginDateMonth.Location = new Point(0x5c, 0x22);
            this.txBeginDateMonth.MaxLength = 2;
            this.txBeginDateMonth.Name = "txBeginDateMonth";
            this.txBeginDateMonth.Size = new Size(30, 0x15);
            this.txBeginDateMonth.TabIndex = 1;
            this.txBeginDateMonth.Text = "01";
            this.txBeginDateMonth.TextAlign = HorizontalAlignment.Center;
            this.lbBeginDate.AutoSize = true;
            this.lbBeginDate.Font = new Font("Verdana", 8.25f);
            this.lbBeginDate.Location = new Point(12, 0x26);
            this.lbBeginDate.Name = "lbBeginDate";
            this.lbBeginDate.Size = new Size(0x4c, 13);
            this.lbBeginDate.TabIndex = 0xa6;
            this.lbBeginDate.Tag = "";
            this.lbBeginDate.Text = "Mês Inicial :";
            this.lbBeginDate.TextAlign = ContentAlignment.MiddleRight;
            this.cbCompany.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCompany.FormattingEnabled = true;
            this.cbCompany.Location = new Point(0x5c, 7);
            this.cbCompany.Name = "cbCompany";
            this.cbCompany.Size = new Size(0x1cf, 0x15);
            this.cbCompany.TabIndex = 0;
            this.lbCompany.AutoSize = true;
            this.lbCompany.Font = new Font("Verdana", 8.25f);
            this.lbCompany.Location = new Point(0x17, 10);
            this.lbCompany.Name = "lbCompany";
            this.lbCompany.Size = new Size(70, 13);
            this.lbCompany.TabIndex = 0xa4;
            this.lbCompany.Tag = "";
            this.lbCompany.Text = "Empresa : ";
            this.lbCompany.TextAlign = ContentAlignment.MiddleRight;
            this.lbBeginDateSep.AutoSize = true;
            this.lbBeginDateSep.Font = new Font("Verdana", 8.25f);
            this.lbBeginDateSep.Location = new Point(0x7c, 0x29);
            this.lbBeginDateSep.Name = "lbBeginDateSep";
            this.lbBeginDateSep.Size = new Size(12, 13);
            this.lbBeginDateSep.TabIndex = 0xbc;
            this.lbBeginDateSep.Tag = "";
            this.lbBeginDateSep.Text = "/";
            this.lbBeginDateSep.TextAlign = ContentAlignment.MiddleRight;
            this.lstBatchs.CheckBoxes = true;
            this.lstBatchs.Columns.AddRange(new ColumnHeader[] { this.clCompany, this.clBeginDate, this.clEndDate, this.clDocType, this.clStatus, this.clTotDocs, this.clTotValue, this.clDowPerc });
            this.lstBatchs.Dock = DockStyle.Fill;
            this.lstBatchs.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lstBatchs.FullRowSelect = true;
            this.lstBatchs.HideSelection = false;
            this.lstBatchs.Location = new Point(0, 0x19);
            this.lstBatchs.MultiSelect = false;
            this.lstBatchs.Name = "lstBatchs";
            this.lstBatchs.Size = new Size(890, 0x158);
            this.lstBatchs.TabIndex = 6;
            this.lstBatchs.UseCompatibleStateImageBehavior = false;
            this.lstBatchs.View = View.Details;
            this.lstBatchs.ColumnReordered += new ColumnReorderedEventHandler(this.lstBatchs_ColumnReordered);
            this.lstBatchs.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.lstBatchs_ColumnWidthChanged);
            this.clCompany.Text = "Empresa";
            this.clCompany.Width = 0xf7;
            this.clBeginDate.Text = "Dt.Início";
            this.clBeginDate.TextAlign = HorizontalAlignment.Center;
            this.clBeginDate.Width = 0x4e;
            this.clEndDate.Text = "Dt.Fim";
            this.clEndDate.TextAlign = HorizontalAlignment.Center;
            this.clEndDate.Width = 0x53;
            this.clDocType.Text = "Tipo";
            this.clDocType.TextAlign = HorizontalAlignment.Center;
            this.clDocType.Width = 50;
            this.clStatus.Text = "Status do processamento";
            this.clStatus.Width = 220;
            this.clTotDocs.Text = "Docs";
            this.clTotDocs.TextAlign = HorizontalAlignment.Right;
            this.clTotDocs.Width = 90;
            this.clTotValue.Text = "Valor";
            this.clTotValue.TextAlign = HorizontalAlignment.Right;
            this.clTotValue.Width = 90;
            this.clDowPerc.Text = "Download";
            this.clDowPerc.TextAlign = HorizontalAlignment.Center;
            this.toolStrip1.Font = new Font("Verdana", 8.25f);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripSeparator3, this.tsbRefreshLocal, this.toolStripSeparator2, this.tsbSupport, this.toolStripSeparator1, this.tsbTasks, this.toolStripSeparator4, this.tsbChannels, this.toolStripSeparator5 });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(890, 0x19);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 0x19);
            this.tsbRefreshLocal.Font = new Font("Verdana", 8.25f);
            this.tsbRefreshLocal.Image = Resources.image_refresh;
            this.tsbRefreshLocal.ImageTransparentColor = Color.Magenta;
            this.tsbRefreshLocal.Name = "tsbRefreshLocal";
            this.tsbRefreshLocal.Size = new Size(0x4d, 0x16);
            this.tsbRefreshLocal.Text = "Atualizar";
            this.tsbRefreshLocal.Click += new EventHandler(this.tsbRefreshLocal_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 0x19);
            this.tsbSupport.Image = Resources.image_support;
            this.tsbSupport.ImageTransparentColor = Color.Magenta;
            this.tsbSupport.Name = "tsbSupport";
            this.tsbSupport.Size = new Size(0x48, 0x16);
            this.tsbSupport.Text = "Suporte";
            this.tsbSupport.Click += new EventHandler(this.tsbSupport_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 0x19);
            this.tsbTasks.Image = Resources.image_schedule;
            this.tsbTasks.ImageTransparentColor = Color.Magenta;
            this.tsbTasks.Name = "tsbTasks";
            this.tsbTasks.Size = new Size(0x81, 0x16);
            this.tsbTasks.Text = "Gerenciar Tarefas";
            this.tsbTasks.Click += new EventHandler(this.tsbTasks_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 0x19);
            this.tsbChannels.Image = Resources.image_process_done;
            this.tsbChannels.ImageTransparentColor = Color.Magenta;
            this.tsbChannels.Name = "tsbChannels";
            this.tsbChannels.Size = new Size(0xa5, 0x16);
            this.tsbChannels.Tag = "#HIDE_IN_SYSTEM";
            this.tsbChannels.Text = "Canais de Comunicação";
            this.tsbChannels.ToolTipText = "Definir Canais de Comunicação";
            this.tsbChannels.Click += new EventHandler(this.tsbChannels_Click);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 0x19);
            base.AutoScaleDimensions = new SizeF(7f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x45f, 0x229);
            base.Controls.Add(this.splitMain);
            base.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmScanManager";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Zentrix - Gerenciador de busca de documentos do passado";
            base.Load += new EventHandler(this.frmScanManager_Load);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize) this.splitMain).EndInit();
            this.splitMain.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((ISupportInitialize) this.picFreeDoubt).EndInit();
            ((ISupportInitialize) this.pictureBox4).EndInit();
            ((ISupportInitialize) this.pictureBox3).EndInit();
            ((ISupportInitialize) this.pictureBox1).EndInit();
            ((ISupportInitialize) this.pictureBox2).EndInit();
            this.splitList.Panel1.ResumeLayout(false);
            this.splitList.Panel2.ResumeLayout(false);
            this.splitList.Panel2.PerformLayout();
            ((ISupportInitialize) this.splitList).EndInit();
            this.splitList.ResumeLayout(false);
            this.pnEmailData.ResumeLayout(false);
            this.pnPastScanContract.ResumeLayout(false);
            this.pnPastScanContract.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.pnPastScanPrice.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the commercial contact address with the system's mailto handler.
        /// </summary>
        private void lbkComercialEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with a mailto target hands it to whatever program the shell associates
            // with that scheme.
            Process process = new Process {
                StartInfo = { FileName = "mailto:comercial@zentrix.example" }
            };
            try
            {
                // When no mailto handler is registered, Start throws and the click does nothing.
                process.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each of these links passes a URL and two names to clsHelpService.funcOpenUrl, which
        /// decides how the page is opened.
        /// </summary>
        private void lkbContract_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsHelpService.funcOpenUrl("https://app.zentrix.example/contract/pastscan_service", "pastscan_contract", this, "pastscan_contract");
        }

        private void lkbFaq_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsHelpService.funcOpenUrl("https://suporte.zentrix.example/portal/pt/kb/articles/busca-na-sefaz", "pastscan_faq", this, "pastscan_faq");
        }

        private void lkbPriceTable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsHelpService.funcOpenUrl("https://app.zentrix.example/pastscanprice/price", "pastscan_price_table", this, "pastscan_price_table");
        }

        /// <summary>
        /// Works like the commercial email link, with the support address.
        /// </summary>
        private void lkbSupportEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process process = new Process {
                StartInfo = { FileName = "mailto:suporte@zentrix.example" }
            };
            try
            {
                // When no mailto handler is registered, Start throws and the click does nothing.
                process.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the new display position of a column each time the user drags it to another place.
        /// </summary>
        private void lstBatchs_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            ListView lv = (ListView) sender;
            // Mono also raises these events while InitializeComponent sets the columns: only the
            // user's changes, on the list shown, are saved.
            if (lv == null || !lv.IsHandleCreated)
            {
                return;
            }
            int columnIndex = e.Header.Index;
            // The key uses the header's fixed Index and stores its new display position, for
            // example "lstBatchs-Order3" holding "1".
            clsFunction.funcSetRegisterValue(string.Format("{0}-Order{1}", lv.Name, columnIndex), e.NewDisplayIndex.ToString(), false);
        }

        /// <summary>
        /// Saves a column's width each time it changes once the list's handle exists.
        /// </summary>
        private void lstBatchs_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            ListView lv = (ListView) sender;
            if (lv == null || !lv.IsHandleCreated)
            {
                return;
            }
            int columnIndex = e.ColumnIndex;
            // The width is stored per column index under a key such as "lstBatchs-Index2".
            clsFunction.funcSetRegisterValue(string.Format("{0}-Index{1}", lv.Name, columnIndex), lv.Columns[columnIndex].Width.ToString(), false);
        }

        /// <summary>
        /// Opens the channel manager modally, only after the CHANNEL-MANAGER access check passes.
        /// The form is disposed once it closes.
        /// </summary>
        private async void tsbChannels_Click(object sender, EventArgs e)
        {
            if (!(await clsScreenGeral.funcHasAccessAsync("CHANNEL-MANAGER", true)))
            {
                return;
            }
            frmChannelManager form = new frmChannelManager(string.Empty);
            form.ShowDialog(this);
            form.Dispose();
        }

        /// <summary>
        /// The only caller that asks funcLoadBatchsAsync to sync with the service before reloading.
        /// </summary>
        private void tsbRefreshLocal_Click(object sender, EventArgs e)
        {
            this.funcLoadBatchsAsync(true);
        }

        /// <summary>
        /// Chooses between two support forms by the feature type of the support-priority feature,
        /// then shows the chosen one modally.
        /// </summary>
        private async void tsbSupport_Click(object sender, EventArgs e)
        {
            clsFeatureService service = new clsFeatureService();
            string varFeatExtId = clsFeatureService.consSupportPriority;
            string featType = await service.funcGetFeatTypeAsync(varFeatExtId, true);
            Form varfrmHelpSupport;
            // A feature type containing "LOCK" opens the free support form. Any other type opens
            // the paid one.
            if (featType.Contains("LOCK"))
            {
                varfrmHelpSupport = new frmHelpSupportFree();
            }
            else
            {
                varfrmHelpSupport = new frmHelpSupportPayed();
            }
            // The click counter is raised before the form opens, so it counts every click whether
            // or not the form is used.
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS", false);
            varfrmHelpSupport.ShowDialog(this);
            varfrmHelpSupport.Dispose();
        }

        /// <summary>
        /// Opens the task manager only after access check for TASK-MANAGER with VIEW passes.
        /// </summary>
        private async void tsbTasks_Click(object sender, EventArgs e)
        {
            if (!(await clsScreenGeral.funcHasAccessAsync("TASK-MANAGER", "VIEW", true)))
            {
                return;
            }
            frmTaskManager form = new frmTaskManager(false);
            form.ShowDialog(this);
            form.Dispose();
        }

        /// <summary>
        /// Asks for confirmation when the begin year is before 2015, e.g. "2014" prompts and "2016"
        /// does not. e.Cancel is never set, so focus always moves on, whichever answer is given.
        /// </summary>
        private void txBeginDateYear_Validating(object sender, CancelEventArgs e)
        {
            // This compares strings, so any text ordering before "2015", including a shorter value
            // such as "201", triggers the prompt. Answering No puts back 2015.
            if (this.txBeginDateYear.Text.CompareTo("2015") < 0)
            {
                string message = "Atenção. A BUSCA É 100% EFETIVA A PARTIR DE 01/2015." + Environment.NewLine + Environment.NewLine + "A Zentrix até consegue buscar na SEFAZ documentos emitidos" + Environment.NewLine + "com data inferior, entretanto NÃO HÁ COMO GARANTIR que" + Environment.NewLine + "serão retornados 100% das documentos emitidos contra o CNPJ." + Environment.NewLine + Environment.NewLine;
                message = message + "Tem certeza que deseja manter o ano de " + this.txBeginDateYear.Text + " ?";
                if (MessageBox.Show(this, message, "Pergunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    this.txBeginDateYear.Text = "2015";
                }
            }
        }
    }
}
