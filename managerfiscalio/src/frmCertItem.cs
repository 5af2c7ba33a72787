/*
 * Takes a PFX file and its password, opens the certificate to prove the password, and stores the
 * file's bytes as Base64 with the encrypted password under the certificate's serial number. Then
 * it reinitializes the shared certificate list. The dialog closes with OK only when every step ran
 * without an exception; otherwise the gathered error is shown and the form stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using data.fiscal.io;
using srv.fiscal.io;
using screen.fiscal.io;
using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// Adds an A1 certificate: its PFX file is kept in CertContent with the password encrypted,
    /// and the certificates of the process are loaded again.
    /// </summary>
    public class frmCertItem : Form
    {
        private TextBox txCertificate;
        private TextBox txPassword;

        public frmCertItem()
        {
            InitializeComponent();
        }

        private void btCertificate_Click(object sender, EventArgs e)
        {
            // Offers .pfx and .p12 files first and starts in the user's personal folder.
            using (OpenFileDialog varDialog = new OpenFileDialog { Filter = "Certificado A1 (*.pfx;*.p12)|*.pfx;*.p12|Todos (*.*)|*.*", InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) })
            {
                if (varDialog.ShowDialog(this) == DialogResult.OK) txCertificate.Text = varDialog.FileName;
            }
        }

        private async void btSalvar_Click(object sender, EventArgs e)
        {
            clsReturn varclsReturn = new clsReturn();
            try
            {
                // Also catches an empty field, since no file exists at an empty path.
                if (!File.Exists(txCertificate.Text))
                {
                    MessageBox.Show(this, "Informe o arquivo do certificado (.pfx).", "Verifique os campos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                byte[] varContent = File.ReadAllBytes(txCertificate.Text);
                X509Certificate2 varCertificate;
                try
                {
                    // Any failure to open, whether a wrong password or an unreadable file, is
                    // reported as a password problem and nothing is stored.
                    varCertificate = new X509Certificate2(varContent, txPassword.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, "O certificado não abre com esta senha.", "Verifique os campos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                clsDataCertContent varclsDataCert = new clsDataCertContent();
                // The whole file is stored, not a re-export, so the same password still opens it
                // later.
                CertContent varclsCert = new CertContent { Serial = varCertificate.SerialNumber, Content = Convert.ToBase64String(varContent), Password = new clsSecurity().funcEncryptTextSymetric(txPassword.Text, false) };
                // When the update changes no row the certificate is new, so it is inserted.
                if (await varclsDataCert.funcUpdateAsync(varclsCert) == 0)
                    await varclsDataCert.funcInsertAsync(varclsCert);

                // The new one opened above; rows that do not open are the list's own report.
                await clsSingleCertificates.Instance.funcInitializeAsync(true);
            }
            catch (Exception ex)
            {
                // Errors from storing or reloading are kept in varclsReturn and shown below
                // instead of closing the form.
                varclsReturn.AddException(ex);
            }

            if (varclsReturn.HasError)
            {
                clsScreenGeral.funcShowUserMessage(this, varclsReturn, false);
                return;
            }
            // Reached only on success, so the caller can test for OK before refreshing its list.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            txCertificate = new TextBox { Name = "txCertificate", Location = new Point(12, 30), Size = new Size(330, 21) };
            txPassword = new TextBox { Name = "txPassword", Location = new Point(12, 78), Size = new Size(200, 21), UseSystemPasswordChar = true };
            Button btCertificate = new Button { Name = "btCertificate", Text = "...", Location = new Point(348, 28), Size = new Size(36, 24) };
            Button btSalvar = new Button { Name = "btSalvar", Text = "&Salvar", Location = new Point(198, 116), Size = new Size(90, 28) };
            Button btCancelar = new Button { Name = "btCancelar", Text = "&Cancelar", Location = new Point(294, 116), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            btCertificate.Click += btCertificate_Click;
            btSalvar.Click += btSalvar_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Certificado A1 (arquivo .pfx)", Location = new Point(12, 12), AutoSize = true }, txCertificate, btCertificate,
                new Label { Text = "Senha", Location = new Point(12, 60), AutoSize = true }, txPassword, btSalvar, btCancelar });
            Name = "frmCertItem";
            Text = "Fiscal.io - Adicionar Certificado";
            ClientSize = new Size(396, 156);
            Font = new Font("Verdana", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btCancelar;
        }
    }
}
