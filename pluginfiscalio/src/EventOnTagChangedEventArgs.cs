/*
 * Carries a tag and a document note for a Filial and Chave pair, each with its own Set flag.
 */
using System;

namespace plugin.fiscal.io
{
    public class EventOnTagChangedEventArgs : EventArgs
    {
        public string Filial { get; set; }
        public string Chave { get; set; }
        public string Tag { get; set; }
        public bool SetTag { get; set; }
        public string DocNote { get; set; }
        public bool SetDocNote { get; set; }
    }
}
