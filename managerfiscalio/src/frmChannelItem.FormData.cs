/*
 * Reads the channel editor's controls into a Channel object and checks that the fields needed by
 * the chosen integration type and purpose are filled in. funcGetFormDataAsync clones the given
 * channel and copies every control value onto the clone. Checkbox values pass through
 * funcConvBoolToStr and folder paths through fix-up helpers, and some fields are forced by the
 * machine and OAuth choices before a Description and Name are built. Each funcValida* method reads
 * cbTypeInt and cbProposal itself and returns true at once when the type is not its own; otherwise
 * it gathers messages in varMsg and, if any exist, shows one MessageBox and returns false. The
 * methods share form controls and the fields _ChannelScopeList, _OAuth20UserName,
 * _OAuth20UserToken and varFeatDynFolder, and no call order among them is enforced here.
 */
using data.fiscal.io;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using util.fiscal.io;

namespace manager.fiscal.io
{
    public partial class frmChannelItem : Form
    {
		/// <summary>
		/// The body contains no await, so it runs to the end on the calling thread and the returned
		/// task is already complete.
		/// </summary>
		private async Task<Channel> funcGetFormDataAsync(Channel pclsChannel)
		{
			// A null argument is replaced by a new Channel so that GetClone below always has an
			// object to work on.
			if (pclsChannel == null)
			{
				pclsChannel = new Channel();
			}
			// Every assignment below targets the object returned by GetClone, never pclsChannel
			// itself.
			Channel result = pclsChannel.GetClone();
			string varType = (string)cbTypeInt.SelectedValue;
			// A null or empty selection is turned into string.Empty so the later Equals calls on
			// varType cannot throw.
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			result.Proposal = varProposal;
			// Frequency is kept only for the RECEIV purpose; for example, SENDER with 15 in
			// txFrequency stores "0".
			if (varProposal.Equals("RECEIV"))
			{
				result.Frequency = txFrequency.Value.ToString();
			}
			else
			{
				result.Frequency = "0";
			}
			result.TypeInt = varType;
			string varMachine = (string)cbMachine.SelectedValue;
			// Selecting the "ZALSARIA_SERVER" entry sets RunOnServer to "X" and clears Machine.
			// Any other selection, including null, is stored in Machine with RunOnServer left
			// empty.
			if (clsFunction.IsEqual(varMachine, "ZALSARIA_SERVER"))
			{
				result.RunOnServer = "X";
				result.Machine = string.Empty;
			}
			else
			{
				result.RunOnServer = string.Empty;
				result.Machine = varMachine;
			}
			result.Folder_FolderOut = txFolder_FolderOut.Text;
			result.Folder_FolderIn = txFolder_FolderIn.Text;
			// funcConvBoolToStr turns each checkbox state into the string flag the Channel fields
			// hold.
			result.Folder_SubDirIn = clsFunction.funcConvBoolToStr(ckFolder_SubDirIn.Checked);
			result.Folder_ActionIn = (string)cbFolder_ActionIn.SelectedValue;
			result.Folder_RCopyFull = clsFunction.funcConvBoolToStr(ckFolder_RCopyFull.Checked);
			// The picker value is stored as text in the pattern year-month-day, a literal T, then
			// 24-hour time to the second, with no fraction or zone.
			result.Folder_PointInit = txFolder_PointInit.Value.ToString("yyyy-MM-ddTHH:mm:ss");
			result.Folder_UserId = txFolder_UserId.Text;
			result.Folder_Password = txFolder_Password.Text;
			result.Ftp_Protocol = (string)cbFtp_Protocol.SelectedValue;
			result.Ftp_Server = txFtp_Server.Text;
			result.Ftp_Port = txFtp_Port.Text;
			result.Ftp_Ssl = clsFunction.funcConvBoolToStr(ckFtp_Ssl.Checked);
			result.Ftp_Tls = clsFunction.funcConvBoolToStr(ckFtp_Tls.Checked);
			result.Ftp_UserId = txFtp_UserId.Text;
			result.Ftp_Password = txFtp_Password.Text;
			// Both FTP folders are normalised by funcFixFtpFolder with false as the second
			// argument before they are stored.
			result.Ftp_FolderOut = clsFunction.funcFixFtpFolder(txFtp_FolderOut.Text, false);
			result.Ftp_FolderIn = clsFunction.funcFixFtpFolder(txFtp_FolderIn.Text, false);
			result.Ftp_ActionIn = (string)cbFtp_ActionIn.SelectedValue;
			result.Ftp_RCopyFull = clsFunction.funcConvBoolToStr(ckFtp_RCopyFull.Checked);
			// The HTTP and socket input addresses come from the combo Text, not SelectedValue, so
			// a typed address that is not in the list is kept.
			result.HttpSrvIn_IPAddress = cbHttpSrvIn_IPAddress.Text;
			result.HttpSrvIn_Port = txHttpSrvIn_Port.Text;
			result.HttpSrvOut_Address = txHttpSrvOut_Address.Text;
			result.SockSrvIn_IPAddress = cbSockSrvIn_IPAddress.Text;
			result.SockSrvIn_Port = txSockSrvIn_Port.Text;
			result.SockSrvOut_IPAddress = txSockSrvOut_IPAddress.Text;
			result.SockSrvOut_Port = txSockSrvOut_Port.Text;
			result.Email_Protocol = cbEmail_Protocol.Text;
			result.Email_ServerIn = txEmail_ServerIn.Text;
			result.Email_PortIn = txEmail_PortIn.Text;
			result.Email_SslIn = clsFunction.funcConvBoolToStr(ckEmail_SslIn.Checked);
			result.Email_TlsIn = clsFunction.funcConvBoolToStr(ckEmail_TlsIn.Checked);
			result.Email_ServerOut = txEmail_ServerOut.Text;
			result.Email_PortOut = txEmail_PortOut.Text;
			result.Email_SslOut = clsFunction.funcConvBoolToStr(ckEmail_SslOut.Checked);
			result.Email_TlsOut = clsFunction.funcConvBoolToStr(ckEmail_TlsOut.Checked);
			result.Email_UserId = txEmail_UserId.Text;
			result.Email_From = txEmail_From.Text;
			result.Email_Password = txEmail_Password.Text;
			result.Email_MailBox = txEmail_MailBox.Text;
			result.Email_Subject = txEmail_Subject.Text;
			result.Email_OAuth20 = clsFunction.funcConvBoolToStr(ckEmail_OAuth20.Checked);
			result.Email_OAuthPublic = clsFunction.funcConvBoolToStr(ckEmail_OAuthPublic.Checked);
			// When OAuth 2.0 is unchecked, UrlEndpoint and ClientId ignore their textboxes and get
			// fixed literals. TenantId is always taken from its textbox.
			result.UrlEndpoint = (ckEmail_OAuth20.Checked ? txEmail_UrlEndpoint.Text : "outlook.office365.com");
			result.ClientId = (ckEmail_OAuth20.Checked ? txEmail_ClientId.Text : "YOUR_CLIENT_ID");
			result.TenantId = txEmail_TenantId.Text;
			result.Email_ActionIn = (string)cbEmail_ActionIn.SelectedValue;
			result.Plugin_Guid = (string)cbPlugin_Guid.SelectedValue;
			result.Questor_Ident = txQuestorIdent.Text;
			result.OmieAppKey = txOmieAppKey.Text;
			result.OmieAppSecret = txOmieAppSecret.Text;
			result.MLivreEmail = txMLivreEmail.Text;
			// These two values come from the Tag of the status labels rather than from textboxes,
			// so they are null unless other code has set those Tags.
			result.MLivreUserId = (string)lbMLivreStatus01.Tag;
			result.MLivreToken = (string)lbMLivreStatus02.Tag;
			result.MLivreUrlQuery = txMLivreUrlQuery.Text;
			result.BlingEmail = txBlingEmail.Text;
			result.BlingToken = (string)lbBlingStatus02.Tag;
			// This combo is read through funcGetValue with an empty-string second argument, unlike
			// the plain string casts used for the earlier combos.
			result.CloudDriveOAuthType = clsFunction.funcGetValue(cbCloudDriveOAuthType.SelectedValue, "");
			// With OAUTH-PUBLIC the client id is the fixed literal; in both branches the tenant id
			// comes from txCloudDriveTenantId.
			if (clsFunction.IsEqual(result.CloudDriveOAuthType, "OAUTH-PUBLIC"))
			{
				result.CloudDriveClientId = "YOUR_CLIENT_ID";
				result.CloudDriveTenantId = txCloudDriveTenantId.Text;
			}
			else
			{
				result.CloudDriveClientId = txCloudDriveClientId.Text;
				result.CloudDriveTenantId = txCloudDriveTenantId.Text;
			}
			// The user identity is read from a label's Text, not from an editable field.
			result.CloudDriveUserIdent = lbCloudDriveUserIdent.Text;
			result.CloudDriveFolderIn = txCloudDriveFolderIn.Text;
			// The raw textbox text is assigned first and then replaced by its funcFixCloudFolder
			// form; the output folder gets the same treatment below.
			result.CloudDriveFolderIn = clsFunction.funcFixCloudFolder(result.CloudDriveFolderIn);
			result.CloudDriveSubDirIn = clsFunction.funcConvBoolToStr(ckCloudDriveSubDirIn.Checked);
			result.CloudDriveActionIn = clsFunction.funcGetValue(cbCloudDriveActionIn.SelectedValue, "");
			result.CloudDriveFolderOut = txCloudDriveFolderOut.Text;
			result.CloudDriveFolderOut = clsFunction.funcFixCloudFolder(result.CloudDriveFolderOut);
			result.Trace_Active = clsFunction.funcConvBoolToStr(ckTrace_Active.Checked);
			// NFeDoc and CTeDoc are always cleared; the finer Tom and Ter checkboxes carry the
			// selection for those document kinds.
			result.NFeDoc = string.Empty;
			result.NFeDocTom = clsFunction.funcConvBoolToStr(ckNFeDocTom.Checked);
			result.NFeDocTer = clsFunction.funcConvBoolToStr(ckNFeDocTer.Checked);
			result.NFeDist = clsFunction.funcConvBoolToStr(ckNFeDocDist.Checked);
			result.NFeEvt = clsFunction.funcConvBoolToStr(ckNFeEvt.Checked);
			result.NFCeDoc = clsFunction.funcConvBoolToStr(ckNFCeDoc.Checked);
			result.NFCeEvt = clsFunction.funcConvBoolToStr(ckNFCeEvt.Checked);
			result.CFeSatDoc = clsFunction.funcConvBoolToStr(ckCFeSatDoc.Checked);
			result.CFeSatEvt = clsFunction.funcConvBoolToStr(ckCFeSatEvt.Checked);
			result.CTeDoc = string.Empty;
			result.CTeDocTom = clsFunction.funcConvBoolToStr(ckCTeDocTom.Checked);
			result.CTeDocTer = clsFunction.funcConvBoolToStr(ckCTeDocTer.Checked);
			result.CTeEvt = clsFunction.funcConvBoolToStr(ckCTeEvt.Checked);
			result.NFSeDoc = clsFunction.funcConvBoolToStr(ckNFSeDoc.Checked);
			result.NFSeEvt = clsFunction.funcConvBoolToStr(ckNFSeEvt.Checked);
			result.MDFeDoc = clsFunction.funcConvBoolToStr(ckMDFeDoc.Checked);
			result.MDFeEvt = clsFunction.funcConvBoolToStr(ckMDFeEvt.Checked);
			result.DocIn = clsFunction.funcConvBoolToStr(ckDocIn.Checked);
			result.DocOut = clsFunction.funcConvBoolToStr(ckDocOut.Checked);
			result.ForAllCompanies = clsFunction.funcConvBoolToStr(ckForAllCompanies.Checked);
			result.EventFilter = txEventFilter.Text;
			result.EventIfDocHasXML = clsFunction.funcConvBoolToStr(ckEventIfDocHasXML.Checked);
			result.DocOutOnlyValid = clsFunction.funcConvBoolToStr(ckDocOutOnlyValid.Checked);
			result.DocOutQuarHours = txDocOutQuarHours.Value.ToString();
			result.DocInXmlJurVal = clsFunction.funcConvBoolToStr(ckDocInXmlJurVal.Checked);
			result.DocInTagValue = clsFunction.funcGetValue(cbDocInTagValue.SelectedValue, "");
			result.DocInTagReplc = clsFunction.funcConvBoolToStr(ckDocInTagReplc.Checked);
			// FiscalConnect is filled from the cbDocOutRecycle combo.
			result.FiscalConnect = clsFunction.funcGetValue(cbDocOutRecycle.SelectedValue, "");
			result.DocOutFisXmlFile = clsFunction.funcConvBoolToStr(ckDocOutFisXmlFile.Checked);
			result.DocOutFisPdfFile = clsFunction.funcConvBoolToStr(ckDocOutFisPdfFile.Checked);
			result.DocOutConembFile = clsFunction.funcConvBoolToStr(ckDocOutConembFile.Checked);
			result.DocOutNotFisFile = clsFunction.funcConvBoolToStr(ckDocOutNotFisFile.Checked);
			result.WorkFlowIdent = clsFunction.funcGetValue(cbWorkFlow.SelectedValue, "");
			// The first matching purpose and type pair sets Description. Pairs not listed, such as
			// SENDER with MLIVRE or BLING, RECEIV with QUESTOR, or an empty type, leave the
			// Description the clone already had.
			if (varProposal.Equals("RECEIV") && varType.Equals("FOLDER"))
			{
				// The receive texts append the value that identifies the source. For example,
				// RECEIV with FTP appends the input folder after funcFixFtpFolder has normalised
				// it.
				result.Description = "Receber XML de " + result.Folder_FolderIn;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("FTP"))
			{
				result.Description = "Receber XML de " + result.Ftp_FolderIn;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("EMAIL"))
			{
				result.Description = "Receber XML de " + result.Email_UserId;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("APIWEB"))
			{
				result.Description = "Receber XML de http://" + result.HttpSrvIn_IPAddress + ":" + result.HttpSrvIn_Port;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("APISOC"))
			{
				result.Description = "Receber XML de " + result.SockSrvIn_IPAddress + ":" + result.SockSrvIn_Port;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("PLUGIN"))
			{
				// The plugin combo's display Text is used here, not the GUID stored in
				// Plugin_Guid.
				result.Description = "Receber XML de " + cbPlugin_Guid.Text;
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("MLIVRE"))
			{
				result.Description = "Receber XML de Mercado Livre";
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("BLING"))
			{
				result.Description = "Receber XML de Bling";
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("OMIE"))
			{
				result.Description = "Receber XML de Omie";
			}
			else if (varProposal.Equals("RECEIV") && varType.Equals("CDRIVE"))
			{
				result.Description = "Receber XML de Cloud Drive";
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("FOLDER"))
			{
				// The send texts append the destination, for example the output folder for FOLDER
				// or the mailbox for EMAIL.
				result.Description = "Enviar XML para " + result.Folder_FolderOut;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("FTP"))
			{
				result.Description = "Enviar XML para " + result.Ftp_FolderOut;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("EMAIL"))
			{
				result.Description = "Enviar XML para " + result.Email_MailBox;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("APIWEB"))
			{
				result.Description = "Enviar XML para " + result.HttpSrvOut_Address;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("APISOC"))
			{
				result.Description = "Enviar XML para " + result.SockSrvOut_IPAddress + ":" + result.SockSrvOut_Port;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("PLUGIN"))
			{
				result.Description = "Enviar XML para " + cbPlugin_Guid.Text;
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("QUESTOR"))
			{
				result.Description = "Enviar XML para Questor SYN";
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("OMIE"))
			{
				result.Description = "Enviar XML para Omie";
			}
			else if (varProposal.Equals("SENDER") && varType.Equals("CDRIVE"))
			{
				result.Description = "Enviar XML para Cloud Drive";
			}
			// An empty name falls back to Description, so with an unmatched pair the Name becomes
			// whatever Description the clone carried.
			result.Name = (clsFunction.IsEmpty(txName.Text) ? result.Description : txName.Text);
			return result;
		}

