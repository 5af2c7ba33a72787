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
        public string InstallId { get; set; }
        public string DateModified { get; set; }
        public string DbaType { get; set; }
        public string DbaServer { get; set; }
        public string DbaPort { get; set; }
        public string DbaName { get; set; }
        public string DbaUserId { get; set; }
        public string DbaPassword { get; set; }
        public string DbaFileStore { get; set; }
        public string BackupActive { get; set; }

        /// <summary>
        /// Keeps the database of a connection model (its password already encrypted).
        /// </summary>
        public void funcSetDbaData(DbaConStrModel pModel)
        {
            DbaType = pModel.DbaType;
            DbaServer = pModel.DbaServer;
            DbaPort = pModel.DbaPort;
            DbaName = pModel.DbaName;
            DbaUserId = pModel.DbaUserId;
            DbaPassword = pModel.DbaPassword;
        }
    }
}
