namespace manager.fiscal.io
{
    partial class frmServerManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmServerManager));
            this.panel1 = new System.Windows.Forms.Panel();
            this.plnMessage = new System.Windows.Forms.Panel();
            this.lbProgress = new System.Windows.Forms.Label();
            this.lbProgress01 = new System.Windows.Forms.Label();
            this.picProgress = new System.Windows.Forms.PictureBox();
            this.TabWorkProc = new System.Windows.Forms.TabControl();
            this.tabServer = new System.Windows.Forms.TabPage();
            this.trvObjServer = new System.Windows.Forms.TreeView();
            this.contMenuSrv = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmWorkProcNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcInst = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcUnst = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcPause = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcContinue = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcAddFilial = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcDelFilial = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWorkProcLoadBalance = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCompanyNew = new System.Windows.Forms.ToolStripMenuItem();
            this.ImageListObject = new System.Windows.Forms.ImageList(this.components);
            this.tabLocal = new System.Windows.Forms.TabPage();
            this.trvObjLocal = new System.Windows.Forms.TreeView();
            this.tabCert = new System.Windows.Forms.TabPage();
            this.trvObjCert = new System.Windows.Forms.TreeView();
            this.contMenuCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmCertificateNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCertificateDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarServer = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbChannels = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTasks = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAuthManager = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSupport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.panel1.SuspendLayout();
            this.plnMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProgress)).BeginInit();
            this.TabWorkProc.SuspendLayout();
            this.tabServer.SuspendLayout();
            this.contMenuSrv.SuspendLayout();
            this.tabLocal.SuspendLayout();
            this.tabCert.SuspendLayout();
            this.contMenuCert.SuspendLayout();
            this.toolbarServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.plnMessage);
            this.panel1.Controls.Add(this.TabWorkProc);
            this.panel1.Controls.Add(this.toolbarServer);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 441);
            this.panel1.TabIndex = 8;
            // 
            // plnMessage
            // 
            this.plnMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plnMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.plnMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plnMessage.Controls.Add(this.lbProgress);
            this.plnMessage.Controls.Add(this.lbProgress01);
            this.plnMessage.Controls.Add(this.picProgress);
            this.plnMessage.Location = new System.Drawing.Point(0, 403);
            this.plnMessage.Name = "plnMessage";
            this.plnMessage.Size = new System.Drawing.Size(700, 38);
            this.plnMessage.TabIndex = 104;
            this.plnMessage.Visible = false;
            // 
            // lbProgress
            // 
            this.lbProgress.AutoSize = true;
            this.lbProgress.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProgress.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lbProgress.Location = new System.Drawing.Point(39, 11);
            this.lbProgress.Name = "lbProgress";
            this.lbProgress.Size = new System.Drawing.Size(15, 13);
            this.lbProgress.TabIndex = 103;
            this.lbProgress.Text = "..";
            this.lbProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbProgress01
            // 
            this.lbProgress01.AutoSize = true;
            this.lbProgress01.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProgress01.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lbProgress01.Location = new System.Drawing.Point(39, 3);
            this.lbProgress01.Name = "lbProgress01";
            this.lbProgress01.Size = new System.Drawing.Size(15, 13);
            this.lbProgress01.TabIndex = 101;
            this.lbProgress01.Text = "..";
            this.lbProgress01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picProgress
            // 
            this.picProgress.Image = global::manager.fiscal.io.Resources.gif_loading;
            this.picProgress.Location = new System.Drawing.Point(4, 3);
            this.picProgress.Name = "picProgress";
            this.picProgress.Size = new System.Drawing.Size(30, 30);
            this.picProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picProgress.TabIndex = 1;
            this.picProgress.TabStop = false;
            // 
            // TabWorkProc
            // 
            this.TabWorkProc.Controls.Add(this.tabServer);
            this.TabWorkProc.Controls.Add(this.tabLocal);
            this.TabWorkProc.Controls.Add(this.tabCert);
            this.TabWorkProc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabWorkProc.Location = new System.Drawing.Point(0, 27);
            this.TabWorkProc.Name = "TabWorkProc";
            this.TabWorkProc.SelectedIndex = 0;
            this.TabWorkProc.Size = new System.Drawing.Size(700, 414);
            this.TabWorkProc.TabIndex = 105;
            // 
            // tabServer
            // 
            this.tabServer.Controls.Add(this.trvObjServer);
            this.tabServer.Location = new System.Drawing.Point(4, 22);
            this.tabServer.Name = "tabServer";
            this.tabServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabServer.Size = new System.Drawing.Size(692, 388);
            this.tabServer.TabIndex = 0;
            this.tabServer.Text = "Fiscal.io Server";
            this.tabServer.UseVisualStyleBackColor = true;
            // 
            // trvObjServer
            // 
            this.trvObjServer.ContextMenuStrip = this.contMenuSrv;
            this.trvObjServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvObjServer.ImageIndex = 0;
            this.trvObjServer.ImageList = this.ImageListObject;
            this.trvObjServer.Location = new System.Drawing.Point(3, 3);
            this.trvObjServer.Name = "trvObjServer";
            this.trvObjServer.SelectedImageIndex = 0;
            this.trvObjServer.Size = new System.Drawing.Size(686, 382);
            this.trvObjServer.TabIndex = 9;
            this.trvObjServer.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvServices_NodeMouseClick);
            // 
            // contMenuSrv
            // 
            this.contMenuSrv.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmWorkProcNew,
            this.tsmWorkProcDel,
            this.tsmWorkProcInst,
            this.tsmWorkProcUnst,
            this.tsmWorkProcStart,
            this.tsmWorkProcStop,
            this.tsmWorkProcPause,
            this.tsmWorkProcContinue,
            this.tsmWorkProcAddFilial,
            this.tsmWorkProcDelFilial,
            this.tsmWorkProcLoadBalance,
            this.tsmCompanyNew});
            this.contMenuSrv.Name = "contMenuObject";
            this.contMenuSrv.Size = new System.Drawing.Size(184, 268);
            // 
            // tsmWorkProcNew
            // 
            this.tsmWorkProcNew.Image = global::manager.fiscal.io.Resources.image_add_object;
            this.tsmWorkProcNew.Name = "tsmWorkProcNew";
            this.tsmWorkProcNew.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcNew.Text = "Novo Serviço";
            this.tsmWorkProcNew.Click += new System.EventHandler(this.tsmWorkProcNew_Click);
            // 
            // tsmWorkProcDel
            // 
            this.tsmWorkProcDel.Image = global::manager.fiscal.io.Resources.image_delete_object;
            this.tsmWorkProcDel.Name = "tsmWorkProcDel";
            this.tsmWorkProcDel.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcDel.Text = "Excluir Serviço";
            this.tsmWorkProcDel.Click += new System.EventHandler(this.tsmWorkProcDel_Click);
            // 
            // tsmWorkProcInst
            // 
            this.tsmWorkProcInst.Image = global::manager.fiscal.io.Resources.image_installer;
            this.tsmWorkProcInst.Name = "tsmWorkProcInst";
            this.tsmWorkProcInst.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcInst.Text = "Instalar Serviço";
            this.tsmWorkProcInst.Click += new System.EventHandler(this.tsmWorkProcInst_Click);
            // 
            // tsmWorkProcUnst
            // 
            this.tsmWorkProcUnst.Image = global::manager.fiscal.io.Resources.image_remove;
            this.tsmWorkProcUnst.Name = "tsmWorkProcUnst";
            this.tsmWorkProcUnst.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcUnst.Text = "Desinstalar Serviço";
            this.tsmWorkProcUnst.Click += new System.EventHandler(this.tsmWorkProcUnst_Click);
            // 
            // tsmWorkProcStart
            // 
            this.tsmWorkProcStart.Image = global::manager.fiscal.io.Resources.image_start;
            this.tsmWorkProcStart.Name = "tsmWorkProcStart";
            this.tsmWorkProcStart.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcStart.Text = "Iniciar Serviço";
            this.tsmWorkProcStart.Click += new System.EventHandler(this.tsmWorkProcStart_Click);
            // 
            // tsmWorkProcStop
            // 
            this.tsmWorkProcStop.Image = global::manager.fiscal.io.Resources.image_stopped;
            this.tsmWorkProcStop.Name = "tsmWorkProcStop";
            this.tsmWorkProcStop.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcStop.Text = "Parar Serviço";
            this.tsmWorkProcStop.Click += new System.EventHandler(this.tsmWorkProcStop_Click);
            // 
            // tsmWorkProcPause
            // 
            this.tsmWorkProcPause.Image = global::manager.fiscal.io.Resources.image_pause;
            this.tsmWorkProcPause.Name = "tsmWorkProcPause";
            this.tsmWorkProcPause.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcPause.Text = "Pausar Serviço";
            this.tsmWorkProcPause.Click += new System.EventHandler(this.tsmWorkProcPause_Click);
            // 
            // tsmWorkProcContinue
            // 
            this.tsmWorkProcContinue.Image = global::manager.fiscal.io.Resources.image_continue;
            this.tsmWorkProcContinue.Name = "tsmWorkProcContinue";
            this.tsmWorkProcContinue.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcContinue.Text = "Continuar Serviço";
            this.tsmWorkProcContinue.Click += new System.EventHandler(this.tsmWorkProcContinue_Click);
            // 
            // tsmWorkProcAddFilial
            // 
            this.tsmWorkProcAddFilial.Image = global::manager.fiscal.io.Resources.image_company;
            this.tsmWorkProcAddFilial.Name = "tsmWorkProcAddFilial";
            this.tsmWorkProcAddFilial.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcAddFilial.Text = "Vincular Empresa";
            this.tsmWorkProcAddFilial.Click += new System.EventHandler(this.tsmWorkProcAddFilial_Click);
            // 
            // tsmWorkProcDelFilial
            // 
            this.tsmWorkProcDelFilial.Image = global::manager.fiscal.io.Resources.image_remove;
            this.tsmWorkProcDelFilial.Name = "tsmWorkProcDelFilial";
            this.tsmWorkProcDelFilial.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcDelFilial.Text = "Desvincular Empresa";
            this.tsmWorkProcDelFilial.Click += new System.EventHandler(this.tsmWorkProcDelFilial_Click);
            // 
            // tsmWorkProcLoadBalance
            // 
            this.tsmWorkProcLoadBalance.Image = global::manager.fiscal.io.Resources.imaage_balance;
            this.tsmWorkProcLoadBalance.Name = "tsmWorkProcLoadBalance";
            this.tsmWorkProcLoadBalance.Size = new System.Drawing.Size(183, 22);
            this.tsmWorkProcLoadBalance.Text = "Distribuir Empresas";
            this.tsmWorkProcLoadBalance.Click += new System.EventHandler(this.tsmWorkProcLoadBalance_Click);
            // 
            // tsmCompanyNew
            // 
            this.tsmCompanyNew.Image = global::manager.fiscal.io.Resources.image_add_object;
            this.tsmCompanyNew.Name = "tsmCompanyNew";
            this.tsmCompanyNew.Size = new System.Drawing.Size(183, 22);
            this.tsmCompanyNew.Text = "Nova Empresa";
            this.tsmCompanyNew.Click += new System.EventHandler(this.tsmCompanyNew_Click);
            // 
            // ImageListObject
            // 
            this.ImageListObject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListObject.ImageStream")));
            this.ImageListObject.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageListObject.Images.SetKeyName(0, "image_default.jpg");
            this.ImageListObject.Images.SetKeyName(1, "favicon.ico");
            this.ImageListObject.Images.SetKeyName(2, "image_workprocess.png");
            this.ImageListObject.Images.SetKeyName(3, "image_certificate.jpg");
            this.ImageListObject.Images.SetKeyName(4, "image_accesscontrol.png");
            this.ImageListObject.Images.SetKeyName(5, "image_company.jpg");
            this.ImageListObject.Images.SetKeyName(6, "image_rediscache.png");
            // 
            // tabLocal
            // 
            this.tabLocal.Controls.Add(this.trvObjLocal);
            this.tabLocal.Location = new System.Drawing.Point(4, 22);
            this.tabLocal.Name = "tabLocal";
            this.tabLocal.Padding = new System.Windows.Forms.Padding(3);
            this.tabLocal.Size = new System.Drawing.Size(692, 388);
            this.tabLocal.TabIndex = 1;
            this.tabLocal.Text = "Serviços locais";
            this.tabLocal.UseVisualStyleBackColor = true;
            // 
            // trvObjLocal
            // 
            this.trvObjLocal.ContextMenuStrip = this.contMenuSrv;
            this.trvObjLocal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvObjLocal.ImageIndex = 0;
            this.trvObjLocal.ImageList = this.ImageListObject;
            this.trvObjLocal.Location = new System.Drawing.Point(3, 3);
            this.trvObjLocal.Name = "trvObjLocal";
            this.trvObjLocal.SelectedImageIndex = 0;
            this.trvObjLocal.Size = new System.Drawing.Size(686, 382);
            this.trvObjLocal.TabIndex = 10;
            this.trvObjLocal.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvServices_NodeMouseClick);
            // 
            // tabCert
            // 
            this.tabCert.Controls.Add(this.trvObjCert);
            this.tabCert.Location = new System.Drawing.Point(4, 22);
            this.tabCert.Name = "tabCert";
            this.tabCert.Padding = new System.Windows.Forms.Padding(3);
            this.tabCert.Size = new System.Drawing.Size(692, 388);
            this.tabCert.TabIndex = 3;
            this.tabCert.Text = "Certificados";
            this.tabCert.UseVisualStyleBackColor = true;
            // 
            // trvObjCert
            // 
            this.trvObjCert.ContextMenuStrip = this.contMenuCert;
            this.trvObjCert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvObjCert.ImageIndex = 0;
            this.trvObjCert.ImageList = this.ImageListObject;
            this.trvObjCert.Location = new System.Drawing.Point(3, 3);
            this.trvObjCert.Name = "trvObjCert";
            this.trvObjCert.SelectedImageIndex = 0;
            this.trvObjCert.Size = new System.Drawing.Size(686, 382);
            this.trvObjCert.TabIndex = 10;
            this.trvObjCert.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvCertificates_NodeMouseClick);
            // 
            // contMenuCert
            // 
            this.contMenuCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmCertificateNew,
            this.tsmCertificateDel});
            this.contMenuCert.Name = "contMenuObject";
            this.contMenuCert.Size = new System.Drawing.Size(187, 48);
            // 
            // tsmCertificateNew
            // 
            this.tsmCertificateNew.Image = global::manager.fiscal.io.Resources.image_add_object;
            this.tsmCertificateNew.Name = "tsmCertificateNew";
            this.tsmCertificateNew.Size = new System.Drawing.Size(186, 22);
            this.tsmCertificateNew.Text = "Adicionar Certificado";
            this.tsmCertificateNew.Click += new System.EventHandler(this.tsmCertificateNew_Click);
            // 
            // tsmCertificateDel
            // 
            this.tsmCertificateDel.Image = global::manager.fiscal.io.Resources.image_delete_object;
            this.tsmCertificateDel.Name = "tsmCertificateDel";
            this.tsmCertificateDel.Size = new System.Drawing.Size(186, 22);
            this.tsmCertificateDel.Text = "Excluir Certificado";
            this.tsmCertificateDel.Click += new System.EventHandler(this.tsmCertificateDelete_Click);
            // 
            // toolbarServer
            // 
            this.toolbarServer.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.toolbarServer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator7,
            this.tsbConfiguration,
            this.toolStripSeparator3,
            this.tsbChannels,
            this.toolStripSeparator5,
            this.tsbTasks,
            this.toolStripSeparator1,
            this.tsbRefresh,
            this.toolStripSeparator2,
            this.tsbAuthManager,
            this.toolStripSeparator4,
            this.tsbSupport,
            this.toolStripSeparator9});
            this.toolbarServer.Location = new System.Drawing.Point(0, 0);
            this.toolbarServer.Name = "toolbarServer";
            this.toolbarServer.Padding = new System.Windows.Forms.Padding(2);
            this.toolbarServer.Size = new System.Drawing.Size(700, 27);
            this.toolbarServer.TabIndex = 8;
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator7.Tag = "";
            // 
            // tsbConfiguration
            // 
            this.tsbConfiguration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbConfiguration.Image = global::manager.fiscal.io.Resources.image_configuration;
            this.tsbConfiguration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConfiguration.Name = "tsbConfiguration";
            this.tsbConfiguration.Size = new System.Drawing.Size(23, 20);
            this.tsbConfiguration.Text = "Configurações";
            this.tsbConfiguration.ToolTipText = "Configurações  e Proxy de Internet";
            this.tsbConfiguration.Click += new System.EventHandler(this.tsbConfiguration_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbChannels
            // 
            this.tsbChannels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbChannels.Image = global::manager.fiscal.io.Resources.image_process_done;
            this.tsbChannels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbChannels.Name = "tsbChannels";
            this.tsbChannels.Size = new System.Drawing.Size(23, 20);
            this.tsbChannels.Tag = "#HIDE_IN_SYSTEM";
            this.tsbChannels.Text = "Canais de Comunicação";
            this.tsbChannels.ToolTipText = "Definir Canais de Comunicação";
            this.tsbChannels.Click += new System.EventHandler(this.tsbChannels_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbTasks
            // 
            this.tsbTasks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTasks.Image = global::manager.fiscal.io.Resources.image_schedule;
            this.tsbTasks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTasks.Name = "tsbTasks";
            this.tsbTasks.Size = new System.Drawing.Size(23, 20);
            this.tsbTasks.Text = "Gerenciar Tarefas";
            this.tsbTasks.Click += new System.EventHandler(this.tsbTasks_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbRefresh
            // 
            this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRefresh.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.tsbRefresh.Image = global::manager.fiscal.io.Resources.image_refresh;
            this.tsbRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Size = new System.Drawing.Size(23, 20);
            this.tsbRefresh.Text = "Atualizar Tela";
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbAuthManager
            // 
            this.tsbAuthManager.Image = global::manager.fiscal.io.Resources.image_access_control;
            this.tsbAuthManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAuthManager.Name = "tsbAuthManager";
            this.tsbAuthManager.Size = new System.Drawing.Size(92, 20);
            this.tsbAuthManager.Text = "Permissões";
            this.tsbAuthManager.Click += new System.EventHandler(this.tsbAuthManager_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbSupport
            // 
            this.tsbSupport.Image = global::manager.fiscal.io.Resources.image_support;
            this.tsbSupport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSupport.Name = "tsbSupport";
            this.tsbSupport.Size = new System.Drawing.Size(72, 20);
            this.tsbSupport.Text = "Suporte";
            this.tsbSupport.Click += new System.EventHandler(this.tsbSupport_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
            // 
            // frmServerManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 441);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmServerManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Server Manager";
            this.Shown += new System.EventHandler(this.frmServerManager_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.plnMessage.ResumeLayout(false);
            this.plnMessage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProgress)).EndInit();
            this.TabWorkProc.ResumeLayout(false);
            this.tabServer.ResumeLayout(false);
            this.contMenuSrv.ResumeLayout(false);
            this.tabLocal.ResumeLayout(false);
            this.tabCert.ResumeLayout(false);
            this.contMenuCert.ResumeLayout(false);
            this.toolbarServer.ResumeLayout(false);
            this.toolbarServer.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList ImageListObject;
        private System.Windows.Forms.ToolStrip toolbarServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton tsbChannels;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbSupport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton tsbTasks;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip contMenuSrv;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcDel;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcNew;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcStart;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcStop;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcInst;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcUnst;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcAddFilial;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcDelFilial;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcPause;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcContinue;
        private System.Windows.Forms.ToolStripButton tsbConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmWorkProcLoadBalance;
        private System.Windows.Forms.ToolStripMenuItem tsmCompanyNew;
        private System.Windows.Forms.Panel plnMessage;
        private System.Windows.Forms.Label lbProgress;
        private System.Windows.Forms.Label lbProgress01;
        private System.Windows.Forms.PictureBox picProgress;
        private System.Windows.Forms.ToolStripButton tsbAuthManager;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ContextMenuStrip contMenuCert;
        private System.Windows.Forms.ToolStripMenuItem tsmCertificateNew;
        private System.Windows.Forms.ToolStripMenuItem tsmCertificateDel;
        private System.Windows.Forms.TabControl TabWorkProc;
        private System.Windows.Forms.TabPage tabServer;
        private System.Windows.Forms.TreeView trvObjServer;
        private System.Windows.Forms.TabPage tabLocal;
        private System.Windows.Forms.TreeView trvObjLocal;
        private System.Windows.Forms.TabPage tabCert;
        private System.Windows.Forms.TreeView trvObjCert;
    }
}
