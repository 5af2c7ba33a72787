/*
 * Carries a parameter name, its new string value and a Global scope flag.
 */
using System;

namespace plugin.fiscal.io
{
    public class EventSetParameterEventArgs : EventArgs
    {
        public string Param { get; set; }
        public string Value { get; set; }
        public bool Global { get; set; }
    }
}
