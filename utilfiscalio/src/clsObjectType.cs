/*
 * Pairs a name and a text value with an arbitrary object.
 */
using System;

namespace util.fiscal.io
{
    public class clsObjectType
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public Object Object { get; set; }
    }
}
