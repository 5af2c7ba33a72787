/*
 * Carries the parameter name and a Global scope flag for a parameter lookup.
 */
using System;

namespace plugin.fiscal.io
{
    public class EventGetParameterEventArgs : EventArgs
    {
        public string Param { get; set; }
        public bool Global { get; set; }
    }
}
