// Stands in for the ObjectListView library (BrightIdeasSoftware), which the package registry does not
// serve: a WinForms ListView that shows a list of model objects, one row each, with only the members
// the manager's screens use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour { InlineMenu, ModelDialog }

        private List<object> _Objects = new List<object>();
        private readonly HashSet<object> _Checked = new HashSet<object>();
        private IModelFilter _AdditionalFilter;
        private IRenderer _DefaultRenderer = new HighlightTextRenderer();
        private bool _UseFiltering;
        private bool _Building;

        public ObjectListView()
        {
            OwnerDraw = true;
            ItemChecked += ObjectListView_ItemChecked;
            ColumnClick += ObjectListView_ColumnClick;
            DrawColumnHeader += ObjectListView_DrawColumnHeader;
            DrawItem += (s, e) => e.DrawDefault = View != View.Details;
            DrawSubItem += ObjectListView_DrawSubItem;
        }

        #region [EVENTS]

        public event EventHandler<FormatCellEventArgs> FormatCell;

        public event EventHandler<HeaderCheckBoxChangingEventArgs> HeaderCheckBoxChanging;

        #endregion

        #region [DESIGNER SETTINGS]

        // Kept as the designer sets them: menus, hot tracking and tints are the real library's own.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public bool CellEditUseWholeCell { get; set; }
        public string MenuLabelColumns { get; set; }
        public string MenuLabelGroupBy { get; set; }
        public string MenuLabelLockGroupingOn { get; set; }
        public string MenuLabelSelectColumns { get; set; }
        public string MenuLabelSortAscending { get; set; }
        public string MenuLabelSortDescending { get; set; }
        public string MenuLabelTurnOffGroups { get; set; }
        public string MenuLabelUnlockGroupingOn { get; set; }
        public string MenuLabelUnsort { get; set; }
        public int RowHeight { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color SelectedForeColor { get; set; }
        public bool ShowCommandMenuOnRightClick { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool ShowItemCountOnGroups { get; set; }
        public bool SortGroupItemsByPrimaryColumn { get; set; }
        public int SpaceBetweenGroups { get; set; }
        public bool TintSortColumn { get; set; }
        public bool UseFilterIndicator { get; set; }
        public bool UseHotControls { get; set; }
        public bool UseHyperlinks { get; set; }

        /// <summary>Raise FormatCell for every cell as its row is made.</summary>
        public bool UseCellFormatEvents { get; set; }

        /// <summary>The rows are real ListView items here, so the virtual mode is only remembered.</summary>
        public new bool VirtualMode { get; set; }

        #endregion

        #region [MODEL OBJECTS]

        /// <summary>Shows these objects, one row each; earlier check states are dropped.</summary>
        public void SetObjects(IEnumerable pObjects)
        {
            _Objects = pObjects == null ? new List<object>() : pObjects.Cast<object>().ToList();
            _Checked.Clear();
            funcBuildList();
        }

        /// <summary>The objects that pass the filter (all of them while UseFiltering is off).</summary>
        public IEnumerable FilteredObjects
        {
            get { return (_UseFiltering && _AdditionalFilter != null) ? _Objects.Where(r => _AdditionalFilter.Filter(r)).ToList() : _Objects.ToList(); }
        }

        /// <summary>The checked objects among the rows shown.</summary>
        public IList CheckedObjects
        {
            get { return new ArrayList(FilteredObjects.Cast<object>().Where(r => _Checked.Contains(r)).ToArray()); }
        }

        /// <summary>The object of the selected row; null unless exactly one row is selected.</summary>
        public object SelectedObject
        {
            get { return SelectedItems.Count == 1 ? SelectedItems[0].Tag : null; }
        }

        public void CheckAll()
        {
            CheckObjects(_Objects);
        }

        public void UncheckAll()
        {
            _Checked.Clear();
            funcRefreshChecks();
        }

        public void CheckObjects(IEnumerable pObjects)
        {
            foreach (object varModel in pObjects)
                _Checked.Add(varModel);
            funcRefreshChecks();
        }

        #endregion

        #region [FILTER AND DRAWING]

        public bool UseFiltering
        {
            get { return _UseFiltering; }
            set { _UseFiltering = value; funcBuildList(); }
        }

        /// <summary>Filters the rows; a text filter also becomes the highlight of the default renderer.</summary>
        public IModelFilter AdditionalFilter
        {
            get { return _AdditionalFilter; }
            set
            {
                _AdditionalFilter = value;
                if (_DefaultRenderer is HighlightTextRenderer varRenderer)
                    varRenderer.Filter = value as TextMatchFilter;
                funcBuildList();
            }
        }

        /// <summary>Never null: null puts back a HighlightTextRenderer.</summary>
        public IRenderer DefaultRenderer
        {
            get { return _DefaultRenderer; }
            set { _DefaultRenderer = value ?? new HighlightTextRenderer(); Invalidate(); }
        }

        /// <summary>Groups the rows by the text of their first column.</summary>
        public void BuildGroups()
        {
            Groups.Clear();
            foreach (ListViewItem varItem in Items)
                varItem.Group = Groups[varItem.Text] ?? Groups.Add(varItem.Text, varItem.Text);
        }

        /// <summary>Shows the visible columns of AllColumns, in that order, and remakes the rows.</summary>
        public void RebuildColumns()
        {
            BeginUpdate();
            Columns.Clear();
            Columns.AddRange(AllColumns.Where(r => r.IsVisible).ToArray());
            EndUpdate();
            funcBuildList();
        }

        private void funcBuildList()
        {
            _Building = true;
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (object varModel in FilteredObjects)
                    Items.Add(funcMakeItem(varModel));
            }
            finally
            {
                EndUpdate();
                _Building = false;
            }
        }

        private ListViewItem funcMakeItem(object pModel)
        {
            var varItem = new ListViewItem { Tag = pModel, UseItemStyleForSubItems = false, Checked = _Checked.Contains(pModel) };
            for (int i = 0; i < Columns.Count; i++)
            {
                var varSubItem = i == 0 ? varItem.SubItems[0] : varItem.SubItems.Add(string.Empty);
                if (!(Columns[i] is OLVColumn varColumn)) continue;

                varSubItem.Text = varColumn.funcGetStringValue(pModel);
                if (i == 0 && varColumn.ImageGetter != null)
                {
                    object varImage = varColumn.ImageGetter(pModel);
                    if (varImage is int varIndex) varItem.ImageIndex = varIndex;
                    else if (varImage is string varKey) varItem.ImageKey = varKey;
                }

                if (UseCellFormatEvents)
                    FormatCell?.Invoke(this, new FormatCellEventArgs(pModel, i, varSubItem));
            }
            return varItem;
        }

        private void funcRefreshChecks()
        {
            _Building = true;
            try
            {
                foreach (ListViewItem varItem in Items)
                    varItem.Checked = _Checked.Contains(varItem.Tag);
            }
            finally
            {
                _Building = false;
            }
        }

        private void ObjectListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_Building) return;

            if (e.Item.Checked)
                _Checked.Add(e.Item.Tag);
            else
                _Checked.Remove(e.Item.Tag);
        }

        /// <summary>A click on a header with a check box toggles it, unless HeaderCheckBoxChanging cancels.</summary>
        private void ObjectListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!(Columns[e.Column] is OLVColumn varColumn) || !varColumn.HeaderCheckBox) return;

            var varArgs = new HeaderCheckBoxChangingEventArgs(varColumn.HeaderCheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
            HeaderCheckBoxChanging?.Invoke(this, varArgs);
            if (varArgs.Cancel) return;

            varColumn.HeaderCheckState = varArgs.NewCheckState;
            if (varColumn.HeaderCheckBoxUpdatesRowCheckBoxes)
            {
                if (varArgs.NewCheckState == CheckState.Checked) CheckAll(); else UncheckAll();
            }
            Invalidate();
        }

        private void ObjectListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            if (!(e.Header is OLVColumn varColumn) || !varColumn.HeaderCheckBox)
            {
                e.DrawDefault = true;
                return;
            }

            e.DrawBackground();
            CheckBoxState varState = varColumn.HeaderCheckState == CheckState.Checked ? CheckBoxState.CheckedNormal
                : varColumn.HeaderCheckState == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
            Size varGlyph = CheckBoxRenderer.GetGlyphSize(e.Graphics, varState);
            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + (e.Bounds.Width - varGlyph.Width) / 2, e.Bounds.Y + (e.Bounds.Height - varGlyph.Height) / 2), varState);
        }

        private void ObjectListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            var varRenderer = _DefaultRenderer as HighlightTextRenderer;
            e.DrawDefault = varRenderer == null || !varRenderer.funcDrawSubItem(e);
        }

        #endregion

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>The fast variant of the real library; here it is the same list.</summary>
    public class FastObjectListView : ObjectListView
    {
    }
}
