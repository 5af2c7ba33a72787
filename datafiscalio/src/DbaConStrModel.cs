/*
 * Describes one database connection: its identity and label, the parts a connection string is
 * built from, and the built string itself.
 */
namespace data.fiscal.io
{
    /// <summary>
    /// One database connection of this machine. DbaConStr is kept encrypted (clsSecurity).
    /// </summary>
    public class DbaConStrModel
    {
        public string DbaGuid { get; set; }
        public string DbaDesc { get; set; }
        public string DbaType { get; set; }
        public string DbaServer { get; set; }
        public string DbaService { get; set; }
        public string DbaPort { get; set; }
        public string DbaUserId { get; set; }
        public string DbaPassword { get; set; }
        public string DbaName { get; set; }
        public string DbaAddStr { get; set; }
        public string DbaConStr { get; set; }
        public string DbaFileStore { get; set; }

        public object GetClone()
        {
            // Returns a shallow copy typed as object, so callers cast it back. All members are
            // strings, so the copy can be edited on its own.
            return MemberwiseClone();
        }
    }
}
