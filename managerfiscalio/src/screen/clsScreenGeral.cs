using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrightIdeasSoftware;
using srv.fiscal.io;
using util.fiscal.io;

namespace screen.fiscal.io
{
    /// <summary>
    /// Helpers shared by the manager's screens: user messages, borderless forms and the column
    /// layout of the lists (registry keys "form-list-column-Order|Width|Hidden").
    /// </summary>
    public static class clsScreenGeral
    {
        #region [MESSAGES]

        /// <summary>
        /// Shows the messages of the result in one dialog, with the icon of the worst type.
        /// </summary>
        public static void funcShowUserMessage(Form pOwner, clsReturn pReturn, bool pShowNumber = false)
        {
            MessageBoxIcon varIcon = pReturn.HasError ? MessageBoxIcon.Error : pReturn.HasWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            string varTitle = pReturn.HasError ? "Fiscal.io - Erro" : pReturn.HasWarning ? "Fiscal.io - Atenção" : "Fiscal.io";
            if (pOwner == null)
                MessageBox.Show(pReturn.funcGetAllMessageResult(pShowNumber), varTitle, MessageBoxButtons.OK, varIcon);
            else
                MessageBox.Show(pOwner, pReturn.funcGetAllMessageResult(pShowNumber), varTitle, MessageBoxButtons.OK, varIcon);
        }

        #endregion

        #region [FEATURES]

        /// <summary>
        /// True when the plan covers the national NFS-e (its feature is not locked).
        /// </summary>
        public static async Task<bool> funcHasNFSeNacionalFeatureAsync()
        {
            return !clsFunction.Contains(await new clsFeatureService().funcGetFeatTypeAsync(clsFeatureService.consFeatScanDocNFSeIn, true), "LOCK");
        }

        #endregion

        #region [CERTIFICATES]

        /// <summary>
        /// The message text so far plus what makes the certificate unfit for the company: expired,
        /// or issued to another CNPJ (the ICP-Brasil name "NOME:CNPJ" of another root).
        /// </summary>
        public static string funcHasValidCertificate(string pMessage, data.fiscal.io.FilialView pclsFilial, System.Security.Cryptography.X509Certificates.X509Certificate2 pCertificate)
        {
            srv.fiscal.io.clsBaseAssinatura varclsAssinatura = new srv.fiscal.io.clsBaseAssinatura();
            varclsAssinatura.funcGetData(pCertificate);
            if (varclsAssinatura.Expired)
                pMessage += Environment.NewLine + "--> O certificado digital venceu em " + pCertificate.NotAfter.ToString("dd/MM/yyyy") + "!";
            string varCnpj = varclsAssinatura.ECNPJ;
            string varFilialCnpj = clsFunction.funcClearSpecialCaracter(pclsFilial?.CNPJ);
            if (varCnpj.Length == 14 && varFilialCnpj.Length == 14 && varCnpj.Substring(0, 8) != varFilialCnpj.Substring(0, 8))
                pMessage += Environment.NewLine + "--> O certificado digital é de outra empresa (" + clsFunction.funcFormatDoc(varCnpj) + ")!";
            return pMessage;
        }

        #endregion

        #region [BORDERLESS FORM]

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Drags the window of the handle with the mouse while the left button is down (called
        /// from a MouseDown of its title bar).
        /// </summary>
        public static void funcFormMouseMove(IntPtr pHandle)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ReleaseCapture();
                SendMessage(pHandle, 0xA1 /* WM_NCLBUTTONDOWN */, (IntPtr)2 /* HTCAPTION */, IntPtr.Zero);
                return;
            }

