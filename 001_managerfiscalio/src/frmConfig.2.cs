using System;
using System.Windows.Forms;
using data.fiscal.io;
using screen.fiscal.io;
using srv.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The screens of other parts that this window opens: the database list and wizard, the
    /// server manager and the history of changes.
    /// </summary>
    public partial class frmConfig
    {
        partial void funcAddManagerHandlers()
        {
            btDbaWizard.Click += new EventHandler(btDbaWizard_Click);
            btServerManager.Click += new EventHandler(btServerManager_Click);
            btChanges.Click += new EventHandler(btChanges_Click);
            lkbChangeManger.LinkClicked += new LinkLabelLinkClickedEventHandler(lkbChangeManger_LinkClicked);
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
    }
}
