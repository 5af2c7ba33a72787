/*
 * Groups an untyped document, item list and events, plus linked documents of the same shape that
 * carry no links of their own.
 */
using System.Collections.Generic;

namespace plugin.fiscal.io
{
    public class clsDocScope
    {
        public object Document { get; set; }
        public object ItemList { get; set; }
        public object Event { get; set; }
        public object Event790700 { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<clsDocScopeLink> Links { get; set; } = new List<clsDocScopeLink>();
    }

    public class clsDocScopeLink
    {
        public object Document { get; set; }
        public object ItemList { get; set; }
        public object Event { get; set; }
        public object Event790700 { get; set; }
    }
}