        /// <summary>
        /// Checks email fields only when the type is EMAIL. pTest true drops the requirement for
        /// stored OAuth user and token, so a connection test can run before they exist; false is
        /// the save check.
        /// </summary>
        private bool funcValidaEmailData(bool pTest)
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			if (!varType.Equals("EMAIL"))
			{
				return true;
			}
			if (clsFunction.IsEmpty(cbEmail_Protocol.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> O Protocolo não foi informado !!!";
			}
			// There are three paths: OAuth 2.0 checked; OAuth public unchecked, which checks
			// servers and credentials; and OAuth public checked without OAuth 2.0, which checks
			// only the protocol above.
			if (ckEmail_OAuth20.Checked)
			{
				if (clsFunction.IsEmpty(txEmail_UrlEndpoint.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> O EndPoint não foi informado !!!";
				}
				if (clsFunction.IsEmpty(txEmail_ClientId.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Client ID não foi informada !!!";
				}
				// At least one scope must be present in _ChannelScopeList.
				if (_ChannelScopeList.Count <= 0) 
				{
					varMsg = varMsg + Environment.NewLine + "--> A Lista de Escopos não foi informada !!!";
				}
				if (varProposal.Equals("SENDER") && clsFunction.IsEmpty(txEmail_From.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> A Caixa de E-mail ( Origem ) não foi informada !!!";
				}
				// The sender address is lower-cased before the test, so the domain is rejected in
				// any letter case.
				if (varProposal.Equals("SENDER") && txEmail_From.Text.ToLower().Contains("@doc.example"))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Email de Origem não pode conter o domínio '@doc.example'. Esse domínio deve ser utilizado apenas para recebimento de e-mails !!!";
				}
				if (varProposal.Equals("SENDER") && clsFunction.IsEmpty(txEmail_MailBox.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> A Caixa de E-mail ( Destinatário ) não foi informada !!!";
				}
				// On a save, both _OAuth20UserName and _OAuth20UserToken must already be filled.
				// The message asks for a connection test to supply them.
				if (!pTest && (clsFunction.IsEmpty(_OAuth20UserName) || clsFunction.IsEmpty(_OAuth20UserToken)))
				{
					varMsg = varMsg + Environment.NewLine + "--> Faça um teste de conexão antes de salvar os dados !!!";
				}
			}
			else if (!ckEmail_OAuthPublic.Checked)
			{
				// Receiving needs the incoming server, port and action after download. A server
				// with "@", such as a full mailbox address, is rejected.
				if (varProposal.Equals("RECEIV"))
				{
					if (clsFunction.IsEmpty(txEmail_ServerIn.Text))
					{
						varMsg = varMsg + Environment.NewLine + "--> O Servidor de Entrada não foi informado !!!";
					}
					if (clsFunction.Contains(txEmail_ServerIn.Text, "@"))
					{
						varMsg = varMsg + Environment.NewLine + "--> O endereço do Servidor de Entrada não deve conter o caractere '@'. Verifique e insira apenas o domínio do servidor (exemplo: imap.seuprovedor.com).";
					}
					if (clsFunction.IsEmpty(txEmail_PortIn.Text))
					{
						varMsg = varMsg + Environment.NewLine + "--> A Porta para o Servidor de Entrada não foi informada !!!";
					}
					if (clsFunction.IsEmpty((string)cbEmail_ActionIn.SelectedValue))
					{
						varMsg = varMsg + Environment.NewLine + "--> A ação após receber os e-mails não foi informada !!!";
					}
				}
				else if (varProposal.Equals("SENDER"))
				{
					// Sending needs the outgoing server, port and recipient mailbox, and the
					// server must not contain "@".
					if (clsFunction.IsEmpty(txEmail_ServerOut.Text))
					{
						varMsg = varMsg + Environment.NewLine + "--> O Servidor de Saída não foi informado !!!";
					}
					if (clsFunction.Contains(txEmail_ServerOut.Text, "@"))
					{
						varMsg = varMsg + Environment.NewLine + "--> O endereço do Servidor de Saída não deve conter o caractere '@'. Verifique e insira apenas o domínio do servidor (exemplo: smtp.seuprovedor.com).";
					}
					if (clsFunction.IsEmpty(txEmail_PortOut.Text))
					{
						varMsg = varMsg + Environment.NewLine + "--> A Porta para o Servidor de Saída não foi informada !!!";
					}
					// The From address is required only when funcIsValidEmail rejects the user id,
					// so a user id that passes that check serves as the sender.
					if (!clsFunction.funcIsValidEmail(txEmail_UserId.Text))
					{
						if (clsFunction.IsEmpty(txEmail_From.Text))
						{
							varMsg = varMsg + Environment.NewLine + "--> O Email de Origem não foi informado !!!";
						}
						if (txEmail_From.Text.ToLower().Contains("@doc.example"))
						{
							varMsg = varMsg + Environment.NewLine + "--> O Email de Origem não pode conter o domínio '@doc.example'. Esse domínio deve ser utilizado apenas para recebimento de e-mails !!!";
						}
					}
					if (clsFunction.IsEmpty(txEmail_MailBox.Text))
					{
						varMsg = varMsg + Environment.NewLine + "--> A Caixa de E-mail ( Destinatário ) não foi informada !!!";
					}
				}
				// User and password are required for both purposes on this path. A sender can get
				// the domain message twice, once for From and once for the user id.
				if (clsFunction.IsEmpty(txEmail_UserId.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Usuário de E-mail não foi informado !!!";
				}
				if (varProposal.Equals("SENDER") && txEmail_UserId.Text.ToLower().Contains("@doc.example"))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Email de Origem não pode conter o domínio '@doc.example'. Esse domínio deve ser utilizado apenas para recebimento de e-mails !!!";
				}
				if (clsFunction.IsEmpty(txEmail_Password.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> A Senha não foi informada !!!";
				}
			}
			// Each message starts with a newline, so all problems appear as separate lines in one
			// box after the heading text.
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only to the FTP type: protocol, server, port, user and password are required
		/// whatever the purpose. The protocol is checked through the combo Text, not SelectedValue.
		/// </summary>
		private bool funcValidaFtpData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			if (!varType.Equals("FTP"))
			{
				return true;
			}
			if (clsFunction.IsEmpty(cbFtp_Protocol.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> O Protocolo não foi informado !!!";
			}
			if (clsFunction.IsEmpty(txFtp_Server.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> O Servidor não foi informado !!!";
			}
			if (clsFunction.IsEmpty(txFtp_Port.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> A Porta não foi informada !!!";
			}
			if (clsFunction.IsEmpty(txFtp_UserId.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> O Usuário não foi informado !!!";
			}
			if (clsFunction.IsEmpty(txFtp_Password.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> A Senha não foi informada !!!";
			}
			// The required folder follows the purpose: input for RECEIV, output for SENDER, and no
			// folder check for an empty purpose.
			if (varProposal.Equals("RECEIV"))
			{
				if (clsFunction.IsEmpty(txFtp_FolderIn.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> Informe o Diretório de Entrada !!!";
				}
			}
			else if (varProposal.Equals("SENDER") && clsFunction.IsEmpty(txFtp_FolderOut.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe o Diretório de Saida !!!";
			}
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs for every type and checks the settings common to all channels: purpose, integration
		/// type, the machine where the channel runs, and the name length.
		/// </summary>
		private bool funcValidaChannelData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			string varMachine = (string)cbMachine.SelectedValue;
			if (clsFunction.IsEmpty(varMachine))
			{
				varMachine = string.Empty;
			}
			if (clsFunction.IsEmpty(varProposal))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe o objetivo do canal !!!";
			}
			if (clsFunction.IsEmpty(varType))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe a meio de integração do canal !!!";
			}
			// Frequency is checked only for receiving channels, matching funcGetFormDataAsync,
			// which stores "0" for other purposes.
			if (varProposal.Equals("RECEIV"))
			{
				if (clsFunction.IsEmpty(txFrequency.Value.ToString()))
				{
					varMsg = varMsg + Environment.NewLine + "--> Informe a frequência de execução do canal !!!";
				}
			}
			if (clsFunction.IsEmpty(varMachine))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe o local que o canal será executado !!!";
			}
			// A name of 199 characters passes and one of 200 is rejected; an empty name passes
			// because Description is used instead.
			if (txName.Text.Length > 199)
			{
				varMsg = varMsg + Environment.NewLine + "--> O nome do canal deve ter menos de 200 caracteres !!!";
			}
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only to the FOLDER type. After the field checks it proves write access to a
		/// network share by copying a file there and deleting it.
		/// </summary>
		private bool funcValidaFolderData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			if (!varType.Equals("FOLDER"))
			{
				return true;
			}
			string varFolder = string.Empty;
			if (varProposal.Equals("RECEIV"))
			{
				if (clsFunction.IsEmpty(txFolder_FolderIn.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> Informe o Diretório de Entrada.";
				}
				else
				{
					// funcGetFolderPath turns the entered path into the folder used for the access
					// test below.
					varFolder = clsFunction.funcGetFolderPath(txFolder_FolderIn.Text);
				}
				if (clsFunction.IsEmpty(clsFunction.funcGetValue(cbFolder_ActionIn.SelectedValue, "")))
				{
					varMsg = varMsg + Environment.NewLine + "--> [Ação após processamento do XML] não informada.";
				}
			}
			else if (varProposal.Equals("SENDER"))
			{
				if (clsFunction.IsEmpty(txFolder_FolderOut.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> Informe o Diretório de Saida.";
				}
				else
				{
					varFolder = clsFunction.funcGetFolderPath(txFolder_FolderOut.Text);
				}
				// When varFeatDynFolder contains "LOCK", any '#' in the output path is refused.
				if (varFeatDynFolder.Contains("LOCK") && txFolder_FolderOut.Text.Contains("#"))
				{
					varMsg = varMsg + Environment.NewLine + "--> A sua versão não permite caminhos dinâmicos.";
				}
			}
			// Field errors are reported before the access test, so the copy is never tried with a
			// missing folder or action.
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The file returned by funcGetFiscalFile is the sample copied into the target folder;
			// only its name is kept for the destination. For example, folder \\srv\share with file
			// name X gives the funcFixFilePath form of \\srv\share\X.
			string fiscalFile = new clsFileManager().funcGetFiscalFile();
			FileInfo fileInfo = new FileInfo(fiscalFile);
			string varDestFile = clsFunction.funcFixFilePath(varFolder + "\\" + fileInfo.Name);
			// The test runs only for paths starting with a backslash and with a user id filled in.
			// Local paths, or shares without a user, are accepted without any access check.
			if (varFolder.StartsWith("\\") && !clsFunction.IsEmpty(txFolder_UserId.Text))
			{
				try
				{
					// The copy and delete happen inside the clsNetworkService using block, which
					// is built from the folder, user and password.
					using (new clsNetworkService(varFolder, txFolder_UserId.Text, txFolder_Password.Text))
					{
						// If the copy succeeds but the delete throws, the test file stays in the
						// folder and the error is still reported.
						File.Copy(fiscalFile, varDestFile);
						File.Delete(varDestFile);
					}
				}
				catch (Exception ex)
				{
					// The exception text is added after the folder line so the user sees the cause
					// reported by the copy or delete.
					varMsg = varMsg + Environment.NewLine + "--> Falha ao testar o acesso ao diretório " + varFolder;
					varMsg = varMsg + Environment.NewLine + "--> " + ex.Message;
				}
			}
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only to the APISOC type: receiving needs the listen address and port, and
		/// sending needs the target address and port.
		/// </summary>
		private bool funcValidaSockSrvData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			string varProposal = (string)cbProposal.SelectedValue;
			if (clsFunction.IsEmpty(varProposal))
			{
				varProposal = string.Empty;
			}
			if (!varType.Equals("APISOC"))
			{
				return true;
			}
			if (varProposal.Equals("RECEIV"))
			{
				if (clsFunction.IsEmpty(cbSockSrvIn_IPAddress.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Servidor não foi informado !!!";
				}
				if (clsFunction.IsEmpty(txSockSrvIn_Port.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> A Porta não foi informada !!!";
				}
			}
			else if (varProposal.Equals("SENDER"))
			{
				if (clsFunction.IsEmpty(txSockSrvOut_IPAddress.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> O Servidor não foi informado !!!";
				}
				if (clsFunction.IsEmpty(txSockSrvOut_Port.Text))
				{
					varMsg = varMsg + Environment.NewLine + "--> A Porta não foi informada !!!";
				}
				// For sending, the same LOCK and '#' rule used by the folder check is applied to
				// txFolder_FolderOut.
				if (varFeatDynFolder.Contains("LOCK") && txFolder_FolderOut.Text.Contains("#"))
				{
					varMsg = varMsg + Environment.NewLine + "--> A sua versão não permite caminhos dinâmicos.";
				}
			}
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only to the PLUGIN type and checks just that a plugin is shown in the combo; the
		/// purpose is not read.
		/// </summary>
		private bool funcValidaPluginData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			if (!varType.Equals("PLUGIN"))
			{
				return true;
			}
			if (clsFunction.IsEmpty(cbPlugin_Guid.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe a extensão para entrega dos arquivos !!!";
			}
			if(!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
        }

		/// <summary>
		/// Compared through IsEqual rather than Equals, and for the QUESTOR type it requires only
		/// the identification textbox.
		/// </summary>
		private bool funcValidaQuestorData()
		{
			string varMsg = string.Empty;
			string varType = (string)cbTypeInt.SelectedValue;
			if (clsFunction.IsEmpty(varType))
			{
				varType = string.Empty;
			}
			if (!clsFunction.IsEqual(varType, "QUESTOR"))
			{
				return true;
			}
			if (clsFunction.IsEmpty(txQuestorIdent.Text))
			{
				varMsg = varMsg + Environment.NewLine + "--> Informe O CNPJ ou CPF com licença do Questor Fiscal !!!";
			}
			if (!clsFunction.IsEmpty(varMsg))
			{
				MessageBox.Show("Confirme os dados do Canal antes de continuar" + varMsg, "Operação Cancelada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

    }
}
