using System;
using System.Windows.Forms;
using data.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The screens of the server manager's part that this window opens: the server manager, the
    /// access control, a new certificate and the history of changes (behind the access check).
    /// </summary>
    public partial class frmConfig
    {
        partial void funcAddManagerHandlers()
        {
            btDbaWizard.Click += new EventHandler(btDbaWizard_Click);
            btServerManager.Click += new EventHandler(btServerManager_Click);
            btChanges.Click += new EventHandler(btChanges_Click);
            lkbChangeManger.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbChangeManger_LinkClicked);
            lkbAuthManager.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbAuthManager_LinkClicked);
            lkbCertA1Import.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbCertA1Import_LinkClicked);
        }

        private async void btDbaWizard_Click(object sender, EventArgs e)
        {
            using (frmDatabase varForm = new frmDatabase(frmDatabase.enDataType.DbaSelection))
                varForm.ShowDialog(this);
            await funcReloadDbaAsync();
        }

        private async void btServerManager_Click(object sender, EventArgs e)
        {
            if (!await clsScreenGeral.funcHasAccessAsync("SERVER-MANAGER"))
                return;
            using (frmServerManager varForm = new frmServerManager())
                varForm.ShowDialog(this);
            await funcReloadDbaAsync();
        }

        /// <summary>
        /// The history of changes of the Configuration (a paid feature).
        /// </summary>
        private async void btChanges_Click(object sender, EventArgs e)
        {
            string varFeatureIdCode = clsFeatureService.consChangeManager;
            await varclsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");

            if (clsFunction.Contains(await varclsFeatService.funcGetFeatTypeAsync(varFeatureIdCode), "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                return;
            }

            if (!await clsScreenGeral.funcHasAccessAsync("CHANGE-MANAGER", "MANAGER", typeof(Configuration).Name))
                return;

            using (frmChangeManager varForm = new frmChangeManager(varclsConfig))
                varForm.ShowDialog(this);
        }

        private void lkbChangeManger_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            btChanges_Click(sender, e);
        }

        private async void lkbAuthManager_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string varFeatureIdCode = clsFeatureService.consAccessManager;
            await varclsDataParam.funcAddCounterAsync(varFeatureIdCode + "-CLICKS");

            if (clsFunction.Contains(await varclsFeatService.funcGetFeatTypeAsync(varFeatureIdCode), "LOCK"))
            {
                await new clsManGeral().funcGetSalesActionAsync(this, varFeatureIdCode);
                return;
            }

            if (!await clsScreenGeral.funcHasAccessAsync("ACCESS-MANAGER", true))
                return;

            using (frmAuthManager varForm = new frmAuthManager())
                varForm.ShowDialog(this);
        }

        /// <summary>
        /// A new A1 certificate (its PFX file and password), then the list again.
        /// </summary>
        private async void lkbCertA1Import_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (frmCertItem varForm = new frmCertItem())
                varForm.ShowDialog(this);
            await funcLoadCertificateListAsync(true);
        }
    }
}
