using System;
using System.Windows.Forms;

namespace manager.fiscal.io
{
    partial class frmChannelItem
    {
        #region [LAYOUT]
        /// <summary>
        /// Puts a control on its parent with its position, size and text; the tab order follows
        /// the order of the calls. Lists are drop-down lists; a picture without image gets the lock.
        /// </summary>
        private void funcAddControl(Control pParent, Control pControl, int pX, int pY, int pW, int pH, string pText = null)
        {
            pControl.Location = new System.Drawing.Point(pX, pY);
            pControl.Size = new System.Drawing.Size(pW, pH);
            if (pText != null) pControl.Text = pText;
            pControl.TabIndex = pParent.Controls.Count;
            if (pControl is ComboBox) ((ComboBox)pControl).DropDownStyle = ComboBoxStyle.DropDownList;
            PictureBox varPicture = pControl as PictureBox;
            if (varPicture != null)
            {
                varPicture.SizeMode = PictureBoxSizeMode.StretchImage;
                if (varPicture.Image == null) varPicture.Image = picDocInXmlJurValLocker.Image;
            }
            pParent.Controls.Add(pControl);
        }

        /// <summary>
        /// A grey separator line.
        /// </summary>
        private void funcAddLine(Control pParent, Label pLabel, int pX, int pY, int pW)
        {
            pLabel.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            funcAddControl(pParent, pLabel, pX, pY, pW, 1, "");
        }

        private void funcAddTab(TabControl pParent, TabPage pTab, string pText)
        {
            pTab.Text = pText;
            pTab.Padding = new Padding(3);
            pTab.UseVisualStyleBackColor = true;
            if (!pParent.TabPages.Contains(pTab)) pParent.TabPages.Add(pTab);
        }

        /// <summary>
        /// Columns of a grid bound to a list: each column shows the property of its name; a width
        /// of 0 hides it.
        /// </summary>
        private void funcAddGrid(Control pParent, DataGridView pGrid, int pX, int pY, int pW, int pH, params object[] pColumns)
        {
            pGrid.AutoGenerateColumns = false;
            pGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            pGrid.RowHeadersWidth = 25;
            for (int i = 0; i < pColumns.Length; i += 4)
            {
                DataGridViewColumn varColumn = (DataGridViewColumn)pColumns[i];
                varColumn.DataPropertyName = (string)pColumns[i + 1];
                varColumn.HeaderText = (string)pColumns[i + 2];
                varColumn.Width = Math.Max((int)pColumns[i + 3], 5);
                varColumn.Visible = (int)pColumns[i + 3] > 0;
                pGrid.Columns.Add(varColumn);
            }
            funcAddControl(pParent, pGrid, pX, pY, pW, pH);
        }

        /// <summary>
        /// The companies and the documents of the channel (right side), the proxy button.
        /// </summary>
        private void InitializeComponentPart2()
        {
            foreach (Panel varPanel in new[] { panel1, panel2, panel3, panel4, panel7 })
            {
                varPanel.BackColor = System.Drawing.Color.White;
                varPanel.BorderStyle = BorderStyle.FixedSingle;
            }
            panel1.SetBounds(573, 7, 500, 29);
            panel2.SetBounds(573, 35, 500, 200);
            panel4.SetBounds(573, 240, 500, 29);
            panel3.SetBounds(573, 268, 500, 340);
            panel7.SetBounds(573, 612, 500, 99);
            label1.Font = label4.Font = label32.Font;
            label1.ForeColor = label4.ForeColor = label32.ForeColor;
            funcAddControl(panel1, label1, 3, 7, 480, 13, "Passo 02) Empresas do canal");
            funcAddControl(panel4, label4, 3, 7, 480, 13, "Passo 03) Documentos e filtros");
            funcAddControl(panel8, btProxy, 4, 86, 87, 34, "&Proxy");
            btProxy.Click += new EventHandler(btProxy_Click);
            // Empresas
            imageList01.Images.Add(new System.Drawing.Bitmap(16, 16));
            lstCompanies.View = View.Details;
            lstCompanies.CheckBoxes = lstCompanies.FullRowSelect = true;
            lstCompanies.SmallImageList = imageList01;
            clID.Text = "CNPJ/CPF";
            clID.Width = 140;
            clName.Text = "Empresa";
            clName.Width = 320;
            lstCompanies.Columns.AddRange(new[] { clID, clName });
            funcAddControl(panel2, lstCompanies, 5, 5, 488, 165);
            funcAddControl(panel2, ckForAllCompanies, 8, 176, 300, 17, "Todas as empresas");
            lstCompanies.ItemCheck += new ItemCheckEventHandler(lstCompanies_ItemCheck);
            ckForAllCompanies.CheckedChanged += new EventHandler(ckForAllCompanies_CheckedChanged);
            // Documentos
            funcAddControl(panel3, ckDocIn, 10, 6, 230, 17, "XML de entrada (recebidos)");
            funcAddControl(panel3, ckDocOut, 250, 6, 230, 17, "XML de saída (emitidos)");
            funcAddLine(panel3, label2, 6, 27, 486);
            funcAddControl(panel3, lbNFeContent, 8, 35, 70, 13, "NF-e :");
            funcAddControl(panel3, ckNFeDocTom, 80, 33, 95, 17, "Tomador");
            funcAddControl(panel3, ckNFeDocTer, 180, 33, 95, 17, "Terceiros");
            funcAddControl(panel3, ckNFeDocDist, 280, 33, 105, 17, "Distribuição");
            funcAddControl(panel3, ckNFeEvt, 390, 33, 80, 17, "Eventos");
            funcAddLine(panel3, label10, 6, 53, 486);
            funcAddControl(panel3, lbNFCeContent, 8, 58, 70, 13, "NFC-e :");
            funcAddControl(panel3, ckNFCeDoc, 80, 56, 120, 17, "Documentos");
            funcAddControl(panel3, ckNFCeEvt, 390, 56, 80, 17, "Eventos");
            funcAddLine(panel3, label6, 6, 76, 486);
            funcAddControl(panel3, lbCFeSatContent, 8, 81, 70, 13, "CF-e SAT :");
            funcAddControl(panel3, ckCFeSatDoc, 80, 79, 100, 17, "Documentos");
            funcAddControl(panel3, picCFeSATDocLock, 180, 79, 17, 16);
            funcAddControl(panel3, ckCFeSatEvt, 390, 79, 80, 17, "Eventos");
            funcAddControl(panel3, picCFeSATEvtLock, 470, 79, 17, 16);
            funcAddLine(panel3, label11, 6, 99, 486);
            funcAddControl(panel3, lbCTeContent, 8, 104, 70, 13, "CT-e :");
            funcAddControl(panel3, ckCTeDocTom, 80, 102, 95, 17, "Tomador");
            funcAddControl(panel3, ckCTeDocTer, 180, 102, 95, 17, "Terceiros");
            funcAddControl(panel3, ckCTeEvt, 390, 102, 80, 17, "Eventos");
            funcAddLine(panel3, label14, 6, 122, 486);
            funcAddControl(panel3, lbNFSeContent, 8, 127, 70, 13, "NFS-e :");
            funcAddControl(panel3, ckNFSeDoc, 80, 125, 100, 17, "Documentos");
            funcAddControl(panel3, picNFSeDocLock, 180, 125, 17, 16);
            funcAddControl(panel3, ckNFSeEvt, 390, 125, 80, 17, "Eventos");
            funcAddControl(panel3, picNFSeEvtLock, 470, 125, 17, 16);
            funcAddLine(panel3, label28, 6, 145, 486);
            funcAddControl(panel3, lbMDFeContent, 8, 150, 70, 13, "MDF-e :");
            funcAddControl(panel3, ckMDFeDoc, 80, 148, 120, 17, "Documentos");
            funcAddControl(panel3, ckMDFeEvt, 390, 148, 80, 17, "Eventos");
            funcAddLine(panel3, label26, 6, 172, 486);
            funcAddControl(panel3, lbWorkFlow01, 8, 184, 120, 13, "Fluxo de trabalho :");
            funcAddControl(panel3, cbWorkFlow, 130, 180, 300, 21);
            funcAddControl(panel3, btWorkFlow, 435, 179, 27, 23, "...");
            funcAddControl(panel3, picWorkFlow, 468, 182, 17, 16);
            funcAddControl(panel3, lbWorkFlow02, 130, 204, 355, 13, "Filtro avançado dos documentos do canal");
            funcAddLine(panel3, label8, 6, 224, 486);
            funcAddControl(panel3, lbEventFilter, 8, 236, 120, 13, "Filtro de eventos :");
            funcAddControl(panel3, txEventFilter, 130, 232, 332, 21);
            funcAddControl(panel3, picEventFilterLocker, 468, 234, 17, 16);
            funcAddControl(panel3, ckEventIfDocHasXML, 10, 260, 450, 17, "Somente eventos de documentos que tenham o XML");
            funcAddLine(panel3, label7, 6, 283, 486);
            funcAddControl(panel3, ckDocOutOnlyValid, 10, 290, 455, 17, "Somente exportar XMLs aprovados e com validade jurídica");
            funcAddControl(panel3, picDocOutXmlValidLocker, 468, 290, 17, 16);
            funcAddControl(panel3, lbDocOutQuarHours01, 8, 316, 120, 13, "Quarentena :");
            funcAddControl(panel3, txDocOutQuarHours, 130, 312, 56, 21);
            funcAddControl(panel3, lbDocOutQuarHours02, 192, 316, 280, 13, "hora(s) antes de exportar o XML");
            txDocOutQuarHours.Maximum = 9999;
            foreach (CheckBox varBox in new[] { ckNFeEvt, ckCTeEvt, ckMDFeEvt, ckNFCeEvt })
                varBox.CheckedChanged += new EventHandler(ckDocEvt_CheckedChanged);
            foreach (CheckBox varBox in new[] { ckNFeDocTer, ckNFeDocTom, ckCTeDocTer, ckCTeDocTom, ckNFCeDoc })
                varBox.CheckedChanged += new EventHandler(ckDocMain_CheckedChanged);
            ckCFeSatDoc.CheckedChanged += new EventHandler(ckCFeSatDoc_CheckedChanged);
            ckCFeSatEvt.CheckedChanged += new EventHandler(ckCFeSatEvt_CheckedChanged);
            ckNFSeDoc.CheckedChanged += new EventHandler(ckNFSeDoc_CheckedChanged);
            ckNFSeEvt.CheckedChanged += new EventHandler(ckNFSeEvt_CheckedChanged);
            picCFeSATDocLock.Click += new EventHandler(picCFeSATDocLock_Click);
            picCFeSATEvtLock.Click += new EventHandler(picCFeSATEvtLock_Click);
            btWorkFlow.Click += new EventHandler(btWorkFlow_Click);
            cbWorkFlow.SelectedIndexChanged += new EventHandler(cbWorkFlow_SelectedIndexChanged);
            picWorkFlow.Click += new EventHandler(picWorkFlow_Click);
            txEventFilter.KeyPress += new KeyPressEventHandler(txEventFilter_KeyPress);
            picEventFilterLocker.Click += new EventHandler(picEventFilterLocker_Click);
            ckDocOutOnlyValid.CheckedChanged += new EventHandler(ckDocOutOnlyValid_CheckedChanged);
            picDocOutXmlValidLocker.Click += new EventHandler(picDocOutXmlValidLocker_Click);
            // Arquivos gerados
            panel7.Controls.AddRange(new Control[] { ckDocOutFisXmlFile, ckDocOutFisPdfFile, ckDocOutConembFile });
            funcAddControl(panel7, ckDocOutNotFisFile, 13, 35, 200, 17, "EDI Proceda : NOTFIS");
            funcAddLine(panel7, label12, 13, 62, 470);
            funcAddControl(panel7, lkbDocOutNameLayout, 13, 72, 400, 13, "Clique aqui para configurar o nome dos arquivos gerados");
            ckDocOutNotFisFile.CheckedChanged += new EventHandler(ckDocOutNotFisFile_CheckedChanged);
            lkbDocOutNameLayout.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbDocOutNameLayout_LinkClicked);
        }

