/*
 * Shows a modal list of workflow types, loaded from the data layer, from which the user picks one;
 * the caller reads the pick afterwards through funcGetWorkFlowType. The constructor configures the
 * list, fills it minus any types already present in the exclusion list, and hooks save-on-close
 * handlers. The selection is held in _clsWorkFlowType: double-click or Confirmar set it, Cancelar
 * clears it, and FormClosing clears it unless DialogResult is OK. Column order, width and
 * visibility changes are written to register keys built from the form name, list view name and
 * column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using util.fiscal.io;
using screen.fiscal.io;
using BrightIdeasSoftware;
using data.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmWorkFlowTypeSelect : Form
    {

        data.fiscal.io.clsDataWorkFlow varclsDataWorkFlow = new data.fiscal.io.clsDataWorkFlow();
        /// <summary>
        /// Guards the layout handlers: while false they return without writing anything, so only
        /// user changes made after setup are persisted.
        /// </summary>
        bool _ColumnsLoaded;

        private clsObjectType _clsWorkFlowType;

        string _WorkType = String.Empty;

        public frmWorkFlowTypeSelect(string pWorkType, List<WorkFlow> pExclusionList)
        {
            InitializeComponent();
            _WorkType = pWorkType;

            // Kept false during funcSetListViewConfig so layout changes made while configuring the
            // columns are not saved back as user preferences.
            _ColumnsLoaded = false;
            funcSetListViewConfig(lsvWorkFlowType);
            _ColumnsLoaded = true;

            funcDefineListViewFeatures();
            // Load errors do not stop the dialog from opening; the user is shown the message and
            // the list may stay empty.
            clsReturn varclsReturn = funcLoadWorkFlowType(pExclusionList);
            if (varclsReturn.HasError)
                clsScreenGeral.funcShowUserMessage(null, varclsReturn, false);

            // Somente o Administrador poderá atualizar as propriedades de cada campo das telas do Manager
            if (clsFunction.IsAdmin)
            {
                clsScreenGeral.funcCheckListViewDdic(typeof(clsObjectType), lsvWorkFlowType);
            }

            lsvWorkFlowType.HandleDestroyed += new EventHandler(lsvWorkFlowType_HandleDestroyed);
            FormClosing += new FormClosingEventHandler(frmWorkFlowTypeSelect_FormClosing);
        }

        private void frmWorkFlowTypeSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only Confirmar keeps the selection: a row double-clicked and then the window closed
            // is a cancel.
            if (DialogResult != DialogResult.OK)
                _clsWorkFlowType = null;
        }

        /// <summary>
        /// Returns the Value of the confirmed type, or an empty string when nothing was confirmed
        /// (cancel, close, or Confirmar with no row).
        /// </summary>
        public string funcGetWorkFlowType()
        {
            if (_clsWorkFlowType == null)
                return String.Empty;

            return _clsWorkFlowType.Value;
        }

        private void lsvWorkFlowType_HandleDestroyed(object sender, EventArgs e)
        {
            // IMPORTANTE: TEMOS QUE SALVAR AS CONFIGURAÇÕES DAS COLUNAS ANTES DO EVENTO "DISPOSE" E/OU "CLOSE" DA TELA!
            if (!_ColumnsLoaded || lsvWorkFlowType == null) return;
            // Uses the form's Name as the key prefix, matching the keys written by the handlers
            // below.
            clsListViewUtils.funcSaveColumnsOrderAsDisplayed(lsvWorkFlowType, Name, false);
        }

        private void funcSetListViewConfig(ObjectListView pListView)
        {
            clsScreenGeral.funcSetColumnsObjectListView(this, pListView);

            // Column Header
            pListView.ColumnReordered += ObjListView_ColumnReordered;
            pListView.ColumnWidthChanged += ObjListView_ColumnWidthChanged;

            foreach (OLVColumn varColumn in pListView.AllColumns)
            {
                varColumn.VisibilityChanged += OlvColumn_VisibilityChanged;
            }
        }

        /// <summary>
        /// Filters by comparing each item's Value with the WorkType of every excluded workflow; for
        /// example, excluding a workflow whose WorkType is "X" hides the row whose Value is "X".
        /// Exceptions are collected into the returned clsReturn instead of being thrown.
        /// </summary>
        public clsReturn funcLoadWorkFlowType(List<WorkFlow> pExclusionList)
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                lsvWorkFlowType.BeginUpdate();
                lsvWorkFlowType.SuspendLayout();

                // 1. Carregamos a lista completa
                List<clsObjectType> varWfTypeList = varclsDataWorkFlow.funcGetEfpIcmsIpiFlowTypeListDesc();

                // 2. Se a lista de exclusão foi fornecida e não está vazia
                if (pExclusionList != null && pExclusionList.Any())
                {
                    // Criamos um HashSet com os workTypes a excluir para busca eficiente (O(1))
                    HashSet<string> excludedWorkTypes = new HashSet<string>(pExclusionList.Select(workflow => workflow.WorkType));

                    // Filtramos a lista original, mantendo apenas os itens cujo Value não está no HashSet de exclusão
                    List<clsObjectType> filteredWfTypeList = varWfTypeList.Where(item => !excludedWorkTypes.Contains(item.Value)).ToList();

                    // Atualizamos a lista a ser exibida com os itens filtrados
                    lsvWorkFlowType.SetObjects(filteredWfTypeList);
                }
                else
                {
                    // Se a lista de exclusão não foi fornecida ou está vazia, exibimos todos os itens
                    lsvWorkFlowType.SetObjects(varWfTypeList);
                }

            }
            catch (Exception ex)
            {
                varclsReturn.AddException(ex);
            }
            finally
            {
                // Runs even after a failure, so the list is never left in the suspended update
                // state.
                lsvWorkFlowType.EndUpdate();
                lsvWorkFlowType.ResumeLayout();
            }
            return varclsReturn;
        }

        private void funcDefineListViewFeatures()
        {
            // Every row shows image index 0, the single image in ImageListItem, in the narrow
            // select column.
            olvWfSelect.ImageGetter = (x) => 0;
        }

        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            // Only records the row; the dialog stays open, and the choice survives closing only if
            // the form ends with DialogResult OK.
            _clsWorkFlowType = (clsObjectType)lsvWorkFlowType.SelectedObject;
        }

        private void ObjListView_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            if (!_ColumnsLoaded) return;

            var varListView = (ObjectListView)sender;
            if (varListView == null) return;

            // IMPORTANTE: NÃO PODEMOS USAR "Name" PORQUE EM ALGUNS CASOS A ORDEM ALTERADA É SALVA SEM NOME, OU SEJA, TEMOS UM VALOR NULO.
            string varColumnName = clsScreenGeral.funcGetColumnName((OLVColumn)e.Header);
            if (String.IsNullOrEmpty(varColumnName)) return;

            // Key shape is FormName-ListViewName-ColumnName-Order, storing the new display index
            // as text.
            clsFunction.funcSetRegisterValue($"{Name}-{varListView.Name}-{varColumnName}-Order", e.NewDisplayIndex.ToString(), false);
        }

        private void ObjListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (!_ColumnsLoaded) return;

            var varListView = (ObjectListView)sender;
            if (varListView == null) return;

            // e.ColumnIndex indexes the visible Columns collection, not AllColumns.
            var varColumn = (OLVColumn)varListView.Columns[e.ColumnIndex];
            string varColumnName = clsScreenGeral.funcGetColumnName(varColumn);
            if (String.IsNullOrEmpty(varColumnName)) return;

            clsFunction.funcSetRegisterValue($"{Name}-{varListView.Name}-{varColumnName}-Width", varColumn.Width.ToString(), false);
        }

        private void OlvColumn_VisibilityChanged(object sender, EventArgs e)
        {
            if (!_ColumnsLoaded) return;

            var varColumn = (OLVColumn)sender;
            if (varColumn == null) return;

            string varColumnName = clsScreenGeral.funcGetColumnName(varColumn);
            var varListView = varColumn.ListView;
            // A column hidden from view may report no ListView, so the form's own list is used to
            // build the key.
            if (varListView == null)
                varListView = lsvWorkFlowType;

            if (varListView == null) return;
            if (String.IsNullOrEmpty(varColumnName)) return;

            string varRegister = $"{Name}-{varListView.Name}-{varColumnName}-Hidden";
            if (!varColumn.IsVisible)
            {
                // "X" marks the column hidden; an empty value marks it visible again.
                clsFunction.funcSetRegisterValue(varRegister, "X", false);
                return;
            }

            clsFunction.funcSetRegisterValue(varRegister, String.Empty, false);
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            // Clearing here plus the button's Cancel DialogResult means funcGetWorkFlowType
            // returns an empty string.
            _clsWorkFlowType = null;
            Close();
        }

        private void btConfirmar_Click(object sender, EventArgs e)
        {
            _clsWorkFlowType = (clsObjectType)lsvWorkFlowType.SelectedObject;
            if (_clsWorkFlowType == null)
            {
                MessageBox.Show("Nenhum Tipo de Fluxo foi selecionado.", "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Overrides the OK result the button carries so the caller sees a cancellation
                // when no row was selected.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
