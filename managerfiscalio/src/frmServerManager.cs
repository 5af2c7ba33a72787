/*
 * Manages work-process services, the companies linked to them and stored certificates through
 * three tree views that share one image list. On Shown it first decides which of the Server and
 * Local tabs exist, then fills each service tree from the data classes and fills the certificate
 * tree from stored, password-encrypted certificate content. Clicking a node makes it the selected
 * node and shows only the context-menu items that fit that node and the service's status. Each
 * menu handler reads the selected node's Tag as a key, reloads the record, calls
 * clsWorkProcService for the lifecycle action, saves the record and rewrites the node text from a
 * fresh status. The active tab decides "Server" or "Local" for every action, and
 * funcShowWorkProcess wraps the longer steps with a progress panel.
 */
using System;
using srv.fiscal.io;

namespace manager.fiscal.io
{
    using data.fiscal.io;
    using screen.fiscal.io;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using util.fiscal.io;

    /// <summary>
    /// Classe do fromwork principal base do Fiscal.io para gerS
    /// </summary>
    public partial class frmServerManager : Form
    {
        /// <summary>
        /// Indexes into ImageListObject; they follow the order of the SetKeyName entries in
        /// InitializeComponent, so reordering the image list means changing these values too.
        /// </summary>
        private const int cons_img_defaultnode = 0;
        private const int cons_img_fiscalserver = 1;
        private const int cons_img_workprocess = 2;
        private const int cons_img_certificates = 3;
        private const int cons_img_accesscontrol = 4;
        private const int cons_img_companies = 5;
        private const int cons_img_socketserver = 6;
        /// <summary>
        /// Shared service facade: it reads live status, runs install, start, stop, pause, continue
        /// and uninstall, gives the next identifier and names, and answers the fiscal-server
        /// questions that decide which tabs are shown.
        /// </summary>
        private clsWorkProcService varclsWorkProcServ = new clsWorkProcService();
        /// <summary>
        /// Data access for work-process records, used by most handlers; funcLoadWorkProcessAsync
        /// declares a local of the same name that hides this field inside that method.
        /// </summary>
        private clsDataWorkProc varclsDataWorkProc = new clsDataWorkProc();
        private clsDataFilial varclsDataFilial = new clsDataFilial();
        /// <summary>
        /// Resyncs a company's document-scan tasks whenever its link to a service changes or its
        /// service is started.
        /// </summary>
        private clsTaskScheduler varclsTaskScheduler = new clsTaskScheduler();
        private clsDataParameter varclsDataParam = new clsDataParameter();
        private clsFeatureService varclsFeatService = new clsFeatureService();
        /// <summary>
        /// Profile lookups while building the service tree go through this instance; its buffer is
        /// reset before and after each tree build.
        /// </summary>
        private clsDataConfig varclsDataConfig = new clsDataConfig();
        /// <summary>
        /// Holds the instance returned by clsSingleCertificates.Instance; the certificate delete
        /// handler removes serials from it.
        /// </summary>
        private clsSingleCertificates varclsCertificates;

        /// <summary>
        /// Método construtor do formulário
        /// </summary>
        public frmServerManager()
        {
            InitializeComponent();
            // Taken after InitializeComponent, so the form's controls exist before any field is
            // used.
            varclsCertificates = clsSingleCertificates.Instance;
        }

        /// <summary>
        /// Exibição do formulário
        /// </summary>
        private async void frmServerManager_Shown(object sender, EventArgs e)
        {
            // Services load before certificates; the first call also sets up the tab pages, and
            // funcGetTreeView depends on those pages to decide whether a tree can be used.
            await funcLoadServicesAsync(true, true);
            await funcLoadCertificatesAsync();
        }

        /// <summary>
        /// Carrega as abas da tela de gerenciamento (Local ou Servidor)
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcLoadTabPagesAsync()
        {
            // Tab rules: on the fiscal server both tabs are kept; on a workstation both are kept
            // when clsFunction.IsAdmin is true or no fiscal server exists, otherwise the Server
            // tab is removed and only Local remains. Pages are added only when missing, so calling
            // this repeatedly never duplicates a tab.
            var varHasFiscalServer = await varclsWorkProcServ.funcHasFiscalServerAsync();

            // Servidor do fiscal.io
            if (await varclsWorkProcServ.funcIsFiscalServerAsync() == true)
            {
                // Mostra as abas 
                if (TabWorkProc.TabPages.Contains(tabServer) == false)
                {
                    TabWorkProc.TabPages.Add(tabServer);
                }

                if (TabWorkProc.TabPages.Contains(tabLocal) == false)
                {
                    TabWorkProc.TabPages.Add(tabLocal);
                }
            }
            else
            // Estação de trabalho
            {
                // Mostra e oculta as abas 
                if (clsFunction.IsAdmin || varHasFiscalServer == false)
                {
                    if (TabWorkProc.TabPages.Contains(tabServer) == false)
                    {
                        TabWorkProc.TabPages.Add(tabServer);
                    }

                    if (TabWorkProc.TabPages.Contains(tabLocal) == false)
                    {
                        TabWorkProc.TabPages.Add(tabLocal);
                    }
                }
                else
                {
                    // Once tabServer is gone, funcGetTreeView("Server") returns null, so every
                    // Server-side load and menu action on this workstation stops at its null
                    // check.
                    TabWorkProc.TabPages.Remove(tabServer);

                    if (TabWorkProc.TabPages.Contains(tabLocal) == false)
                    {
                        TabWorkProc.TabPages.Add(tabLocal);
                    }
                }
            }

            // Ativa o botão Instalar/Desinstalar dependendo da origem da chamada
            var varTotalServer = await varclsDataWorkProc.funcGetTotalByServerAsync("Server", Environment.MachineName);
            // Both counts are taken for this machine's name and decide below which tree may show
            // the service context menu.
            var varTotalLocal = await varclsDataWorkProc.funcGetTotalByServerAsync("Local", Environment.MachineName);

            // The menus are crossed: the Server tree keeps contMenuSrv only while this machine has
            // no Local work process, and the Local tree only while it has no Server one. Example:
            // varTotalServer = 2 and varTotalLocal = 0 leaves trvObjServer with the menu and sets
            // trvObjLocal's menu to null.
            trvObjServer.ContextMenuStrip = varTotalLocal <= 0 ? contMenuSrv : null;
            trvObjLocal.ContextMenuStrip = varTotalServer <= 0 ? contMenuSrv : null;

            return true;
        }

        /// <summary>
        /// Carrega os serviço de acordo com a origem da chamada
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcLoadServicesAsync(bool pHardLoad, bool pAll)
        {
            // Tabs are refreshed first so the tree lookups below see the current pages and menu
            // assignments.
            await funcLoadTabPagesAsync();

            // With pAll both trees are rebuilt; otherwise only the tree of the tab now selected is
            // rebuilt.
            if (pAll == true)
            {
                await funcLoadServicesAsync(pHardLoad, "Server");
                await funcLoadServicesAsync(pHardLoad, "Local");
            }
            else
            {
                var varSrvType = funcGetServerType();

                await funcLoadServicesAsync(pHardLoad, varSrvType);
            }

            return true;
        }


