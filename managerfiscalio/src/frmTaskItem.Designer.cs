namespace manager.fiscal.io
{
    partial class frmTaskItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTaskItem));
            this.pnTitleBar = new System.Windows.Forms.Panel();
            this.btHelp = new System.Windows.Forms.Button();
            this.picTitleBar = new System.Windows.Forms.PictureBox();
            this.btClose = new System.Windows.Forms.Button();
            this.lbTitleBar = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btSalvar = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbCommandType = new System.Windows.Forms.Label();
            this.cbCommandType = new System.Windows.Forms.ComboBox();
            this.txFrequencia = new System.Windows.Forms.NumericUpDown();
            this.txMaxRun = new System.Windows.Forms.NumericUpDown();
            this.txNextRun = new System.Windows.Forms.DateTimePicker();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbMaxRun = new System.Windows.Forms.Label();
            this.lbNextRun = new System.Windows.Forms.Label();
            this.cbFrequencyType = new System.Windows.Forms.ComboBox();
            this.lbFrequencia = new System.Windows.Forms.Label();
            this.btnTeste = new System.Windows.Forms.Button();
            this.txCommand = new System.Windows.Forms.TextBox();
            this.lbComandoSQL = new System.Windows.Forms.Label();
            this.lbLocal = new System.Windows.Forms.Label();
            this.cbMachine = new System.Windows.Forms.ComboBox();
            this.lbDescricao = new System.Windows.Forms.Label();
            this.txDescricao = new System.Windows.Forms.TextBox();
            this.btCancelar = new System.Windows.Forms.Button();
            this.pnForm = new System.Windows.Forms.Panel();
            this.pnTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitleBar)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txFrequencia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txMaxRun)).BeginInit();
            this.pnForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTitleBar
            // 
            this.pnTitleBar.BackColor = System.Drawing.Color.White;
            this.pnTitleBar.Controls.Add(this.btHelp);
            this.pnTitleBar.Controls.Add(this.picTitleBar);
            this.pnTitleBar.Controls.Add(this.btClose);
            this.pnTitleBar.Controls.Add(this.lbTitleBar);
            this.pnTitleBar.Location = new System.Drawing.Point(0, 0);
            this.pnTitleBar.Name = "pnTitleBar";
            this.pnTitleBar.Size = new System.Drawing.Size(526, 31);
            this.pnTitleBar.TabIndex = 2;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btHelp.BackColor = System.Drawing.Color.Transparent;
            this.btHelp.BackgroundImage = Resources.image_form_help;
            this.btHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btHelp.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btHelp.FlatAppearance.BorderSize = 0;
            this.btHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btHelp.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btHelp.ForeColor = System.Drawing.Color.White;
            this.btHelp.Location = new System.Drawing.Point(415, 2);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(75, 24);
            this.btHelp.TabIndex = 10;
            this.btHelp.UseVisualStyleBackColor = false;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // picTitleBar
            // 
            this.picTitleBar.Image = Resources.image_favicon;
            this.picTitleBar.Location = new System.Drawing.Point(7, 6);
            this.picTitleBar.Name = "picTitleBar";
            this.picTitleBar.Size = new System.Drawing.Size(23, 23);
            this.picTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTitleBar.TabIndex = 3;
            this.picTitleBar.TabStop = false;
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btClose.FlatAppearance.BorderSize = 0;
            this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btClose.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btClose.Image = Resources.image_screen_close;
            this.btClose.Location = new System.Drawing.Point(496, 2);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(26, 24);
            this.btClose.TabIndex = 1;
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // lbTitleBar
            // 
            this.lbTitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTitleBar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitleBar.Location = new System.Drawing.Point(32, 5);
            this.lbTitleBar.Name = "lbTitleBar";
            this.lbTitleBar.Size = new System.Drawing.Size(422, 20);
            this.lbTitleBar.TabIndex = 0;
            this.lbTitleBar.Text = "Gerenciador de Tarefas";
            this.lbTitleBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btSalvar);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.btCancelar);
            this.panel1.Location = new System.Drawing.Point(6, 37);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(516, 458);
            this.panel1.TabIndex = 8;
            // 
            // btSalvar
            // 
            this.btSalvar.BackColor = System.Drawing.Color.White;
            this.btSalvar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSalvar.Location = new System.Drawing.Point(426, 423);
            this.btSalvar.Name = "btSalvar";
            this.btSalvar.Size = new System.Drawing.Size(87, 30);
            this.btSalvar.TabIndex = 176;
            this.btSalvar.Text = "&Salvar";
            this.btSalvar.UseVisualStyleBackColor = true;
            this.btSalvar.Click += new System.EventHandler(this.btSalvar_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lbCommandType);
            this.panel3.Controls.Add(this.cbCommandType);
            this.panel3.Controls.Add(this.txFrequencia);
            this.panel3.Controls.Add(this.txMaxRun);
            this.panel3.Controls.Add(this.txNextRun);
            this.panel3.Controls.Add(this.lbTitle);
            this.panel3.Controls.Add(this.lbMaxRun);
            this.panel3.Controls.Add(this.lbNextRun);
            this.panel3.Controls.Add(this.cbFrequencyType);
            this.panel3.Controls.Add(this.lbFrequencia);
            this.panel3.Controls.Add(this.btnTeste);
            this.panel3.Controls.Add(this.txCommand);
            this.panel3.Controls.Add(this.lbComandoSQL);
            this.panel3.Controls.Add(this.lbLocal);
            this.panel3.Controls.Add(this.cbMachine);
            this.panel3.Controls.Add(this.lbDescricao);
            this.panel3.Controls.Add(this.txDescricao);
            this.panel3.Location = new System.Drawing.Point(0, 7);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(513, 404);
            this.panel3.TabIndex = 173;
            // 
            // lbCommandType
            // 
            this.lbCommandType.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbCommandType.Location = new System.Drawing.Point(27, 130);
            this.lbCommandType.Name = "lbCommandType";
            this.lbCommandType.Size = new System.Drawing.Size(278, 14);
            this.lbCommandType.TabIndex = 349;
            this.lbCommandType.Text = "Comando SQL ou CMD (prompt de comando)";
            this.lbCommandType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbCommandType
            // 
            this.cbCommandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCommandType.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cbCommandType.FormattingEnabled = true;
            this.cbCommandType.Items.AddRange(new object[] {
            "SQL",
            "CMD"});
            this.cbCommandType.Location = new System.Drawing.Point(28, 147);
            this.cbCommandType.Name = "cbCommandType";
            this.cbCommandType.Size = new System.Drawing.Size(450, 21);
            this.cbCommandType.TabIndex = 348;
            this.cbCommandType.SelectedIndexChanged += new System.EventHandler(this.cbSQLorCMD_SelectedIndexChanged);
            this.cbCommandType.TextChanged += new System.EventHandler(this.txCommand_TextChanged);
            // 
            // txFrequencia
            // 
            this.txFrequencia.BackColor = System.Drawing.SystemColors.Window;
            this.txFrequencia.Location = new System.Drawing.Point(29, 322);
            this.txFrequencia.Margin = new System.Windows.Forms.Padding(0);
            this.txFrequencia.Maximum = new decimal(new int[] {
            366,
            0,
            0,
            0});
            this.txFrequencia.Name = "txFrequencia";
            this.txFrequencia.Size = new System.Drawing.Size(67, 21);
            this.txFrequencia.TabIndex = 347;
            this.txFrequencia.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txFrequencia.ThousandsSeparator = true;
            this.txFrequencia.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txMaxRun
            // 
            this.txMaxRun.BackColor = System.Drawing.SystemColors.Window;
            this.txMaxRun.Location = new System.Drawing.Point(347, 366);
            this.txMaxRun.Margin = new System.Windows.Forms.Padding(0);
            this.txMaxRun.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.txMaxRun.Name = "txMaxRun";
            this.txMaxRun.Size = new System.Drawing.Size(131, 21);
            this.txMaxRun.TabIndex = 346;
            this.txMaxRun.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txMaxRun.ThousandsSeparator = true;
            this.txMaxRun.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txNextRun
            // 
            this.txNextRun.CustomFormat = "dddd, dd MMMM yyyy, HH:mm";
            this.txNextRun.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.txNextRun.Location = new System.Drawing.Point(29, 366);
            this.txNextRun.Name = "txNextRun";
            this.txNextRun.Size = new System.Drawing.Size(298, 21);
            this.txNextRun.TabIndex = 345;
            // 
            // lbTitle
            // 
            this.lbTitle.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.Location = new System.Drawing.Point(25, 3);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(455, 35);
            this.lbTitle.TabIndex = 184;
            this.lbTitle.Text = "Nova tarefa customizada";
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMaxRun
            // 
            this.lbMaxRun.AutoSize = true;
            this.lbMaxRun.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbMaxRun.Location = new System.Drawing.Point(346, 347);
            this.lbMaxRun.Name = "lbMaxRun";
            this.lbMaxRun.Size = new System.Drawing.Size(134, 13);
            this.lbMaxRun.TabIndex = 181;
            this.lbMaxRun.Text = "Máximo de tentativas:";
            this.lbMaxRun.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbNextRun
            // 
            this.lbNextRun.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbNextRun.Location = new System.Drawing.Point(26, 349);
            this.lbNextRun.Name = "lbNextRun";
            this.lbNextRun.Size = new System.Drawing.Size(134, 14);
            this.lbNextRun.TabIndex = 180;
            this.lbNextRun.Text = "Próxima execução:";
            this.lbNextRun.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbFrequencyType
            // 
            this.cbFrequencyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrequencyType.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cbFrequencyType.FormattingEnabled = true;
            this.cbFrequencyType.Location = new System.Drawing.Point(102, 322);
            this.cbFrequencyType.Name = "cbFrequencyType";
            this.cbFrequencyType.Size = new System.Drawing.Size(376, 21);
            this.cbFrequencyType.TabIndex = 179;
            this.cbFrequencyType.SelectedIndexChanged += new System.EventHandler(this.cbFrequencyType_SelectedIndexChanged);
            // 
            // lbFrequencia
            // 
            this.lbFrequencia.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbFrequencia.Location = new System.Drawing.Point(27, 306);
            this.lbFrequencia.Name = "lbFrequencia";
            this.lbFrequencia.Size = new System.Drawing.Size(109, 14);
            this.lbFrequencia.TabIndex = 177;
            this.lbFrequencia.Text = "Executar a cada:";
            this.lbFrequencia.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTeste
            // 
            this.btnTeste.Location = new System.Drawing.Point(387, 291);
            this.btnTeste.Name = "btnTeste";
            this.btnTeste.Size = new System.Drawing.Size(91, 24);
            this.btnTeste.TabIndex = 176;
            this.btnTeste.Text = "Testar";
            this.btnTeste.UseVisualStyleBackColor = true;
            this.btnTeste.Click += new System.EventHandler(this.btnTeste_ClickAsync);
            // 
            // txCommand
            // 
            this.txCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txCommand.BackColor = System.Drawing.SystemColors.Window;
            this.txCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txCommand.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txCommand.Location = new System.Drawing.Point(29, 188);
            this.txCommand.MaxLength = 500;
            this.txCommand.Multiline = true;
            this.txCommand.Name = "txCommand";
            this.txCommand.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txCommand.Size = new System.Drawing.Size(450, 97);
            this.txCommand.TabIndex = 101;
            this.txCommand.Tag = "";
            this.txCommand.TextChanged += new System.EventHandler(this.txCommand_TextChanged);
            // 
            // lbComandoSQL
            // 
            this.lbComandoSQL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbComandoSQL.Location = new System.Drawing.Point(27, 171);
            this.lbComandoSQL.Name = "lbComandoSQL";
            this.lbComandoSQL.Size = new System.Drawing.Size(149, 14);
            this.lbComandoSQL.TabIndex = 100;
            this.lbComandoSQL.Text = "Comando SQL:";
            this.lbComandoSQL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbLocal
            // 
            this.lbLocal.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbLocal.Location = new System.Drawing.Point(27, 86);
            this.lbLocal.Name = "lbLocal";
            this.lbLocal.Size = new System.Drawing.Size(278, 14);
            this.lbLocal.TabIndex = 98;
            this.lbLocal.Text = "Local: Computador que executará a tarefa";
            this.lbLocal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbMachine
            // 
            this.cbMachine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMachine.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cbMachine.FormattingEnabled = true;
            this.cbMachine.Location = new System.Drawing.Point(29, 103);
            this.cbMachine.Name = "cbMachine";
            this.cbMachine.Size = new System.Drawing.Size(450, 21);
            this.cbMachine.TabIndex = 97;
            // 
            // lbDescricao
            // 
            this.lbDescricao.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lbDescricao.Location = new System.Drawing.Point(27, 44);
            this.lbDescricao.Name = "lbDescricao";
            this.lbDescricao.Size = new System.Drawing.Size(95, 14);
            this.lbDescricao.TabIndex = 92;
            this.lbDescricao.Text = "Descrição:";
            this.lbDescricao.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txDescricao
            // 
            this.txDescricao.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txDescricao.Location = new System.Drawing.Point(28, 61);
            this.txDescricao.MaxLength = 100;
            this.txDescricao.Name = "txDescricao";
            this.txDescricao.Size = new System.Drawing.Size(450, 21);
            this.txDescricao.TabIndex = 1;
            // 
            // btCancelar
            // 
            this.btCancelar.BackColor = System.Drawing.Color.White;
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(1, 423);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(87, 30);
            this.btCancelar.TabIndex = 174;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // pnForm
            // 
            this.pnForm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnForm.Controls.Add(this.panel1);
            this.pnForm.Controls.Add(this.pnTitleBar);
            this.pnForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnForm.Location = new System.Drawing.Point(0, 0);
            this.pnForm.Name = "pnForm";
            this.pnForm.Size = new System.Drawing.Size(527, 501);
            this.pnForm.TabIndex = 9;
            // 
            // frmTaskItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 501);
            this.Controls.Add(this.pnForm);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmTaskItem";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Gerenciador de Tarefas";
            this.Load += new System.EventHandler(this.frmTaskCustomItem_Load);
            this.pnTitleBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTitleBar)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txFrequencia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txMaxRun)).EndInit();
            this.pnForm.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnTitleBar;
        private System.Windows.Forms.PictureBox picTitleBar;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Label lbTitleBar;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btSalvar;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.DateTimePicker txNextRun;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbMaxRun;
        private System.Windows.Forms.Label lbNextRun;
        private System.Windows.Forms.ComboBox cbFrequencyType;
        private System.Windows.Forms.Label lbFrequencia;
        private System.Windows.Forms.Button btnTeste;
        private System.Windows.Forms.TextBox txCommand;
        private System.Windows.Forms.Label lbComandoSQL;
        private System.Windows.Forms.Label lbLocal;
        private System.Windows.Forms.ComboBox cbMachine;
        private System.Windows.Forms.Label lbDescricao;
        private System.Windows.Forms.TextBox txDescricao;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Panel pnForm;
        private System.Windows.Forms.NumericUpDown txMaxRun;
        private System.Windows.Forms.NumericUpDown txFrequencia;
        private System.Windows.Forms.Label lbCommandType;
        private System.Windows.Forms.ComboBox cbCommandType;
        private System.Windows.Forms.Button btHelp;
    }
}
