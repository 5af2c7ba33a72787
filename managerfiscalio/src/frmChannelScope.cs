/*
 * Edits a channel's scope strings in a list box filled from the given scopes. Only Confirm turns
 * the box's contents into new ChannelScope records carrying the channel's ID. Cancel leaves the
 * given list in place for funcGetScopeList to return.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using data.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The OAuth 2.0 scopes a channel asks for when it signs in. funcGetScopeList gives the list
    /// confirmed, or the one given when cancelled.
    /// </summary>
    public class frmChannelScope : Form
    {
        private readonly Channel _clsChannel;
        private List<ChannelScope> _ScopeList;
        private ListBox lstScope;
        private TextBox txScope;

        public frmChannelScope(Channel pclsChannel, List<ChannelScope> pScopeList)
        {
            _clsChannel = pclsChannel;
            // A null list becomes empty, so AddRange below and a cancelled dialog both work.
            _ScopeList = pScopeList ?? new List<ChannelScope>();
            InitializeComponent();
            lstScope.Items.AddRange(_ScopeList.Select(r => (object)r.Scope).ToArray());
        }

        public List<ChannelScope> funcGetScopeList()
        {
            return _ScopeList;
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            string varScope = txScope.Text.Trim();
            // Blank or already listed text, compared after trimming, is ignored and left in the
            // box.
            if (clsFunction.IsEmpty(varScope) || lstScope.Items.Contains(varScope)) return;
            lstScope.Items.Add(varScope);
            txScope.Clear();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // With nothing selected, SelectedIndex is -1 and nothing is removed.
            if (lstScope.SelectedIndex >= 0) lstScope.Items.RemoveAt(lstScope.SelectedIndex);
        }

        private void btConfirmar_Click(object sender, EventArgs e)
        {
            _ScopeList = lstScope.Items.Cast<string>().Select(r => new ChannelScope { ChannelId = _clsChannel.ID, Scope = r }).ToList();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            lstScope = new ListBox { Name = "lstScope", Location = new Point(12, 12), Size = new Size(360, 160) };
            txScope = new TextBox { Name = "txScope", Location = new Point(12, 180), Size = new Size(270, 21) };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir", Location = new Point(288, 179), Size = new Size(84, 23) };
            Button btRemove = new Button { Name = "btRemove", Text = "&Remover", Location = new Point(12, 212), Size = new Size(84, 28) };
            Button btConfirmar = new Button { Name = "btConfirmar", Text = "&Confirmar", Location = new Point(192, 212), Size = new Size(87, 28) };
            Button btCancelar = new Button { Name = "btCancelar", Text = "C&ancelar", Location = new Point(285, 212), Size = new Size(87, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            btRemove.Click += btRemove_Click;
            btConfirmar.Click += btConfirmar_Click;
            Controls.AddRange(new Control[] { lstScope, txScope, btAdd, btRemove, btConfirmar, btCancelar });
            Name = "frmChannelScope";
            Text = "Fiscal.io - Escopos OAuth 2.0";
            ClientSize = new Size(384, 252);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btCancelar;
        }
    }
}