            // Mono: no caption message, so the form follows the cursor here.
            Form varForm = Control.FromHandle(pHandle)?.FindForm();
            if (varForm == null) return;
            Point varCursor = Cursor.Position;
            Point varLocation = varForm.Location;
            while (Control.MouseButtons == MouseButtons.Left && !varForm.IsDisposed)
            {
                varForm.Location = new Point(varLocation.X + Cursor.Position.X - varCursor.X, varLocation.Y + Cursor.Position.Y - varCursor.Y);
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        #endregion

        #region [LIST COLUMNS]

        /// <summary>
        /// The name a column is stored under: its AspectName, else its Name (the Designer leaves
        /// Name empty on some columns); "" for a column that shows no field.
        /// </summary>
        public static string funcGetColumnName(OLVColumn pColumn)
        {
            if (pColumn == null) return string.Empty;
            if (!clsFunction.IsEmpty(pColumn.AspectName)) return pColumn.AspectName;
            return clsFunction.funcGetValue(pColumn.Name, "");
        }

        /// <summary>
        /// Applies the layout stored for the list of the form: hidden columns, widths and order.
        /// </summary>
        public static void funcSetColumnsObjectListView(Form pForm, ObjectListView pListView)
        {
            string varPrefix = pForm.Name + "-" + pListView.Name + "-";
            bool varRebuild = false;
            foreach (OLVColumn varColumn in pListView.AllColumns)
            {
                string varName = funcGetColumnName(varColumn);
                if (clsFunction.IsEmpty(varName)) continue;

                int varWidth = clsFunction.funcConvStrToInt(clsFunction.funcGetRegisterValue(varPrefix + varName + "-Width"));
                if (varWidth > 0) varColumn.Width = varWidth;

                bool varVisible = !clsFunction.IsEqual(clsFunction.funcGetRegisterValue(varPrefix + varName + "-Hidden"), "X");
                if (varColumn.IsVisible != varVisible)
                {
                    varColumn.IsVisible = varVisible;
                    varRebuild = true;
                }
            }
            if (varRebuild) pListView.RebuildColumns();

            // Columns take their stored display index in order, so each one lands where it was.
            var varOrderList = pListView.Columns.Cast<OLVColumn>()
                .Select(c => new { Column = c, Order = clsFunction.funcGetRegisterValue(varPrefix + funcGetColumnName(c) + "-Order") })
                .Where(r => !clsFunction.IsEmpty(funcGetColumnName(r.Column)) && !clsFunction.IsEmpty(r.Order))
                .OrderBy(r => clsFunction.funcConvStrToInt(r.Order)).ToList();
            foreach (var varItem in varOrderList)
                varItem.Column.DisplayIndex = Math.Min(clsFunction.funcConvStrToInt(varItem.Order), pListView.Columns.Count - 1);
        }

        /// <summary>
        /// The field dictionary check of a list (administrators only): every column's AspectName
        /// must be a field of the type shown; the others are written to the trace.
        /// </summary>
        public static void funcCheckListViewDdic(Type pType, ObjectListView pListView)
        {
            foreach (OLVColumn varColumn in pListView.AllColumns)
            {
                if (clsFunction.IsEmpty(varColumn.AspectName)) continue;
                Type varFieldType = pType;
                foreach (string varPart in varColumn.AspectName.Split('.'))
                    varFieldType = varFieldType?.GetProperty(varPart)?.PropertyType;
                if (varFieldType == null)
                    System.Diagnostics.Trace.WriteLine(pListView.FindForm()?.Name + "-" + pListView.Name + ": " + pType.Name + " não tem o campo " + varColumn.AspectName, "DDIC");
            }
        }

        #endregion

        #region [EXPORT]

        /// <summary>
        /// Writes the rows of the list (headers first, ';' between columns, as Excel opens it) to
        /// the file; with no file name the user picks it.
        /// </summary>
        public static async Task<clsReturn> funcExportToCsvAsync(ListView pListView, string pFileName = null)
        {
            clsReturn varReturn = new clsReturn();
            try
            {
                if (clsFunction.IsEmpty(pFileName))
                {
                    using (SaveFileDialog varDialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = "log.csv" })
                    {
                        if (varDialog.ShowDialog(pListView.FindForm()) != DialogResult.OK) return varReturn;
                        pFileName = varDialog.FileName;
                    }
                }
                Func<string, string> varCell = t => "\"" + clsFunction.funcGetValue(t, "").Replace("\"", "\"\"") + "\"";
                var varLines = new[] { string.Join(";", pListView.Columns.Cast<ColumnHeader>().Select(c => varCell(c.Text))) }
                    .Concat(pListView.Items.Cast<ListViewItem>().Select(r => string.Join(";", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => varCell(c.Text)))));
                using (System.IO.StreamWriter varWriter = new System.IO.StreamWriter(pFileName, false, new System.Text.UTF8Encoding(true)))
                    await varWriter.WriteAsync(string.Join(Environment.NewLine, varLines) + Environment.NewLine);
                varReturn.ActionDone = true;
            }
            catch (Exception ex)
            {
                varReturn.AddException(ex);
            }
            return varReturn;
        }

