using BrightIdeasSoftware;
using util.fiscal.io;

namespace screen.fiscal.io
{
    public static class clsListViewUtils
    {
        /// <summary>
        /// Stores the display order of the list's visible columns ("form-list-column-Order"), as
        /// clsScreenGeral.funcSetColumnsObjectListView reads it.
        /// </summary>
        public static void funcSaveColumnsOrderAsDisplayed(ObjectListView pListView, string pFormName, bool pScope)
        {
            foreach (OLVColumn varColumn in pListView.Columns)
            {
                string varName = clsScreenGeral.funcGetColumnName(varColumn);
                if (clsFunction.IsEmpty(varName)) continue;
                clsFunction.funcSetRegisterValue(pFormName + "-" + pListView.Name + "-" + varName + "-Order", varColumn.DisplayIndex.ToString(), pScope);
            }
        }
    }
}
