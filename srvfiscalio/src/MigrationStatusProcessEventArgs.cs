using System;

namespace srv.fiscal.io
{
    /// <summary>
    /// Progress of a table copy (clsTableMigration): the text and the row of the step list.
    /// </summary>
    public class MigrationStatusProcessEventArgs : EventArgs
    {
        public string Message { get; set; }
        public int ObjIndex { get; set; }
    }
}
