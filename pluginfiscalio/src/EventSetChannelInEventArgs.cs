/*
 * Carries a channel name and its XML content as a string.
 */
using System;

namespace plugin.fiscal.io
{
    public class EventSetChannelInEventArgs : EventArgs
    {
        public string Channel { get; set; }
        public string XmlContent { get; set; }
    }
}
