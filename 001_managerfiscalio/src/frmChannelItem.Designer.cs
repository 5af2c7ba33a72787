namespace manager.fiscal.io
{
    partial class frmChannelItem
    {
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChannelItem));
            // 
            // ckDocOutConembFile
            // 
            this.ckDocOutConembFile.Location = new System.Drawing.Point(234, 35);
            this.ckDocOutConembFile.Name = "ckDocOutConembFile";
            this.ckDocOutConembFile.Size = new System.Drawing.Size(160, 17);
            this.ckDocOutConembFile.TabIndex = 181;
            this.ckDocOutConembFile.Text = "EDI Proceda : CONEMB";
            this.ckDocOutConembFile.UseVisualStyleBackColor = true;
            this.ckDocOutConembFile.CheckedChanged += new System.EventHandler(this.ckDocOutConembFile_CheckedChanged);
            // 
            // ckDocOutFisPdfFile
            // 
            this.ckDocOutFisPdfFile.AutoSize = true;
            this.ckDocOutFisPdfFile.Checked = true;
            this.ckDocOutFisPdfFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckDocOutFisPdfFile.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckDocOutFisPdfFile.Location = new System.Drawing.Point(234, 7);
            this.ckDocOutFisPdfFile.Name = "ckDocOutFisPdfFile";
            this.ckDocOutFisPdfFile.Size = new System.Drawing.Size(156, 17);
            this.ckDocOutFisPdfFile.TabIndex = 180;
            this.ckDocOutFisPdfFile.Text = "Arquivo Fiscal : PDF";
            this.ckDocOutFisPdfFile.UseVisualStyleBackColor = true;
            // 
            // ckDocOutFisXmlFile
            // 
            this.ckDocOutFisXmlFile.AutoSize = true;
            this.ckDocOutFisXmlFile.Checked = true;
            this.ckDocOutFisXmlFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckDocOutFisXmlFile.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckDocOutFisXmlFile.Location = new System.Drawing.Point(13, 7);
            this.ckDocOutFisXmlFile.Name = "ckDocOutFisXmlFile";
            this.ckDocOutFisXmlFile.Size = new System.Drawing.Size(156, 17);
            this.ckDocOutFisXmlFile.TabIndex = 179;
            this.ckDocOutFisXmlFile.Text = "Arquivo Fiscal : XML";
            this.ckDocOutFisXmlFile.UseVisualStyleBackColor = true;
            // 
            // pnForm
            // 
            this.pnForm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnForm.Controls.Add(this.pnContent);
            this.pnForm.Controls.Add(this.pnTitleBar);
            this.pnForm.Location = new System.Drawing.Point(2, 2);
            this.pnForm.Name = "pnForm";
            this.pnForm.Size = new System.Drawing.Size(1189, 753);
            this.pnForm.TabIndex = 172;
            // 
            // pnContent
            // 
            this.pnContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnContent.Controls.Add(this.panel8);
            this.pnContent.Controls.Add(this.panel5);
            this.pnContent.Controls.Add(this.panel7);
            this.pnContent.Controls.Add(this.panel3);
            this.pnContent.Controls.Add(this.panel2);
            this.pnContent.Controls.Add(this.panel4);
            this.pnContent.Controls.Add(this.panel6);
            this.pnContent.Controls.Add(this.panel1);
            this.pnContent.Location = new System.Drawing.Point(8, 30);
            this.pnContent.Name = "pnContent";
            this.pnContent.Size = new System.Drawing.Size(1174, 716);
            this.pnContent.TabIndex = 8;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.White;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.btSalvar);
            this.panel8.Controls.Add(this.btCancelar);
            this.panel8.Controls.Add(this.btProxy);
            this.panel8.Location = new System.Drawing.Point(1077, 7);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(99, 704);
            this.panel8.TabIndex = 167;
            // 
            // pnTitleBar
            // 
            this.pnTitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTitleBar.BackColor = System.Drawing.Color.White;
            this.pnTitleBar.Controls.Add(this.btChanges);
            this.pnTitleBar.Controls.Add(this.picTitleBar);
            this.pnTitleBar.Controls.Add(this.btHelp);
            this.pnTitleBar.Controls.Add(this.btClose);
            this.pnTitleBar.Controls.Add(this.lbTitleBar);
            this.pnTitleBar.Location = new System.Drawing.Point(-5, 0);
            this.pnTitleBar.Name = "pnTitleBar";
            this.pnTitleBar.Size = new System.Drawing.Size(1188, 31);
            this.pnTitleBar.TabIndex = 2;
            // 
            // btChanges
            // 
            this.btChanges.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btChanges.BackColor = System.Drawing.Color.Transparent;
            this.btChanges.BackgroundImage = global::manager.fiscal.io.Resources.image_changes;
            this.btChanges.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btChanges.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btChanges.FlatAppearance.BorderSize = 0;
            this.btChanges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btChanges.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btChanges.ForeColor = System.Drawing.Color.White;
            this.btChanges.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btChanges.Location = new System.Drawing.Point(1049, 3);
            this.btChanges.Name = "btChanges";
            this.btChanges.Size = new System.Drawing.Size(24, 24);
            this.btChanges.TabIndex = 5;
            this.btChanges.UseVisualStyleBackColor = false;
            this.btChanges.Click += new System.EventHandler(this.btChanges_Click);
            // 
            // picTitleBar
            // 
            this.picTitleBar.Image = global::manager.fiscal.io.Resources.image_favicon;
            this.picTitleBar.Location = new System.Drawing.Point(5, 4);
            this.picTitleBar.Name = "picTitleBar";
            this.picTitleBar.Size = new System.Drawing.Size(23, 23);
            this.picTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTitleBar.TabIndex = 3;
            this.picTitleBar.TabStop = false;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btHelp.BackColor = System.Drawing.Color.Transparent;
            this.btHelp.BackgroundImage = global::manager.fiscal.io.Resources.image_form_help;
            this.btHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btHelp.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btHelp.FlatAppearance.BorderSize = 0;
            this.btHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btHelp.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btHelp.ForeColor = System.Drawing.Color.White;
            this.btHelp.Location = new System.Drawing.Point(1076, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(75, 24);
            this.btHelp.TabIndex = 2;
            this.btHelp.UseVisualStyleBackColor = false;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btClose.FlatAppearance.BorderSize = 0;
            this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btClose.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btClose.Image = global::manager.fiscal.io.Resources.image_screen_close;
            this.btClose.Location = new System.Drawing.Point(1157, 3);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(26, 24);
            this.btClose.TabIndex = 1;
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // lbTitleBar
            // 
            this.lbTitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTitleBar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitleBar.Location = new System.Drawing.Point(32, 5);
            this.lbTitleBar.Name = "lbTitleBar";
            this.lbTitleBar.Size = new System.Drawing.Size(1038, 20);
            this.lbTitleBar.TabIndex = 0;
            this.lbTitleBar.Text = "Fiscal.io - Canal de Comunicação";
            this.lbTitleBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbTitleBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbTitleBar_MouseDown);
            // 
            // lbCloudDriveUserIdent
            // 
            this.lbCloudDriveUserIdent.ForeColor = System.Drawing.SystemColors.ScrollBar;
            this.lbCloudDriveUserIdent.Location = new System.Drawing.Point(9, 306);
            this.lbCloudDriveUserIdent.Name = "lbCloudDriveUserIdent";
            this.lbCloudDriveUserIdent.Size = new System.Drawing.Size(283, 13);
            this.lbCloudDriveUserIdent.TabIndex = 250;
            this.lbCloudDriveUserIdent.Tag = "#CLOUDDRIVE";
            this.lbCloudDriveUserIdent.Text = "...";
            // 
            // frmChannelItem
            // 
            this.AcceptButton = this.btSalvar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(1193, 760);
            this.Controls.Add(this.pnForm);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChannelItem";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fiscal.io - Canal de Comunicação";
            this.Load += new System.EventHandler(this.frmChannelItem_Load);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDocOutRecycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocInXmlJurValLocker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txFrequency)).EndInit();
            this.tabChannel.ResumeLayout(false);
            this.tabFolder.ResumeLayout(false);
            this.tabFolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFolder_DynOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFolder_SubDirInLocker)).EndInit();
            this.tabFtp.ResumeLayout(false);
            this.tabFtp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFtp_DynOut)).EndInit();
            this.tabEmail.ResumeLayout(false);
            this.tabEmail.PerformLayout();
            this.tabEmailCredential.ResumeLayout(false);
            this.tabEmailNormal.ResumeLayout(false);
            this.tabEmailNormal.PerformLayout();
            this.tabEmaiOAuth20.ResumeLayout(false);
            this.tabEmaiOAuth20.PerformLayout();
            this.tabEmailAuthPublic.ResumeLayout(false);
            this.tabApiWeb.ResumeLayout(false);
            this.tabApiWeb.PerformLayout();
            this.pnHttpSrvIn.ResumeLayout(false);
            this.pnHttpSrvIn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataHttpHeader)).EndInit();
            this.tabApiSocket.ResumeLayout(false);
            this.tabApiSocket.PerformLayout();
            this.pnSockSrvIn.ResumeLayout(false);
            this.pnSockSrvIn.PerformLayout();
            this.tabQuestor.ResumeLayout(false);
            this.tabQuestor.PerformLayout();
            this.tabMLivre.ResumeLayout(false);
            this.TabMLivreSub.ResumeLayout(false);
            this.tabMLivreAuth.ResumeLayout(false);
            this.tabMLivreAuth.PerformLayout();
            this.tabMLivrePointer.ResumeLayout(false);
            this.tabMLivrePointer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataMLivrePointer)).EndInit();
            this.tabBling.ResumeLayout(false);
            this.TabBlingSub.ResumeLayout(false);
            this.tabBlingAuth.ResumeLayout(false);
            this.tabBlingAuth.PerformLayout();
            this.tabBlingPointer.ResumeLayout(false);
            this.tabBlingPointer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataBlingPointer)).EndInit();
            this.tabOmie.ResumeLayout(false);
            this.tabOmie.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataOmiePointer)).EndInit();
            this.tabPlugin.ResumeLayout(false);
            this.tabPlugin.PerformLayout();
            this.tabCloudDrive.ResumeLayout(false);
            this.tabCloudDrive.PerformLayout();
            this.tabCloudDriveDet.ResumeLayout(false);
            this.tabCloudDriveOAuthPrivate.ResumeLayout(false);
            this.tabCloudDriveOAuthPrivate.PerformLayout();
            this.tabCloudDriveOAuthPublic.ResumeLayout(false);
            this.tabCloudDriveDirIn.ResumeLayout(false);
            this.tabCloudDriveDirIn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCloudDriveSubDirInLocker)).EndInit();
            this.tabCloudDriveDirOut.ResumeLayout(false);
            this.tabCloudDriveDirOut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCloudDriveDynOut)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCFeSATEvtLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCFeSATDocLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNFSeEvtLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNFSeDocLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWorkFlow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txDocOutQuarHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEventFilterLocker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocOutXmlValidLocker)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pnForm.ResumeLayout(false);
            this.pnContent.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.pnTitleBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTitleBar)).EndInit();
            this.ResumeLayout(false);
        }
        private System.Windows.Forms.CheckBox ckDocOutConembFile;
        private System.Windows.Forms.CheckBox ckDocOutFisPdfFile;
        private System.Windows.Forms.CheckBox ckDocOutFisXmlFile;
        private System.Windows.Forms.Panel pnForm;
        private System.Windows.Forms.Panel pnContent;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel pnTitleBar;
        private System.Windows.Forms.Label lbTitleBar;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btHelp;
        private System.Windows.Forms.PictureBox picTitleBar;
        private System.Windows.Forms.Button btChanges;
        private System.Windows.Forms.Label lbCloudDriveUserIdent;
    }
}