        /// <summary>
        /// Carrega os serviço de acordo com a origem da chamada
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcLoadServicesAsync(bool pHardLoad, String pSrvType)
        {
            // A null tree means that type's tab is not present, so the method returns false and
            // touches nothing.
            System.Windows.Forms.TreeView varTrvObject = funcGetTreeView(pSrvType);

            if (varTrvObject == null)
                return false;

            var varNodeTitle = String.Empty;

            // Only the root node's caption depends on the type; any type other than "Server" gets
            // the local caption.
            if (clsFunction.IsEqual(pSrvType, "Server") == true)
                varNodeTitle = "Fiscal.io Server";
            else
                varNodeTitle = "Fiscal.io Local";

            // The progress panel stays visible across the awaits below and is hidden again once
            // the tree is complete.
            funcShowWorkProcess("Carregando informações ...");

            // BeginUpdate and SuspendLayout keep the tree from repainting while it is cleared and
            // rebuilt; they are paired with EndUpdate and ResumeLayout further down.
            varTrvObject.BeginUpdate();
            varTrvObject.SuspendLayout();
            // Clearing removes the previous selected node, so any menu action must wait for a new
            // click on the rebuilt tree.
            varTrvObject.Nodes.Clear();

            // Fiscal.io
            var varServerNode = new TreeNode();

            varServerNode.Name = "servicenode";
            varServerNode.Text = varNodeTitle;
            varServerNode.ImageIndex = cons_img_fiscalserver;
            varServerNode.SelectedImageIndex = cons_img_fiscalserver;

            varTrvObject.Nodes.Add(varServerNode);

            // Processos de Trabalho
            var varWorkProcNode = await funcLoadWorkProcessAsync(pHardLoad, pSrvType);

            // The child comes from funcLoadWorkProcessAsync and carries the name "workprocess",
            // which trvServices_NodeMouseClick uses to tell the list node from the service nodes
            // beneath it.
            varServerNode.Nodes.Add(varWorkProcNode);
            varServerNode.Expand();

            varTrvObject.EndUpdate();
            varTrvObject.ResumeLayout();

            funcShowWorkProcess("");

            return true;
        }

        private async System.Threading.Tasks.Task<bool> funcLoadCertificatesAsync()
        {
            System.Windows.Forms.TreeView varTrvObject = trvObjCert;

            if (varTrvObject == null)
                return false;

            // Same build pattern as the service trees: show the panel, suspend drawing, clear, add
            // one root, resume, hide the panel.
            funcShowWorkProcess("Carregando informações ...");

            varTrvObject.BeginUpdate();
            varTrvObject.SuspendLayout();
            varTrvObject.Nodes.Clear();

            // The whole certificate list is built as a detached node and added in one step.
            var varNode = await funcLoadCertListAsync();
            varTrvObject.Nodes.Add(varNode);

            varTrvObject.EndUpdate();
            varTrvObject.ResumeLayout();

            funcShowWorkProcess("");

            return true;
        }

        /// <summary>
        /// Carrega a lista de certificados cadastrados
        /// </summary>
        private async System.Threading.Tasks.Task<TreeNode> funcLoadCertListAsync()
        {
            // One instance is reused for all certificates; funcGetData refills it for each, so
            // Titular, ECPF, ECNPJ and Expired are read inside the same iteration.
            clsBaseAssinatura varCertInfo = new clsBaseAssinatura();
            clsSecurity varclsSecurity = new clsSecurity();

            // Certificados
            var varCertificates = new TreeNode();

            // The name "certificates" is what trvCertificates_NodeMouseClick checks to offer add
            // and delete.
            varCertificates.Name = "certificates";
            varCertificates.Text = "Certificados";
            varCertificates.ImageIndex = cons_img_certificates;
            varCertificates.SelectedImageIndex = cons_img_certificates;

            List<X509Certificate2> varCertificateList = new List<X509Certificate2>();

            // Each stored record's password is decrypted and its bytes are loaded as an
            // X509Certificate2; the constructor throws on bad bytes or a wrong password, and such
            // an exception leaves this method, so nothing is added to the tree.
            foreach (CertContent varclsItem in await new clsDataCertContent().funcGetListAsync())
            {
                var varpassdecryp = varclsSecurity.funcDecryptSymetric(varclsItem.Password);

                var varBytes = varclsItem.Content.ToArray();

                varCertificateList.Add(new X509Certificate2(varBytes, varpassdecryp));
            }

            // Nodes are built only after every certificate has been loaded, so the tree is not
            // filled with a partial list.
            foreach (var varclsItem in varCertificateList)
            {
                varCertInfo.funcGetData(varclsItem);

                // Every node of a certificate, children included, is built with its SerialNumber,
                // and the delete handler treats the selected node's Tag as that serial.
                var varNodeCert = clsFunction.funcGetDefaultNode("ndCert", varCertInfo.Titular, varclsItem.SerialNumber, cons_img_defaultnode);

                varCertificates.Nodes.Add(varNodeCert);

                var varTreeCNPJCPF = clsFunction.funcGetDefaultNode("ndCNPJ", "", varclsItem.SerialNumber, cons_img_defaultnode);

                // A non-empty ECPF wins; otherwise the CNPJ is shown, even when it is empty as
                // well.
                if (string.IsNullOrEmpty(varCertInfo.ECPF) == false)
                {
                    varTreeCNPJCPF.Text = "CPF : " + varCertInfo.ECPF;
                }
                else
                {
                    varTreeCNPJCPF.Text = "CNPJ : " + varCertInfo.ECNPJ;
                }

                varNodeCert.Nodes.Add(varTreeCNPJCPF);

                var varTreeNodeBegin = clsFunction.funcGetDefaultNode("ndCertifcBegin", "", varclsItem.SerialNumber, cons_img_defaultnode);
                varTreeNodeBegin.Text = "Inicio : " + varclsItem.NotBefore.ToString();
                varNodeCert.Nodes.Add(varTreeNodeBegin);

                var varTreeNodeEnd = clsFunction.funcGetDefaultNode("ndCertifcEnd", "", varclsItem.SerialNumber, cons_img_defaultnode);
                varTreeNodeEnd.Text = "Fim : " + varclsItem.NotAfter.ToString();

                // Expired certificates turn red on the certificate, start and end nodes; the
                // CPF/CNPJ node keeps the default color.
                var varColor = System.Drawing.Color.Black;

                if (varCertInfo.Expired == true)
                    varColor = Color.Red;

                varNodeCert.ForeColor = varColor;
                varTreeNodeBegin.ForeColor = varColor;
                varTreeNodeEnd.ForeColor = varColor;

                // The end node is added last, so the children read CPF/CNPJ, start, end.
                varNodeCert.Nodes.Add(varTreeNodeEnd);
            }

            varCertificates.Expand();

            return varCertificates;
        }

