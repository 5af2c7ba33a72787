/*
 * Edits one database connection record in a dialog. The constructor and Load copy a DbaConStrModel
 * into the fields and bind the list of database types. Changing the type switches between the SID
 * and database name fields and fills in defaults. The test button builds a record from the fields,
 * tries to open it through clsDbaFactory and records success in the button's Tag. Save needs that
 * mark, encrypts the connection string into the built record and buffers it. When a service is
 * linked to the connection, Shown locks the fields that define it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io {
    public class frmDbaItem : Form {
        /// <summary>
        /// The record being edited, assigned only in the constructor. The load, type-change and
        /// Shown code read it, and save builds from a copy of it.
        /// </summary>
        DbaConStrModel _clsDbaConStr;
        clsDbaConStr _clsService = new clsDbaConStr();
        /// <summary>
        /// Used only in btSalvar_Click, to encrypt the connection string before buffering.
        /// </summary>
        clsSecurity _clsSecurity = new clsSecurity();
        /// <summary>
        /// Entries must expose Name and Value properties, since funcLoadDbaType binds the combo to
        /// those member names.
        /// </summary>
        System.Collections.Generic.List<clsObjectType> _DbaTypeList = new System.Collections.Generic.List<clsObjectType>();

        /// <summary>
        /// pclsModel is dereferenced at once by funcLoadConStr, so a null model throws here.
        /// </summary>
        public frmDbaItem(DbaConStrModel pclsModel) {
            InitializeComponent();
            _clsDbaConStr = pclsModel;
            // Runs before the type list exists, so selecting the type here has no effect. Load
            // repeats this call.
            funcLoadConStr();
            // Must be filled before Load, because funcLoadDbaType binds this list as the combo's
            // DataSource.
            _DbaTypeList = srv.fiscal.io.clsSrvGeral.funcGetExtSystDbaTypeList(true, true);
        }

        // ---------------------------------------------------------------------------------------------
        private void frmDbaItem_Load(object sender, EventArgs e) {
            // Order matters: the combo needs its DataSource before SelectedValue can pick the
            // model's type.
            funcLoadDbaType();

            // Binding the DataSource fires SelectedIndexChanged, which can put default port, user
            // and name into the fields. Reloading the model afterwards restores its stored values
            // and selects its type, which the combo could not take before binding.
            funcLoadConStr();
        }

        private void funcLoadDbaType() {
            cbDbaType.DisplayMember = "Name";
            cbDbaType.ValueMember = "Value";
            cbDbaType.DataSource = _DbaTypeList;
            // Clears the first item that binding selects automatically, so only funcLoadConStr
            // chooses a type. With no selection the type-change handler sees an empty type.
            cbDbaType.SelectedIndex = -1;
        }

        private void funcLoadConStr() {
            txDbaDesc.Text = _clsDbaConStr.DbaDesc;
            // Setting SelectedValue can throw or leave nothing selected. Any failure is ignored.
            try { cbDbaType.SelectedValue = _clsDbaConStr.DbaType; } catch { }
            txDbaServer.Text = _clsDbaConStr.DbaServer;
            txDbaService.Text = _clsDbaConStr.DbaService;
            txDbaPort.Text = _clsDbaConStr.DbaPort;
            txDbaUserId.Text = _clsDbaConStr.DbaUserId;
            txDbaPassword.Text = _clsDbaConStr.DbaPassword;
            txDbaName.Text = _clsDbaConStr.DbaName;
            // An empty stored name falls back to the same default that the type-change handler
            // gives every type except SQLSRVLOC.
            if (clsFunction.IsEmpty(txDbaName.Text)) { txDbaName.Text = "zalsaria_monitor";}
            txDbaAddStr.Text = _clsDbaConStr.DbaAddStr;
        }

        private void btCancelar_Click(object sender, EventArgs e) {
            // btCancelar also carries DialogResult.Cancel, so a caller using ShowDialog sees
            // Cancel.
            Close();
        }

        private void btSalvar_Click(object sender, EventArgs e) {
            String varMsgErro = string.Empty;

            // Saving is allowed only after a successful connection test, which sets the test
            // button's Tag to "TESTED". A failed test clears that Tag again.
            if (!clsFunction.funcGetValue((String)btDbaTest.Tag, "").Equals("TESTED")) {
                varMsgErro = "O teste de conexão com o banco de dados não foi realizado !!!";
                MessageBox.Show(this, varMsgErro, "Operação Cancelada.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None keeps the dialog open so the user can run the test. btSalvar has no
                // DialogResult of its own: under Mono that closes the dialog before this handler runs.
                DialogResult = DialogResult.None; return;
            }

            // Save parameters
            var varclsConStr = funcGetFormData();
            // funcGetFormData leaves a plain connection string here. It is replaced with the
            // encrypted form before the record is buffered.
            varclsConStr.DbaConStr = _clsSecurity.funcEncryptTextSymetric(clsDataGeral.funcGetDbaStrCon(varclsConStr), false);
            // The buffered record holds DbaConStr in encrypted form. Every other field keeps the
            // text typed in the form.
            _clsService.funcSaveDbaConfigBuffer(varclsConStr, false);

            var varclsDbaFactory = new clsDbaFactory();
            // The factory's active connection string is replaced only when the edited record is
            // the connection the factory currently uses, matched by Guid.
            if (clsFunction.IsEqual(varclsConStr.DbaGuid, varclsDbaFactory.funcGetDbaGuid())) {
                // Example: when editing the connection whose Guid equals funcGetDbaGuid(), the
                // factory takes the new record. Editing any other connection leaves the factory
                // unchanged.
                varclsDbaFactory.funcSetDbaCStr(varclsConStr);
            }

            Close();
        }

        /// <summary>
        /// Shared by the test and save handlers, so both see the same field values.
        /// </summary>
        private DbaConStrModel funcGetFormData() {
            // Works on a clone, so testing or reading the form never alters _clsDbaConStr.
            DbaConStrModel varclsConStr = (DbaConStrModel)_clsDbaConStr.GetClone();
            varclsConStr.DbaDesc = txDbaDesc.Text;
            // With no type selected, SelectedValue is null and the cast leaves DbaType null.
            varclsConStr.DbaType = (String)cbDbaType.SelectedValue;
            varclsConStr.DbaServer = txDbaServer.Text;
            varclsConStr.DbaService = txDbaService.Text;
            varclsConStr.DbaPort = txDbaPort.Text;
            varclsConStr.DbaUserId = txDbaUserId.Text;
            varclsConStr.DbaPassword = txDbaPassword.Text;
            varclsConStr.DbaName = txDbaName.Text;
            varclsConStr.DbaAddStr = txDbaAddStr.Text;
            // A plain connection string built from the fields above. The test handler passes it
            // unencrypted to the factory.
            varclsConStr.DbaConStr = clsDataGeral.funcGetDbaStrCon(varclsConStr);
            return varclsConStr;
        }

        // ---------------------------------------------------------------------------------------------
        // Metodos de conexão com o banco de dados .
        private async void btDbaTest_Click(object sender, EventArgs e) {
            // Collects messages from the open call or from an exception. HasError then picks the
            // outcome.
            clsReturn varclsReturnFunc = new clsReturn();

            DbaConStrModel varclsDbaConStr = this.funcGetFormData();
            var varclsDbaFactory = new clsDbaFactory();

            try {
                Application.UseWaitCursor = true;
                // The handler is async void. Disabling the button stops a second test from
                // starting while the first is awaited.
                btDbaTest.Enabled = false;
                // The using block disposes the connection even if funcOpenAsync throws, so the
                // test leaves no connection open.
                using (data.fiscal.io.intDatabase varclsDatabase = await varclsDbaFactory.funcGetClassAsync(varclsDbaConStr.DbaType, varclsDbaConStr.DbaConStr, txDbaName.Text, varclsDbaConStr.DbaGuid )) {
                    clsReturn varclsReturn = await varclsDatabase.funcOpenAsync();
                    varclsReturnFunc.AddRange(varclsReturn.Messages);
                }
            }
            catch (Exception ex) {
                // Exceptions become error messages, so they take the same failure path as a failed
                // open.
                varclsReturnFunc.AddMessage(new clsMessage("E", "999", ex.Message, ex));
            }
            finally {
                btDbaTest.Enabled = true;
                Application.UseWaitCursor = false;
            }

            // Example: if the open reports message number 28000, only the original messages are
            // shown. For any other error, the generic message goes to index 0, so it appears
            // first.
            if (varclsReturnFunc.HasError) {
                // A failed retest revokes an earlier "TESTED" mark, so Save is blocked again.
                btDbaTest.Tag = String.Empty;
                // For any failure without message number 28000, a generic "check the parameters"
                // message is inserted first.
                if (!varclsReturnFunc.funcHasNumber("28000")) { 
                     varclsReturnFunc.AddMessage(0, new clsMessage("E", "999", "O teste de conexão falhou. Por favor, revise os parâmetros de conexão."));
                }
                screen.fiscal.io.clsScreenGeral.funcShowUserMessage(this, varclsReturnFunc, true);
            }
            else {
                btDbaTest.Tag = "TESTED";
                // Resets the cursor left by UseWaitCursor before the success message box appears.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Conexão realizada com sucesso." , "Resultado do Teste de Conexão", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        private void cbDbaType_SelectedIndexChanged(object sender, EventArgs e) {
            // SelectedValue is null while nothing is selected, for example after SelectedIndex is
            // set to -1. funcGetValue turns that into "", which falls through to the non-Oracle
            // branch.
            string varDbaType = (String)cbDbaType.SelectedValue;
            varDbaType = clsFunction.funcGetValue(varDbaType, "");

            // Oracle uses the SID field; every other type uses the database name field.
            if (varDbaType.Equals("ORACLE")) {
                lbDbaService.Visible = txDbaService.Visible = true;
                lbDbaName.Visible = txDbaName.Visible = false;
            }
            else {
                lbDbaService.Visible = txDbaService.Visible = false;
                lbDbaName.Visible = txDbaName.Visible = true;
            }

            // Defaults fill only empty fields, so values the user typed survive a type change.
            if (clsFunction.IsEmpty(txDbaPort.Text)) { 
                txDbaPort.Text = clsDataGeral.funcGetDbaPort(varDbaType); 
            }
            
            if (clsFunction.IsEmpty(txDbaUserId.Text)) { 
                txDbaUserId.Text = clsDataGeral.funcGetDbaUserId(varDbaType); 
            }


            // Only a new record (empty Guid) gets its database name reset on each type change.
            // Existing records keep their stored name.
            if (clsFunction.IsEmpty(_clsDbaConStr.DbaGuid)) { 
                if (varDbaType.Equals("SQLSRVLOC")) { 
                    // Example: on a new record, choosing SQLSRVLOC sets "zalsariadba". Switching
                    // to any other type then sets "zalsaria_monitor" and overwrites whatever name
                    // was typed.
                    txDbaName.Text = "zalsariadba";
                } else {
                    txDbaName.Text = "zalsaria_monitor";
                }
            }

        }

        /// <summary>
        /// Runs after Load, so the fields already hold the model's values when they are locked. The
        /// handler is async void, so the fields stay editable until the lookup returns.
        /// </summary>
        private async void frmDbaItem_Shown(object sender, EventArgs e) {
            // Buscar serviço(os) ligados à esta conexão
            bool varHasService = await new srv.fiscal.io.clsWorkProcService().funcHasServiceLinkedAsync(_clsDbaConStr.DbaGuid);

            // When a service uses this connection, the fields that define it are locked. User ID
            // and password stay editable.
            txDbaDesc.Enabled = cbDbaType.Enabled = !varHasService;
            txDbaServer.Enabled = txDbaPort.Enabled = !varHasService;
            txDbaName.Enabled = txDbaService.Enabled = !varHasService;
            txDbaAddStr.Enabled = !varHasService;
        }

        // ---------------------------------------------------------------------------------------------
        private System.ComponentModel.IContainer components = null;
        private Button btSalvar;
        private Button btCancelar;
        private Label label3;
        private ImageList imageList01;
        private Panel panel1;
        private Label label8;
        private TextBox txDbaService;
        private Label lbDbaService;
        /// <summary>
        /// Its Tag carries the test result from btDbaTest_Click to btSalvar_Click. The designer
        /// starts it as an empty string.
        /// </summary>
        private Button btDbaTest;
        private Label label17;
        private TextBox txDbaAddStr;
        private TextBox txDbaName;
        private Label lbDbaName;
        private Label lbDbaPort;
        private TextBox txDbaPassword;
        private TextBox txDbaUserId;
        private TextBox txDbaPort;
        private TextBox txDbaServer;
        private Label lbFtp_Password;
        private Label lbFtp_UserId;
        private Label lbDbaServer;
        private Label label1;
        private ComboBox cbDbaType;
        private Label lbDbaType;
        private TextBox txDbaDesc;
        private Label label4;
        private Label label2;

        /// <summary>
        /// components owns imageList01, so disposing the container releases its images along with
        /// the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the Click, SelectedIndexChanged, Load and Shown handlers.
        /// AcceptButton routes Enter to btSalvar_Click, and CancelButton routes Esc to btCancelar.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDbaItem));
            this.btSalvar = new Button();
            this.btCancelar = new Button();
            this.label3 = new Label();
            this.imageList01 = new ImageList(this.components);
            this.panel1 = new Panel();
            this.txDbaDesc = new TextBox();
            this.label4 = new Label();
            this.label2 = new Label();
            this.cbDbaType = new ComboBox();
            this.lbDbaType = new Label();
            this.label1 = new Label();
            this.label8 = new Label();
            this.txDbaService = new TextBox();
            this.lbDbaService = new Label();
            this.btDbaTest = new Button();
            this.label17 = new Label();
            this.txDbaAddStr = new TextBox();
            this.txDbaName = new TextBox();
            this.lbDbaName = new Label();
            this.lbDbaPort = new Label();
            this.txDbaPassword = new TextBox();
            this.txDbaUserId = new TextBox();
            this.txDbaPort = new TextBox();
            this.txDbaServer = new TextBox();
            this.lbFtp_Password = new Label();
            this.lbFtp_UserId = new Label();
            this.lbDbaServer = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btSalvar
            // 
            this.btSalvar.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btSalvar.Location = new Point(436, 290);
            this.btSalvar.Name = "btSalvar";
            this.btSalvar.Size = new Size(110, 35);
            this.btSalvar.TabIndex = 10;
            this.btSalvar.Text = "&Salvar";
            this.btSalvar.UseVisualStyleBackColor = true;
            this.btSalvar.Click += new EventHandler(this.btSalvar_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = DialogResult.Cancel;
            this.btCancelar.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btCancelar.Location = new Point(7, 290);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new Size(110, 35);
            this.btCancelar.TabIndex = 11;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new EventHandler(this.btCancelar_Click);
            // 
            // label3
            // 
            this.label3.BackColor = Color.FromArgb(224, 224, 224);
            this.label3.Location = new Point(7, 280);
            this.label3.Name = "label3";
            this.label3.Size = new Size(538, 5);
            this.label3.TabIndex = 136;
            // 
            // imageList01
            // 
            this.imageList01.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList01.ImageStream")));
            this.imageList01.TransparentColor = Color.Transparent;
            this.imageList01.Images.SetKeyName(0, "image_backup_data.png");
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.txDbaDesc);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbDbaType);
            this.panel1.Controls.Add(this.lbDbaType);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txDbaService);
            this.panel1.Controls.Add(this.lbDbaService);
            this.panel1.Controls.Add(this.btDbaTest);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.txDbaAddStr);
            this.panel1.Controls.Add(this.txDbaName);
            this.panel1.Controls.Add(this.lbDbaName);
            this.panel1.Controls.Add(this.lbDbaPort);
            this.panel1.Controls.Add(this.txDbaPassword);
            this.panel1.Controls.Add(this.txDbaUserId);
            this.panel1.Controls.Add(this.txDbaPort);
            this.panel1.Controls.Add(this.txDbaServer);
            this.panel1.Controls.Add(this.lbFtp_Password);
            this.panel1.Controls.Add(this.lbFtp_UserId);
            this.panel1.Controls.Add(this.lbDbaServer);
            this.panel1.Location = new Point(7, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(538, 271);
            this.panel1.TabIndex = 137;
            // 
            // txDbaDesc
            // 
            this.txDbaDesc.Location = new Point(88, 7);
            this.txDbaDesc.Name = "txDbaDesc";
            this.txDbaDesc.Size = new Size(433, 21);
            this.txDbaDesc.TabIndex = 0;
            this.txDbaDesc.Tag = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 11);
            this.label4.Name = "label4";
            this.label4.Size = new Size(72, 13);
            this.label4.TabIndex = 239;
            this.label4.Tag = "";
            this.label4.Text = "Descrição :";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.BackColor = Color.FromArgb(224, 224, 224);
            this.label2.Location = new Point(10, 75);
            this.label2.Name = "label2";
            this.label2.Size = new Size(510, 2);
            this.label2.TabIndex = 237;
            // 
            // cbDbaType
            // 
            this.cbDbaType.BackColor = SystemColors.Info;
            this.cbDbaType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDbaType.FormattingEnabled = true;
            this.cbDbaType.Location = new Point(88, 45);
            this.cbDbaType.Name = "cbDbaType";
            this.cbDbaType.Size = new Size(433, 21);
            this.cbDbaType.TabIndex = 1;
            this.cbDbaType.SelectedIndexChanged += new EventHandler(this.cbDbaType_SelectedIndexChanged);
            // 
            // lbDbaType
            // 
            this.lbDbaType.AutoSize = true;
            this.lbDbaType.Font = new Font("Verdana", 8.25F);
            this.lbDbaType.Location = new Point(35, 49);
            this.lbDbaType.Name = "lbDbaType";
            this.lbDbaType.Size = new Size(40, 13);
            this.lbDbaType.TabIndex = 236;
            this.lbDbaType.Text = "Tipo :";
            this.lbDbaType.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.BackColor = Color.FromArgb(224, 224, 224);
            this.label1.Location = new Point(10, 35);
            this.label1.Name = "label1";
            this.label1.Size = new Size(510, 2);
            this.label1.TabIndex = 234;
            // 
            // label8
            // 
            this.label8.BackColor = Color.FromArgb(224, 224, 224);
            this.label8.Location = new Point(10, 217);
            this.label8.Name = "label8";
            this.label8.Size = new Size(510, 2);
            this.label8.TabIndex = 233;
            // 
            // txDbaService
            // 
            this.txDbaService.Location = new Point(352, 155);
            this.txDbaService.Name = "txDbaService";
            this.txDbaService.Size = new Size(111, 21);
            this.txDbaService.TabIndex = 7;
            this.txDbaService.Tag = "";
            // 
            // lbDbaService
            // 
            this.lbDbaService.AutoSize = true;
            this.lbDbaService.Location = new Point(308, 158);
            this.lbDbaService.Name = "lbDbaService";
            this.lbDbaService.Size = new Size(38, 13);
            this.lbDbaService.TabIndex = 229;
            this.lbDbaService.Tag = "";
            this.lbDbaService.Text = "SID :";
            // 
            // btDbaTest
            // 
            this.btDbaTest.Location = new Point(395, 228);
            this.btDbaTest.Name = "btDbaTest";
            this.btDbaTest.Size = new Size(126, 31);
            this.btDbaTest.TabIndex = 9;
            this.btDbaTest.Tag = "";
            this.btDbaTest.Text = "&Testar Conexão ...";
            this.btDbaTest.UseVisualStyleBackColor = true;
            this.btDbaTest.Click += new EventHandler(this.btDbaTest_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(22, 190);
            this.label17.Name = "label17";
            this.label17.Size = new Size(205, 13);
            this.label17.TabIndex = 225;
            this.label17.Tag = "";
            this.label17.Text = "(Opcional) Parâmetros adicionais :";
            // 
            // txDbaAddStr
            // 
            this.txDbaAddStr.Location = new Point(233, 187);
            this.txDbaAddStr.Name = "txDbaAddStr";
            this.txDbaAddStr.Size = new Size(288, 21);
            this.txDbaAddStr.TabIndex = 8;
            this.txDbaAddStr.Tag = "";
            // 
            // txDbaName
            // 
            this.txDbaName.Location = new Point(88, 155);
            this.txDbaName.Name = "txDbaName";
            this.txDbaName.Size = new Size(200, 21);
            this.txDbaName.TabIndex = 6;
            this.txDbaName.Tag = "";
            // 
            // lbDbaName
            // 
            this.lbDbaName.AutoSize = true;
            this.lbDbaName.Location = new Point(24, 159);
            this.lbDbaName.Name = "lbDbaName";
            this.lbDbaName.Size = new Size(51, 13);
            this.lbDbaName.TabIndex = 223;
            this.lbDbaName.Tag = "";
            this.lbDbaName.Text = "Banco :";
            this.lbDbaName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbDbaPort
            // 
            this.lbDbaPort.AutoSize = true;
            this.lbDbaPort.Location = new Point(394, 95);
            this.lbDbaPort.Name = "lbDbaPort";
            this.lbDbaPort.Size = new Size(46, 13);
            this.lbDbaPort.TabIndex = 221;
            this.lbDbaPort.Tag = "";
            this.lbDbaPort.Text = "Porta :";
            // 
            // txDbaPassword
            // 
            this.txDbaPassword.Location = new Point(352, 123);
            this.txDbaPassword.Name = "txDbaPassword";
            this.txDbaPassword.PasswordChar = '*';
            this.txDbaPassword.Size = new Size(169, 21);
            this.txDbaPassword.TabIndex = 5;
            this.txDbaPassword.Tag = "";
            // 
            // txDbaUserId
            // 
            this.txDbaUserId.Location = new Point(88, 123);
            this.txDbaUserId.Name = "txDbaUserId";
            this.txDbaUserId.Size = new Size(200, 21);
            this.txDbaUserId.TabIndex = 4;
            this.txDbaUserId.Tag = "";
            // 
            // txDbaPort
            // 
            this.txDbaPort.Location = new Point(446, 91);
            this.txDbaPort.Name = "txDbaPort";
            this.txDbaPort.Size = new Size(75, 21);
            this.txDbaPort.TabIndex = 3;
            this.txDbaPort.Tag = "";
            this.txDbaPort.TextAlign = HorizontalAlignment.Center;
            // 
            // txDbaServer
            // 
            this.txDbaServer.Location = new Point(88, 91);
            this.txDbaServer.Name = "txDbaServer";
            this.txDbaServer.Size = new Size(291, 21);
            this.txDbaServer.TabIndex = 2;
            this.txDbaServer.Tag = "";
            // 
            // lbFtp_Password
            // 
            this.lbFtp_Password.AutoSize = true;
            this.lbFtp_Password.Location = new Point(294, 127);
            this.lbFtp_Password.Name = "lbFtp_Password";
            this.lbFtp_Password.Size = new Size(52, 13);
            this.lbFtp_Password.TabIndex = 220;
            this.lbFtp_Password.Tag = "";
            this.lbFtp_Password.Text = "Senha :";
            // 
            // lbFtp_UserId
            // 
            this.lbFtp_UserId.AutoSize = true;
            this.lbFtp_UserId.Location = new Point(16, 127);
            this.lbFtp_UserId.Name = "lbFtp_UserId";
            this.lbFtp_UserId.Size = new Size(59, 13);
            this.lbFtp_UserId.TabIndex = 219;
            this.lbFtp_UserId.Tag = "";
            this.lbFtp_UserId.Text = "Usuário :";
            this.lbFtp_UserId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbDbaServer
            // 
            this.lbDbaServer.AutoSize = true;
            this.lbDbaServer.Location = new Point(10, 95);
            this.lbDbaServer.Name = "lbDbaServer";
            this.lbDbaServer.Size = new Size(65, 13);
            this.lbDbaServer.TabIndex = 218;
            this.lbDbaServer.Tag = "";
            this.lbDbaServer.Text = "Servidor :";
            this.lbDbaServer.TextAlign = ContentAlignment.MiddleRight;
            // 
            // frmDbaItem
            // 
            this.AcceptButton = this.btSalvar;
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new Size(554, 332);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.btSalvar);
            this.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDbaItem";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Conexão de banco de dados";
            this.TopMost = true;
            this.Load += new EventHandler(this.frmDbaItem_Load);
            this.Shown += new EventHandler(this.frmDbaItem_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
