using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    partial class frmDatabase
    {
        private IContainer components = null;
        private Panel panel2;
        private Label label6;
        private Label label5;
        private ListView lsvDbaList;
        private ColumnHeader colDbaDesc;
        private ColumnHeader colDbaType;
        private ColumnHeader colDbaServer;
        private ColumnHeader colDbaName;
        private ColumnHeader colDbaInUse;
        private Button btNovo;
        private Button btEditar;
        private Button btMigrar;
        private Button btFechar;
        private ListView lsvProcess;
        private ColumnHeader colStepName;
        private ColumnHeader colStepStatus;
        private ImageList imgLibrary;
        private BackgroundWorker backWorkTaskRunner;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDatabase));
            panel2 = new Panel();
            label6 = new Label();
            label5 = new Label();
            lsvDbaList = new ListView();
            colDbaDesc = new ColumnHeader();
            colDbaType = new ColumnHeader();
            colDbaServer = new ColumnHeader();
            colDbaName = new ColumnHeader();
            colDbaInUse = new ColumnHeader();
            btNovo = new Button();
            btEditar = new Button();
            btMigrar = new Button();
            btFechar = new Button();
            lsvProcess = new ListView();
            colStepName = new ColumnHeader();
            colStepStatus = new ColumnHeader();
            imgLibrary = new ImageList(components);
            backWorkTaskRunner = new BackgroundWorker();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(14, 74, 204);
            panel2.Controls.Add(label6);
            panel2.Controls.Add(label5);
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(757, 56);
            panel2.TabIndex = 0;
            // 
            // label6
            // 
            label6.Font = new Font("Verdana", 9F, FontStyle.Bold);
            label6.ForeColor = Color.White;
            label6.Location = new Point(12, 8);
            label6.Name = "label6";
            label6.Size = new Size(730, 20);
            label6.Text = "Conexões de banco de dados";
            // 
            // label5
            // 
            label5.Font = new Font("Verdana", 8F);
            label5.ForeColor = Color.White;
            label5.Location = new Point(12, 30);
            label5.Name = "label5";
            label5.Size = new Size(730, 17);
            label5.Text = "Selecione a conexão para a qual os dados do Fiscal.io Monitor serão migrados.";
            // 
            // lsvDbaList
            // 
            lsvDbaList.Columns.AddRange(new ColumnHeader[] { colDbaDesc, colDbaType, colDbaServer, colDbaName, colDbaInUse });
            lsvDbaList.Font = new Font("Tahoma", 9F);
            lsvDbaList.FullRowSelect = true;
            lsvDbaList.HideSelection = false;
            lsvDbaList.Location = new Point(2, 60);
            lsvDbaList.MultiSelect = false;
            lsvDbaList.Name = "lsvDbaList";
            lsvDbaList.Size = new Size(600, 160);
            lsvDbaList.TabIndex = 1;
            lsvDbaList.UseCompatibleStateImageBehavior = false;
            lsvDbaList.View = View.Details;
            lsvDbaList.DoubleClick += new System.EventHandler(btEditar_Click);
            colDbaDesc.Text = "Descrição";
            colDbaDesc.Width = 170;
            colDbaType.Text = "Tipo";
            colDbaType.Width = 90;
            colDbaServer.Text = "Servidor";
            colDbaServer.Width = 150;
            colDbaName.Text = "Banco de dados";
            colDbaName.Width = 120;
            colDbaInUse.Text = "Em uso";
            colDbaInUse.Width = 55;
            // 
            // btNovo
            // 
            btNovo.Location = new Point(610, 60);
            btNovo.Name = "btNovo";
            btNovo.Size = new Size(140, 30);
            btNovo.TabIndex = 2;
            btNovo.Text = "&Nova conexão ...";
            btNovo.UseVisualStyleBackColor = true;
            btNovo.Click += new System.EventHandler(btNovo_Click);
            // 
            // btEditar
            // 
            btEditar.Location = new Point(610, 96);
            btEditar.Name = "btEditar";
            btEditar.Size = new Size(140, 30);
            btEditar.TabIndex = 3;
            btEditar.Text = "&Editar ...";
            btEditar.UseVisualStyleBackColor = true;
            btEditar.Click += new System.EventHandler(btEditar_Click);
            // 
            // btMigrar
            // 
            btMigrar.ForeColor = Color.FromArgb(34, 84, 191);
            btMigrar.Location = new Point(610, 132);
            btMigrar.Name = "btMigrar";
            btMigrar.Size = new Size(140, 44);
            btMigrar.TabIndex = 4;
            btMigrar.Text = "&Migrar para a conexão selecionada";
            btMigrar.UseVisualStyleBackColor = true;
            btMigrar.Click += new System.EventHandler(btMigrar_Click);
            // 
            // btFechar
            // 
            btFechar.Location = new Point(610, 190);
            btFechar.Name = "btFechar";
            btFechar.Size = new Size(140, 30);
            btFechar.TabIndex = 5;
            btFechar.Text = "&Fechar";
            btFechar.UseVisualStyleBackColor = true;
            btFechar.Click += new System.EventHandler(btFechar_Click);
            // 
            // lsvProcess
            // 
            lsvProcess.Columns.AddRange(new ColumnHeader[] { colStepName, colStepStatus });
            lsvProcess.Font = new Font("Tahoma", 9F);
            lsvProcess.HideSelection = false;
            lsvProcess.Location = new Point(2, 226);
            lsvProcess.Name = "lsvProcess";
            lsvProcess.Size = new Size(754, 250);
            lsvProcess.SmallImageList = imgLibrary;
            lsvProcess.TabIndex = 6;
            lsvProcess.UseCompatibleStateImageBehavior = false;
            lsvProcess.View = View.Details;
            colStepName.Text = "Passo";
            colStepName.Width = 260;
            colStepStatus.Text = "Status";
            colStepStatus.Width = 470;
            // 
            // imgLibrary
            // 
            imgLibrary.ImageStream = (ImageListStreamer)resources.GetObject("imgLibrary.ImageStream");
            imgLibrary.TransparentColor = Color.Transparent;
            imgLibrary.Images.SetKeyName(0, "image_schedule.jpg");
            imgLibrary.Images.SetKeyName(1, "image_working.jpg");
            imgLibrary.Images.SetKeyName(2, "image_ok.jpg");
            imgLibrary.Images.SetKeyName(3, "image_error.jpg");
            imgLibrary.Images.SetKeyName(4, "image_process_done.jpg");
            // 
            // backWorkTaskRunner
            // 
            backWorkTaskRunner.WorkerReportsProgress = true;
            backWorkTaskRunner.DoWork += new DoWorkEventHandler(backWorkTaskRunner_DoWork);
            backWorkTaskRunner.ProgressChanged += new ProgressChangedEventHandler(backWorkTaskRunner_ProgressChanged);
            backWorkTaskRunner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorkTaskRunner_RunWorkerCompleted);
            // 
            // frmDatabase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(757, 480);
            Controls.Add(lsvProcess);
            Controls.Add(btFechar);
            Controls.Add(btMigrar);
            Controls.Add(btEditar);
            Controls.Add(btNovo);
            Controls.Add(lsvDbaList);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDatabase";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Fiscal.io : Banco de dados";
            FormClosing += new FormClosingEventHandler(frmDatabase_FormClosing);
            Load += new System.EventHandler(frmDatabase_Load);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
