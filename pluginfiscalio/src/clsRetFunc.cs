/*
 * Function result with type, number and message strings; derives from EventArgs.
 */
using System;

namespace plugin.fiscal.io
{
    public class clsRetFunc : EventArgs
    {
        public string Type { get; set; }
        public string Number { get; set; }
        public string Message { get; set; }
    }
}
