// Stands in for the ObjectListView library (BrightIdeasSoftware): a column that reads one aspect of
// the row's model object.
using System;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);

    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        private bool _IsVisible = true;

        /// <summary>Name of the model's property shown in the column; dots walk into sub-properties.</summary>
        public string AspectName { get; set; }

        /// <summary>When set, it gives the cell's value instead of AspectName.</summary>
        public AspectGetterDelegate AspectGetter { get; set; }

        /// <summary>Image index (int) or key (string) of the cell; used on the row's first column.</summary>
        public ImageGetterDelegate ImageGetter { get; set; }

        public bool HeaderCheckBox { get; set; }

        public bool HeaderCheckBoxUpdatesRowCheckBoxes { get; set; } = true;

        public CheckState HeaderCheckState { get; set; }

        public HorizontalAlignment HeaderTextAlign { get; set; }

        public event EventHandler VisibilityChanged;

        /// <summary>A hidden column leaves the list at the next RebuildColumns.</summary>
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible == value) return;
                _IsVisible = value;
                VisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal string funcGetStringValue(object pModel)
        {
            object varValue = AspectGetter != null ? AspectGetter(pModel) : funcGetAspect(pModel);
            return varValue == null ? string.Empty : varValue.ToString();
        }

        private object funcGetAspect(object pModel)
        {
            if (string.IsNullOrEmpty(AspectName)) return null;

            object varValue = pModel;
            foreach (string varName in AspectName.Split('.'))
            {
                var varProp = varValue?.GetType().GetProperty(varName);
                varValue = varProp?.GetValue(varValue, null);
            }
            return varValue;
        }
    }
}
