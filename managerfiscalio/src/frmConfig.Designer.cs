using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace manager.fiscal.io
{
    partial class frmConfig
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region [LAYOUT]
        /// <summary>
        /// Puts a control on its parent with its position, size and text; the tab order follows
        /// the order of the calls. Lists are drop-down lists.
        /// </summary>
        private void funcAddControl(Control pParent, Control pControl, int pX, int pY, int pW, int pH, string pText = null)
        {
            pControl.Location = new Point(pX, pY);
            pControl.Size = new Size(pW, pH);
            if (pText != null) pControl.Text = pText;
            pControl.TabIndex = pParent.Controls.Count;
            if (pControl is ComboBox) ((ComboBox)pControl).DropDownStyle = ComboBoxStyle.DropDownList;
            pParent.Controls.Add(pControl);
        }

        private void funcAddTitle(Control pParent, Label pLabel, int pX, int pY, int pW, string pText)
        {
            pLabel.Font = new Font(Font, FontStyle.Bold);
            funcAddControl(pParent, pLabel, pX, pY, pW, 17, pText);
        }

        /// <summary>
        /// A grey separator line.
        /// </summary>
        private void funcAddLine(Control pParent, Label pLabel, int pX, int pY, int pW)
        {
            pLabel.BackColor = Color.FromArgb(224, 224, 224);
            funcAddControl(pParent, pLabel, pX, pY, pW, 1, "");
        }

        private void funcAddNumeric(Control pParent, NumericUpDown pNumeric, int pX, int pY, int pMax, int pValue, int pMin = 0)
        {
            pNumeric.Minimum = pMin;
            pNumeric.Maximum = pMax;
            pNumeric.Value = pValue;
            funcAddControl(pParent, pNumeric, pX, pY, 70, 21, pValue.ToString());
        }

        private void funcAddTab(TabControl pParent, TabPage pTab, string pName, string pText)
        {
            pTab.Name = pName;
            pTab.Text = pText;
            pTab.Padding = new Padding(3);
            pTab.UseVisualStyleBackColor = true;
            pParent.TabPages.Add(pTab);
        }

        private static void funcReadOnly(params TextBox[] pTextBoxes)
        {
            foreach (TextBox varTextBox in pTextBoxes) varTextBox.ReadOnly = true;
        }
        #endregion

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmConfig));

            pnForm = new Panel(); pnTitleBar = new Panel(); pnContent = new Panel(); picTitleBar = new PictureBox(); lbTitleBar = new Label();
            btHelp = new Button(); btClose = new Button(); btSalvar = new Button(); btCancelar = new Button(); btChanges = new Button(); lbStatusSave = new Label();
            tabData = new TabControl(); ImgLibrary01 = new ImageList(components); ImgLibrary02 = new ImageList(components); toolTipInfAdd = new ToolTip(components);
            // Proxy e banco de dados
            tabProxy = new TabPage(); label5 = new Label(); lbProxyAddress = new Label(); txProxyAddress = new TextBox(); lbProxyPort = new Label(); txProxyPort = new TextBox();
            lbUserID = new Label(); txUserID = new TextBox(); lbSenha = new Label(); txSenha = new TextBox(); lbDominio = new Label(); txDominio = new TextBox();
            ckProxyNotForLocal = new CheckBox(); ckProxyNotWin = new CheckBox(); btInternet = new Button(); label2 = new Label(); label4 = new Label();
            tabDatabase = new TabControl(); tabLocalBase = new TabPage(); tabServerBase = new TabPage(); lbLocalAdvise = new Label();
            lbDbaFilePath = new Label(); txDbaFilePath = new TextBox(); lbXmlFilePath = new Label(); txXmlFilePath = new TextBox(); ckDbaFileStore01 = new CheckBox();
            lbDbaServer = new Label(); txDbaServer = new TextBox(); lbDbaPort = new Label(); txDbaPort = new TextBox(); lbDbaName = new Label(); txDbaName = new TextBox();
            lbDbaService = new Label(); txDbaService = new TextBox(); lbFtp_UserId = new Label(); txDbaUserId = new TextBox(); lbFtp_Password = new Label(); txDbaPassword = new TextBox();
            label17 = new Label(); txDbaConStr = new TextBox(); lbDbaFileStore = new Label(); txDbaFileStore = new Label(); ckDbaFileStore02 = new CheckBox();
            btDbaTest = new Button(); btDbaConStr = new Button(); btDbaWizard = new Button(); btServerManager = new Button();
            // Opções
            tabOption = new TabPage(); label16 = new Label(); ckbInfoAddXmlNFe = new CheckBox(); ckShowRepSum = new CheckBox(); ckDisableReportOrderBy = new CheckBox();
            ckShowRegFields = new CheckBox(); ckComplementaryPdf = new CheckBox(); ckbEmitDocInb = new CheckBox(); label11 = new Label();
            lbSearchTermCounter01 = new Label(); txSearchTermCounter = new NumericUpDown(); label8 = new Label(); txRoundQtd = new NumericUpDown(); label1 = new Label(); txRoundValue = new NumericUpDown();
            lbUnitValueType = new Label(); cbUnitValueType = new ComboBox(); label26 = new Label(); label43 = new Label(); cbViewerPDFType = new ComboBox();
            ckDbaQueryLimit = new CheckBox(); lbDbaQueryDtInt = new Label(); cbDbaQueryDtInt = new ComboBox(); lbDbaQuery01 = new Label();
            panel1 = new Panel(); label3 = new Label(); ckbNotAutoStartup = new CheckBox(); ckNotShowFirstAct = new CheckBox(); ckbNotAutAddFilial = new CheckBox(); ckbNotFilterByClick = new CheckBox();
            label12 = new Label(); lbFilialDefault = new Label(); txFilialDefault = new TextBox(); btFilialDefault = new Button(); label7 = new Label(); label13 = new Label();
            label9 = new Label(); ckNotExportWithoutJurVal = new CheckBox(); label10 = new Label(); label27 = new Label();
            // EDI Proceda
            tabEdiProc = new TabPage(); panel2 = new Panel(); label23 = new Label(); label24 = new Label();
            lbDocOutFreightValue = new Label(); txDocOutFreightValue = new TextBox(); lbDocOutFreightWgtVol = new Label(); txDocOutFreightWgtVol = new TextBox();
            lbDocOutEdiWeight = new Label(); txDocOutEdiWeight = new TextBox(); lbDocOutItrValue = new Label(); txDocOutItrValue = new TextBox();
            lbDocOutAdemeValue = new Label(); txDocOutAdemeValue = new TextBox(); lbDocOutTollValue = new Label(); txDocOutTollValue = new TextBox();
            lbDocOutDispatchValue = new Label(); txDocOutDispatchValue = new TextBox(); lbDocOutSecCatValue = new Label(); txDocOutSecCatValue = new TextBox();
            lbDocOutOtherExpValue = new Label(); txDocOutOtherExpValue = new TextBox(); label14 = new Label(); txtDocOutVolume = new TextBox();
            lbOutNetWeight = new Label(); txtOutNetWeight = new TextBox(); lbOutGrossWeight = new Label(); txtOutGrossWeight = new TextBox();
            lbAmount = new Label(); txtAmountValue = new TextBox(); label44 = new Label(); label46 = new Label();
            // Plugins
            tabPlugin = new TabPage(); tbOutDocData = new ToolStrip(); tsbPlugRefresh = new ToolStripButton(); toolStripSeparator2 = new ToolStripSeparator();
            tsbPlugInsert = new ToolStripButton(); toolStripSeparator24 = new ToolStripSeparator(); tsbPlugDelete = new ToolStripButton();
            lsvPlugList = new ObjectListView(); olvplName = new OLVColumn(); olvplVersion = new OLVColumn(); olvplAuthor = new OLVColumn();
            lbPlugDescription = new Label(); lbPlugDetail = new Label();
            // Avançado
            tabAdvanced = new TabPage(); label15 = new Label(); lbServerThreadPrior = new Label(); cbServerThreadPrior = new ComboBox(); lbClientThreadPrior = new Label(); cbClientThreadPrior = new ComboBox();
            lbParallelProcess = new Label(); cbParallelProcess = new ComboBox(); lbParallelThreads = new Label(); txParallelThreads = new NumericUpDown();
            lbTaskRunInterval01 = new Label(); txTaskRunInterval = new NumericUpDown(); lbTaskRunInterval02 = new Label();
            lbCommandTimeout01 = new Label(); txCommandTimeout = new NumericUpDown(); lbCommandTimeout02 = new Label(); label45 = new Label(); txSqlParamLimit = new NumericUpDown();
            label35 = new Label(); txRequestTimeout = new NumericUpDown(); label36 = new Label(); lbLoggerType = new Label(); cbLoggerType = new ComboBox(); ckbActiveNsuTracer = new CheckBox();
            label20 = new Label(); label18 = new Label(); btCheckUpdates = new Button(); btConfigUpdates = new Button(); label21 = new Label(); label29 = new Label();
            lkbAuthManager = new LinkLabel(); lkbChangeManger = new LinkLabel();
            label19 = new Label(); label22 = new Label(); cbTimerScan = new ComboBox(); lbDFeScanChannel = new Label(); cbDFeScanChannel = new ComboBox(); label32 = new Label();
            ckNFeInScanChannel = new CheckBox(); ckCTeInScanChannel = new CheckBox(); ckMDFeInScanChannel = new CheckBox(); ckNFSeInScanChannel = new CheckBox();
            label39 = new Label(); txDFeScanBegin = new MaskedTextBox(); lbScanPeriod02 = new Label(); txDFeScanEndOf = new MaskedTextBox(); label40 = new Label();
            ckNotScanNsuSeq = new CheckBox(); ckGetMDFeLinked = new CheckBox(); ckbNotStatusQuery = new CheckBox(); ckScanWinCert = new CheckBox(); label41 = new Label();
            label33 = new Label(); txTimesManifest = new NumericUpDown(); label34 = new Label(); lbCFeSatInterval01 = new Label(); txCFeSatInterval = new NumericUpDown(); lbCFeSatInterval02 = new Label();
            label42 = new Label(); label37 = new Label(); label38 = new Label(); label25 = new Label();
            // Exportação
            tabExport = new TabPage(); lbExportCfops = new Label(); lbDirMainCfop = new Label(); txDirMainCfop = new TextBox(); label28 = new Label(); txIndirMainCfop = new TextBox();
            lbDirRemeCfop = new Label(); txDirRemeCfop = new TextBox(); lbIndRemeCfop = new Label(); txIndRemeCfop = new TextBox(); lbWarning02 = new Label(); lbExpSep01 = new Label();
            lbScanComex = new Label(); ckSiscomexIsActive = new CheckBox(); lbSiscomexProfile = new Label(); cbSiscomexProfile = new ComboBox(); ckExpQueryDueData = new CheckBox();
            ckExpDowAutoNFe = new CheckBox(); lbSiscomexEmailAlert = new Label(); txSiscomexEmailAlert = new TextBox(); lbExpSep02 = new Label(); lbCertificate = new Label();
            rdbCertificA1Win = new RadioButton(); rdbCertificA3Win = new RadioButton(); pnCertificA1Win = new Panel(); lbCertA1Win = new Label(); cbCertA1Win = new ComboBox();
            btnRefresh = new PictureBox(); lkbCertA1Import = new LinkLabel(); pnCertificA3Win = new Panel(); lbCertA3Info = new Label(); lbExpSep03 = new Label();
            label6 = new Label(); dataGridDeadLines = new DataGridView(); colScope = new DataGridViewComboBoxColumn(); colNome = new DataGridViewTextBoxColumn();
            colNCM = new DataGridViewTextBoxColumn(); colAlerta = new DataGridViewTextBoxColumn(); colDeadLine = new DataGridViewTextBoxColumn();
            label30 = new Label(); label31 = new Label(); lbExpSep04 = new Label(); lbExpSep05 = new Label(); lbExpSep06 = new Label(); lbExpSep07 = new Label();

            SuspendLayout();
            Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ImgLibrary01.ColorDepth = ImgLibrary02.ColorDepth = ColorDepth.Depth32Bit;
            ImgLibrary01.Images.Add(Resources.image_configuration);
            ImgLibrary02.Images.Add(Resources.image_add_object);

            #region [FORM AND TITLE BAR]
            pnForm.BorderStyle = BorderStyle.FixedSingle;
            pnForm.Dock = DockStyle.Fill;
            pnTitleBar.BackColor = Color.White;
            funcAddControl(pnForm, pnTitleBar, 0, 0, 798, 31);
            funcAddControl(pnForm, pnContent, 6, 34, 786, 562);
            picTitleBar.Image = Resources.image_configuration;
            picTitleBar.SizeMode = PictureBoxSizeMode.StretchImage;
            funcAddControl(pnTitleBar, picTitleBar, 7, 6, 18, 18);
            lbTitleBar.Font = new Font("Verdana", 8.25F, FontStyle.Bold);
            lbTitleBar.TextAlign = ContentAlignment.MiddleLeft;
            funcAddControl(pnTitleBar, lbTitleBar, 32, 5, 600, 20, "Configurações");
            lbTitleBar.MouseDown += new MouseEventHandler(lbTitleBar_MouseDown);
            btHelp.FlatStyle = btClose.FlatStyle = FlatStyle.Flat;
            btHelp.FlatAppearance.BorderSize = btClose.FlatAppearance.BorderSize = 0;
            btHelp.BackgroundImage = Resources.image_form_help;
            btHelp.BackgroundImageLayout = ImageLayout.Center;
            funcAddControl(pnTitleBar, btHelp, 690, 3, 75, 24);
            btHelp.Click += new EventHandler(btHelp_Click);
            btClose.Image = Resources.image_screen_close;
            funcAddControl(pnTitleBar, btClose, 768, 2, 26, 24);
            btClose.Click += new EventHandler(btClose_Click);

            funcAddControl(pnContent, tabData, 0, 0, 786, 515);
            funcAddControl(pnContent, btChanges, 0, 525, 120, 30, "Alterações");
            btChanges.Image = Resources.image_changes;
            btChanges.ImageAlign = ContentAlignment.MiddleLeft;
            btChanges.Click += new EventHandler(btChanges_Click);
            funcAddControl(pnContent, lbStatusSave, 130, 533, 440, 17, "");
            funcAddControl(pnContent, btSalvar, 584, 525, 98, 30, "&Salvar");
            btSalvar.Click += new EventHandler(btSalvar_Click);
            funcAddControl(pnContent, btCancelar, 688, 525, 98, 30, "&Cancelar");
            btCancelar.Click += new EventHandler(btCancelar_Click);
            #endregion

            #region [PROXY AND DATABASE]
            funcAddTab(tabData, tabProxy, "tabProxy", "Conexão e banco de dados");
            funcAddTitle(tabProxy, label5, 10, 10, 400, "Proxy de Internet");
            funcAddControl(tabProxy, lbProxyAddress, 15, 40, 90, 17, "Endereço:");
            funcAddControl(tabProxy, txProxyAddress, 110, 37, 300, 21);
            funcAddControl(tabProxy, lbProxyPort, 425, 40, 45, 17, "Porta:");
            funcAddControl(tabProxy, txProxyPort, 475, 37, 70, 21);
            funcAddControl(tabProxy, lbUserID, 15, 67, 90, 17, "Usuário:");
            funcAddControl(tabProxy, txUserID, 110, 64, 200, 21);
            funcAddControl(tabProxy, lbSenha, 325, 67, 50, 17, "Senha:");
            txSenha.PasswordChar = txDbaPassword.PasswordChar = '*';
            funcAddControl(tabProxy, txSenha, 380, 64, 165, 21);
            funcAddControl(tabProxy, lbDominio, 15, 94, 90, 17, "Domínio:");
            funcAddControl(tabProxy, txDominio, 110, 91, 200, 21);
            funcAddControl(tabProxy, ckProxyNotForLocal, 110, 118, 435, 20, "Não usar o proxy para endereços locais");
            funcAddControl(tabProxy, ckProxyNotWin, 110, 140, 435, 20, "Não usar o proxy configurado no Windows");
            funcAddControl(tabProxy, btInternet, 600, 35, 160, 30, "Testar Internet");
            btInternet.Click += new EventHandler(btInternet_Click);
            funcAddLine(tabProxy, label2, 10, 170, 750);
            funcAddTitle(tabProxy, label4, 10, 180, 400, "Banco de dados em uso");
            funcAddControl(tabProxy, tabDatabase, 10, 200, 600, 270);
            funcAddTab(tabDatabase, tabLocalBase, "tabLocalBase", "Base local");
            funcAddTab(tabDatabase, tabServerBase, "tabServerBase", "Servidor de banco de dados");
            funcAddControl(tabLocalBase, lbLocalAdvise, 10, 10, 570, 34, "A base local atende somente este computador. Para usar o programa em rede, leve os dados para um servidor de banco de dados (Bancos de dados).");
            funcAddControl(tabLocalBase, lbDbaFilePath, 10, 53, 120, 17, "Banco de dados:");
            funcAddControl(tabLocalBase, txDbaFilePath, 135, 50, 445, 21);
            funcAddControl(tabLocalBase, lbXmlFilePath, 10, 80, 120, 17, "Pasta de dados:");
            funcAddControl(tabLocalBase, txXmlFilePath, 135, 77, 445, 21);
            funcAddControl(tabLocalBase, ckDbaFileStore01, 135, 105, 445, 20, "Guardar os arquivos XML no banco de dados");
            funcAddControl(tabServerBase, lbDbaServer, 10, 13, 90, 17, "Servidor:");
            funcAddControl(tabServerBase, txDbaServer, 105, 10, 250, 21);
            funcAddControl(tabServerBase, lbDbaPort, 370, 13, 50, 17, "Porta:");
            funcAddControl(tabServerBase, txDbaPort, 425, 10, 80, 21);
            funcAddControl(tabServerBase, lbDbaName, 10, 40, 90, 17, "Banco:");
            funcAddControl(tabServerBase, txDbaName, 105, 37, 250, 21);
            funcAddControl(tabServerBase, lbDbaService, 370, 40, 50, 17, "SID:");
            funcAddControl(tabServerBase, txDbaService, 425, 37, 150, 21);
            funcAddControl(tabServerBase, lbFtp_UserId, 10, 67, 90, 17, "Usuário:");
            funcAddControl(tabServerBase, txDbaUserId, 105, 64, 250, 21);
            funcAddControl(tabServerBase, lbFtp_Password, 370, 67, 50, 17, "Senha:");
            funcAddControl(tabServerBase, txDbaPassword, 425, 64, 150, 21);
            funcAddControl(tabServerBase, label17, 10, 94, 90, 17, "Conexão:");
            funcAddControl(tabServerBase, txDbaConStr, 105, 91, 470, 21);
            funcAddControl(tabServerBase, lbDbaFileStore, 10, 121, 90, 17, "Arquivos XML:");
            funcAddControl(tabServerBase, txDbaFileStore, 105, 121, 470, 17);
            funcAddControl(tabServerBase, ckDbaFileStore02, 105, 145, 470, 20, "Guardar os arquivos XML no servidor de banco de dados");
            funcReadOnly(txDbaFilePath, txXmlFilePath, txDbaServer, txDbaPort, txDbaName, txDbaService, txDbaUserId, txDbaPassword, txDbaConStr);
            ckDbaFileStore01.CheckedChanged += new EventHandler(ckDbaFileStore_CheckedChanged);
            ckDbaFileStore02.CheckedChanged += new EventHandler(ckDbaFileStore_CheckedChanged);
            funcAddControl(tabProxy, btDbaTest, 620, 222, 140, 30, "Testar conexão");
            btDbaTest.Click += new EventHandler(btDbaTest_Click);
            funcAddControl(tabProxy, btDbaConStr, 620, 257, 140, 30, "Editar conexão");
            btDbaConStr.Click += new EventHandler(btDbaConStr_Click);
            funcAddControl(tabProxy, btDbaWizard, 620, 292, 140, 30, "Bancos de dados");
            funcAddControl(tabProxy, btServerManager, 620, 327, 140, 30, "Servidores");
            btDbaWizard.Click += new EventHandler(btDbaWizard_Click);
            btServerManager.Click += new EventHandler(btServerManager_Click);
            #endregion

            #region [OPTIONS]
            funcAddTab(tabData, tabOption, "tabOption", "Opções");
            funcAddTitle(tabOption, label16, 10, 10, 370, "Consultas e relatórios");
            funcAddControl(tabOption, ckbInfoAddXmlNFe, 15, 33, 370, 20, "Mostrar as informações adicionais da NF-e");
            toolTipInfAdd.SetToolTip(ckbInfoAddXmlNFe, "Mostra nas consultas as informações complementares (infAdic) do XML da NF-e.");
            funcAddControl(tabOption, ckShowRepSum, 15, 55, 370, 20, "Mostrar os totais nos relatórios");
            funcAddControl(tabOption, ckDisableReportOrderBy, 15, 77, 370, 20, "Não ordenar os relatórios");
            funcAddControl(tabOption, ckShowRegFields, 15, 99, 370, 20, "Mostrar os campos da escrituração");
            funcAddControl(tabOption, ckComplementaryPdf, 15, 121, 370, 20, "Gerar o PDF das notas complementares");
            funcAddControl(tabOption, ckbEmitDocInb, 15, 143, 370, 20, "Mostrar nas entradas as notas emitidas pela empresa");
            funcAddLine(tabOption, label11, 10, 170, 370);
            funcAddControl(tabOption, lbSearchTermCounter01, 15, 181, 240, 17, "Caracteres mínimos da pesquisa:");
            funcAddNumeric(tabOption, txSearchTermCounter, 260, 178, 100, 3);
            funcAddControl(tabOption, label8, 15, 208, 240, 17, "Casas decimais das quantidades:");
            funcAddNumeric(tabOption, txRoundQtd, 260, 205, 10, 4);
            funcAddControl(tabOption, label1, 15, 235, 240, 17, "Casas decimais dos valores:");
            funcAddNumeric(tabOption, txRoundValue, 260, 232, 10, 2);
            funcAddControl(tabOption, lbUnitValueType, 15, 262, 120, 17, "Valor unitário:");
            funcAddControl(tabOption, cbUnitValueType, 140, 259, 190, 21);
            funcAddLine(tabOption, label26, 10, 287, 370);
            funcAddControl(tabOption, label43, 15, 296, 120, 17, "Abrir PDF com:");
            funcAddControl(tabOption, cbViewerPDFType, 140, 293, 190, 21);
            funcAddControl(tabOption, ckDbaQueryLimit, 15, 322, 365, 20, "Limitar as consultas a um período");
            funcAddControl(tabOption, lbDbaQueryDtInt, 35, 348, 100, 17, "Período:");
            funcAddControl(tabOption, cbDbaQueryDtInt, 140, 345, 190, 21);
            funcAddControl(tabOption, lbDbaQuery01, 15, 372, 365, 30, "As consultas mostram os documentos do período, contado de hoje para trás.");
            funcAddControl(tabOption, panel1, 400, 10, 370, 460);
            funcAddTitle(panel1, label3, 0, 0, 360, "Inicialização e empresas");
            funcAddControl(panel1, ckbNotAutoStartup, 5, 23, 355, 20, "Não iniciar o programa com o Windows");
            funcAddControl(panel1, ckNotShowFirstAct, 5, 45, 355, 20, "Não mostrar os primeiros passos");
            funcAddControl(panel1, ckbNotAutAddFilial, 5, 67, 355, 20, "Não incluir as empresas automaticamente");
            funcAddControl(panel1, ckbNotFilterByClick, 5, 89, 355, 20, "Não filtrar ao clicar na empresa");
            funcAddLine(panel1, label12, 0, 117, 360);
            funcAddControl(panel1, lbFilialDefault, 5, 127, 200, 17, "Empresa padrão:");
            txFilialDefault.ReadOnly = true;
            funcAddControl(panel1, txFilialDefault, 5, 147, 300, 21);
            funcAddControl(panel1, btFilialDefault, 310, 146, 40, 23, "...");
            btFilialDefault.Click += new EventHandler(btFilialDefault_Click);
            funcAddControl(panel1, label7, 5, 173, 355, 30, "A empresa já escolhida ao abrir as consultas.");
            funcAddLine(panel1, label13, 0, 207, 360);
            funcAddTitle(panel1, label9, 0, 217, 360, "Canais de comunicação");
            funcAddControl(panel1, ckNotExportWithoutJurVal, 5, 240, 355, 34, "Exportar os XMLs aprovados sem exigir a validade jurídica");
            funcAddControl(panel1, label10, 5, 278, 355, 30, "Vale para os canais que exportam somente os XMLs aprovados.");
            funcAddLine(panel1, label27, 0, 312, 360);
            #endregion

            #region [EDI PROCEDA]
            funcAddTab(tabData, tabEdiProc, "tabEdiProc", "EDI Proceda");
            panel2.Dock = DockStyle.Fill;
            panel2.AutoScroll = true;
            tabEdiProc.Controls.Add(panel2);
            funcAddTitle(panel2, label23, 10, 10, 750, "Valores do arquivo EDI Proceda dos documentos de saída");
            funcAddControl(panel2, label24, 10, 32, 750, 30, "Informe a tag do XML de onde vem cada valor; vazio usa o valor do próprio documento.");
            Control[] varEdiFields = {
                lbDocOutFreightValue, txDocOutFreightValue, lbDocOutFreightWgtVol, txDocOutFreightWgtVol, lbDocOutEdiWeight, txDocOutEdiWeight,
                lbDocOutItrValue, txDocOutItrValue, lbDocOutAdemeValue, txDocOutAdemeValue, lbDocOutTollValue, txDocOutTollValue,
                lbDocOutDispatchValue, txDocOutDispatchValue, lbDocOutSecCatValue, txDocOutSecCatValue, lbDocOutOtherExpValue, txDocOutOtherExpValue,
                label14, txtDocOutVolume, lbOutNetWeight, txtOutNetWeight, lbOutGrossWeight, txtOutGrossWeight, lbAmount, txtAmountValue };
            string[] varEdiTexts = { "Valor do frete:", "Frete peso/volume:", "Peso:", "Valor do ITR:", "Valor ADEME:", "Valor do pedágio:", "Valor do despacho:",
                "Valor SEC/CAT:", "Outras despesas:", "Volumes:", "Peso líquido:", "Peso bruto:", "Valor total:" };
            for (int i = 0; i < varEdiTexts.Length; i++)
            {
                int varX = i < 7 ? 15 : 400, varY = 72 + 27 * (i % 7);
                funcAddControl(panel2, varEdiFields[2 * i], varX, varY + 3, 180, 17, varEdiTexts[i]);
                funcAddControl(panel2, varEdiFields[2 * i + 1], varX + 185, varY, 170, 21);
            }
            funcAddLine(panel2, label44, 10, 268, 750);
            funcAddControl(panel2, label46, 10, 276, 750, 30, "Os valores entram nos arquivos CONEMB e DOCCOB gerados pelos canais de saída.");
            #endregion

            #region [PLUGINS]
            funcAddTab(tabData, tabPlugin, "tabPlugin", "Plugins");
            tsbPlugRefresh.Text = "Atualizar";
            tsbPlugRefresh.Image = Resources.image_refresh;
            tsbPlugRefresh.Click += new EventHandler(tsbPlugRefresh_Click);
            tsbPlugInsert.Text = "Adicionar";
            tsbPlugInsert.Image = Resources.image_add_object;
            tsbPlugInsert.Click += new EventHandler(tsbPlugInsert_Click);
            tsbPlugDelete.Text = "Remover";
            tsbPlugDelete.Image = Resources.image_delete_object;
            tsbPlugDelete.Click += new EventHandler(tsbPlugDelete_Click);
            tbOutDocData.GripStyle = ToolStripGripStyle.Hidden;
            tbOutDocData.Items.AddRange(new ToolStripItem[] { tsbPlugRefresh, toolStripSeparator2, tsbPlugInsert, toolStripSeparator24, tsbPlugDelete });
            tabPlugin.Controls.Add(tbOutDocData);
            olvplName.AspectName = "PlugName";
            olvplName.Text = "Plugin";
            olvplName.Width = 230;
            olvplVersion.AspectName = "PlugVersion";
            olvplVersion.Text = "Versão";
            olvplVersion.Width = 90;
            olvplAuthor.AspectName = "PlugAuthor";
            olvplAuthor.Text = "Autor";
            olvplAuthor.Width = 150;
            lsvPlugList.AllColumns.AddRange(new[] { olvplName, olvplVersion, olvplAuthor });
            lsvPlugList.Columns.AddRange(new ColumnHeader[] { olvplName, olvplVersion, olvplAuthor });
            lsvPlugList.View = View.Details;
            lsvPlugList.FullRowSelect = true;
            lsvPlugList.MultiSelect = false;
            lsvPlugList.HideSelection = false;
            lsvPlugList.SmallImageList = ImgLibrary02;
            funcAddControl(tabPlugin, lsvPlugList, 5, 35, 480, 445);
            lsvPlugList.SelectedIndexChanged += new EventHandler(lsvPlugList_SelectedIndexChanged);
            funcAddTitle(tabPlugin, lbPlugDescription, 495, 35, 275, "Detalhes do plugin");
            funcAddControl(tabPlugin, lbPlugDetail, 495, 58, 275, 300, "");
            #endregion

            #region [ADVANCED]
            funcAddTab(tabData, tabAdvanced, "tabAdvanced", "Avançado");
            funcAddTitle(tabAdvanced, label15, 10, 10, 360, "Processos");
            funcAddControl(tabAdvanced, lbServerThreadPrior, 15, 35, 170, 17, "Prioridade do serviço:");
            funcAddControl(tabAdvanced, cbServerThreadPrior, 190, 32, 170, 21);
            funcAddControl(tabAdvanced, lbClientThreadPrior, 15, 62, 170, 17, "Prioridade do gerenciador:");
            funcAddControl(tabAdvanced, cbClientThreadPrior, 190, 59, 170, 21);
            funcAddControl(tabAdvanced, lbParallelProcess, 15, 89, 170, 17, "Processamento paralelo:");
            funcAddControl(tabAdvanced, cbParallelProcess, 190, 86, 120, 21);
            funcAddControl(tabAdvanced, lbParallelThreads, 15, 116, 170, 17, "Threads mínimas:");
            funcAddNumeric(tabAdvanced, txParallelThreads, 190, 114, 256, 0);
            funcAddControl(tabAdvanced, lbTaskRunInterval01, 15, 143, 170, 17, "Executar as tarefas a cada");
            funcAddNumeric(tabAdvanced, txTaskRunInterval, 190, 141, 1440, 5, 1);
            funcAddControl(tabAdvanced, lbTaskRunInterval02, 265, 143, 90, 17, "minutos");
            funcAddControl(tabAdvanced, lbCommandTimeout01, 15, 170, 170, 17, "Tempo limite do SQL:");
            funcAddNumeric(tabAdvanced, txCommandTimeout, 190, 168, 999999, 86400);
            funcAddControl(tabAdvanced, lbCommandTimeout02, 265, 170, 90, 17, "segundos");
            funcAddControl(tabAdvanced, label45, 15, 197, 170, 17, "Parâmetros por SQL:");
            funcAddNumeric(tabAdvanced, txSqlParamLimit, 190, 195, 65535, 2000);
            funcAddControl(tabAdvanced, label35, 15, 224, 170, 17, "Tempo limite na Internet:");
            funcAddNumeric(tabAdvanced, txRequestTimeout, 190, 222, 3600, 100);
            funcAddControl(tabAdvanced, label36, 265, 224, 90, 17, "segundos");
            funcAddControl(tabAdvanced, lbLoggerType, 15, 251, 170, 17, "Registro (log):");
            funcAddControl(tabAdvanced, cbLoggerType, 190, 248, 170, 21);
            funcAddControl(tabAdvanced, ckbActiveNsuTracer, 15, 276, 350, 20, "Registrar os NSUs consultados");
            funcAddLine(tabAdvanced, label20, 10, 303, 360);
            funcAddTitle(tabAdvanced, label18, 10, 311, 360, "Atualizações");
            funcAddControl(tabAdvanced, btCheckUpdates, 15, 333, 165, 30, "Procurar atualizações");
            funcAddControl(tabAdvanced, btConfigUpdates, 190, 333, 170, 30, "Configurar atualizações");
            funcAddLine(tabAdvanced, label21, 10, 372, 360);
            funcAddTitle(tabAdvanced, label29, 10, 380, 360, "Gestão");
            funcAddControl(tabAdvanced, lkbAuthManager, 15, 403, 250, 17, "Controle de acessos");
            lkbAuthManager.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbAuthManager_LinkClicked);
            funcAddControl(tabAdvanced, lkbChangeManger, 15, 425, 250, 17, "Histórico de alterações");
            lkbChangeManger.LinkClicked += new LinkLabelLinkClickedEventHandler(btChanges_Click);
            funcAddTitle(tabAdvanced, label19, 395, 10, 370, "Busca de documentos (DF-e)");
            funcAddControl(tabAdvanced, label22, 400, 35, 140, 17, "Buscar:");
            funcAddControl(tabAdvanced, cbTimerScan, 545, 32, 220, 21);
            funcAddControl(tabAdvanced, lbDFeScanChannel, 400, 62, 140, 17, "Canal:");
            funcAddControl(tabAdvanced, cbDFeScanChannel, 545, 59, 220, 21);
            funcAddControl(tabAdvanced, label32, 400, 89, 140, 17, "Documentos no canal:");
            funcAddControl(tabAdvanced, ckNFeInScanChannel, 545, 87, 55, 20, "NF-e");
            funcAddControl(tabAdvanced, ckCTeInScanChannel, 600, 87, 55, 20, "CT-e");
            funcAddControl(tabAdvanced, ckMDFeInScanChannel, 655, 87, 60, 20, "MDF-e");
            funcAddControl(tabAdvanced, ckNFSeInScanChannel, 715, 87, 60, 20, "NFS-e");
            txDFeScanBegin.Mask = txDFeScanEndOf.Mask = "00:00";
            funcAddControl(tabAdvanced, label39, 400, 116, 140, 17, "Buscar das");
            funcAddControl(tabAdvanced, txDFeScanBegin, 545, 113, 50, 21);
            funcAddControl(tabAdvanced, lbScanPeriod02, 600, 116, 25, 17, "às");
            funcAddControl(tabAdvanced, txDFeScanEndOf, 630, 113, 50, 21);
            funcAddControl(tabAdvanced, label40, 685, 116, 80, 17, "horas");
            funcAddControl(tabAdvanced, ckNotScanNsuSeq, 400, 141, 365, 20, "Não buscar pela sequência de NSU");
            funcAddControl(tabAdvanced, ckGetMDFeLinked, 400, 163, 365, 20, "Buscar os MDF-e das NF-e");
            funcAddControl(tabAdvanced, ckbNotStatusQuery, 400, 185, 365, 20, "Não consultar a situação dos documentos");
            funcAddControl(tabAdvanced, ckScanWinCert, 400, 207, 365, 20, "Usar os certificados do Windows");
            funcAddLine(tabAdvanced, label41, 395, 234, 370);
            funcAddControl(tabAdvanced, label33, 400, 244, 140, 17, "Manifestar até");
            funcAddNumeric(tabAdvanced, txTimesManifest, 545, 242, 100, 3);
            funcAddControl(tabAdvanced, label34, 620, 244, 120, 17, "tentativas");
            funcAddControl(tabAdvanced, lbCFeSatInterval01, 400, 271, 140, 17, "CF-e SAT a cada");
            funcAddNumeric(tabAdvanced, txCFeSatInterval, 545, 269, 1440, 60);
            funcAddControl(tabAdvanced, lbCFeSatInterval02, 620, 271, 120, 17, "minutos");
            funcAddLine(tabAdvanced, label42, 395, 298, 370);
            funcAddControl(tabAdvanced, label38, 400, 306, 365, 30, "O serviço lê a prioridade a cada verificação e os tempos ao iniciar.");
            funcAddLine(tabAdvanced, label37, 395, 340, 370);
            funcAddControl(tabAdvanced, label25, 400, 348, 365, 30, "O intervalo das tarefas vale para todos os servidores.");
            #endregion

            #region [EXPORT]
            funcAddTab(tabData, tabExport, "tabExport", "Exportação");
            funcAddTitle(tabExport, lbExportCfops, 10, 10, 360, "CFOPs das exportações");
            funcAddControl(tabExport, lbDirMainCfop, 15, 35, 170, 17, "Exportação direta:");
            funcAddControl(tabExport, txDirMainCfop, 190, 32, 180, 21);
            funcAddControl(tabExport, label28, 15, 62, 170, 17, "Exportação indireta:");
            funcAddControl(tabExport, txIndirMainCfop, 190, 59, 180, 21);
            funcAddControl(tabExport, lbDirRemeCfop, 15, 89, 170, 17, "Remessa (direta):");
            funcAddControl(tabExport, txDirRemeCfop, 190, 86, 180, 21);
            funcAddControl(tabExport, lbIndRemeCfop, 15, 116, 170, 17, "Remessa (indireta):");
            funcAddControl(tabExport, txIndRemeCfop, 190, 113, 180, 21);
            funcAddControl(tabExport, lbWarning02, 15, 140, 355, 17, "Separe os CFOPs por vírgula.");
            funcAddLine(tabExport, lbExpSep01, 10, 162, 360);
            funcAddTitle(tabExport, lbScanComex, 10, 170, 360, "Portal Único Siscomex");
            funcAddControl(tabExport, ckSiscomexIsActive, 15, 192, 355, 20, "Consultar o Portal Único Siscomex");
            funcAddControl(tabExport, lbSiscomexProfile, 15, 219, 100, 17, "Perfil:");
            funcAddControl(tabExport, cbSiscomexProfile, 120, 216, 250, 21);
            funcAddControl(tabExport, ckExpQueryDueData, 15, 243, 355, 20, "Consultar os dados das DU-E");
            funcAddControl(tabExport, ckExpDowAutoNFe, 15, 265, 355, 20, "Baixar as NF-e das DU-E automaticamente");
            funcAddControl(tabExport, lbSiscomexEmailAlert, 15, 292, 100, 17, "E-mail de alerta:");
            funcAddControl(tabExport, txSiscomexEmailAlert, 120, 289, 250, 21);
            funcAddLine(tabExport, lbExpSep02, 10, 318, 360);
            funcAddTitle(tabExport, lbCertificate, 10, 326, 360, "Certificado digital do Siscomex");
            funcAddControl(tabExport, rdbCertificA1Win, 15, 348, 170, 20, "Certificado A1");
            funcAddControl(tabExport, rdbCertificA3Win, 190, 348, 180, 20, "Certificado A3");
            rdbCertificA1Win.CheckedChanged += new EventHandler(rdbCertificWin_CheckedChanged);
            rdbCertificA3Win.CheckedChanged += new EventHandler(rdbCertificWin_CheckedChanged);
            funcAddControl(tabExport, pnCertificA1Win, 10, 372, 365, 70);
            funcAddControl(pnCertificA1Win, lbCertA1Win, 5, 6, 80, 17, "Certificado:");
            funcAddControl(pnCertificA1Win, cbCertA1Win, 90, 3, 245, 21);
            btnRefresh.Image = Resources.image_refresh;
            btnRefresh.SizeMode = PictureBoxSizeMode.StretchImage;
            btnRefresh.Cursor = Cursors.Hand;
            funcAddControl(pnCertificA1Win, btnRefresh, 340, 4, 20, 20);
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            funcAddControl(pnCertificA1Win, lkbCertA1Import, 90, 30, 245, 17, "Importar um certificado A1");
            lkbCertA1Import.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbCertA1Import_LinkClicked);
            funcAddControl(tabExport, pnCertificA3Win, 10, 372, 365, 70);
            funcAddControl(pnCertificA3Win, lbCertA3Info, 5, 5, 355, 55, "O certificado A3 (cartão ou token) é escolhido no repositório do Windows na hora da consulta.");
            funcAddLine(tabExport, lbExpSep03, 10, 448, 360);
            funcAddTitle(tabExport, label6, 395, 10, 375, "Prazos de comprovação da exportação");
            funcAddLine(tabExport, lbExpSep04, 395, 29, 375);
            dataGridDeadLines.BackgroundColor = SystemColors.Window;
            dataGridDeadLines.RowHeadersWidth = 25;
            colScope.HeaderText = "Exportação";
            colScope.Width = 120;
            colNome.HeaderText = "Descrição";
            colNCM.HeaderText = "NCM";
            colNCM.Width = 70;
            colAlerta.HeaderText = "Alerta (dias)";
            colAlerta.Width = 60;
            colDeadLine.HeaderText = "Prazo (dias)";
            colDeadLine.Width = 60;
            dataGridDeadLines.Columns.AddRange(new DataGridViewColumn[] { colScope, colNome, colNCM, colAlerta, colDeadLine });
            funcAddControl(tabExport, dataGridDeadLines, 395, 35, 375, 350);
            dataGridDeadLines.DataError += new DataGridViewDataErrorEventHandler(dataGridDeadLines_DataError);
            funcAddControl(tabExport, label30, 395, 390, 375, 30, "O alerta sai os dias informados antes do fim do prazo.");
            funcAddLine(tabExport, lbExpSep05, 395, 424, 375);
            funcAddControl(tabExport, label31, 395, 430, 375, 30, "Um prazo sem NCM vale para todos os produtos da exportação.");
            funcAddLine(tabExport, lbExpSep06, 395, 464, 375);
            funcAddLine(tabExport, lbExpSep07, 10, 464, 360);
            #endregion

            tabData.ImageList = ImgLibrary01;
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 600);
            Controls.Add(pnForm);
            FormBorderStyle = FormBorderStyle.None;
            HelpButton = true;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MinimizeBox = false;
            MaximizeBox = false;
            Name = "frmConfig";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Fiscal.io - Configurações";
            Load += new EventHandler(frmConfig_Load);
            FormClosing += new FormClosingEventHandler(frmConfig_FormClosing);
            HelpRequested += new HelpEventHandler(frmConfig_HelpRequested);
            ResumeLayout(false);
        }
    }
}
