namespace manager.fiscal.io
{
    partial class frmWorkFlowTypeSelect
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWorkFlowTypeSelect));
            this.lsvWorkFlowType = new BrightIdeasSoftware.FastObjectListView();
            this.olvWfSelect = new BrightIdeasSoftware.OLVColumn();
            this.olvWfName = new BrightIdeasSoftware.OLVColumn();
            this.olvWfType = new BrightIdeasSoftware.OLVColumn();
            this.ImageListItem = new System.Windows.Forms.ImageList(this.components);
            this.pnAdvice = new System.Windows.Forms.Panel();
            this.lbUserInfo01 = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btConfirmar = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.lsvWorkFlowType)).BeginInit();
            this.pnAdvice.SuspendLayout();
            this.SuspendLayout();
            // 
            // lsvWorkFlowType
            // 
            this.lsvWorkFlowType.AllColumns.Add(this.olvWfSelect);
            this.lsvWorkFlowType.AllColumns.Add(this.olvWfName);
            this.lsvWorkFlowType.AllColumns.Add(this.olvWfType);
            this.lsvWorkFlowType.CellEditUseWholeCell = false;
            this.lsvWorkFlowType.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvWfSelect,
            this.olvWfName,
            this.olvWfType});
            this.lsvWorkFlowType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lsvWorkFlowType.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lsvWorkFlowType.FullRowSelect = true;
            this.lsvWorkFlowType.HideSelection = false;
            this.lsvWorkFlowType.LargeImageList = this.ImageListItem;
            this.lsvWorkFlowType.Location = new System.Drawing.Point(0, 32);
            this.lsvWorkFlowType.MenuLabelColumns = "Colunas";
            this.lsvWorkFlowType.MenuLabelGroupBy = "Agrupar por \'{0}\'";
            this.lsvWorkFlowType.MenuLabelLockGroupingOn = "Fixar  grupo em \'{0}\'";
            this.lsvWorkFlowType.MenuLabelSelectColumns = "Selecionar colunas...";
            this.lsvWorkFlowType.MenuLabelSortAscending = "Ordenar crescente por \'{0}\'";
            this.lsvWorkFlowType.MenuLabelSortDescending = "Ordenar decrescente por \'{0}\'";
            this.lsvWorkFlowType.MenuLabelTurnOffGroups = "Desativar agrupamento";
            this.lsvWorkFlowType.MenuLabelUnlockGroupingOn = "Desafixar grupo em \'{0}\'";
            this.lsvWorkFlowType.MenuLabelUnsort = "Remover ordenação";
            this.lsvWorkFlowType.Name = "lsvWorkFlowType";
            this.lsvWorkFlowType.RowHeight = 25;
            this.lsvWorkFlowType.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.ModelDialog;
            this.lsvWorkFlowType.ShowCommandMenuOnRightClick = true;
            this.lsvWorkFlowType.ShowGroups = false;
            this.lsvWorkFlowType.ShowImagesOnSubItems = true;
            this.lsvWorkFlowType.ShowItemCountOnGroups = true;
            this.lsvWorkFlowType.Size = new System.Drawing.Size(695, 232);
            this.lsvWorkFlowType.SmallImageList = this.ImageListItem;
            this.lsvWorkFlowType.SortGroupItemsByPrimaryColumn = false;
            this.lsvWorkFlowType.SpaceBetweenGroups = 5;
            this.lsvWorkFlowType.TabIndex = 9;
            this.lsvWorkFlowType.TintSortColumn = true;
            this.lsvWorkFlowType.UseCellFormatEvents = true;
            this.lsvWorkFlowType.UseCompatibleStateImageBehavior = false;
            this.lsvWorkFlowType.UseFilterIndicator = true;
            this.lsvWorkFlowType.UseFiltering = true;
            this.lsvWorkFlowType.UseHotControls = false;
            this.lsvWorkFlowType.UseHyperlinks = true;
            this.lsvWorkFlowType.View = System.Windows.Forms.View.Details;
            this.lsvWorkFlowType.VirtualMode = true;
            this.lsvWorkFlowType.DoubleClick += new System.EventHandler(this.ListView_DoubleClick);
            // 
            // olvWfSelect
            // 
            this.olvWfSelect.AspectName = "";
            this.olvWfSelect.Text = "";
            this.olvWfSelect.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvWfSelect.Width = 30;
            // 
            // olvWfName
            // 
            this.olvWfName.AspectName = "Name";
            this.olvWfName.Text = "Nome";
            this.olvWfName.Width = 457;
            // 
            // olvWfType
            // 
            this.olvWfType.AspectName = "Value";
            this.olvWfType.Text = "Tipo";
            this.olvWfType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvWfType.Width = 188;
            // 
            // ImageListItem
            // 
            this.ImageListItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListItem.ImageStream")));
            this.ImageListItem.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageListItem.Images.SetKeyName(0, "image_workflow.png");
            // 
            // pnAdvice
            // 
            this.pnAdvice.BackColor = System.Drawing.SystemColors.Info;
            this.pnAdvice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnAdvice.Controls.Add(this.lbUserInfo01);
            this.pnAdvice.Controls.Add(this.lbTitle);
            this.pnAdvice.Location = new System.Drawing.Point(0, 2);
            this.pnAdvice.Name = "pnAdvice";
            this.pnAdvice.Size = new System.Drawing.Size(695, 29);
            this.pnAdvice.TabIndex = 174;
            // 
            // lbUserInfo01
            // 
            this.lbUserInfo01.AutoSize = true;
            this.lbUserInfo01.Font = new System.Drawing.Font("Verdana", 9F);
            this.lbUserInfo01.Location = new System.Drawing.Point(5, 6);
            this.lbUserInfo01.Name = "lbUserInfo01";
            this.lbUserInfo01.Size = new System.Drawing.Size(284, 14);
            this.lbUserInfo01.TabIndex = 1;
            this.lbUserInfo01.Text = "Selecione um tipo de fluxo para continuar ...";
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Location = new System.Drawing.Point(12, 8);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(0, 13);
            this.lbTitle.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(0, 268);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(695, 5);
            this.label3.TabIndex = 177;
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(5, 278);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(90, 34);
            this.btCancelar.TabIndex = 176;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // btConfirmar
            // 
            this.btConfirmar.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btConfirmar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btConfirmar.Location = new System.Drawing.Point(600, 278);
            this.btConfirmar.Name = "btConfirmar";
            this.btConfirmar.Size = new System.Drawing.Size(90, 34);
            this.btConfirmar.TabIndex = 175;
            this.btConfirmar.Text = "&Confirmar";
            this.btConfirmar.UseVisualStyleBackColor = true;
            this.btConfirmar.Click += new System.EventHandler(this.btConfirmar_Click);
            // 
            // frmWorkFlowTypeSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(695, 319);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.btConfirmar);
            this.Controls.Add(this.lsvWorkFlowType);
            this.Controls.Add(this.pnAdvice);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWorkFlowTypeSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Tipos de Fluxos de Decisão";
            ((System.ComponentModel.ISupportInitialize)(this.lsvWorkFlowType)).EndInit();
            this.pnAdvice.ResumeLayout(false);
            this.pnAdvice.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ImageList ImageListItem;
        private BrightIdeasSoftware.FastObjectListView lsvWorkFlowType;
        private BrightIdeasSoftware.OLVColumn olvWfName;
        private BrightIdeasSoftware.OLVColumn olvWfSelect;
        private System.Windows.Forms.Panel pnAdvice;
        private System.Windows.Forms.Label lbUserInfo01;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Button btConfirmar;
        private BrightIdeasSoftware.OLVColumn olvWfType;
    }
}
