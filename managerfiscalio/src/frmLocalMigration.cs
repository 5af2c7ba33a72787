/*
 * Runs a database migration in a BackgroundWorker while a list shows the state of each step, then
 * switches to the migrated database. On Shown, the wizard fills the list, and the row tags are
 * passed to the worker. DoWork runs the migration with the fixed LocalDB connection model. The
 * wizard reports progress through the same worker, and ProgressChanged writes each report into its
 * row on the UI thread. RunWorkerCompleted shows any errors and asks whether to finish anyway. It
 * then asks the wizard to switch databases and closes the dialog. _DbaMigrated and _DbaHasError
 * hold the outcome for IsDbaMigrated and IsDbaHasError, and they also decide whether FormClosing
 * prompts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using data.fiscal.io;
using screen.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    public class frmLocalMigration : Form
    {
        /// <summary>
        /// DbaGuid is generated once for each dialog instance.
        /// </summary>
        readonly DbaConStrModel _clsDbaConStr = new DbaConStrModel { DbaDesc = "Conexão Padrão", DbaType = "SQLSRVLOC", DbaPort = "1433", DbaName = "zalsariadba", DbaServer = @"(LocalDB)\MSSQLLocalDB", DbaGuid = Guid.NewGuid().ToString().ToUpper() };

        private clsDbaWizard varclsDbaWizard;
        /// <summary>
        /// Set only when the database switch reports ActionDone.
        /// </summary>
        private bool _DbaMigrated;
        /// <summary>
        /// Reset when a run starts. Set on a worker exception, on a migration error and on a failed
        /// switch.
        /// </summary>
        private bool _DbaHasError;

        private IContainer components;
        private ListView lsvProcess;
        private ColumnHeader colStepName;
        private ColumnHeader colStepStatus;
        private ImageList imgLibrary;
        private BackgroundWorker backWorkTaskRunner;
        private Label label1;
        private Label label5;
        private PictureBox pictureBox1;
        private Panel panel2;
        private Label label6;
        private LinkLabel lkbExport;
        private Label label3;
        private Label label2;
        private Button btRunBackground;

        public frmLocalMigration()
        {
            // Must run before the wizard is built, because it creates backWorkTaskRunner.
            InitializeComponent();
            // The wizard gets the worker so it can report per-step progress, which the
            // ProgressChanged handler applies to the list rows.
            varclsDbaWizard = new clsDbaWizard(backWorkTaskRunner);
        }
        public bool IsDbaMigrated()
        {
            return _DbaMigrated;

        }
        public bool IsDbaHasError()
        {
            return _DbaHasError;
        }
        private async void frmLocalMigration_Shown(object sender, EventArgs e)
        {
            // Awaited so the list is filled before its tags are read below.
            await varclsDbaWizard.funcLoadTasksAsync(lsvProcess, true);
            List<string> varViewRows = new List<string>();
            foreach (ListViewItem varRow in lsvProcess.Items)
            {
                // Row tags are copied on the UI thread, in row order, before the worker starts,
                // because DoWork must not touch the ListView.
                varViewRows.Add((string)varRow.Tag);
            }
            // Cleared before the worker starts, so only this run's outcome is recorded.
            _DbaHasError = false;
            // Shown is raised only the first time the form is displayed, so the worker is started
            // once per dialog.
            backWorkTaskRunner.RunWorkerAsync(varViewRows);
        }
        private async void lkbExport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            clsReturn varclsReturn = await clsScreenGeral.funcExportToCsvAsync(lsvProcess, null);
            // A successful export shows nothing; only an error result is shown to the user.
            if (!varclsReturn.HasError)
            {
                return;
            }
            clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
        }
        private void backWorkTaskRunner_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> varViewRows = (List<string>)e.Argument;
            // Runs on the worker thread, so blocking on Result here does not freeze the dialog; an
            // exception from the task surfaces in e.Error instead of e.Result.
            clsReturn varclsReturn = varclsDbaWizard.funcExecuteMigrationAsync(_clsDbaConStr, varViewRows).Result;
            // Wrapped in clsObjWorker, the same type used for progress reports, so
            // RunWorkerCompleted reads it the same way.
            e.Result = new clsObjWorker
            {
                ObjclsReturn = varclsReturn
            };
        }
        private void backWorkTaskRunner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                clsObjWorker varWorker = (clsObjWorker)e.UserState;
                // An index outside the list throws into the catch below, so that report leaves
                // every row unchanged.
                ListViewItem varViewItem = lsvProcess.Items[varWorker.ObjListIndex];
                varViewItem.SubItems[1].Text = varWorker.ObjMessage;
                // ObjImgIndex indexes imgLibrary: 0 schedule, 1 working, 2 ok, 3 error, 4 process
                // done.
                varViewItem.ImageIndex = varWorker.ObjImgIndex;
                // HideSelection is false, so the highlighted current step stays visible even when
                // the list lacks focus.
                varViewItem.Selected = true;
                varViewItem.Focused = true;
                varViewItem.EnsureVisible();
            }
            catch (Exception varExcept)
            {
                varclsReturn.AddMessage(new clsMessage("E", "9999", varExcept.Message, varExcept, ""));
            }
        }
        private async void backWorkTaskRunner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A faulted worker has no result: its exception is the error shown below.
            clsObjWorker varWorker = (e.Error == null) ? (clsObjWorker)e.Result : new clsObjWorker { ObjclsReturn = new clsReturn() };
            if (varWorker == null)
            {
                return;
            }
            clsReturn varclsReturn = varWorker.ObjclsReturn;
            if (e.Error != null)
            {
                varclsReturn.AddException(e.Error);
            }
            // Example: if the migration fails and the user answers No, the switch is skipped and
            // _DbaHasError stays true. The dialog then closes without the FormClosing prompt.
            bool varRun = true;
            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
                _DbaHasError = true;
            }
            if (_DbaHasError)
            {
                string varMsgUser = "Houve erros na Migração dos Dados." + Environment.NewLine + Environment.NewLine;
                varMsgUser += "Mesmo assim, deseja concluir a migração ?";
                varMsgUser += Environment.NewLine;
                if (MessageBox.Show(varMsgUser, "Atenção, Deseja concluir?", MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.No))
                {
                    varRun = false;
                }
            }
            if (varRun)
            {
                // Reached on a clean run or when the user confirms despite errors.
                varclsReturn = await varclsDbaWizard.funcSwitchDatabaseAsync(_clsDbaConStr);
                // ActionDone alone decides success here; the result's HasError is not checked.
                if (varclsReturn.ActionDone)
                {
                    _DbaMigrated = true;
                }
                else
                {
                    clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
                }
                // A failed switch counts as an error, so the caller and FormClosing see it.
                _DbaHasError = !varclsReturn.ActionDone;
            }
            // Closes whether or not the switch ran. FormClosing returns at once because one of the
            // two flags is set, except after a clean run whose switch succeeded and set
            // _DbaMigrated.
            Close();
        }
        private void frmLocalMigration_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Once the run has ended with errors declined, or the database was switched, the
            // dialog closes without asking.
            if (_DbaHasError)
            {
                return;
            }
            if (_DbaMigrated)
            {
                return;
            }
            // Only user-initiated closes ask; closes for other reasons, such as a Windows
            // shutdown, are never prompted.
            if (!e.CloseReason.Equals(CloseReason.UserClosing))
            {
                return;
            }
            string varQuestion = "A atualização continuará em segundo plano!" + Environment.NewLine + Environment.NewLine;
            varQuestion += "Tem certeza que deseja fechar a tela?";
            varQuestion += Environment.NewLine;
            DialogResult varResult = MessageBox.Show(varQuestion,
            Text,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
            // Answering No cancels the close and keeps the dialog open. Answering Yes lets it
            // close while the worker keeps running.
            if (varResult.Equals(DialogResult.No))
            {
                e.Cancel = true;
            }
        }
        private void btRunBackground_Click(object sender, EventArgs e)
        {
            // Goes through the FormClosing prompt; the worker is not cancelled, so the migration
            // keeps running.
            Close();
        }

        /// <summary>
        /// components holds imgLibrary, the only component created with it. The controls are
        /// disposed through the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also turns on progress reporting, which the wizard's per-step
        /// updates need, and wires the worker's three events and the form's Shown and FormClosing
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLocalMigration));
            label1 = new Label();
            lsvProcess = new ListView();
            colStepName = new ColumnHeader();
            colStepStatus = new ColumnHeader();
            imgLibrary = new ImageList(components);
            backWorkTaskRunner = new BackgroundWorker();
            label5 = new Label();
            pictureBox1 = new PictureBox();
            panel2 = new Panel();
            label6 = new Label();
            lkbExport = new LinkLabel();
            label3 = new Label();
            label2 = new Label();
            btRunBackground = new Button();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Font = new Font("Verdana", 8F);
            label1.ForeColor = Color.White;
            label1.Location = new Point(85, 55);
            label1.Name = "label1";
            label1.Size = new Size(656, 13);
            label1.TabIndex = 204;
            label1.Text = "Após esta migração a sua instalação ficará até 20 vezes mais rápida.";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lsvProcess
            // 
            lsvProcess.BorderStyle = BorderStyle.None;
            lsvProcess.Columns.AddRange(new ColumnHeader[] { colStepName, colStepStatus });
            lsvProcess.Font = new Font("Tahoma", 9F);
            lsvProcess.HideSelection = false;
            lsvProcess.Location = new Point(2, 78);
            lsvProcess.Name = "lsvProcess";
            lsvProcess.Size = new Size(754, 352);
            lsvProcess.SmallImageList = imgLibrary;
            lsvProcess.TabIndex = 199;
            lsvProcess.UseCompatibleStateImageBehavior = false;
            lsvProcess.View = View.Details;
            // 
            // colStepName
            // 
            colStepName.Text = "Passo";
            colStepName.Width = 210;
            // 
            // colStepStatus
            // 
            colStepStatus.Text = "Status";
            colStepStatus.Width = 520;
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
            backWorkTaskRunner.WorkerSupportsCancellation = true;
            backWorkTaskRunner.DoWork += new DoWorkEventHandler(backWorkTaskRunner_DoWork);
            backWorkTaskRunner.ProgressChanged += new ProgressChangedEventHandler(backWorkTaskRunner_ProgressChanged);
            backWorkTaskRunner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorkTaskRunner_RunWorkerCompleted);
            // 
            // label5
            // 
            label5.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.ForeColor = Color.White;
            label5.Location = new Point(85, 32);
            label5.Name = "label5";
            label5.Size = new Size(656, 17);
            label5.TabIndex = 206;
            label5.Text = "Estamos aplicando uma nova tecnologia para melhorar sua experiência de uso do Fiscal.io Monitor";
            label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.None;
            pictureBox1.BackColor = Color.White;
            pictureBox1.Image = Resources.image_favicon;
            pictureBox1.Location = new Point(2, 2);
            pictureBox1.Margin = new Padding(4, 3, 4, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Padding = new Padding(10);
            pictureBox1.Size = new Size(74, 74);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BackColor = Color.FromArgb(14, 74, 204);
            panel2.Controls.Add(pictureBox1);
            panel2.Controls.Add(label5);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(label6);
            panel2.Location = new Point(2, 0);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(755, 78);
            panel2.TabIndex = 89;
            // 
            // label6
            // 
            label6.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label6.ForeColor = Color.White;
            label6.Location = new Point(85, 7);
            label6.Name = "label6";
            label6.Size = new Size(656, 20);
            label6.TabIndex = 207;
            label6.Text = "Melhoria de performance e otimização no gerenciamento de dados";
            label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lkbExport
            // 
            lkbExport.AutoSize = true;
            lkbExport.Font = new Font("Tahoma", 9F);
            lkbExport.LinkColor = Color.FromArgb(34, 84, 191);
            lkbExport.Location = new Point(12, 451);
            lkbExport.Name = "lkbExport";
            lkbExport.Size = new Size(264, 14);
            lkbExport.TabIndex = 202;
            lkbExport.TabStop = true;
            lkbExport.Text = "Exportar log de processamento para o Excel ...";
            lkbExport.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbExport_LinkClicked);
            // 
            // label3
            // 
            label3.BackColor = Color.FromArgb(224, 224, 224);
            label3.Location = new Point(2, 431);
            label3.Name = "label3";
            label3.Size = new Size(754, 2);
            label3.TabIndex = 203;
            // 
            // label2
            // 
            label2.BackColor = Color.FromArgb(224, 224, 224);
            label2.Location = new Point(2, 481);
            label2.Name = "label2";
            label2.Size = new Size(754, 2);
            label2.TabIndex = 204;
            // 
            // btRunBackground
            // 
            btRunBackground.Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btRunBackground.ForeColor = Color.FromArgb(34, 84, 191);
            btRunBackground.Location = new Point(522, 439);
            btRunBackground.Name = "btRunBackground";
            btRunBackground.Size = new Size(226, 37);
            btRunBackground.TabIndex = 205;
            btRunBackground.Text = "&Continuar em segundo plano ...";
            btRunBackground.UseVisualStyleBackColor = true;
            btRunBackground.Click += new EventHandler(btRunBackground_Click);
            // 
            // frmLocalMigration
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(757, 483);
            Controls.Add(btRunBackground);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(lkbExport);
            Controls.Add(panel2);
            Controls.Add(lsvProcess);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmLocalMigration";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Fiscal.io : Atualização automática obrigatória";
            FormClosing += new FormClosingEventHandler(frmLocalMigration_FormClosing);
            Shown += new EventHandler(frmLocalMigration_Shown);
            ((ISupportInitialize)pictureBox1).EndInit();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
