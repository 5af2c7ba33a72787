using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// The screen a dynamic folder is edited for: the output folder of a folder channel, of an
    /// FTP channel or of a cloud-drive channel (both with "/" as separator).
    /// </summary>
    public enum enExportScreen { ChannelOut, FTPOut, CHANNEL }

    /// <summary>
    /// What frmDynFolder gives back: the folder with its dynamic parts.
    /// </summary>
    public class clsExportData
    {
        public string DFeFolder { get; set; }
    }

    /// <summary>
    /// Builds an output folder with dynamic sub-folders (#CNPJ#, #ANO#, ...), replaced by the
    /// document's values when it is written.
    /// </summary>
    public class frmDynFolder : Form
    {
        public static readonly string[] consDynFields = { "#CNPJ#", "#ANO#", "#MES#", "#DIA#", "#MODELO#", "#SERIE#" };

        private readonly char _Separator;
        private TextBox txFolder;
        private ListBox lstFields;

        public frmDynFolder(string pFolder, enExportScreen pScreen)
        {
            _Separator = pScreen == enExportScreen.ChannelOut ? '\\' : '/';
            InitializeComponent();
            txFolder.Text = pFolder;
            lstFields.Items.AddRange(consDynFields.Cast<object>().ToArray());
        }

        public clsExportData funcGetData()
        {
            return new clsExportData { DFeFolder = txFolder.Text.Trim() };
        }

        /// <summary>
        /// Adds the chosen field as a sub-folder at the end of the folder.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem == null) return;
            string varFolder = txFolder.Text.Trim().TrimEnd('\\', '/');
            txFolder.Text = (clsFunction.IsEmpty(varFolder) ? "" : varFolder + _Separator) + lstFields.SelectedItem;
        }

        private void InitializeComponent()
        {
            txFolder = new TextBox { Name = "txFolder", Location = new Point(12, 28), Size = new Size(440, 21) };
            lstFields = new ListBox { Name = "lstFields", Location = new Point(12, 76), Size = new Size(200, 95) };
            Button btAdd = new Button { Name = "btAdd", Text = "&Incluir no diretório", Location = new Point(220, 76), Size = new Size(150, 25) };
            Button btConfirmar = new Button { Name = "btConfirmar", Text = "&Confirmar", Location = new Point(272, 182), Size = new Size(87, 28), DialogResult = DialogResult.OK };
            Button btCancelar = new Button { Name = "btCancelar", Text = "C&ancelar", Location = new Point(365, 182), Size = new Size(87, 28), DialogResult = DialogResult.Cancel };
            btAdd.Click += btAdd_Click;
            lstFields.DoubleClick += btAdd_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Diretório de saída :", Location = new Point(12, 10), Size = new Size(440, 13) }, txFolder,
                new Label { Text = "Subdiretórios dinâmicos :", Location = new Point(12, 58), Size = new Size(440, 13) }, lstFields,
                btAdd, btConfirmar, btCancelar });
            Name = "frmDynFolder";
            Text = "Fiscal.io - Subdiretórios dinâmicos";
            ClientSize = new Size(464, 222);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btConfirmar;
            CancelButton = btCancelar;
        }
    }
}