        /// <summary>
        /// Retorna todos os serviços registrados nesta instalação
        /// </summary>
        private async System.Threading.Tasks.Task<TreeNode> funcLoadWorkProcessAsync(bool pHardLoad, String pSrvType)
        {
            clsDataWorkProc varclsDataWorkProc = new clsDataWorkProc();
            clsDataSoftware varclsDataSoftware = new clsDataSoftware();

            // Processos de Trabalho
            var varWorkProcess = new TreeNode();

            varWorkProcess.Name = "workprocess";
            varWorkProcess.Text = "Serviços";
            varWorkProcess.ImageIndex = cons_img_workprocess;
            varWorkProcess.SelectedImageIndex = cons_img_workprocess;

            // The profile buffer is reset with true before the loop and again after it, bracketing
            // every profile lookup made for this tree.
            varclsDataConfig.funcResetBuffer(true);

            // Products are read for the software with external id "MON-DFE"; when it is not found
            // an empty Software is used so the product lookup still runs.
            var varclsSoftware = await varclsDataSoftware.funcGetItemByExtIdAsync("MON-DFE");

            if (varclsSoftware == null)
                varclsSoftware = new Software();

            List<WorkProc> varclsWorkProcList = await varclsDataWorkProc.funcGetListByTypeAsync(pSrvType);

            foreach (var varclsItem in varclsWorkProcList)
            {
                // Status is refreshed on a clone, so the original record's StatCode stays
                // available for the comparison below.
                var varWorkProc = (WorkProc)varclsItem.GetClone();

                // Live status is queried only on a hard load and only for services whose SrvName
                // equals this machine's name; every other service shows the StatDesc stored in the
                // database.
                if (pHardLoad && clsFunction.IsEqual(varWorkProc.SrvName, Environment.MachineName) == true)
                {
                    varWorkProc = varclsWorkProcServ.funcGetStatus(varWorkProc);

                    // The record is written back only when the code changed. Example: stored "0"
                    // and live "4" gives one update; stored "4" and live "4" gives none.
                    if (clsFunction.IsEqual(varWorkProc.StatCode, varclsItem.StatCode) == false)
                    {
                        await varclsDataWorkProc.funcUpdateAsync(varWorkProc);
                    }
                }

                // The Ident passed here is the key funcGetWorkProcAsync reads back from the
                // selected node's Tag to reload the record.
                var varNodeWorkProc = clsFunction.funcGetDefaultNode("ndWorkProc", varWorkProc.Name, varWorkProc.Ident, cons_img_defaultnode);

                // The node text has the form "Name ( StatDesc )", the same format the lifecycle
                // handlers use when they rewrite the node after an action.
                varNodeWorkProc.Text = varWorkProc.Name + " ( " + varWorkProc.StatDesc + " )";
                varNodeWorkProc.ToolTipText = varWorkProc.StatDesc;

                varWorkProcess.Nodes.Add(varNodeWorkProc);

                // Mostra as informações do perfil do usuário
                var varNodeProfileRoot = clsFunction.funcGetDefaultNode("ndWorkProfileRoot", "Execução : Usuário", varWorkProc.Ident, cons_img_defaultnode);

                varNodeProfileRoot.ImageIndex = cons_img_defaultnode;
                varNodeProfileRoot.SelectedImageIndex = cons_img_defaultnode;

                varNodeWorkProc.Nodes.Add(varNodeProfileRoot);

                // Nome do Profile
                var varclsProfile = await varclsDataConfig.funcGetItemByKeyAsync(varclsItem.SrvUser, true);

                // A missing profile becomes an empty Configuration, so the name and email nodes
                // show only their labels.
                if (varclsProfile == null)
                    varclsProfile = new Configuration();

                var varUserName = "Nome : " + varclsProfile.UserName;

                var varNodeName = clsFunction.funcGetDefaultNode("ndWorkProfileName", varUserName, varWorkProc.Ident, cons_img_defaultnode);
                varNodeName.ImageIndex = cons_img_defaultnode;
                varNodeName.SelectedImageIndex = cons_img_defaultnode;

                varNodeProfileRoot.Nodes.Add(varNodeName);

                // Email do Profile
                var varUserMail = "Email : " + varclsProfile.UserEmail;

                var varNodeMail = clsFunction.funcGetDefaultNode("ndWorkProfileEmail", varUserMail, varWorkProc.Ident, cons_img_defaultnode);
                varNodeMail.ImageIndex = cons_img_defaultnode;
                varNodeMail.SelectedImageIndex = cons_img_defaultnode;

                varNodeProfileRoot.Nodes.Add(varNodeMail);

                // Computador do Profile
                var varUserComputer = "Computador : " + varWorkProc.SrvName + " (" + varWorkProc.SrvAddr + ")";

                var varNodeComputer = clsFunction.funcGetDefaultNode("ndWorkProfileComputer", varUserComputer, varWorkProc.Ident, cons_img_defaultnode);
                varNodeComputer.ImageIndex = cons_img_defaultnode;
                varNodeComputer.SelectedImageIndex = cons_img_defaultnode;

                varNodeProfileRoot.Nodes.Add(varNodeComputer);

                // Instalação do Profile
                var varUserSetup = "Instalação : " + varclsItem.SrvUser;
                // The installation node reuses the name "ndWorkProfileComputer", the same as the
                // computer node above it.
                var varNodeSetup = clsFunction.funcGetDefaultNode("ndWorkProfileComputer", varUserSetup, varWorkProc.Ident, cons_img_defaultnode);

                varNodeSetup.ImageIndex = cons_img_defaultnode;
                varNodeSetup.SelectedImageIndex = cons_img_defaultnode;

                varNodeProfileRoot.Nodes.Add(varNodeSetup);


                // Licencas do Profile
                var varclsProdutList = await new clsDataProduct(varclsProfile).funcGetListBySoftwareAsync(varclsSoftware.SoftId);

                // Only "PAYED" and "FREE" products get a license node; any other product type is
                // skipped through continue.
                foreach (Product varclsProduit in varclsProdutList)
                {
                    var varLicCategory = String.Empty;

                    if (clsFunction.IsEqual(varclsProduit.ProdType, "PAYED"))
                        varLicCategory = "Contratado";
                    else if (clsFunction.IsEqual(varclsProduit.ProdType, "FREE"))
                        varLicCategory = "Gratuito";
                    else
                        continue;

                    var varLicensa = "Licença : " + varclsProduit.ProdHtmlHeader + " (" + varLicCategory + ")";

                    // The product id is appended to the node name, so each license node gets a
                    // different name.
                    var varNodeLicensa = clsFunction.funcGetDefaultNode("ndWorkProd" + varclsProduit.ProdId, varLicensa, varWorkProc.Ident, cons_img_defaultnode);
                    varNodeLicensa.ImageIndex = cons_img_defaultnode;
                    varNodeLicensa.SelectedImageIndex = cons_img_defaultnode;

                    varNodeProfileRoot.Nodes.Add(varNodeLicensa);
                }

                // Filiais vinculadas ao serviço

                var varFilialArray = await varclsDataFilial.funcGetListByWorkProcAsync(pSrvType, varWorkProc.Ident);

                // The companies branch is added only when at least one company is linked. Its name
                // enables the link item on click, and each company node is built with its CNPJ,
                // which the unlink handler reads back as the key.
                if (varFilialArray.Count > 0)
                {
                    // Filiais vinculadas ao serviço
                    var varNodeFilialRoot = clsFunction.funcGetDefaultNode("ndWorkFilialRoot", "Execução : Empresas", varWorkProc.Ident, cons_img_defaultnode);
                    varNodeFilialRoot.ImageIndex = cons_img_companies;
                    varNodeFilialRoot.SelectedImageIndex = cons_img_companies;

                    varNodeWorkProc.Nodes.Add(varNodeFilialRoot);

                    foreach (var varItem in varFilialArray)
                    {
                        var varNodeFilial = clsFunction.funcGetDefaultNode("ndWorkFilialItem", varItem.NomeView, varItem.CNPJ, cons_img_defaultnode);
                        varNodeFilial.ImageIndex = cons_img_companies;
                        varNodeFilial.SelectedImageIndex = cons_img_companies;

                        varNodeFilialRoot.Nodes.Add(varNodeFilial);
                    }
                }

            }

            varWorkProcess.Expand();
            // Resetting again after the loop leaves the profile buffer in the same state it had
            // when the loop started.
            varclsDataConfig.funcResetBuffer(true);

            return varWorkProcess;
        }

