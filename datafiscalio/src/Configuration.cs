/*
 * One row of program settings identified by ID: the database connection, backup and start-up
 * flags, proxy settings, and display and query options, all held as strings. funcSetDbaData fills
 * the database part from a connection model.
 */
using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// The settings of one user of the program (ID); the first one is the install's default.
    /// </summary>
    public class Configuration
    {
        [Key]
        public string ID { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string InstallId { get; set; }
        public string DateModified { get; set; }
        public string DbaType { get; set; }
        public string DbaServer { get; set; }
        public string DbaPort { get; set; }
        public string DbaName { get; set; }
        public string DbaUserId { get; set; }
        /// <summary>
        /// Whatever form DbaPassword is given in, this class stores it unchanged.
        /// </summary>
        public string DbaPassword { get; set; }
        public string DbaFileStore { get; set; }
        public string BackupActive { get; set; }
        public string NotAutoStartup { get; set; }
        // frmConfig: proxy (password encrypted) and the options of the user
        public string ProxyAddress { get; set; }
        public string ProxyPort { get; set; }
        public string ProxyUserId { get; set; }
        public string ProxyPassword { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyNotForLocal { get; set; }
        public string ProxyNotWin { get; set; }
        public string InfoAddXmlNFe { get; set; }
        public string ShowRepSum { get; set; }
        public string SearchTermCounter { get; set; }
        public string RoundQtd { get; set; }
        public string RoundValue { get; set; }
        public string NotFilterByClick { get; set; }
        public string NotAutAddFilial { get; set; }
        public string NotShowFirstAct { get; set; }
        public string FilialDefault { get; set; }
        public string ComplementaryPdf { get; set; }
        public string ShowRegFields { get; set; }
        public string UnitValueType { get; set; }
        public string DisableReportOrderBy { get; set; }
        public string ViewerPDFType { get; set; }
        public string EmitDocInb { get; set; }
        /// <summary>
        /// Query limits are kept as strings; parsing them into numbers is left to their readers.
        /// </summary>
        public string DbaQueryLimit { get; set; }
        public string DbaQueryDtInt { get; set; }

        /// <summary>
        /// Keeps the database of a connection model (its password already encrypted).
        /// </summary>
        public void funcSetDbaData(DbaConStrModel pModel)
        {
            // Copies only type, server, port, name, user and password. DbaFileStore and every
            // other setting keep their current values, and pModel must not be null.
            DbaType = pModel.DbaType;
            DbaServer = pModel.DbaServer;
            DbaPort = pModel.DbaPort;
            DbaName = pModel.DbaName;
            DbaUserId = pModel.DbaUserId;
            DbaPassword = pModel.DbaPassword;
        }
    }
}
