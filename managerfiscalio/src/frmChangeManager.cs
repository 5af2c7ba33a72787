/*
 * On load, compares every public property of the given object with the same property of its stored
 * copy. It formats both with funcGetValue and lists the field name, the stored text and the screen
 * text wherever the two differ.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The changes of an object not yet saved: each field whose value differs from the stored
    /// one. Only a channel is read back (from gen_channel); a new channel or any other object
    /// shows every filled field.
    /// </summary>
    public class frmChangeManager : Form
    {
        private readonly object _Object;
        private ListView lstChanges;

        public frmChangeManager(object pObject)
        {
            _Object = pObject;
            InitializeComponent();
        }

        private async void frmChangeManager_Load(object sender, EventArgs e)
        {
            Channel varclsChannel = _Object as Channel;
            // Only a Channel with a non-empty ID is read from storage; otherwise varStored is null
            // and every old value is "".
            object varStored = varclsChannel == null || clsFunction.IsEmpty(varclsChannel.ID) ? null : await new clsDataChannel().funcGetItemAsync(false, varclsChannel.ID);
            foreach (System.Reflection.PropertyInfo varProp in _Object.GetType().GetProperties())
            {
                // Values are compared as formatted text, so values that format alike count as
                // unchanged.
                string varOld = varStored == null ? "" : clsFunction.funcGetValue(varProp.GetValue(varStored), "");
                string varNew = clsFunction.funcGetValue(varProp.GetValue(_Object), "");
                if (varOld != varNew) lstChanges.Items.Add(new ListViewItem(new[] { varProp.Name, varOld, varNew }));
            }
        }

        private void InitializeComponent()
        {
            lstChanges = new ListView { Name = "lstChanges", Location = new Point(12, 12), Size = new Size(560, 300), View = View.Details, FullRowSelect = true };
            lstChanges.Columns.Add("Campo", 160);
            lstChanges.Columns.Add("Gravado", 190);
            lstChanges.Columns.Add("Na tela", 190);
            Button btClose = new Button { Name = "btClose", Text = "&Fechar", Location = new Point(485, 320), Size = new Size(87, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lstChanges, btClose });
            Name = "frmChangeManager";
            Text = "Fiscal.io - Alterações";
            ClientSize = new Size(584, 360);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btClose;
            Load += frmChangeManager_Load;
        }
    }
}