        /// <summary>
        /// Clique no menu do suporte técnico
        /// </summary>
        private async void tsbSupport_Click(object sender, EventArgs e)
        {
            // A local feature service is created here, while tsbAuthManager_Click uses the form's
            // field for the same lookup.
            clsFeatureService clsFeatureService = new clsFeatureService();
            var varFeatExtId = clsFeatureService.consSupportPriority;

            var varFeatType = await clsFeatureService.funcGetFeatTypeAsync(varFeatExtId);

            // The first Form is replaced in both branches below, so only the chosen support form
            // is shown and disposed.
            Form varfrmHelpSupport = new Form();

            // A feature type containing "LOCK" opens the free support form; every other type opens
            // the paid one.
            if (varFeatType.Contains("LOCK"))
            {
                varfrmHelpSupport = new frmHelpSupportFree();
            }
            else
            {
                varfrmHelpSupport = new frmHelpSupportPayed();
            }

            // The click counter key is the feature id followed by "-CLICKS" and is incremented
            // before the dialog opens.
            await new clsDataParameter().funcAddCounterAsync(varFeatExtId + "-CLICKS");
            
            varfrmHelpSupport.ShowDialog(this);
            varfrmHelpSupport.Dispose();
        }

        /// <summary>
        /// Clique no botão para Gerenciar Os Canais de comunicação
        /// </summary>
        private async void tsbChannels_Click(object sender, EventArgs e)
        {
            // When access to "CHANNEL-MANAGER" is not granted the handler stops without opening
            // anything.
            if (await clsScreenGeral.funcHasAccessAsync("CHANNEL-MANAGER", true) == false)
                return;

            frmChannelManager msgform = new frmChannelManager(String.Empty);

            msgform.ShowDialog(this);
            msgform.Dispose();
        }

        /// <summary>
        /// Clique no botão para Gerenciar as Tarefas
        /// </summary>
        private async void tsbTasks_Click(object sender, EventArgs e)
        {
            // This check uses the three-argument overload with the "VIEW" action for
            // "TASK-MANAGER".
            if (await clsScreenGeral.funcHasAccessAsync("TASK-MANAGER", "VIEW", true) == false)
                return;

            frmTaskManager msgform = new frmTaskManager(false);

            msgform.ShowDialog(this);
            msgform.Dispose();
        }

        /// <summary>
        /// Atualiza a tela para trazer os dados atualizados
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            // Refresh rebuilds both service trees with live status for this machine's services,
            // then rebuilds the certificate tree.
            funcLoadServicesAsync(true, true);
            funcLoadCertificatesAsync();
        }

        /// <summary>
        /// Usuário clique em um item da árvore de certificados
        /// </summary>
        private void trvCertificates_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var varNode = e.Node;
            var varParentNode = varNode.Parent;

            // The service items are hidden too, so items left visible on the service menu by an
            // earlier click are reset.
            funcHideServiceMenu();

            ((TreeView)sender).SelectedNode = varNode;
            // Both items start hidden: the root shows only add, a direct child of the root (a
            // certificate) shows add and delete, and deeper nodes such as dates show nothing.
            tsmCertificateNew.Visible = false;
            tsmCertificateDel.Visible = false;

            // The root has no parent, so it stands as its own parent; the first test matches the
            // root before the parent test is reached.
            if (varParentNode == null)
                varParentNode = varNode;

