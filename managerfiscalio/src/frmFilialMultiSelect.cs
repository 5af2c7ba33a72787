/*
 * Shows a checkable list of branches (filiais) and returns the checked ones as FilialView objects
 * through funcGetFilialList. On load the form configures the list view, binds custom cell getters,
 * loads the state table and then builds one clsFilialSelect row per branch, adding certificate
 * location, expiry text and an expired flag. The search box either filters by digits against the
 * CNPJ or by plain text, and checks every row that passes the filter. Column order, width and
 * visibility changes are saved to registry values named after the form, the list and the column.
 * The _ColumnsLoaded flag keeps these saves from running until setup is finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using BrightIdeasSoftware;

using data.fiscal.io;
using screen.fiscal.io;
using util.fiscal.io;
using System.Drawing;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace manager.fiscal.io
{
    public partial class frmFilialMultiSelect : Form
    {
        /// <summary>
        /// Branch source: the caller's list, or one fetched from the data layer when the caller
        /// passes null or an empty list.
        /// </summary>
        private List<FilialView> varFilialList = new List<FilialView>();
        /// <summary>
        /// Result of the last confirmation; filled by funcDefineFilialList and emptied by the Leave
        /// handler.
        /// </summary>
        private List<FilialView> varSelectList = new List<FilialView>();

        private clsDataFilial varclsDataFilial = new clsDataFilial();
        private clsDataCertificate varclsDataCert = new clsDataCertificate();

        /// <summary>
        /// Stays false while funcSetListViewConfig runs, so the column handlers return without
        /// writing settings during setup.
        /// </summary>
        private bool _ColumnsLoaded;

        /// <summary>
        /// Lookup table for the State column; it stays empty until the load awaits it, and rows are
        /// only bound after that await.
        /// </summary>
        private List<Estado> _StateList = new List<Estado>();
        private bool _OnlyAvaliable;
        private bool _LoadDummy;

        public frmFilialMultiSelect(List<FilialView> pFilialList, bool pIsSearch = false, bool pOnlyAvaliable = true, bool pLoadDummy = false)
        {
            InitializeComponent();

            // The reference is kept, so the RemoveAll filtering in funcLoadFiliaisAsync prunes the
            // caller's own list object.
            varFilialList = pFilialList;
            _OnlyAvaliable = pOnlyAvaliable;
            _LoadDummy = pLoadDummy;

            // In search mode the advice panel is hidden and the list takes its space: Top moves
            // from 38 to 4 and Height grows from 247 to 247 + 29 + 2 = 278.
            if (pIsSearch)
            {
                pnAdvice.Visible = false;
                lsvData.Top = pnAdvice.Top;
                lsvData.Height += pnAdvice.Height + 2;
            }
        }

        #region Form Actions ...

        /// <summary>
        /// The order matters: column handlers are armed only after the saved layout is applied, and
        /// the state list is awaited before rows are bound so the State getter can resolve codes.
        /// </summary>
        private async void frmFilialMultiSelect_Load(object sender, EventArgs e)
        {
            _ColumnsLoaded = false;

            funcSetListViewConfig(lsvData);

            _ColumnsLoaded = true;

            if (clsFunction.IsAdmin)
            {
                clsScreenGeral.funcCheckListViewDdic(typeof(clsFilialSelect), lsvData);
            }

            funcDefineListViewFeatures();

            _StateList = await new clsDataEstado().funcGetListAsync(false);

            await funcLoadFiliaisAsync();
        }

        private void frmFilialMultiSelect_Shown(object sender, EventArgs e)
        {
            this.tstSearchText.Focus();
        }

        #endregion

        #region Public Functions ...

        /// <summary>
        /// Returns the internal list itself, not a copy; read it after the dialog closes with OK,
        /// because a later Leave event empties it.
        /// </summary>
        public List<FilialView> funcGetFilialList()
        {
            return varSelectList;
        }

        #endregion

        #region List Functions ...

        private void funcDefineListViewFeatures()
        {
            // Shows the CNPJ column through funcFormatDoc instead of the raw CNPJ value.
            olvCNPJ.AspectGetter = delegate (object x)
            {
                FilialView varclsFilial = (FilialView)x;
                if (varclsFilial == null)
                {
                    return null;
                }

                return clsFunction.funcFormatDoc(varclsFilial.CNPJ);
            };

            olvState.AspectGetter = delegate (object x)
            {
                FilialView varclsFilial = (FilialView)x;
                if (varclsFilial == null)
                {
                    return null;
                }

                // Maps the branch's state code to its abbreviation; a code absent from _StateList
                // leaves the cell empty.
                var varclsState = _StateList.FirstOrDefault(r => r.Code.Equals(varclsFilial.Estado));
                if (varclsState == null)
                {
                    return null;
                }

                return varclsState.Sigla;
            };
        }

        private async Task<bool> funcLoadFiliaisAsync()
        {
            // With no list given, filtering by availability and by test branches is passed to the
            // data layer; otherwise the same two rules are applied here in place.
            if (varFilialList == null || varFilialList.Count == 0)
            {
                varFilialList = await varclsDataFilial.funcGetListAsync(_LoadDummy, _OnlyAvaliable);
            }
            else
            {
                if (_OnlyAvaliable)
                {
                    varFilialList.RemoveAll(r => !r.funcIsOpen());
                }

                if (!_LoadDummy)
                {
                    varFilialList.RemoveAll(r => clsDataGeral.funcIsFilialDummny(r.CNPJ));
                }
            }

            List<clsFilialSelect> varLtvFilialList = new List<clsFilialSelect>();

            foreach (FilialView varclsFilial in varFilialList)
            {
                // Awaits one certificate lookup per branch in sequence, so load time grows with
                // the number of branches.
                clsFilialSelect varclsModelItem = await funcGetFilialItemAsync(varclsFilial);
                if (varclsModelItem == null)
                {
                    continue;
                }

                varLtvFilialList.Add(varclsModelItem);
            }

            // Binds the whole row list in one SetObjects call, replacing any rows already shown.
            lsvData.SuspendLayout();

            lsvData.SetObjects(varLtvFilialList);

            lsvData.ResumeLayout();

            return true;
        }

        private async Task<clsFilialSelect> funcGetFilialItemAsync(FilialView pclsFilial)
        {
            // Copies the branch into the row subclass so the three certificate columns have
            // properties to bind to.
            clsFilialSelect varclsModelItem = varclsDataFilial.funcCopy<FilialView, clsFilialSelect>(pclsFilial);

            var varclsCertificate = await varclsDataCert.funcGetItemByKeyAsync(pclsFilial.Certificado, pclsFilial.CNPJ);
            // An A1 branch with no stored certificate is shown as "Vencido" and flagged expired.
            // Branches of other types without a certificate keep the CertPlace and CertEndOf
            // defaults, and CertExpire stays false.
            if (clsFunction.IsEqual(clsFunction.funcGetValue(pclsFilial.CertifType, ""), "A1") && varclsCertificate == null)
            {
                varclsModelItem.CertPlace = "";
                varclsModelItem.CertEndOf = "Vencido";
                varclsModelItem.CertExpire = true;
            }

            if (varclsCertificate != null)
            {
                // An empty master key gives "Windows" and any other value gives "Monitor"; the end
                // date is shown as yyyy.MM.dd, and the row counts as expired once that moment is
                // earlier than the current local time.
                varclsModelItem.CertPlace = clsFunction.IsEmpty(varclsCertificate.CrtMastKey) ? "Windows" : "Monitor";
                varclsModelItem.CertEndOf = clsFunction.funcGetDateTime(varclsCertificate.CrtDtEndOf).ToString("yyyy.MM.dd");

                DateTime varDtHrEndOf = clsFunction.funcGetDateTime(varclsCertificate.CrtDtEndOf);
                varclsModelItem.CertExpire = (varDtHrEndOf < DateTime.Now);
            }

            return varclsModelItem;
        }

        #endregion

        #region Opções ...

        private void btCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lsvData_DoubleClick(object sender, EventArgs e)
        {
            if (!funcDefineFilialList())
            {
                return;
            }

            this.Close();
        }

        private void btConfirmar_Click(object sender, EventArgs e)
        {
            if (!funcDefineFilialList())
            {
                return;
            }

            this.Close();
        }

        /// <summary>
        /// Returns false and keeps the dialog open when nothing is checked. Otherwise it replaces
        /// varSelectList with plain FilialView copies of every checked row, even rows hidden by the
        /// current filter, and sets DialogResult to OK.
        /// </summary>
        private bool funcDefineFilialList()
        {
            if (lsvData.CheckedObjects.Count <= 0)
            {
                MessageBox.Show("Nenhuma empresa foi selecionada.", "Fiscal.io Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // None keeps the dialog open when nothing is checked. btConfirmar has no DialogResult
                // of its own: under Mono that closes the dialog before this check runs.
                DialogResult = DialogResult.None;
                return false;
            }

            varSelectList.Clear();

            foreach (var varItem in lsvData.CheckedObjects)
            {
                // Converts each row back from the private subclass, so callers only receive
                // FilialView instances.
                FilialView varclsFilial = varclsDataFilial.funcCopy<clsFilialSelect, FilialView> (varItem);
                varSelectList.Add(varclsFilial);
            }

            this.DialogResult = DialogResult.OK;
            return true;
        }

        private void frmFilialMultiSelect_Leave(object sender, EventArgs e)
        {
            varSelectList.Clear();
        }

        #endregion

        #region ListView Config ...

        private void funcSetListViewConfig(ObjectListView pListView)
        {
            // Any column changes made by this call happen while _ColumnsLoaded is still false, so
            // they are not written back.
            clsScreenGeral.funcSetColumnsObjectListView(this, pListView);

            pListView.ColumnReordered += ObjListView_ColumnReordered;
            pListView.ColumnWidthChanged += ObjListView_ColumnWidthChanged;

            foreach (OLVColumn varColumn in pListView.AllColumns)
            {
                varColumn.VisibilityChanged += OlvColumn_VisibilityChanged;
            }
        }

        private void ObjListView_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            if (!_ColumnsLoaded)
            {
                return;
            }

            ObjectListView varListView = (ObjectListView)sender;

            if (varListView == null)
            {
                return;
            }

            string varColumnName = clsScreenGeral.funcGetColumnName((OLVColumn)e.Header);
            if (string.IsNullOrEmpty(varColumnName))
            {
                return;
            }

            // Key shape is Name-ListName-Column-Order, for example
            // frmFilialMultiSelect-lsvData-<column>-Order, storing the new display index as text.
            string varRegister = this.Name + "-" + varListView.Name + "-" + varColumnName + "-Order";

            clsFunction.funcSetRegisterValue(varRegister, e.NewDisplayIndex.ToString());
        }

        private void ObjListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (!_ColumnsLoaded)
            {
                return;
            }

            ObjectListView varListView = (ObjectListView)sender;

            if (varListView == null)
            {
                return;
            }

            OLVColumn varColumn = (OLVColumn)varListView.Columns[e.ColumnIndex];
            string varColumnName = clsScreenGeral.funcGetColumnName(varColumn);

            if (string.IsNullOrEmpty(varColumnName))
            {
                return;
            }

            // Same key shape with a -Width suffix; the value is the column's current pixel width.
            string varRegister = this.Name + "-" + varListView.Name + "-" + varColumnName + "-Width";

            clsFunction.funcSetRegisterValue(varRegister, varColumn.Width.ToString());
        }

        private void OlvColumn_VisibilityChanged(object sender, EventArgs e)
        {
            if (!_ColumnsLoaded)
            {
                return;
            }

            OLVColumn varColumn = (OLVColumn)sender;

            if (varColumn == null)
            {
                return;
            }

            string varColumnName = clsScreenGeral.funcGetColumnName(varColumn);

            if (string.IsNullOrEmpty(varColumnName))
            {
                return;
            }

            // The -Hidden value is "X" while the column is hidden and an empty string once it is
            // visible again.
            string varRegister = this.Name + "-" + lsvData.Name + "-" + varColumnName + "-Hidden";

            if (!varColumn.IsVisible)
            {
                clsFunction.funcSetRegisterValue(varRegister, "X");
                return;
            }

            clsFunction.funcSetRegisterValue(varRegister, string.Empty);
        }

        private void tstSearchText_TextChanged(object sender, EventArgs e)
        {
            funcSearchByText(this.tstSearchText.Text);
        }

        private void funcSearchByText(string pSearchText)
        {
            if (clsFunction.IsEmpty(pSearchText))
            {
                // An empty search removes the filter and sets the check of every row to match the
                // header checkbox.
                lsvData.AdditionalFilter = null;

                if (olvSelect.HeaderCheckState == CheckState.Checked)
                {
                    lsvData.CheckAll();
                }
                else
                {
                    lsvData.UncheckAll();
                }
            }
            else
            {
                string varcleanedSearchTerm = string.Empty;
                bool varIsNumeric = false;

                // Expressão regular para verificar se a string pSearchText não contém letras
                string regexPattern = @"\d*[a-zA-Z]+";

                // Verificar se pSearchText não contém letras usando Regex.IsMatch
                if (!Regex.IsMatch(pSearchText, regexPattern))
                {
                    varIsNumeric = true;
                    varcleanedSearchTerm = funcRemoveFormatting(pSearchText);
                }

                // Text without ASCII letters, such as "12.345/0001", is taken as a document
                // number. Only its digits ("123450001") are compared with the digits of each CNPJ.
                // Input with no digits at all, such as "-", cleans to "" and then matches every
                // row.
                if (varIsNumeric)
                {
                    lsvData.AdditionalFilter = new ModelFilter(delegate (object modelObject)
                    {
                        FilialView varclsFilial = modelObject as FilialView;

                        if (varclsFilial == null)
                        {
                            return false;
                        }

                        return funcRemoveFormatting(varclsFilial.CNPJ).Contains(varcleanedSearchTerm);
                    });

                    // The highlight uses the raw typed text, so it marks only cells where that
                    // text appears literally, while the filter itself compares digits only.
                    lsvData.DefaultRenderer = new HighlightTextRenderer(new TextMatchFilter(lsvData, pSearchText));
                    lsvData.CheckObjects(lsvData.FilteredObjects);
                }
                else
                {
                    // Text with letters matches any visible cell containing it; the same filter
                    // drives both filtering and highlighting.
                    TextMatchFilter varTextFilter = TextMatchFilter.Contains(lsvData, pSearchText);

                    lsvData.DefaultRenderer = new HighlightTextRenderer(varTextFilter);

                    lsvData.AdditionalFilter = varTextFilter;
                    lsvData.CheckObjects(lsvData.FilteredObjects);
                }
            }

            // Groups are rebuilt only when grouping is on; the designer leaves ShowGroups false.
            if (lsvData.ShowGroups)
            {
                lsvData.BuildGroups();
            }
        }

        /// <summary>
        /// Strips every non-digit character; null or whitespace input gives an empty string.
        /// </summary>
        private string funcRemoveFormatting(string pSearchText)
        {
            if (string.IsNullOrWhiteSpace(pSearchText))
            {
                return string.Empty;
            }

            return Regex.Replace(pSearchText, @"[^\d]", "");
        }

        /// <summary>
        /// Clears every column's getters while the header checkbox is changing and restores them in
        /// finally, even after the early return. funcDefineListViewFeatures sets only the CNPJ and
        /// State getters, so image getters stay null afterwards. Checking the header checks only
        /// the rows that pass the current filter, while unchecking clears every row.
        /// </summary>
        private void lsvData_HeaderCheckBoxChanging(object sender, HeaderCheckBoxChangingEventArgs e)
        {
            try
            {
                foreach (var varColumn in lsvData.AllColumns)
                {
                    varColumn.AspectGetter = null;
                    varColumn.ImageGetter = null;
                }

                if (e.NewCheckState == CheckState.Checked)
                {
                    lsvData.CheckObjects(lsvData.FilteredObjects);
                    return;
                }

                lsvData.UncheckAll();
            }
            finally
            {
                funcDefineListViewFeatures();
            }
        }

        /// <summary>
        /// Runs because the designer turns on UseCellFormatEvents; it paints the three certificate
        /// cells red on rows whose CertExpire is true, and leaves other columns as they are.
        /// </summary>
        private void lsvData_FormatCell(object sender, FormatCellEventArgs e)
        {
            if (e.ColumnIndex == olvCertType.Index || e.ColumnIndex == olvCertPlace.Index || e.ColumnIndex == olvCertEndOf.Index)
            {
                clsFilialSelect varclsFilial = (clsFilialSelect)e.Model;
                if (varclsFilial == null)
                {
                    return;
                }

                if (!varclsFilial.CertExpire)
                {
                    return;
                }

                e.SubItem.ForeColor = Color.Red;
            }
        }


        #endregion

        /// <summary>
        /// Row model for this list only: a FilialView plus the certificate fields bound by the
        /// CertPlace and CertEndOf columns and read by lsvData_FormatCell.
        /// </summary>
        private class clsFilialSelect : FilialView
        {
            public string CertPlace { get; set; }

            public string CertEndOf { get; set; }

            public bool CertExpire { get; set; }
        }

    }
}
