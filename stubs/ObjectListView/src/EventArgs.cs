// Stands in for the ObjectListView library (BrightIdeasSoftware): the arguments of its list events.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>Raised for each cell as its row is made, when UseCellFormatEvents is on.</summary>
    public class FormatCellEventArgs : EventArgs
    {
        internal FormatCellEventArgs(object pModel, int pColumnIndex, ListViewItem.ListViewSubItem pSubItem)
        {
            Model = pModel;
            ColumnIndex = pColumnIndex;
            SubItem = pSubItem;
        }

        public object Model { get; }

        public int ColumnIndex { get; }

        public ListViewItem.ListViewSubItem SubItem { get; }
    }

    /// <summary>Raised before a click changes a column's header check box; Cancel keeps it.</summary>
    public class HeaderCheckBoxChangingEventArgs : CancelEventArgs
    {
        internal HeaderCheckBoxChangingEventArgs(CheckState pNewCheckState)
        {
            NewCheckState = pNewCheckState;
        }

        public CheckState NewCheckState { get; }
    }
}
