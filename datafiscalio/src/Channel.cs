/*
 * One row of gen_channel, keyed by ID. It holds a channel's settings as strings, grouped by prefix
 * for each way documents travel, followed by per-document-type switches and output options.
 * GetClone gives an independent copy for editing.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace data.fiscal.io
{
    /// <summary>
    /// A channel that sends or receives documents.
    /// </summary>
    [Table("gen_channel")]
    public class Channel
    {
        /// <summary>
        /// The [Key] attribute marks ID as the only key column of gen_channel.
        /// </summary>
        [Key]
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Proposal { get; set; }
        /// <summary>
        /// Every group of settings below is present on every channel, whatever its TypeInt; this
        /// class does not check which of them are filled.
        /// </summary>
        public string TypeInt { get; set; }
        public string Frequency { get; set; }
        public string Machine { get; set; }
        public string RunOnServer { get; set; }
        public string IsAutoCreated { get; set; }
        public string Trace_Active { get; set; }
        public string WorkFlowIdent { get; set; }
        public string ForAllCompanies { get; set; }
        public string FiscalConnect { get; set; }
        public string Folder_FolderIn { get; set; }
        public string Folder_FolderOut { get; set; }
        public string Folder_SubDirIn { get; set; }
        public string Folder_ActionIn { get; set; }
        public string Folder_RCopyFull { get; set; }
        public string Folder_PointInit { get; set; }
        public string Folder_UserId { get; set; }
        /// <summary>
        /// Passwords, tokens and secrets of the channel are plain string properties here; this
        /// class neither encrypts nor decrypts them.
        /// </summary>
        public string Folder_Password { get; set; }
        public string Ftp_Protocol { get; set; }
        public string Ftp_Server { get; set; }
        /// <summary>
        /// Ports, hours and similar numbers are strings as well. Turning them into numbers, and
        /// dealing with an empty value, is left to the code that reads them.
        /// </summary>
        public string Ftp_Port { get; set; }
        public string Ftp_Ssl { get; set; }
        public string Ftp_Tls { get; set; }
        public string Ftp_UserId { get; set; }
        public string Ftp_Password { get; set; }
        public string Ftp_FolderOut { get; set; }
        public string Ftp_FolderIn { get; set; }
        public string Ftp_ActionIn { get; set; }
        public string Ftp_RCopyFull { get; set; }
        public string HttpSrvIn_IPAddress { get; set; }
        public string HttpSrvIn_Port { get; set; }
        public string HttpSrvOut_Address { get; set; }
        public string SockSrvIn_IPAddress { get; set; }
        public string SockSrvIn_Port { get; set; }
        public string SockSrvOut_IPAddress { get; set; }
        public string SockSrvOut_Port { get; set; }
        public string Email_Protocol { get; set; }
        public string Email_ServerIn { get; set; }
        public string Email_PortIn { get; set; }
        public string Email_SslIn { get; set; }
        public string Email_TlsIn { get; set; }
        public string Email_ServerOut { get; set; }
        public string Email_PortOut { get; set; }
        public string Email_SslOut { get; set; }
        public string Email_TlsOut { get; set; }
        public string Email_UserId { get; set; }
        public string Email_From { get; set; }
        public string Email_Password { get; set; }
        public string Email_MailBox { get; set; }
        public string Email_Subject { get; set; }
        public string Email_OAuth20 { get; set; }
        public string Email_OAuthPublic { get; set; }
        public string Email_ActionIn { get; set; }
        public string UrlEndpoint { get; set; }
        public string ClientId { get; set; }
        public string TenantId { get; set; }
        public string Plugin_Guid { get; set; }
        public string Questor_Ident { get; set; }
        public string OmieAppKey { get; set; }
        public string OmieAppSecret { get; set; }
        public string MLivreEmail { get; set; }
        public string MLivreUrlQuery { get; set; }
        public string MLivreUserId { get; set; }
        public string MLivreToken { get; set; }
        public string BlingEmail { get; set; }
        public string BlingToken { get; set; }
        public string CloudDriveOAuthType { get; set; }
        public string CloudDriveClientId { get; set; }
        public string CloudDriveTenantId { get; set; }
        public string CloudDriveUserIdent { get; set; }
        public string CloudDriveFolderIn { get; set; }
        public string CloudDriveSubDirIn { get; set; }
        public string CloudDriveFolderOut { get; set; }
        public string CloudDriveActionIn { get; set; }
        /// <summary>
        /// The document-type switches from here on are strings too; this class defines no true or
        /// false value for them.
        /// </summary>
        public string NFeDoc { get; set; }
        public string NFeDocTom { get; set; }
        public string NFeDocTer { get; set; }
        public string NFeDist { get; set; }
        public string NFeEvt { get; set; }
        public string NFCeDoc { get; set; }
        public string NFCeEvt { get; set; }
        public string CFeSatDoc { get; set; }
        public string CFeSatEvt { get; set; }
        public string CTeDoc { get; set; }
        public string CTeDocTom { get; set; }
        public string CTeDocTer { get; set; }
        public string CTeEvt { get; set; }
        public string NFSeDoc { get; set; }
        public string NFSeEvt { get; set; }
        public string MDFeDoc { get; set; }
        public string MDFeEvt { get; set; }
        public string DocIn { get; set; }
        public string DocOut { get; set; }
        public string EventFilter { get; set; }
        public string EventIfDocHasXML { get; set; }
        public string DocOutOnlyValid { get; set; }
        public string DocOutQuarHours { get; set; }
        public string DocInXmlJurVal { get; set; }
        public string DocInNoValDown { get; set; }
        public string DocInValdQuery { get; set; }
        public string DocInTagValue { get; set; }
        public string DocInTagReplc { get; set; }
        public string DocOutFisXmlFile { get; set; }
        public string DocOutFisPdfFile { get; set; }
        public string DocOutConembFile { get; set; }
        public string DocOutNotFisFile { get; set; }
        // Name masks of the CONEMB and NOTFIS files (frmChannelFileMask).
        public string DocOutConembMask { get; set; }
        public string DocOutNotFisMask { get; set; }

        /// <summary>
        /// MemberwiseClone copies every property. Since all of them are strings, changing the
        /// clone's values never changes the original channel.
        /// </summary>
        public Channel GetClone()
        {
            return (Channel)MemberwiseClone();
        }
    }
}