        #endregion

        #region [ACCESS]

        public static Task<bool> funcHasAccessAsync(string pAccessId, bool pShowMsg = true)
        {
            return funcHasAccessAsync(pAccessId, string.Empty, string.Empty, pShowMsg);
        }

        public static Task<bool> funcHasAccessAsync(string pAccessId, string pAction, bool pShowMsg)
        {
            return funcHasAccessAsync(pAccessId, pAction, string.Empty, pShowMsg);
        }

        /// <summary>
        /// True when the user of the process (clsDataConfig) has the access (frmAuthManager) to the
        /// action on the object type. While no access is stored the control is off: every user
        /// has every access.
        /// </summary>
        public static async Task<bool> funcHasAccessAsync(string pAccessId, string pAction, string pObjType, bool pShowMsg = true)
        {
            System.Collections.Generic.List<data.fiscal.io.UserAccess> varList = await new data.fiscal.io.clsDataUserAccess().funcGetListAsync();
            if (varList.Count == 0) return true;

            data.fiscal.io.Configuration varclsProfile = await new data.fiscal.io.clsDataConfig().funcGetItemByKeyAsync("", true);
            bool varHasAccess = varList.Any(r => clsFunction.IsEqual(r.UserId, varclsProfile?.ID, true) && clsFunction.IsEqual(r.AccessId, pAccessId, true)
                && (clsFunction.IsEmpty(r.AccessAct) || clsFunction.IsEqual(r.AccessAct, pAction, true))
                && (clsFunction.IsEmpty(r.AccessObj) || clsFunction.IsEqual(r.AccessObj, pObjType, true)));

            if (!varHasAccess && pShowMsg)
                MessageBox.Show("O usuário " + varclsProfile?.ID + " não tem acesso a esta função (" + pAccessId + (clsFunction.IsEmpty(pAction) ? "" : " / " + pAction) + ")." + Environment.NewLine +
                    "Peça o acesso a quem administra o controle de acesso.", "Acesso negado", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return varHasAccess;
        }

        #endregion

        #region [MARKETING]

        /// <summary>
        /// Shows the maker's banner (title, text and a link to its page) over the parent.
        /// </summary>
        public static async Task funcShowMktBannerPopupAsync(Form pParent, string pBannerId)
        {
            MktBanner varclsBanner = await new clsMktBannerService().funcGetBannerAsync(pBannerId);
            if (varclsBanner == null) return;

            using (Form varForm = new Form { Name = "frmMktBanner", Text = "Fiscal.io", ClientSize = new Size(420, 170), FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                Button varbtLink = new Button { Name = "btLink", Text = "Saiba mais", Location = new Point(190, 128), Size = new Size(106, 30) };
                Button varbtClose = new Button { Name = "btClose", Text = "Fechar", Location = new Point(302, 128), Size = new Size(106, 30), DialogResult = DialogResult.Cancel };
                varbtLink.Click += (s, e) =>
                {
                    clsHelpService.funcOpenUrl(varclsBanner.mbLinkUrl, "mkt_banner", varForm, varclsBanner.mbBannerId);
                    varForm.Close();
                };
                varForm.Controls.AddRange(new Control[]
                {
                    new Label { Name = "lbTitle", Text = varclsBanner.mbTitle, Font = new Font("Segoe UI", 13F, FontStyle.Bold), Location = new Point(12, 12), Size = new Size(396, 28) },
                    new Label { Name = "lbText", Text = varclsBanner.mbText, Font = new Font("Segoe UI", 10F), Location = new Point(12, 46), Size = new Size(396, 72) },
                    varbtLink, varbtClose
                });
                varForm.CancelButton = varbtClose;
                if (pParent == null || !pParent.Visible) varForm.ShowDialog();
                else varForm.ShowDialog(pParent);
            }
        }

        #endregion
    }
}
