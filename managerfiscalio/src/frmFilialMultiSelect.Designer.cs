namespace manager.fiscal.io
{
    partial class frmFilialMultiSelect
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilialMultiSelect));
            this.btConfirmar = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.toolbarChannels = new System.Windows.Forms.ToolStrip();
            this.tstSearchLabel = new System.Windows.Forms.ToolStripLabel();
            this.tstSearchText = new System.Windows.Forms.ToolStripTextBox();
            this.lsvData = new BrightIdeasSoftware.FastObjectListView();
            this.olvSelect = new BrightIdeasSoftware.OLVColumn();
            this.olvCNPJ = new BrightIdeasSoftware.OLVColumn();
            this.olvNome = new BrightIdeasSoftware.OLVColumn();
            this.olvState = new BrightIdeasSoftware.OLVColumn();
            this.olvCertType = new BrightIdeasSoftware.OLVColumn();
            this.olvCertPlace = new BrightIdeasSoftware.OLVColumn();
            this.olvCertEndOf = new BrightIdeasSoftware.OLVColumn();
            this.pnAdvice = new System.Windows.Forms.Panel();
            this.lbUserInfo01 = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.toolbarChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvData)).BeginInit();
            this.pnAdvice.SuspendLayout();
            this.SuspendLayout();
            // 
            // btConfirmar
            // 
            this.btConfirmar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btConfirmar.Location = new System.Drawing.Point(682, 299);
            this.btConfirmar.Name = "btConfirmar";
            this.btConfirmar.Size = new System.Drawing.Size(90, 34);
            this.btConfirmar.TabIndex = 23;
            this.btConfirmar.Text = "&Confirmar";
            this.btConfirmar.UseVisualStyleBackColor = true;
            this.btConfirmar.Click += new System.EventHandler(this.btConfirmar_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(578, 299);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(90, 34);
            this.btCancelar.TabIndex = 24;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(8, 288);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(763, 5);
            this.label3.TabIndex = 136;
            // 
            // toolbarChannels
            // 
            this.toolbarChannels.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarChannels.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.toolbarChannels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarChannels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tstSearchLabel,
            this.tstSearchText});
            this.toolbarChannels.Location = new System.Drawing.Point(8, 302);
            this.toolbarChannels.Name = "toolbarChannels";
            this.toolbarChannels.Padding = new System.Windows.Forms.Padding(6, 3, 2, 2);
            this.toolbarChannels.Size = new System.Drawing.Size(261, 28);
            this.toolbarChannels.TabIndex = 0;
            this.toolbarChannels.Text = "toolStrip1";
            // 
            // tstSearchLabel
            // 
            this.tstSearchLabel.Name = "tstSearchLabel";
            this.tstSearchLabel.Size = new System.Drawing.Size(49, 20);
            this.tstSearchLabel.Text = "Filtrar :";
            // 
            // tstSearchText
            // 
            this.tstSearchText.BackColor = System.Drawing.SystemColors.Info;
            this.tstSearchText.Name = "tstSearchText";
            this.tstSearchText.Size = new System.Drawing.Size(200, 23);
            this.tstSearchText.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tstSearchText.TextChanged += new System.EventHandler(this.tstSearchText_TextChanged);
            // 
            // lsvData
            // 
            this.lsvData.AllColumns.Add(this.olvSelect);
            this.lsvData.AllColumns.Add(this.olvCNPJ);
            this.lsvData.AllColumns.Add(this.olvNome);
            this.lsvData.AllColumns.Add(this.olvState);
            this.lsvData.AllColumns.Add(this.olvCertType);
            this.lsvData.AllColumns.Add(this.olvCertEndOf);
            this.lsvData.AllColumns.Add(this.olvCertPlace);
            this.lsvData.CellEditUseWholeCell = false;
            this.lsvData.CheckBoxes = true;
            this.lsvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvSelect,
            this.olvCNPJ,
            this.olvNome,
            this.olvState,
            this.olvCertType,
            this.olvCertEndOf,
            this.olvCertPlace});
            this.lsvData.Cursor = System.Windows.Forms.Cursors.Default;
            this.lsvData.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lsvData.FullRowSelect = true;
            this.lsvData.HideSelection = false;
            this.lsvData.Location = new System.Drawing.Point(8, 38);
            this.lsvData.MenuLabelColumns = "Colunas";
            this.lsvData.MenuLabelGroupBy = "Agrupar por \'{0}\'";
            this.lsvData.MenuLabelLockGroupingOn = "Fixar  grupo em \'{0}\'";
            this.lsvData.MenuLabelSelectColumns = "Selecionar colunas...";
            this.lsvData.MenuLabelSortAscending = "Ordenar crescente por \'{0}\'";
            this.lsvData.MenuLabelSortDescending = "Ordenar decrescente por \'{0}\'";
            this.lsvData.MenuLabelTurnOffGroups = "Desativar agrupamento";
            this.lsvData.MenuLabelUnlockGroupingOn = "Desafixar grupo em \'{0}\'";
            this.lsvData.MenuLabelUnsort = "Remover ordenação";
            this.lsvData.MultiSelect = false;
            this.lsvData.Name = "lsvData";
            this.lsvData.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.ModelDialog;
            this.lsvData.SelectedBackColor = System.Drawing.Color.LightBlue;
            this.lsvData.SelectedForeColor = System.Drawing.Color.Black;
            this.lsvData.ShowCommandMenuOnRightClick = true;
            this.lsvData.ShowGroups = false;
            this.lsvData.ShowImagesOnSubItems = true;
            this.lsvData.ShowItemCountOnGroups = true;
            this.lsvData.Size = new System.Drawing.Size(763, 247);
            this.lsvData.SortGroupItemsByPrimaryColumn = false;
            this.lsvData.SpaceBetweenGroups = 5;
            this.lsvData.TabIndex = 138;
            this.lsvData.TintSortColumn = true;
            this.lsvData.UseCellFormatEvents = true;
            this.lsvData.UseCompatibleStateImageBehavior = false;
            this.lsvData.UseFilterIndicator = true;
            this.lsvData.UseFiltering = true;
            this.lsvData.UseHotControls = false;
            this.lsvData.UseHyperlinks = true;
            this.lsvData.View = System.Windows.Forms.View.Details;
            this.lsvData.VirtualMode = true;
            this.lsvData.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lsvData_FormatCell);
            this.lsvData.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.lsvData_HeaderCheckBoxChanging);
            this.lsvData.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler(this.ObjListView_ColumnReordered);
            this.lsvData.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.ObjListView_ColumnWidthChanged);
            this.lsvData.DoubleClick += new System.EventHandler(this.lsvData_DoubleClick);
            // 
            // olvSelect
            // 
            this.olvSelect.AspectName = "";
            this.olvSelect.HeaderCheckBox = true;
            this.olvSelect.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.olvSelect.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvSelect.Text = "";
            this.olvSelect.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvSelect.Width = 26;
            // 
            // olvCNPJ
            // 
            this.olvCNPJ.AspectName = "CNPJView";
            this.olvCNPJ.Text = "CNPJ/CPF";
            this.olvCNPJ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvCNPJ.Width = 148;
            // 
            // olvNome
            // 
            this.olvNome.AspectName = "NomeView";
            this.olvNome.Text = "Nome";
            this.olvNome.Width = 280;
            // 
            // olvState
            // 
            this.olvState.AspectName = "Estado";
            this.olvState.Text = "Estado";
            this.olvState.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvState.Width = 50;
            // 
            // olvCertType
            // 
            this.olvCertType.AspectName = "CertifType";
            this.olvCertType.Text = "Cert.Tipo";
            this.olvCertType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvCertType.Width = 65;
            // 
            // olvCertPlace
            // 
            this.olvCertPlace.AspectName = "CertPlace";
            this.olvCertPlace.Text = "Cert.Local";
            this.olvCertPlace.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvCertPlace.Width = 83;
            // 
            // olvCertEndOf
            // 
            this.olvCertEndOf.AspectName = "CertEndOf";
            this.olvCertEndOf.Text = "Cert.Venc.";
            this.olvCertEndOf.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvCertEndOf.Width = 83;
            // 
            // pnAdvice
            // 
            this.pnAdvice.BackColor = System.Drawing.SystemColors.Info;
            this.pnAdvice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnAdvice.Controls.Add(this.lbUserInfo01);
            this.pnAdvice.Controls.Add(this.lbTitle);
            this.pnAdvice.Location = new System.Drawing.Point(8, 4);
            this.pnAdvice.Name = "pnAdvice";
            this.pnAdvice.Size = new System.Drawing.Size(763, 29);
            this.pnAdvice.TabIndex = 173;
            // 
            // lbUserInfo01
            // 
            this.lbUserInfo01.AutoSize = true;
            this.lbUserInfo01.Font = new System.Drawing.Font("Verdana", 9F);
            this.lbUserInfo01.Location = new System.Drawing.Point(5, 6);
            this.lbUserInfo01.Name = "lbUserInfo01";
            this.lbUserInfo01.Size = new System.Drawing.Size(377, 14);
            this.lbUserInfo01.TabIndex = 1;
            this.lbUserInfo01.Text = "Seleciona as empresas para continuar o processamento ...";
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Location = new System.Drawing.Point(12, 8);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(0, 13);
            this.lbTitle.TabIndex = 0;
            // 
            // frmFilialMultiSelect
            // 
            this.AcceptButton = this.btConfirmar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(778, 340);
            this.Controls.Add(this.pnAdvice);
            this.Controls.Add(this.lsvData);
            this.Controls.Add(this.toolbarChannels);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.btConfirmar);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilialMultiSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Selecione uma ou mais empresas";
            this.Load += new System.EventHandler(this.frmFilialMultiSelect_Load);
            this.Shown += new System.EventHandler(this.frmFilialMultiSelect_Shown);
            this.Leave += new System.EventHandler(this.frmFilialMultiSelect_Leave);
            this.toolbarChannels.ResumeLayout(false);
            this.toolbarChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvData)).EndInit();
            this.pnAdvice.ResumeLayout(false);
            this.pnAdvice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btConfirmar;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStrip toolbarChannels;
        private System.Windows.Forms.ToolStripLabel tstSearchLabel;
        private System.Windows.Forms.ToolStripTextBox tstSearchText;
        private BrightIdeasSoftware.FastObjectListView lsvData;
        private BrightIdeasSoftware.OLVColumn olvSelect;
        private BrightIdeasSoftware.OLVColumn olvCNPJ;
        private BrightIdeasSoftware.OLVColumn olvNome;
        private BrightIdeasSoftware.OLVColumn olvCertType;
        private BrightIdeasSoftware.OLVColumn olvState;
        private BrightIdeasSoftware.OLVColumn olvCertPlace;
        private BrightIdeasSoftware.OLVColumn olvCertEndOf;
        private System.Windows.Forms.Panel pnAdvice;
        private System.Windows.Forms.Label lbUserInfo01;
        private System.Windows.Forms.Label lbTitle;
    }
}
