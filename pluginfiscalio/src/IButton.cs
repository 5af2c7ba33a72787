/*
 * A plugin action with identity, icon and tab list, and execute overloads taking an untyped
 * document list and, in one overload, a reference list.
 */
using System.Collections.Generic;
using System.Drawing;

namespace plugin.fiscal.io
{
    public interface IButton
    {
        string ibGuid { get; }
        string ibName { get; }
        Bitmap ibIcon { get; }
        bool funcExecute(object pDocList);
        bool funcExecute(object pDocList, object pRefList);

        List<string> ibTabList { get; }
    }
}