            if (varNode.Name.Contains("certificates"))
            {
                tsmCertificateNew.Visible = true;
                tsmCertificateDel.Visible = false;
            }
            else if (varParentNode.Name.Contains("certificates"))
            {
                tsmCertificateNew.Visible = true;
                tsmCertificateDel.Visible = true;
            }
        }


        /// <summary>
        /// Usuário clique em um item da árvore de serviços
        /// </summary>
        private async void trvServices_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var varNode = e.Node;
            var varParentNode = varNode.Parent;
            // Each service tree sits on its own tab, so the active tab's type matches the tree
            // that raised the click.
            var varSrvType = funcGetServerType();

            // The clicked node becomes the selected one, which the menu's actions read.
            ((TreeView)sender).SelectedNode = varNode;

            // All lifecycle items are hidden first; the branches below turn on only what the
            // clicked node allows.
            funcHideServiceMenu();

            if (varParentNode == null)
                varParentNode = varNode;

            // The list node offers a new service, and load balancing only when it holds more than
            // one service. Example: two service nodes show both items, one shows only the new
            // item.
            if (varNode.Name.Contains("workprocess") == true)
            {
                tsmWorkProcNew.Visible = true;

                if (varNode.Nodes.Count > 1)
                    tsmWorkProcLoadBalance.Visible = true;
            }
            else if (varParentNode.Name.Contains("workprocess") == true)
            {
                // A direct child of the list node is a service; its menu depends on the record
                // reloaded from the database, not on the node text.
                tsmWorkProcNew.Visible = true;

                var varSelectedWorkProc = await funcGetWorkProcAsync(varSrvType);

                if (varSelectedWorkProc == null)
                    return;

                // Services that do not belong to the current machine keep only the new item, and
                // no lifecycle action is offered for them.
                var varHasWorkProc = varclsWorkProcServ.funcIsCurrentMachine(varSelectedWorkProc);

                if (varHasWorkProc == false)
                    return;

                // Each status code maps to a fixed set of items: "0" is the code a new service is
                // created with, and it offers install, delete and link. Codes not listed here show
                // only the new item.
                if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "0"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcInst.Visible = true;
                    tsmWorkProcDel.Visible = true;
                    tsmWorkProcAddFilial.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "4"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcStop.Visible = true;
                    tsmWorkProcPause.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "1"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcStart.Visible = true;
                    tsmWorkProcUnst.Visible = true;
                    tsmWorkProcAddFilial.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "3"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcStart.Visible = true;
                    tsmWorkProcStop.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "7"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcContinue.Visible = true;
                    tsmWorkProcStop.Visible = true;
                    tsmWorkProcAddFilial.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "6"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcContinue.Visible = true;
                    tsmWorkProcPause.Visible = true;
                }
                else if (clsFunction.IsEqual(varSelectedWorkProc.StatCode, "2"))
                {
                    // Funcionalidades permitidas
                    tsmWorkProcStart.Visible = true;
                    tsmWorkProcStop.Visible = true;
                    tsmWorkProcPause.Visible = true;
                }
            }
            else if (varNode.Name.Contains("ndWorkFilialRoot") == true)
            {
                // The companies branch sits under a service node, not under the list node, so it
                // reaches this branch and offers linking.
                tsmWorkProcAddFilial.Visible = true;
            }
            else if (varNode.Name.Contains("ndWorkFilialItem") == true)
            {
                // A company node offers only unlinking; its Tag holds the CNPJ that
                // tsmWorkProcDelFilial_Click uses.
                tsmWorkProcDelFilial.Visible = true;
            }
        }

        /// <summary>
        /// Oculta os itens do menu do serviço
        /// </summary>
        private void funcHideServiceMenu()
        {
            // tsmCompanyNew is not in this list, so it stays visible for every node in both
            // service trees.
            tsmWorkProcNew.Visible = false;
            tsmWorkProcDel.Visible = false;
            tsmWorkProcStart.Visible = false;
            tsmWorkProcStop.Visible = false;
            tsmWorkProcInst.Visible = false;
            tsmWorkProcUnst.Visible = false;
            tsmWorkProcPause.Visible = false;
            tsmWorkProcContinue.Visible = false;
            tsmWorkProcLoadBalance.Visible = false;
            tsmWorkProcAddFilial.Visible = false;
            tsmWorkProcDelFilial.Visible = false;
        }

        /// <summary>
        /// Criar uma nova filial
        /// </summary>
        private void tsmCompanyNew_Click(object sender, EventArgs e)
        {
            // The company dialog is opened with nulls and false; after it closes only the active
            // tab's tree is reloaded, using stored status.
            frmFilial msgform = new frmFilial(null, null, false);

            msgform.ShowDialog(this);
            msgform.Dispose();

            funcLoadServicesAsync(false, false);
        }

        /// <summary>
        /// Criar um novo certificado
        /// </summary>
        private void tsmCertificateNew_Click(object sender, EventArgs e)
        {
            frmCertItem msgform = new frmCertItem();

            msgform.ShowDialog(this);
            msgform.Dispose();

            // The certificate tree is rebuilt after the dialog closes, so a certificate added
            // there appears.
            funcLoadCertificatesAsync();
        }

        /// <summary>
        /// Excluir um certificado
        /// </summary>
        private async void tsmCertificateDelete_Click(object sender, EventArgs e)
        {
            // The Tag is cast to string as the serial; any other Tag type would throw
            // InvalidCastException.
            if (trvObjCert.SelectedNode == null)
                return;

            var varNodeTag = trvObjCert.SelectedNode.Tag;

            if (varNodeTag == null)
                return;

            var varSerial = (String)varNodeTag;

            // Confirmar o exclusão
            DialogResult msgRet = MessageBox.Show("Deseja excluir o certificado [ " + trvObjCert.SelectedNode.Text + " ] ?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // With YesNo buttons only Yes gets past this check.
            if (msgRet == DialogResult.No)
            {
                return;
            }

            // Excluir
            clsDataCertContent varclsDataCert = new clsDataCertContent();

            // The database record is deleted only if found, but the serial is removed from the
            // shared list and the node from the tree in every case that reaches this point.
            var varcertificate = await varclsDataCert.funcGetItemByKeyAsync(varSerial);

            if (varcertificate != null)
            {
                await varclsDataCert.funcDeleteAsync(varcertificate);
            }

            // Remove da lista dos certificados
            varclsCertificates.funcRemoveCertificate(varSerial);

            trvObjCert.SelectedNode.Remove();
        }

        /// <summary>
        /// Criando um novo serviço
        /// </summary>
        private async void tsmWorkProcNew_Click(object sender, EventArgs e)
        {
            // The profile read with an empty key gives the SrvUser of the new record.
            clsDataConfig varclsDataConfig = new clsDataConfig();
            var varSrvType = funcGetServerType();
            var varclsProfile = await varclsDataConfig.funcGetItemByKeyAsync("", true);
            WorkProc varWorkProc = new WorkProc();

            // The identifier comes from the service for the active type, and the name is derived
            // from that type and identifier.
            varWorkProc.Ident = await varclsWorkProcServ.funcGetNextAsync(varSrvType);
            varWorkProc.Name = varclsWorkProcServ.funcGetServiceName(varSrvType, varWorkProc.Ident);
            // New services always start as "0" with description "Não instalado", which the click
            // handler maps to install, delete and link.
            varWorkProc.StatCode = "0";
            varWorkProc.StatDesc = "Não instalado";
            varWorkProc.SrvName = Environment.MachineName;
            varWorkProc.SrvAddr = clsFunction.funcGetInternalIp();
            varWorkProc.SrvUser = varclsProfile.ID;
            varWorkProc.SrvType = varSrvType;

            // The service's buffer is reset after the insert and before the active tab's tree is
            // rebuilt.
            await varclsDataWorkProc.funcInsertAsync(varWorkProc);

            await varclsWorkProcServ.funcResetBufferAsync();

            // Busca os processo de trabalho da instalação
            await funcLoadServicesAsync(false, false);
        }

        /// <summary>
        /// Retorna o tipo de servidor selecionado
        /// </summary>
        private String funcGetServerType()
        {
            // Any tab other than tabServer, the certificate tab included, is treated as "Local".
            var varSrvType = String.Empty;

            if (TabWorkProc.SelectedTab == tabServer)
                varSrvType = "Server";
            else
                varSrvType = "Local";

            return varSrvType;
        }

        /// <summary>
        /// Retorna a árvore do tipo de servidor selecionado
        /// </summary>
        private TreeView funcGetTreeView()
        {
            // Resolves the active tab's type first, then applies the same availability rule as the
            // typed overload.
            var varSrvType = funcGetServerType();

            return funcGetTreeView(varSrvType);
        }

        /// <summary>
        /// Retorna a árvore do tipo de servidor informado
        /// </summary>
        private TreeView funcGetTreeView(String pSrvType)
        {
            // "Server" maps to trvObjServer and any other value to trvObjLocal; the result is null
            // when that tree's tab page is not currently in TabWorkProc.
            var varTrvObject = new TreeView();
            var varTab = new TabPage();

            if (clsFunction.IsEqual(pSrvType, "Server") == true)
            {
                varTrvObject = trvObjServer;
                varTab = tabServer;
            }
            else
            {
                varTrvObject = trvObjLocal;
                varTab = tabLocal;
            }

            if (TabWorkProc.TabPages.Contains(varTab) == false)
                varTrvObject = null;

            return varTrvObject;
        }


        /// <summary>
        /// Excluir um serviço
        /// </summary>
        private async void tsmWorkProcDel_Click(object sender, EventArgs e)
        {
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            // A non-null result means a node is selected, which the confirmation text below relies
            // on.
            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Confirmar o exclusão
            DialogResult msgRet = MessageBox.Show("Deseja excluir o serviço [ " + varTrvObject.SelectedNode.Text + " ] ?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (msgRet == DialogResult.No)
            {
                return;
            }

            // Desvincular as filiais
            List<FilialView> varFilialArray = await varclsDataFilial.funcGetListByWorkProcAsync(varSrvType, varclsWorkProc.Ident);

            // Every company linked to this service is unlinked before the record is deleted,
            // clearing WorkProcIdent for Server or WorkProcLocal for Local.
            foreach (FilialView varItem in varFilialArray)
            {
                // Desvincular o serviço da filial
                if (clsFunction.IsEqual(varSrvType, "Server") == true)
                    varItem.WorkProcIdent = String.Empty;
                else
                    varItem.WorkProcLocal = String.Empty;

                await varclsDataFilial.funcUpdateAsync(varItem);
            }

            // Excluir o serviço
            await varclsDataWorkProc.funcDeleteAsync(varclsWorkProc);

            // The buffer is reset before the node is removed and the tabs are recomputed.
            await varclsWorkProcServ.funcResetBufferAsync();

            // Excluir o node da árvore
            if (varTrvObject.SelectedNode != null)
                varTrvObject.SelectedNode.Remove();

            // The per-machine counts may have changed, so the tabs and menu assignments are
            // recomputed; the tree itself is not rebuilt.
            await funcLoadTabPagesAsync();
        }

        /// <summary>
        /// Checa se tem um guardian configurado no fiscal.io
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcCheckGuardianWorkProcAsync(String pSrvType)
        {
            // Returns true as soon as one service of the type has no linked companies. Example: A
            // with three companies and B with none gives true at B; an empty service list gives
            // false and the warning.
            bool varHasGuardian = false;
            List<WorkProc> varclsWorkProcList = await varclsDataWorkProc.funcGetListByTypeAsync(pSrvType);

            foreach (WorkProc varclsWorkProc in varclsWorkProcList)
            {
                var varclsFtilialArray = await varclsDataFilial.funcGetListByWorkProcAsync(pSrvType, varclsWorkProc.Ident);

                if (varclsFtilialArray.Count <= 0)
                {
                    varHasGuardian = true;
                    break;
                }
            }

            if (varHasGuardian)
                return varHasGuardian;

            MessageBox.Show("É obrigatório ter no minino 2 serviços cadastrados" + Environment.NewLine +
                                "Sendo que um dos serviços não pode ter empresas vinculadas." + Environment.NewLine +
                                "O serviço sem empresas é um [Guardião] para monitoramento" + Environment.NewLine +
                                "Esta configuração do Guardião é obrigatória no Fiscal.io Server.", "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return varHasGuardian;
        }

        /// <summary>
        /// Checa se tem alguma filial sem serviço configurado no fiscal.io
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcCheckFilialInWorkProcAsync(String pSrvType)
        {
            // Only companies with certificate type "A1" are checked; each without a link for this
            // type adds a line with its formatted CNPJ and name.
            var varHasWorProc = true;
            var varFilialText = string.Empty;
            var varFilialArray = await varclsDataFilial.funcGetListByCertifTypeAsync("A1");

            foreach (var varclsFilial in varFilialArray)
            {
                // Sem processo de trabalho
                if (clsFunction.IsEqual(pSrvType, "Server") == true)
                {
                    if (clsFunction.IsEmpty(varclsFilial.WorkProcIdent) == false)
                        continue;
                }
                else
                {
                    if (clsFunction.IsEmpty(varclsFilial.WorkProcLocal) == false)
                        continue;
                }

                varFilialText = varFilialText + Environment.NewLine;
                varFilialText = varFilialText + clsFunction.funcFormatDoc(varclsFilial.CNPJView) + " " + varclsFilial.NomeView;

                varHasWorProc = false;
            }

            // When every company is linked the method returns true without a message; otherwise
            // the gathered list is shown and false returned.
            if (varHasWorProc == true)
                return varHasWorProc;

            var varMessage = "Existe(m) empresa(s) sem vinculo a um serviço." + Environment.NewLine + varFilialText;

            MessageBox.Show(varMessage + Environment.NewLine + Environment.NewLine +
                                         "Vincule esta(s) empresa(s) a um serviço no Fiscal.io Server", "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return varHasWorProc;
        }

        /// <summary>
        /// Instalar o serviço do Fiscal.io no sistema operacional
        /// </summary>
        private async void tsmWorkProcInst_Click(object sender, EventArgs e)
        {
            // Order: selected record, company-link check, guardian check, then install; either
            // check may warn and stop the handler before anything changes.
            clsReturn varclsReturn = new clsReturn();
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView();

            if (varTrvObject == null)
                return;

            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Checa se tem alguma filial sem serviço
            if (await funcCheckFilialInWorkProcAsync(varSrvType) == false)
                return;

            if (await funcCheckGuardianWorkProcAsync(varSrvType) == false)
                return;

            var varclsWorkProdResult = new WorkProc();

            // Exceptions become an error message with code "999" in varclsReturn, so the result
            // display below handles thrown and returned errors the same way; finally always hides
            // the panel.
            try
            {
                var varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                // An empty SrvUser is filled from the current profile before the install call, so
                // the saved record gets a user.
                if (clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                    varclsWorkProc.SrvUser = varclsProfile.ID;

                funcShowWorkProcess("Instalando serviço no sistema operacional ...");

                varclsReturn = varclsWorkProcServ.funcInstall(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao instalar o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }


            // Status is read outside the try, so the node shows the real state even after a failed
            // install.
            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            // Errors go through funcShowUserMessage; otherwise a success box is shown.
            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Instalação realizada com sucesso.", "Serviço instalado", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Retorna o Processo de trabalho selecionado em tela
        /// </summary>
        private async System.Threading.Tasks.Task<WorkProc> funcGetWorkProcAsync(String pSrvType)
        {
            // Returns null when the active tree is unavailable, nothing is selected, the node has
            // no Tag or no record matches; only service nodes carry an identifier that will match.
            var varTrvObject = funcGetTreeView(pSrvType);

            if (varTrvObject == null)
                return null;

            if (varTrvObject.SelectedNode == null)
                return null;

            var varNodeTag = varTrvObject.SelectedNode.Tag;

            if (varNodeTag == null)
                return null;

            var varWorkProcKey = (String)varNodeTag;
            var varclsWorkProc = await varclsDataWorkProc.funcGetItemByKeyAsync(varWorkProcKey);

            if (varclsWorkProc == null)
                return null;

            return varclsWorkProc;
        }

        /// <summary>
        /// Iniciar o serviço selecionado
        /// </summary>
        private async void tsmWorkProcStart_Click(object sender, EventArgs e)
        {
            // Start checks that the record belongs to this installation first, then the
            // company-link and guardian rules.
            clsReturn varclsReturn = new clsReturn();
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Valida se o Processo de trabalho pertence a instalação atual
            if (await funcIsRelatedToThisDbaAsync(varclsWorkProc) == false)
                return;

            // Checa se tem alguma filial sem serviço
            if (await funcCheckFilialInWorkProcAsync(varSrvType) == false)
                return;

            if (await funcCheckGuardianWorkProcAsync(varSrvType) == false)
                return;

            var varclsWorkProdResult = new WorkProc();

            try
            {
                var varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                if (clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                    varclsWorkProc.SrvUser = varclsProfile.ID;

                funcShowWorkProcess("Iniciando serviço ...");

                // Sincroniza as tarefas das filiais vinculadas ao serviço
                bool varHasFiscalServer = await varclsWorkProcServ.funcHasFiscalServerAsync();
                // Every company linked to this service has its scan tasks synced before the start
                // call, with one fiscal-server flag read for all of them.
                List<FilialView> varFilialArray = await varclsDataFilial.funcGetListByWorkProcAsync(varSrvType, varclsWorkProc.Ident);

                foreach (FilialView varclsFilial in varFilialArray)
                {
                    await varclsTaskScheduler.funcSyncTaskToScanDocAsync(varclsFilial, varHasFiscalServer);
                }

                // The record is written back after the start call, whatever the returned result
                // holds.
                varclsReturn = varclsWorkProcServ.funcStart(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao iniciar o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }

            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Serviço inicializado com sucesso.", "Serviço instalado", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Para o serviço do Fiscal.io
        /// </summary>
        private async void tsmWorkProcStop_Click(object sender, EventArgs e)
        {
            // Stop checks only that the record belongs to this installation; the company and
            // guardian rules are not applied.
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Valida se o Processo de trabalho pertence a instalação atual
            if (await funcIsRelatedToThisDbaAsync(varclsWorkProc) == false)
                return;

            var varclsReturn = new clsReturn();
            var varclsWorkProdResult = new WorkProc();

            try
            {
                var varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                if (clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                    varclsWorkProc.SrvUser = varclsProfile.ID;

                funcShowWorkProcess("Parando serviço ...");

                varclsReturn = varclsWorkProcServ.funcStop(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao parar o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }

            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Serviço paralizado com sucesso.", "Serviço parado", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Valida se o Processo de trabalho pertence a instalação atual
        /// </summary>
        private async System.Threading.Tasks.Task<bool> funcIsRelatedToThisDbaAsync(WorkProc pclsWorkProc)
        {
            // When the record belongs to another installation it is deleted here, the user is told
            // and a hard reload of both trees is started; false makes the caller stop.
            bool varIsRelatedToThisDba = varclsWorkProcServ.funcIsRelatedToThisDba(pclsWorkProc);

            if (varIsRelatedToThisDba)
                return varIsRelatedToThisDba;

            // Exclui o registro da instalação antiga
            await varclsDataWorkProc.funcDeleteAsync(pclsWorkProc);

            MessageBox.Show("Serviço excluído desta instalação, pois pertence a outra instalação.", "Serviço removido", MessageBoxButtons.OK, MessageBoxIcon.Information);

            funcLoadServicesAsync(true, true);

            return varIsRelatedToThisDba;
        }

        /// <summary>
        /// Remover o serviço do Fiscal.io do sistema operacional
        /// </summary>
        private async void tsmWorkProcUnst_Click(object sender, EventArgs e)
        {
            // If the active tree is unavailable, funcGetWorkProcAsync returns null and the handler
            // exits before varTrvObject is used.
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView();
            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Valida se o Processo de trabalho pertence a instalação atual
            if (await funcIsRelatedToThisDbaAsync(varclsWorkProc) == false)
                return;

            var varclsReturn = new clsReturn();
            var varclsWorkProdResult = new WorkProc();

            try
            {
                funcShowWorkProcess("Desinstalando serviço do sistema operacional ...");

                // Uninstall runs without the company and guardian checks; the record is saved
                // after the call.
                varclsReturn = varclsWorkProcServ.funcUninstall(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao remover o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }

            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Serviço removido com sucesso.", "Serviço removido", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Chama a tela de vincular filial
        /// </summary>
        private async void tsmWorkProcAddFilial_Click(object sender, EventArgs e)
        {
            // Linking works on the service selected in the active tab's tree.
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Vincula a filial
            var msgform = new frmFilialMultiSelect(null);

            msgform.ShowDialog(this);

            // The list is read before the dialog is disposed; null means nothing was chosen and
            // the handler stops.
            List<FilialView> varFilialList = msgform.funcGetFilialList();

            msgform.Dispose();
            msgform = null;

            if (varFilialList == null)
                return;

            // The fiscal-server flag is read once and passed to every company's task sync.
            bool varHasFiscalServer = await varclsWorkProcServ.funcHasFiscalServerAsync();

            foreach (FilialView varFilialItem in varFilialList)
            {
                // Each company is saved with the new link (the field of the type) before its tasks
                // are synced.
                if (clsFunction.IsEqual(varSrvType, "Server") == true)
                    varFilialItem.WorkProcIdent = varclsWorkProc.Ident;
                else
                    varFilialItem.WorkProcLocal = varclsWorkProc.Ident;

                // Atualiza os dados da filial
                await varclsDataFilial.funcUpdateAsync(varFilialItem);

                // Atualiza as tarefas vinculadas a Filial
                await varclsTaskScheduler.funcSyncTaskToScanDocAsync(varFilialItem, varHasFiscalServer);
            }

            // Only the active tab's tree is rebuilt, using stored status.
            funcLoadServicesAsync(false, false);
        }

        /// <summary>
        /// Chama a tela de Desvincular filial
        /// </summary>
        private async void tsmWorkProcDelFilial_Click(object sender, EventArgs e)
        {
            // The selected node must be a company node, whose Tag holds the CNPJ used as the key.
            var varTrvObject = funcGetTreeView();

            if (varTrvObject == null)
                return;

            if (varTrvObject.SelectedNode == null)
                return;

            var varNodeTag = varTrvObject.SelectedNode.Tag;

            if (varNodeTag == null)
                return;

            var varFilialCNPJ = (String)varNodeTag;
            var varclsFilial = await varclsDataFilial.funcGetItemByKeyAsync(varFilialCNPJ);

            if (varclsFilial == null)
                return;

            // Desvincula a filial
            if (clsFunction.IsEqual(funcGetServerType(), "Server") == true)
                varclsFilial.WorkProcIdent = String.Empty;
            else
                varclsFilial.WorkProcLocal = String.Empty;

            // Only the link field of the active type is cleared, so a company linked on both types
            // stays linked on the other.
            await varclsDataFilial.funcUpdateAsync(varclsFilial);

            // Atualiza vinculos de tarefas com filial
            bool varHasFiscalServer = await varclsWorkProcServ.funcHasFiscalServerAsync();
            await varclsTaskScheduler.funcSyncTaskToScanDocAsync(varclsFilial, varHasFiscalServer);

            // Tasks are resynced for the unlinked company before the active tab's tree is rebuilt.
            funcLoadServicesAsync(false, false);
        }

        /// <summary>
        /// Continua a execução do Serviço do Fiscal.io no sistema operacional
        /// </summary>
        private async void tsmWorkProcContinue_Click(object sender, EventArgs e)
        {
            // Continue runs the company-link and guardian checks before the installation check,
            // the reverse of the start handler's order.
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            var varclsReturn = new clsReturn();
            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Checa se tem alguma filial sem serviço
            if (await funcCheckFilialInWorkProcAsync(varSrvType) == false)
                return;

            if (await funcCheckGuardianWorkProcAsync(varSrvType) == false)
                return;

            // Valida se o Processo de trabalho pertence a instalação atual
            if (await funcIsRelatedToThisDbaAsync(varclsWorkProc) == false)
                return;

            var varclsWorkProdResult = new WorkProc();

            try
            {
                var varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                if (clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                    varclsWorkProc.SrvUser = varclsProfile.ID;

                funcShowWorkProcess("Continuando serviço ...");

                // The record is written back after the continue call.
                varclsReturn = varclsWorkProcServ.funcContinue(varclsWorkProc);

                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao continuar o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }

            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Serviço continuado com sucesso.", "Serviço instalado", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Pausar o serviço do Fiscal.io
        /// </summary>
        private async void tsmWorkProcPause_Click(object sender, EventArgs e)
        {
            // Pause follows the stop handler: only the installation check runs before the call.
            var varSrvType = funcGetServerType();
            var varTrvObject = funcGetTreeView(varSrvType);

            if (varTrvObject == null)
                return;

            var varclsWorkProc = await funcGetWorkProcAsync(varSrvType);

            if (varclsWorkProc == null)
                return;

            // Valida se o Processo de trabalho pertence a instalação atual
            if (await funcIsRelatedToThisDbaAsync(varclsWorkProc) == false)
                return;

            var varclsReturn = new clsReturn();
            var varclsWorkProdResult = new WorkProc();

            try
            {
                var varclsProfile = await new clsDataConfig().funcGetItemByKeyAsync("", true);

                if (clsFunction.IsEmpty(varclsWorkProc.SrvUser))
                    varclsWorkProc.SrvUser = varclsProfile.ID;

                funcShowWorkProcess("Pausando serviço ...");

                varclsReturn = varclsWorkProcServ.funcPause(varclsWorkProc);
                await varclsDataWorkProc.funcUpdateAsync(varclsWorkProc);
            }
            catch (Exception ex)
            {
                varclsReturn.AddMessage(new clsMessage("E", "999", "Erro ao pausar o serviço no Windows.", ex, ""));
            }
            finally
            {
                funcShowWorkProcess("");
            }

            varclsWorkProdResult = varclsWorkProcServ.funcGetStatus(varclsWorkProc);

            if (varTrvObject.SelectedNode != null)
            {
                varTrvObject.SelectedNode.Text = varclsWorkProdResult.Name + " ( " + varclsWorkProdResult.StatDesc + " )";
                varTrvObject.SelectedNode.ToolTipText = varclsWorkProdResult.StatDesc;
            }

            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            else
                MessageBox.Show("Serviço pausado com sucesso.", "Serviço parado", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Clique no botão de configurações
        /// </summary>
        private async void tsbConfiguration_Click(object sender, EventArgs e)
        {
            // Without "CONFIG-MANAGER" access nothing opens; otherwise the configuration form
            // opens on its ProxyData tab.
            if (await clsScreenGeral.funcHasAccessAsync("CONFIG-MANAGER", true) == false)
                return;

            var varfrmConfig = new frmConfig(frmConfig.enTabConfig.ProxyData);

            varfrmConfig.ShowDialog(this);
            varfrmConfig.Dispose();
        }

        /// <summary>
        /// Distribuir a carga de empresas
        /// </summary>
        private async void tsmWorkProcLoadBalance_Click(object sender, EventArgs e)
        {
            // Balancing needs the active tab's tree to exist and works on the active type.
            var varSrvType = funcGetServerType();

            if (funcGetTreeView() == null)
                return;

            funcShowWorkProcess("Realizando distribuição de carga ...");

            var varclsReturn = await varclsWorkProcServ.funcExecuteLoadBalance(varSrvType);

            funcShowWorkProcess("");

            // The first message is read before branching and is shown only on the warning path;
            // errors are shown in full through funcShowUserMessage.
            clsMessage varFirstMessage = varclsReturn.FirstMessage();

            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
            }
            else if (varclsReturn.HasWarning)
            {
                MessageBox.Show(varFirstMessage.Message, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Distribuição de carga realizada com sucesso.", "Operação realizada", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // The active tab's tree is rebuilt with stored status to show the new company links.
            funcLoadServicesAsync(false, false);
        }

        /// <summary>
        /// Exibe a imagem e texto de processamento
        /// </summary>
        private void funcShowWorkProcess(string pMessage = "")
        {
            // Se estiver vazio, então oculta
            if (string.IsNullOrEmpty(pMessage))
            {
                // Null or empty text clears the label and hides the panel; only lbProgress is
                // written, lbProgress01 keeps its text.
                lbProgress.Text = string.Empty;
                this.plnMessage.Visible = false;
            }
            else
            {
                lbProgress.Text = pMessage;
                this.plnMessage.Visible = true;
            }

            // Application.DoEvents processes pending window messages, so the panel change paints
            // before the caller goes on, including before synchronous calls such as funcInstall.
            Application.DoEvents();
        }

        private async void tsbAuthManager_Click(object sender, EventArgs e)
        {
            // The feature id is a static member of clsFeatureService, while the lookup below uses
            // the form's instance field.
            var varFeatureIdCode = clsFeatureService.consAccessManager;

            // The click is counted before the lock check, so locked clicks are counted as well.
            await varclsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");
            
            var varFeatureType = await varclsFeatService.funcGetFeatTypeAsync(varFeatureIdCode);
            
            // A locked feature leads to the sales action and stops there, before the access check.
            if (clsFunction.Contains(varFeatureType, "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                
                return;
            }

            // Without "ACCESS-MANAGER" access the permissions dialog is not opened.
            if (await clsScreenGeral.funcHasAccessAsync("ACCESS-MANAGER", true) == false)
                return;

            var varfrmAuthManager = new frmAuthManager();

            varfrmAuthManager.ShowDialog(this);
            varfrmAuthManager.Dispose();
        }
    }
}