        /// <summary>
        /// The tabs of the folder, FTP, e-mail, web API and socket media.
        /// </summary>
        private void InitializeComponentPart3()
        {
            // Diretório
            funcAddControl(tabFolder, lbFolder_FolderOut01, 10, 12, 480, 13, "Diretório de Saída (onde os XMLs serão gravados) :");
            funcAddControl(tabFolder, btFolder_FolderOut, 503, 28, 27, 23, "...");
            funcAddControl(tabFolder, lbFolder_FolderOut02, 13, 77, 500, 13, "Para uma pasta de rede use \\\\servidor\\pasta e informe o usuário abaixo");
            funcAddControl(tabFolder, lbFolder_FolderIn01, 10, 77, 480, 13, "Diretório de Entrada (onde os XMLs serão buscados) :");
            funcAddControl(tabFolder, btFolder_FolderIn, 503, 93, 27, 23, "...");
            funcAddControl(tabFolder, ckFolder_SubDirIn, 13, 123, 300, 17, "Ler também os subdiretórios");
            funcAddControl(tabFolder, lbFolder_FolderIn03, 10, 148, 110, 13, "Após processar :");
            funcAddControl(tabFolder, cbFolder_ActionIn, 126, 145, 402, 21);
            funcAddControl(tabFolder, lbFolder_FolderIn02, 13, 170, 350, 13, "Ação sobre os arquivos já importados");
            funcAddControl(tabFolder, lbFolder_FolderIn04, 10, 226, 250, 13, "Excluir: apaga o arquivo importado");
            funcAddControl(tabFolder, lbFolder_FolderIn05, 10, 240, 250, 13, "Mover: leva-o para [Processados]");
            funcAddControl(tabFolder, lbFolder_FolderIn06, 10, 254, 250, 13, "Manter: lê somente os novos");
            funcAddControl(tabFolder, lbFolder_FolderIn07, 270, 226, 258, 13, "Pasta de rede: \\\\servidor\\pasta");
            funcAddControl(tabFolder, lbFolder_FolderIn08, 270, 240, 258, 13, "com o usuário e a senha abaixo");
            btFolder_FolderOut.Click += new EventHandler(btFolder_FolderOut_Click);
            btFolder_FolderIn.Click += new EventHandler(btFolder_FolderIn_Click);
            ckFolder_SubDirIn.CheckedChanged += new EventHandler(ckFolder_SubDirIn_CheckedChanged);
            cbFolder_ActionIn.SelectedIndexChanged += new EventHandler(cbFolder_ActionIn_SelectedIndexChanged);
            // FTP
            funcAddTab(tabChannel, tabFtp, "FTP");
            funcAddControl(tabFtp, lbFtp_Protocol, 10, 14, 80, 13, "Protocolo :");
            funcAddControl(tabFtp, cbFtp_Protocol, 95, 10, 250, 21);
            funcAddControl(tabFtp, btFtp_Test, 420, 8, 110, 25, "Testar Conexão");
            funcAddControl(tabFtp, lbFtp_Server, 10, 44, 80, 13, "Servidor :");
            funcAddControl(tabFtp, txFtp_Server, 95, 40, 250, 21);
            funcAddControl(tabFtp, txFtp_Port, 350, 40, 55, 21);
            funcAddControl(tabFtp, ckFtp_Ssl, 412, 42, 55, 17, "SSL");
            funcAddControl(tabFtp, ckFtp_Tls, 470, 42, 55, 17, "TLS");
            funcAddControl(tabFtp, lbFtp_UserId, 10, 74, 80, 13, "Usuário :");
            funcAddControl(tabFtp, txFtp_UserId, 95, 70, 180, 21);
            funcAddControl(tabFtp, lbFtp_Password, 285, 74, 50, 13, "Senha :");
            funcAddControl(tabFtp, txFtp_Password, 340, 70, 190, 21);
            funcAddControl(tabFtp, lbFtp_FolderOut01, 10, 108, 500, 13, "Diretório de Saída :");
            funcAddControl(tabFtp, txFtp_FolderOut, 13, 125, 500, 21);
            funcAddControl(tabFtp, lkbFtp_DynOut, 13, 150, 302, 13, "Clique aqui para configurar subdiretórios dinâmicos");
            funcAddControl(tabFtp, picFtp_DynOut, 513, 150, 17, 16);
            funcAddControl(tabFtp, lbFtp_FolderOut02, 13, 170, 500, 13, "Os XMLs serão gravados neste diretório do servidor");
            funcAddControl(tabFtp, lbFtp_FolderIn01, 10, 108, 500, 13, "Diretório de Entrada :");
            funcAddControl(tabFtp, txFtp_FolderIn, 13, 125, 500, 21);
            funcAddControl(tabFtp, lbFtp_FolderIn02, 13, 150, 500, 13, "Diretório do servidor onde os XMLs serão buscados");
            funcAddControl(tabFtp, lbFtp_FolderIn03, 10, 178, 110, 13, "Após processar :");
            funcAddControl(tabFtp, cbFtp_ActionIn, 126, 175, 300, 21);
            funcAddControl(tabFtp, ckFtp_RCopyFull, 372, 205, 156, 17, "Executar cópia inicial ?");
            funcAddControl(tabFtp, lbFtp_FolderIn04, 13, 230, 500, 13, "Os arquivos lidos são excluídos, movidos ou mantidos no servidor");
            txFtp_Password.PasswordChar = '*';
            picFtp_DynOut.Image = picFolder_DynOut.Image;
            btFtp_Test.Click += new EventHandler(btFtp_Test_Click);
            cbFtp_Protocol.SelectedIndexChanged += new EventHandler(cbFtp_Protocol_SelectedIndexChanged);
            cbFtp_ActionIn.SelectedIndexChanged += new EventHandler(cbFtp_ActionIn_SelectedIndexChanged);
            lkbFtp_DynOut.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbFtp_DynOut_LinkClicked);
            // E-mail
            funcAddTab(tabChannel, tabEmail, "E-mail");
            funcAddControl(tabEmail, lbEmail_Protocol, 10, 12, 80, 13, "Protocolo :");
            funcAddControl(tabEmail, cbEmail_Protocol, 95, 9, 120, 21);
            funcAddControl(tabEmail, ckEmail_OAuth20, 225, 11, 90, 17, "OAuth 2.0");
            funcAddControl(tabEmail, ckEmail_OAuthPublic, 320, 11, 100, 17, "OAuth Pública");
            funcAddControl(tabEmail, btEmail_Test, 425, 6, 105, 25, "Testar Conexão");
            funcAddControl(tabEmail, tabEmailCredential, 8, 36, 522, 128);
            funcAddTab(tabEmailCredential, tabEmailNormal, "Usuário e Senha");
            funcAddTab(tabEmailCredential, tabEmaiOAuth20, "OAuth 2.0");
            funcAddTab(tabEmailCredential, tabEmailAuthPublic, "OAuth Pública");
            funcAddControl(tabEmailNormal, lbEmail_ServerIn, 6, 10, 110, 13, "Servidor Entrada :");
            funcAddControl(tabEmailNormal, txEmail_ServerIn, 120, 6, 220, 21);
            funcAddControl(tabEmailNormal, txEmail_PortIn, 345, 6, 50, 21);
            funcAddControl(tabEmailNormal, ckEmail_SslIn, 400, 8, 50, 17, "SSL");
            funcAddControl(tabEmailNormal, ckEmail_TlsIn, 455, 8, 50, 17, "TLS");
            funcAddControl(tabEmailNormal, lbEmail_ServerOut, 6, 10, 110, 13, "Servidor Saída :");
            funcAddControl(tabEmailNormal, txEmail_ServerOut, 120, 6, 220, 21);
            funcAddControl(tabEmailNormal, txEmail_PortOut, 345, 6, 50, 21);
            funcAddControl(tabEmailNormal, ckEmail_SslOut, 400, 8, 50, 17, "SSL");
            funcAddControl(tabEmailNormal, ckEmail_TlsOut, 455, 8, 50, 17, "TLS");
            funcAddControl(tabEmailNormal, lbEmail_UserId, 6, 38, 110, 13, "Usuário :");
            funcAddControl(tabEmailNormal, txEmail_UserId, 120, 34, 385, 21);
            funcAddControl(tabEmailNormal, lbEmail_Password, 6, 66, 110, 13, "Senha :");
            funcAddControl(tabEmailNormal, txEmail_Password, 120, 62, 200, 21);
            funcAddControl(tabEmaiOAuth20, lbEmail_UrlEndpoint, 6, 10, 90, 13, "EndPoint :");
            funcAddControl(tabEmaiOAuth20, txEmail_UrlEndpoint, 100, 6, 405, 21);
            funcAddControl(tabEmaiOAuth20, lbEmail_ClientId, 6, 38, 90, 13, "Client ID :");
            funcAddControl(tabEmaiOAuth20, txEmail_ClientId, 100, 34, 405, 21);
            funcAddControl(tabEmaiOAuth20, lbEmail_TenantId, 6, 66, 90, 13, "Tenant ID :");
            funcAddControl(tabEmaiOAuth20, txEmail_TenantId, 100, 62, 250, 21);
            funcAddControl(tabEmaiOAuth20, lbEmail_UrlScope, 360, 66, 60, 13, "Escopos :");
            funcAddControl(tabEmaiOAuth20, lkEmail_UrlScope, 425, 66, 80, 13, "Configurar");
            funcAddControl(tabEmailAuthPublic, lbEmail_OAuthPublic01, 6, 10, 500, 13, "Autenticação com a conta do usuário (aplicação pública).");
            funcAddControl(tabEmailAuthPublic, lbEmail_OAuthPublic02, 6, 30, 500, 30, "Clique em Testar Conexão para entrar com a conta e autorizar o acesso à caixa de e-mail.");
            funcAddControl(tabEmail, lbEmail_From, 10, 174, 110, 13, "E-mail de Origem :");
            funcAddControl(tabEmail, txEmail_From, 125, 170, 290, 21);
            funcAddControl(tabEmail, lbEmail_DeleteIn01, 10, 174, 110, 13, "Após processar :");
            funcAddControl(tabEmail, cbEmail_ActionIn, 125, 170, 290, 21);
            funcAddControl(tabEmail, btEmail_Reset, 425, 169, 105, 23, "Limpar Token");
            funcAddControl(tabEmail, lbEmail_DeleteIn02, 125, 196, 400, 13, "Ação sobre os e-mails lidos na caixa de entrada");
            funcAddControl(tabEmail, lbEmail_MailBox01, 10, 202, 110, 13, "Destinatário :");
            funcAddControl(tabEmail, txEmail_MailBox, 125, 198, 405, 21);
            funcAddControl(tabEmail, lbEmail_MailBox02, 125, 222, 400, 13, "Separe os destinatários com ;");
            funcAddControl(tabEmail, lbEmail_Subject, 10, 246, 110, 13, "Assunto :");
            funcAddControl(tabEmail, txEmail_Subject, 125, 242, 405, 21);
            funcAddControl(tabEmail, lkbEmail_Subject, 125, 266, 300, 13, "Clique aqui para configurar o assunto");
            funcAddControl(tabEmail, lbEmail_Subject01, 125, 284, 400, 13, "O assunto pode conter campos dinâmicos");
            txEmail_Password.PasswordChar = '*';
            btEmail_Test.Click += new EventHandler(btEmail_Test_Click);
            btEmail_Reset.Click += new EventHandler(btEmail_Reset_Click);
            cbEmail_Protocol.SelectedIndexChanged += new EventHandler(cbEmail_Protocol_SelectedIndexChanged);
            cbEmail_ActionIn.SelectedIndexChanged += new EventHandler(cbEmail_ActionIn_SelectedIndexChanged);
            ckEmail_OAuth20.CheckedChanged += new EventHandler(ckEmail_OAuth20_CheckedChanged);
            ckEmail_OAuthPublic.CheckedChanged += new EventHandler(ckEmail_OAuthPublic_CheckedChanged);
            lkEmail_UrlScope.LinkClicked += new LinkLabelLinkClickedEventHandler(lkEmail_UrlScope_LinkClicked);
            lkbEmail_Subject.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbEmail_Subject_LinkClicked);
            // API Web
            funcAddTab(tabChannel, tabApiWeb, "API Web");
            funcAddControl(tabApiWeb, lbHttpSrvOut01_Address, 10, 12, 120, 13, "Endereço (URL) :");
            funcAddControl(tabApiWeb, txHttpSrvOut_Address, 135, 8, 395, 21);
            funcAddControl(tabApiWeb, lbHttpSrvOut02_Address, 135, 32, 395, 13, "Os XMLs serão enviados (POST) para este endereço");
            funcAddControl(tabApiWeb, lbHttpSrvOut03_HttpHeader, 10, 56, 300, 13, "Cabeçalhos HTTP :");
            funcAddGrid(tabApiWeb, dataHttpHeader, 13, 74, 517, 150, ChannelId, "ChannelId", "", 0, colPointer, "KeyCode", "Chave", 200, KeyValue, "KeyValue", "Valor", 280);
            funcAddControl(tabApiWeb, lbHttpSrvIn01_IPAddress, 10, 12, 120, 13, "Servidor :");
            funcAddControl(tabApiWeb, cbHttpSrvIn_IPAddress, 135, 8, 250, 21);
            funcAddControl(tabApiWeb, lbHttpSrvIn_Port, 395, 12, 45, 13, "Porta :");
            funcAddControl(tabApiWeb, txHttpSrvIn_Port, 445, 8, 85, 21);
            funcAddControl(tabApiWeb, lbHttpSrvIn02_IPAddress, 135, 32, 395, 13, "Servidor onde o Fiscal.io receberá os XMLs");
            funcAddControl(tabApiWeb, pnHttpSrvIn, 13, 56, 517, 90);
            funcAddControl(pnHttpSrvIn, label18, 5, 5, 500, 13, "Não encontrou o servidor na lista ?");
            funcAddControl(pnHttpSrvIn, label23, 5, 25, 500, 13, "Configure um destes servidores:");
            funcAddControl(pnHttpSrvIn, lbkHttpSrvDbaServer, 5, 45, 250, 13, "Servidor de banco de dados");
            funcAddControl(pnHttpSrvIn, label24, 260, 45, 240, 13, "(a conexão do banco em uso)");
            funcAddControl(pnHttpSrvIn, lbkHttpSrvFiscalServer, 5, 65, 250, 13, "Servidor fiscal");
            funcAddControl(pnHttpSrvIn, label25, 260, 65, 240, 13, "(o serviço Fiscal.io Server)");
            cbHttpSrvIn_IPAddress.DropDownStyle = ComboBoxStyle.DropDown;
            lbkHttpSrvDbaServer.LinkClicked += new LinkLabelLinkClickedEventHandler(lbkHttpSrvDbaServer_LinkClicked);
            lbkHttpSrvFiscalServer.LinkClicked += new LinkLabelLinkClickedEventHandler(lbkHttpSrvFiscalServer_LinkClicked);
            // API Socket
            funcAddTab(tabChannel, tabApiSocket, "API Socket");
            funcAddControl(tabApiSocket, lbSockSrvOut01_IPAddress, 10, 12, 120, 13, "Servidor :");
            funcAddControl(tabApiSocket, txSockSrvOut_IPAddress, 135, 8, 250, 21);
            funcAddControl(tabApiSocket, lbSockSrvOut_Port, 395, 12, 45, 13, "Porta :");
            funcAddControl(tabApiSocket, txSockSrvOut_Port, 445, 8, 85, 21);
            funcAddControl(tabApiSocket, lbSockSrvOut02_IPAddress, 135, 32, 395, 13, "Os XMLs serão enviados (socket TCP) para este servidor");
            funcAddControl(tabApiSocket, lbSockSrvIn01_IPAddress, 10, 12, 120, 13, "Servidor :");
            funcAddControl(tabApiSocket, cbSockSrvIn_IPAddress, 135, 8, 250, 21);
            funcAddControl(tabApiSocket, lbSockSrvIn_Port, 395, 12, 45, 13, "Porta :");
            funcAddControl(tabApiSocket, txSockSrvIn_Port, 445, 8, 85, 21);
            funcAddControl(tabApiSocket, lbSockSrvIn02_IPAddress, 135, 32, 395, 13, "Servidor onde o Fiscal.io receberá os XMLs");
            funcAddControl(tabApiSocket, pnSockSrvIn, 13, 56, 517, 110);
            funcAddControl(pnSockSrvIn, label15, 5, 5, 500, 13, "Não encontrou o servidor na lista ?");
            funcAddControl(pnSockSrvIn, label17, 5, 25, 500, 13, "Configure um destes servidores:");
            funcAddControl(pnSockSrvIn, lbkSockSrvDbaServer, 5, 45, 250, 13, "Servidor de banco de dados");
            funcAddControl(pnSockSrvIn, label20, 260, 45, 240, 13, "(a conexão do banco em uso)");
            funcAddControl(pnSockSrvIn, lbkSockSrvFiscalServer, 5, 65, 250, 13, "Servidor fiscal");
            funcAddControl(pnSockSrvIn, label21, 260, 65, 240, 13, "(o serviço Fiscal.io Server)");
            funcAddControl(pnSockSrvIn, label22, 5, 88, 500, 13, "A porta deve estar livre no servidor escolhido");
            cbSockSrvIn_IPAddress.DropDownStyle = ComboBoxStyle.DropDown;
            lbkSockSrvDbaServer.LinkClicked += new LinkLabelLinkClickedEventHandler(lbkSockSrvDbaServer_LinkClicked);
            lbkSockSrvFiscalServer.LinkClicked += new LinkLabelLinkClickedEventHandler(lbkSockSrvFiscalServer_LinkClicked);
        }

        /// <summary>
        /// The tabs of the platforms (Questor, Mercado Livre, Bling, Omie), plugin and cloud drive.
        /// </summary>
        private void InitializeComponentPart4()
        {
            // Questor
            funcAddTab(tabChannel, tabQuestor, "Questor");
            funcAddControl(tabQuestor, lbQuestorIdent01, 10, 12, 200, 13, "CNPJ/CPF da licença Questor :");
            funcAddControl(tabQuestor, txQuestorIdent, 215, 8, 200, 21);
            funcAddControl(tabQuestor, lbQuestorIdent02, 10, 36, 520, 26, "Informe o CNPJ ou CPF com licença do Questor Fiscal");
            // Mercado Livre e Bling: autenticação e ponteiros
            funcAddTab(tabChannel, tabMLivre, "Mercado Livre");
            funcAddTab(tabChannel, tabBling, "Bling");
            funcAddControl(tabMLivre, TabMLivreSub, 6, 6, 527, 320);
            funcAddControl(tabBling, TabBlingSub, 6, 6, 527, 320);
            funcAddTab(TabMLivreSub, tabMLivreAuth, "Autenticação");
            funcAddTab(TabMLivreSub, tabMLivrePointer, "Ponteiros");
            funcAddTab(TabBlingSub, tabBlingAuth, "Autenticação");
            funcAddTab(TabBlingSub, tabBlingPointer, "Ponteiros");
            lbMLivreTitle01.Font = lbBlingTitle01.Font = label32.Font;
            funcAddControl(tabMLivreAuth, lbMLivreTitle01, 10, 10, 500, 13, "Conectar com a conta do Mercado Livre");
            funcAddControl(tabMLivreAuth, lbMLivreTitle02, 10, 30, 500, 26, "Autorize o acesso do Fiscal.io à conta do vendedor (uma empresa marcada).");
            funcAddControl(tabMLivreAuth, btMLivreAuth, 10, 62, 170, 25, "Autorizar no navegador");
            funcAddControl(tabMLivreAuth, lbMLivreTitle03, 10, 100, 500, 13, "Ou envie um convite ao e-mail do titular da conta:");
            funcAddControl(tabMLivreAuth, lbMLivreEmail, 10, 124, 60, 13, "E-mail :");
            funcAddControl(tabMLivreAuth, txMLivreEmail, 75, 120, 280, 21);
            funcAddControl(tabMLivreAuth, btMLivreSend, 365, 118, 140, 25, "Enviar convite");
            funcAddLine(tabMLivreAuth, label19, 10, 155, 495);
            funcAddControl(tabMLivreAuth, lbMLivreTitle04, 10, 168, 200, 13, "Situação da conexão :");
            funcAddControl(tabMLivreAuth, lbMLivreStatus01, 215, 168, 10, 13, "");
            funcAddControl(tabMLivreAuth, lbMLivreStatus02, 230, 168, 150, 13, "Não conectado");
            funcAddControl(tabMLivreAuth, btMLivreStatus, 385, 162, 120, 25, "Verificar");
            funcAddControl(tabMLivrePointer, lbMLivrePointer01, 10, 10, 500, 13, "Último documento lido por tipo :");
            funcAddGrid(tabMLivrePointer, dataMLivrePointer, 10, 30, 500, 150, dataGridViewTextBoxColumn2, "ChannelId", "", 0, dataGridViewComboBoxColumn1, "DFeType", "Documento", 200, dataGridViewTextBoxColumn3, "DFePointer", "Ponteiro", 250);
            funcAddControl(tabMLivrePointer, lbMLivrePointer02, 10, 190, 200, 13, "Filtro da consulta (URL) :");
            funcAddControl(tabMLivrePointer, txMLivreUrlQuery, 10, 208, 500, 21);
            funcAddControl(tabMLivrePointer, lbMLivrePointer03, 10, 238, 200, 13, "Dúvidas sobre a integração ?");
            funcAddControl(tabMLivrePointer, lkbMLivrePointer03, 215, 238, 150, 13, "Clique aqui");
            funcAddControl(tabBlingAuth, lbBlingTitle01, 10, 10, 500, 13, "Conectar com a conta do Bling");
            funcAddControl(tabBlingAuth, lbBlingTitle02, 10, 30, 500, 26, "Autorize o acesso do Fiscal.io à conta do ERP (uma empresa marcada).");
            funcAddControl(tabBlingAuth, btBlingAuth, 10, 62, 170, 25, "Autorizar no navegador");
            funcAddControl(tabBlingAuth, lbBlingTitle03, 10, 100, 500, 13, "Ou envie um convite ao e-mail do titular da conta:");
            funcAddControl(tabBlingAuth, lbBlingEmail, 10, 124, 60, 13, "E-mail :");
            funcAddControl(tabBlingAuth, txBlingEmail, 75, 120, 280, 21);
            funcAddControl(tabBlingAuth, btBlingSend, 365, 118, 140, 25, "Enviar convite");
            funcAddLine(tabBlingAuth, label3, 10, 155, 495);
            funcAddControl(tabBlingAuth, lbBlingTitle04, 10, 168, 200, 13, "Situação da conexão :");
            funcAddControl(tabBlingAuth, lbBlingStatus01, 215, 168, 10, 13, "");
            funcAddControl(tabBlingAuth, lbBlingStatus02, 230, 168, 150, 13, "Não conectado");
            funcAddControl(tabBlingAuth, btBlingStatus, 385, 162, 120, 25, "Verificar");
            funcAddControl(tabBlingPointer, lbBlingPointer01, 10, 10, 500, 13, "Último documento lido por tipo :");
            funcAddGrid(tabBlingPointer, dataBlingPointer, 10, 30, 500, 150, dataGridViewTextBoxColumn4, "ChannelId", "", 0, dataGridViewComboBoxColumn2, "DFeType", "Documento", 200, dataGridViewTextBoxColumn5, "DFePointer", "Ponteiro", 250);
            funcAddLine(tabBlingPointer, label38, 10, 190, 500);
            btMLivreAuth.Click += new EventHandler(btMLivreAuth_Click);
            btMLivreSend.Click += new EventHandler(btMLivreSend_Click);
            btMLivreStatus.Click += new EventHandler(btMLivreStatus_Click);
            lkbMLivrePointer03.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbMLivrePointer03_LinkClicked);
            btBlingAuth.Click += new EventHandler(btBlingAuth_Click);
            btBlingSend.Click += new EventHandler(btBlingSend_Click);
            btBlingStatus.Click += new EventHandler(btBlingStatus_Click);
            // Omie
            funcAddTab(tabChannel, tabOmie, "Omie");
            lbOmieTitle.Font = label32.Font;
            funcAddControl(tabOmie, lbOmieTitle, 10, 10, 500, 13, "Chaves de integração do Omie");
            funcAddControl(tabOmie, lbOmieAppKey, 10, 34, 90, 13, "App Key :");
            funcAddControl(tabOmie, txOmieAppKey, 105, 30, 300, 21);
            funcAddControl(tabOmie, lbOmieAppSecret, 10, 62, 90, 13, "App Secret :");
            funcAddControl(tabOmie, txOmieAppSecret, 105, 58, 300, 21);
            funcAddControl(tabOmie, lbOmieLink, 10, 90, 250, 13, "Onde encontrar as chaves ?");
            funcAddControl(tabOmie, lkbOmieLink, 265, 90, 150, 13, "Clique aqui");
            funcAddLine(tabOmie, lbOmieSep01, 10, 112, 520);
            funcAddControl(tabOmie, lbOmiePointer01, 10, 120, 500, 13, "Último documento lido por tipo :");
            funcAddGrid(tabOmie, dataOmiePointer, 10, 138, 520, 150, dataGridViewTextBoxColumn1, "ChannelId", "", 0, DFeType, "DFeType", "Documento", 200, DFePointer, "DFePointer", "Ponteiro", 250);
            funcAddControl(tabOmie, lbOmiePointer02, 10, 294, 520, 13, "Altere o ponteiro para reler os documentos a partir dele");
            lkbOmieLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbOmieLink_LinkClicked);
            // Plugin
            funcAddTab(tabChannel, tabPlugin, "Plugin");
            funcAddControl(tabPlugin, lbPlugin01_Guid, 10, 12, 90, 13, "Extensão :");
            funcAddControl(tabPlugin, cbPlugin_Guid, 105, 8, 300, 21);
            funcAddControl(tabPlugin, lbPlugin02_Guid, 105, 32, 425, 26, "As extensões instaladas na pasta Plugins para a direção do canal");
            funcAddLine(tabPlugin, label30, 10, 64, 520);
            // Cloud Drive
            funcAddTab(tabChannel, tabCloudDrive, "Cloud Drive");
            funcAddControl(tabCloudDrive, lbCloudDriveType, 10, 12, 120, 13, "Tipo de conexão :");
            funcAddControl(tabCloudDrive, cbCloudDriveOAuthType, 135, 8, 200, 21);
            funcAddControl(tabCloudDrive, btCloudDriveTest, 425, 6, 105, 25, "Testar Conexão");
            funcAddControl(tabCloudDrive, btCloudDriveReset, 425, 34, 105, 25, "Limpar Token");
            funcAddControl(tabCloudDrive, tabCloudDriveDet, 8, 62, 522, 222);
            funcAddControl(tabCloudDrive, lbCloudDrivePublic, 9, 290, 283, 13, "Conta conectada :");
            tabCloudDrive.Controls.Add(lbCloudDriveUserIdent);
            funcAddTab(tabCloudDriveDet, tabCloudDriveOAuthPrivate, "OAuth 2.0 - Privada");
            funcAddTab(tabCloudDriveDet, tabCloudDriveOAuthPublic, "OAuth 2.0 - Pública");
            funcAddTab(tabCloudDriveDet, tabCloudDriveDirIn, "Diretório de Entrada");
            funcAddTab(tabCloudDriveDet, tabCloudDriveDirOut, "Diretório de Saída");
            funcAddControl(tabCloudDriveOAuthPrivate, lbCloudDriveClientId, 6, 10, 80, 13, "Client ID :");
            funcAddControl(tabCloudDriveOAuthPrivate, txCloudDriveClientId, 90, 6, 415, 21);
            funcAddControl(tabCloudDriveOAuthPrivate, lbCloudDriveTenantId, 6, 38, 80, 13, "Tenant ID :");
            funcAddControl(tabCloudDriveOAuthPrivate, txCloudDriveTenantId, 90, 34, 415, 21);
            funcAddControl(tabCloudDriveOAuthPrivate, txCloudDriveUrlScope, 6, 66, 80, 13, "Escopos :");
            funcAddControl(tabCloudDriveOAuthPrivate, lkCloudDriveUrlScope, 90, 66, 150, 13, "Configurar");
            funcAddControl(tabCloudDriveOAuthPublic, lbCloudDriveOAuthPublic01, 6, 10, 500, 13, "Autenticação com a conta do usuário (aplicação pública).");
            funcAddControl(tabCloudDriveOAuthPublic, lbCloudDriveOAuthPublic02, 6, 30, 500, 30, "Clique em Testar Conexão para entrar com a conta e autorizar o acesso ao drive.");
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn01, 6, 8, 300, 13, "Diretório de Entrada :");
            funcAddControl(tabCloudDriveDirIn, txCloudDriveFolderIn, 6, 26, 500, 21);
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn02, 6, 50, 500, 13, "Pasta do drive onde os XMLs serão buscados (ex.: Documentos/XML)");
            funcAddControl(tabCloudDriveDirIn, ckCloudDriveSubDirIn, 6, 70, 300, 17, "Ler também as subpastas");
            funcAddControl(tabCloudDriveDirIn, picCloudDriveSubDirInLocker, 488, 70, 17, 16);
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn03, 6, 98, 110, 13, "Após processar :");
            funcAddControl(tabCloudDriveDirIn, cbCloudDriveActionIn, 120, 95, 300, 21);
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn04, 6, 124, 500, 13, "Excluir: o arquivo importado é apagado do drive");
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn05, 6, 138, 500, 13, "Mover: o arquivo vai para a pasta [Processados]");
            funcAddLine(tabCloudDriveDirIn, label41, 6, 158, 500);
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn06, 6, 166, 500, 13, "");
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn07, 6, 180, 500, 13, "");
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn08, 6, 194, 250, 13, "");
            funcAddControl(tabCloudDriveDirIn, lbCloudDriveFolderIn09, 260, 194, 245, 13, "");
            funcAddControl(tabCloudDriveDirOut, lbCloudDriveFolderOut01, 6, 8, 300, 13, "Diretório de Saída :");
            funcAddControl(tabCloudDriveDirOut, txCloudDriveFolderOut, 6, 26, 500, 21);
            funcAddControl(tabCloudDriveDirOut, lkbCloudDriveDynOut, 6, 50, 302, 13, "Clique aqui para configurar subdiretórios dinâmicos");
            funcAddControl(tabCloudDriveDirOut, picCloudDriveDynOut, 488, 50, 17, 16);
            funcAddControl(tabCloudDriveDirOut, lbCloudDriveFolderOut02, 6, 72, 500, 13, "Pasta do drive onde os XMLs serão gravados");
            picCloudDriveDynOut.Image = picFolder_DynOut.Image;
            btCloudDriveTest.Click += new EventHandler(btCloudDriveTest_Click);
            btCloudDriveReset.Click += new EventHandler(btCloudDriveReset_Click);
            cbCloudDriveOAuthType.SelectedIndexChanged += new EventHandler(cbCloudDriveOAuthType_SelectedIndexChanged);
            lkCloudDriveUrlScope.LinkClicked += new LinkLabelLinkClickedEventHandler(lkCloudDriveUrlScope_LinkClicked);
            picCloudDriveSubDirInLocker.Click += new EventHandler(picCloudDriveSubDirInLocker_Click);
            picCloudDriveDynOut.Click += new EventHandler(picCloudDriveDynOut_Click);
            lkbCloudDriveDynOut.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbCloudDriveDynOut_LinkClicked);
            // Cada controle com o nome do seu campo
            foreach (System.Reflection.FieldInfo varField in typeof(frmChannelItem).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
            {
                Control varControl = varField.GetValue(this) as Control;
                if (varControl != null && string.IsNullOrEmpty(varControl.Name)) varControl.Name = varField.Name;
            }
        }
        #endregion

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
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Button btSalvar;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox ckTrace_Active;
        private System.Windows.Forms.LinkLabel lkbTrace_Active;
        private System.Windows.Forms.Label lbTrace_Active;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbFrequency02;
        private System.Windows.Forms.ComboBox cbMachine;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.TextBox txName;
        private System.Windows.Forms.PictureBox picDocOutRecycle;
        private System.Windows.Forms.Button btDocOutRecycle;
        private System.Windows.Forms.Label lbDocOutRecycle02;
        private System.Windows.Forms.CheckBox ckDocInTagReplc;
        private System.Windows.Forms.ComboBox cbDocOutRecycle;
        private System.Windows.Forms.Label lbDocOutRecycle03;
        private System.Windows.Forms.Button btDocInTagValue;
        private System.Windows.Forms.Label lbDocOutRecycle01;
        private System.Windows.Forms.ComboBox cbDocInTagValue;
        private System.Windows.Forms.Label lbDocInTagValue02;
        private System.Windows.Forms.Label lbDocInTagValue03;
        private System.Windows.Forms.Label lbDocInTagValue01;
        private System.Windows.Forms.PictureBox picDocInXmlJurValLocker;
        private System.Windows.Forms.CheckBox ckDocInXmlJurVal;
        private System.Windows.Forms.Label lbDocInXmlJurVal;
        private System.Windows.Forms.Label lbFrequency03;
        private System.Windows.Forms.ComboBox cbTypeInt;
        private System.Windows.Forms.Label lbTypeInt;
        private System.Windows.Forms.ComboBox cbProposal;
        private System.Windows.Forms.Label lbProposal;
        private System.Windows.Forms.NumericUpDown txFrequency;
        private System.Windows.Forms.Label lbFrequency01;
        private System.Windows.Forms.Label lbFrequency;
        private System.Windows.Forms.TabControl tabChannel;
        private System.Windows.Forms.TabPage tabFolder;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.DateTimePicker txFolder_PointInit;
        private System.Windows.Forms.Label lbFolder_PointInit;
        private System.Windows.Forms.CheckBox ckFolder_RCopyFull;
        private System.Windows.Forms.TextBox txFolder_Password;
        private System.Windows.Forms.TextBox txFolder_UserId;
        private System.Windows.Forms.TextBox txFolder_FolderOut;
        private System.Windows.Forms.TextBox txFolder_FolderIn;
        private System.Windows.Forms.Label lbFolder_Password;
        private System.Windows.Forms.Label lbFolder_UserId;
        private System.Windows.Forms.Label lbFolder_Separator;
        private System.Windows.Forms.PictureBox picFolder_DynOut;
        private System.Windows.Forms.LinkLabel lkbFolder_DynOut;
        private System.Windows.Forms.PictureBox picFolder_SubDirInLocker;
        private System.Windows.Forms.Label lbFolder_FolderIn08;
        private System.Windows.Forms.Label lbFolder_FolderIn06;
        private System.Windows.Forms.Label lbFolder_FolderIn07;
        private System.Windows.Forms.Label lbFolder_FolderIn05;
        private System.Windows.Forms.CheckBox ckFolder_SubDirIn;
        private System.Windows.Forms.ComboBox cbFolder_ActionIn;
        private System.Windows.Forms.Label lbFolder_FolderIn04;
        private System.Windows.Forms.Label lbFolder_FolderIn03;
        private System.Windows.Forms.Button btFolder_FolderIn;
        private System.Windows.Forms.Button btFolder_FolderOut;
        private System.Windows.Forms.Label lbFolder_FolderOut02;
        private System.Windows.Forms.Label lbFolder_FolderOut01;
        private System.Windows.Forms.Label lbFolder_FolderIn02;
        private System.Windows.Forms.Label lbFolder_FolderIn01;
        private System.Windows.Forms.TabPage tabFtp;
        private System.Windows.Forms.CheckBox ckFtp_RCopyFull;
        private System.Windows.Forms.PictureBox picFtp_DynOut;
        private System.Windows.Forms.LinkLabel lkbFtp_DynOut;
        private System.Windows.Forms.ComboBox cbFtp_ActionIn;
        private System.Windows.Forms.Label lbFtp_FolderIn04;
        private System.Windows.Forms.Label lbFtp_FolderIn03;
        private System.Windows.Forms.CheckBox ckFtp_Tls;
        private System.Windows.Forms.CheckBox ckFtp_Ssl;
        private System.Windows.Forms.ComboBox cbFtp_Protocol;
        private System.Windows.Forms.Label lbFtp_Protocol;
        private System.Windows.Forms.Label lbFtp_FolderOut02;
        private System.Windows.Forms.Label lbFtp_FolderOut01;
        private System.Windows.Forms.Label lbFtp_FolderIn02;
        private System.Windows.Forms.TextBox txFtp_FolderOut;
        private System.Windows.Forms.TextBox txFtp_FolderIn;
        private System.Windows.Forms.TextBox txFtp_Password;
        private System.Windows.Forms.TextBox txFtp_UserId;
        private System.Windows.Forms.TextBox txFtp_Port;
        private System.Windows.Forms.TextBox txFtp_Server;
        private System.Windows.Forms.Label lbFtp_FolderIn01;
        private System.Windows.Forms.Button btFtp_Test;
        private System.Windows.Forms.Label lbFtp_Password;
        private System.Windows.Forms.Label lbFtp_UserId;
        private System.Windows.Forms.Label lbFtp_Server;
        private System.Windows.Forms.TabPage tabEmail;
        private System.Windows.Forms.Button btEmail_Reset;
        private System.Windows.Forms.CheckBox ckEmail_OAuthPublic;
        private System.Windows.Forms.TabControl tabEmailCredential;
        private System.Windows.Forms.TabPage tabEmailNormal;
        private System.Windows.Forms.TextBox txEmail_ServerOut;
        private System.Windows.Forms.Label lbEmail_ServerIn;
        private System.Windows.Forms.Label lbEmail_UserId;
        private System.Windows.Forms.Label lbEmail_Password;
        private System.Windows.Forms.Label lbEmail_ServerOut;
        private System.Windows.Forms.TextBox txEmail_PortOut;
        private System.Windows.Forms.CheckBox ckEmail_SslIn;
        private System.Windows.Forms.CheckBox ckEmail_TlsIn;
        private System.Windows.Forms.CheckBox ckEmail_SslOut;
        private System.Windows.Forms.TextBox txEmail_Password;
        private System.Windows.Forms.CheckBox ckEmail_TlsOut;
        private System.Windows.Forms.TextBox txEmail_UserId;
        private System.Windows.Forms.TextBox txEmail_ServerIn;
        private System.Windows.Forms.TextBox txEmail_PortIn;
        private System.Windows.Forms.TabPage tabEmaiOAuth20;
        private System.Windows.Forms.Label lbEmail_UrlEndpoint;
        private System.Windows.Forms.LinkLabel lkEmail_UrlScope;
        private System.Windows.Forms.Label lbEmail_UrlScope;
        private System.Windows.Forms.TextBox txEmail_UrlEndpoint;
        private System.Windows.Forms.TextBox txEmail_ClientId;
        private System.Windows.Forms.TextBox txEmail_TenantId;
        private System.Windows.Forms.Label lbEmail_TenantId;
        private System.Windows.Forms.Label lbEmail_ClientId;
        private System.Windows.Forms.TabPage tabEmailAuthPublic;
        private System.Windows.Forms.Label lbEmail_OAuthPublic02;
        private System.Windows.Forms.Label lbEmail_OAuthPublic01;
        private System.Windows.Forms.CheckBox ckEmail_OAuth20;
        private System.Windows.Forms.TextBox txEmail_From;
        private System.Windows.Forms.Label lbEmail_From;
        private System.Windows.Forms.LinkLabel lkbEmail_Subject;
        private System.Windows.Forms.TextBox txEmail_Subject;
        private System.Windows.Forms.TextBox txEmail_MailBox;
        private System.Windows.Forms.Label lbEmail_Subject01;
        private System.Windows.Forms.Label lbEmail_Subject;
        private System.Windows.Forms.ComboBox cbEmail_ActionIn;
        private System.Windows.Forms.Label lbEmail_DeleteIn02;
        private System.Windows.Forms.Label lbEmail_DeleteIn01;
        private System.Windows.Forms.Label lbEmail_MailBox01;
        private System.Windows.Forms.Button btEmail_Test;
        private System.Windows.Forms.Label lbEmail_MailBox02;
        private System.Windows.Forms.ComboBox cbEmail_Protocol;
        private System.Windows.Forms.Label lbEmail_Protocol;
        private System.Windows.Forms.TabPage tabApiWeb;
        private System.Windows.Forms.Label lbHttpSrvOut03_HttpHeader;
        private System.Windows.Forms.Panel pnHttpSrvIn;
        private System.Windows.Forms.LinkLabel lbkHttpSrvFiscalServer;
        private System.Windows.Forms.LinkLabel lbkHttpSrvDbaServer;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txHttpSrvOut_Address;
        private System.Windows.Forms.TextBox txHttpSrvIn_Port;
        private System.Windows.Forms.Label lbHttpSrvOut01_Address;
        private System.Windows.Forms.Label lbHttpSrvOut02_Address;
        private System.Windows.Forms.Label lbHttpSrvIn01_IPAddress;
        private System.Windows.Forms.Label lbHttpSrvIn_Port;
        private System.Windows.Forms.Label lbHttpSrvIn02_IPAddress;
        private System.Windows.Forms.ComboBox cbHttpSrvIn_IPAddress;
        private System.Windows.Forms.DataGridView dataHttpHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPointer;
        private System.Windows.Forms.DataGridViewTextBoxColumn KeyValue;
        private System.Windows.Forms.TabPage tabApiSocket;
        private System.Windows.Forms.Panel pnSockSrvIn;
        private System.Windows.Forms.LinkLabel lbkSockSrvFiscalServer;
        private System.Windows.Forms.LinkLabel lbkSockSrvDbaServer;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txSockSrvOut_IPAddress;
        private System.Windows.Forms.TextBox txSockSrvOut_Port;
        private System.Windows.Forms.TextBox txSockSrvIn_Port;
        private System.Windows.Forms.Label lbSockSrvOut01_IPAddress;
        private System.Windows.Forms.Label lbSockSrvOut_Port;
        private System.Windows.Forms.Label lbSockSrvOut02_IPAddress;
        private System.Windows.Forms.Label lbSockSrvIn01_IPAddress;
        private System.Windows.Forms.Label lbSockSrvIn_Port;
        private System.Windows.Forms.Label lbSockSrvIn02_IPAddress;
        private System.Windows.Forms.ComboBox cbSockSrvIn_IPAddress;
        private System.Windows.Forms.TabPage tabQuestor;
        private System.Windows.Forms.Label lbQuestorIdent01;
        private System.Windows.Forms.TextBox txQuestorIdent;
        private System.Windows.Forms.Label lbQuestorIdent02;
        private System.Windows.Forms.TabPage tabMLivre;
        private System.Windows.Forms.TabControl TabMLivreSub;
        private System.Windows.Forms.TabPage tabMLivreAuth;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lbMLivreTitle01;
        private System.Windows.Forms.Button btMLivreStatus;
        private System.Windows.Forms.Label lbMLivreStatus02;
        private System.Windows.Forms.Label lbMLivreTitle02;
        private System.Windows.Forms.Label lbMLivreStatus01;
        private System.Windows.Forms.Label lbMLivreTitle04;
        private System.Windows.Forms.Label lbMLivreTitle03;
        private System.Windows.Forms.TextBox txMLivreEmail;
        private System.Windows.Forms.Button btMLivreSend;
        private System.Windows.Forms.Label lbMLivreEmail;
        private System.Windows.Forms.Button btMLivreAuth;
        private System.Windows.Forms.TabPage tabMLivrePointer;
        private System.Windows.Forms.TextBox txMLivreUrlQuery;
        private System.Windows.Forms.LinkLabel lkbMLivrePointer03;
        private System.Windows.Forms.Label lbMLivrePointer03;
        private System.Windows.Forms.Label lbMLivrePointer02;
        private System.Windows.Forms.Label lbMLivrePointer01;
        private System.Windows.Forms.DataGridView dataMLivrePointer;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.TabPage tabBling;
        private System.Windows.Forms.TabControl TabBlingSub;
        private System.Windows.Forms.TabPage tabBlingAuth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbBlingTitle01;
        private System.Windows.Forms.Button btBlingStatus;
        private System.Windows.Forms.Label lbBlingStatus02;
        private System.Windows.Forms.Label lbBlingTitle02;
        private System.Windows.Forms.Label lbBlingStatus01;
        private System.Windows.Forms.Label lbBlingTitle04;
        private System.Windows.Forms.Label lbBlingTitle03;
        private System.Windows.Forms.TextBox txBlingEmail;
        private System.Windows.Forms.Button btBlingSend;
        private System.Windows.Forms.Label lbBlingEmail;
        private System.Windows.Forms.Button btBlingAuth;
        private System.Windows.Forms.TabPage tabBlingPointer;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label lbBlingPointer01;
        private System.Windows.Forms.DataGridView dataBlingPointer;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.TabPage tabOmie;
        private System.Windows.Forms.Label lbOmiePointer02;
        private System.Windows.Forms.Label lbOmiePointer01;
        private System.Windows.Forms.DataGridView dataOmiePointer;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn DFeType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DFePointer;
        private System.Windows.Forms.Label lbOmieSep01;
        private System.Windows.Forms.Label lbOmieLink;
        private System.Windows.Forms.LinkLabel lkbOmieLink;
        private System.Windows.Forms.Label lbOmieTitle;
        private System.Windows.Forms.Label lbOmieAppKey;
        private System.Windows.Forms.TextBox txOmieAppKey;
        private System.Windows.Forms.TextBox txOmieAppSecret;
        private System.Windows.Forms.Label lbOmieAppSecret;
        private System.Windows.Forms.TabPage tabPlugin;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lbPlugin01_Guid;
        private System.Windows.Forms.Label lbPlugin02_Guid;
        private System.Windows.Forms.ComboBox cbPlugin_Guid;
        private System.Windows.Forms.TabPage tabCloudDrive;
        private System.Windows.Forms.Label lbCloudDrivePublic;
        private System.Windows.Forms.Button btCloudDriveReset;
        private System.Windows.Forms.Button btCloudDriveTest;
        private System.Windows.Forms.Label lbCloudDriveType;
        private System.Windows.Forms.ComboBox cbCloudDriveOAuthType;
        private System.Windows.Forms.TabControl tabCloudDriveDet;
        private System.Windows.Forms.TabPage tabCloudDriveOAuthPrivate;
        private System.Windows.Forms.LinkLabel lkCloudDriveUrlScope;
        private System.Windows.Forms.Label txCloudDriveUrlScope;
        private System.Windows.Forms.TextBox txCloudDriveClientId;
        private System.Windows.Forms.TextBox txCloudDriveTenantId;
        private System.Windows.Forms.Label lbCloudDriveTenantId;
        private System.Windows.Forms.Label lbCloudDriveClientId;
        private System.Windows.Forms.TabPage tabCloudDriveOAuthPublic;
        private System.Windows.Forms.Label lbCloudDriveOAuthPublic02;
        private System.Windows.Forms.Label lbCloudDriveOAuthPublic01;
        private System.Windows.Forms.TabPage tabCloudDriveDirIn;
        private System.Windows.Forms.Label lbCloudDriveFolderIn05;
        private System.Windows.Forms.Label lbCloudDriveFolderIn09;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label lbCloudDriveFolderIn07;
        private System.Windows.Forms.Label lbCloudDriveFolderIn08;
        private System.Windows.Forms.Label lbCloudDriveFolderIn06;
        private System.Windows.Forms.ComboBox cbCloudDriveActionIn;
        private System.Windows.Forms.Label lbCloudDriveFolderIn04;
        private System.Windows.Forms.Label lbCloudDriveFolderIn03;
        private System.Windows.Forms.TextBox txCloudDriveFolderIn;
        private System.Windows.Forms.PictureBox picCloudDriveSubDirInLocker;
        private System.Windows.Forms.CheckBox ckCloudDriveSubDirIn;
        private System.Windows.Forms.Label lbCloudDriveFolderIn02;
        private System.Windows.Forms.Label lbCloudDriveFolderIn01;
        private System.Windows.Forms.TabPage tabCloudDriveDirOut;
        private System.Windows.Forms.TextBox txCloudDriveFolderOut;
        private System.Windows.Forms.PictureBox picCloudDriveDynOut;
        private System.Windows.Forms.LinkLabel lkbCloudDriveDynOut;
        private System.Windows.Forms.Label lbCloudDriveFolderOut02;
        private System.Windows.Forms.Label lbCloudDriveFolderOut01;
        private System.Windows.Forms.CheckBox ckNFeDocTom;
        private System.Windows.Forms.Label lbNFeContent;
        private System.Windows.Forms.CheckBox ckNFeEvt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox ckNFeDocDist;
        private System.Windows.Forms.CheckBox ckMDFeDoc;
        private System.Windows.Forms.Label lbMDFeContent;
        private System.Windows.Forms.CheckBox ckMDFeEvt;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox ckCTeDocTom;
        private System.Windows.Forms.Label lbCTeContent;
        private System.Windows.Forms.CheckBox ckCTeEvt;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ListView lstCompanies;
        private System.Windows.Forms.ColumnHeader clID;
        private System.Windows.Forms.ColumnHeader clName;
        private System.Windows.Forms.ImageList imageList01;
        private System.Windows.Forms.CheckBox ckForAllCompanies;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox picCFeSATEvtLock;
        private System.Windows.Forms.PictureBox picCFeSATDocLock;
        private System.Windows.Forms.PictureBox picNFSeEvtLock;
        private System.Windows.Forms.PictureBox picNFSeDocLock;
        private System.Windows.Forms.CheckBox ckNFSeDoc;
        private System.Windows.Forms.Label lbNFSeContent;
        private System.Windows.Forms.CheckBox ckNFSeEvt;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.PictureBox picWorkFlow;
        private System.Windows.Forms.Label lbWorkFlow02;
        private System.Windows.Forms.ComboBox cbWorkFlow;
        private System.Windows.Forms.Button btWorkFlow;
        private System.Windows.Forms.Label lbWorkFlow01;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.CheckBox ckCFeSatEvt;
        private System.Windows.Forms.Label lbCFeSatContent;
        private System.Windows.Forms.CheckBox ckCFeSatDoc;
        private System.Windows.Forms.Label lbDocOutQuarHours01;
        private System.Windows.Forms.Label lbDocOutQuarHours02;
        private System.Windows.Forms.NumericUpDown txDocOutQuarHours;
        private System.Windows.Forms.PictureBox picEventFilterLocker;
        private System.Windows.Forms.PictureBox picDocOutXmlValidLocker;
        private System.Windows.Forms.CheckBox ckDocOutOnlyValid;
        private System.Windows.Forms.CheckBox ckEventIfDocHasXML;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox ckNFeDocTer;
        private System.Windows.Forms.TextBox txEventFilter;
        private System.Windows.Forms.Label lbEventFilter;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox ckCTeDocTer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox ckNFCeEvt;
        private System.Windows.Forms.Label lbNFCeContent;
        private System.Windows.Forms.CheckBox ckNFCeDoc;
        private System.Windows.Forms.CheckBox ckDocOut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckDocIn;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btProxy;
        private System.Windows.Forms.ToolTip toolTipInfAdd;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.LinkLabel lkbDocOutNameLayout;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox ckDocOutNotFisFile;
        private BrightIdeasSoftware.HighlightTextRenderer highlightTextRenderer1;
    }
}
