using System;

namespace data.fiscal.io
{
    /// <summary>
    /// Progress of a long database action: step TaskPoint of TaskCount.
    /// </summary>
    public class EventDataBaseEventArgs : EventArgs
    {
        public string RetMessage { get; set; }
        public int TaskPoint { get; set; }
        public int TaskCount { get; set; }
    }
}
