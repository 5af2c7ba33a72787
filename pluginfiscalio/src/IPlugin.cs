/*
 * Defines the plugin contract: identity, icon and buttons; five events the plugin raises so
 * subscribers can get or set parameters, handle fiscal or tag changes and take inbound channel
 * XML; and channel sender, channel receiver and task entry points, each paired with a capability
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace plugin.fiscal.io
{
    public interface IPlugin
    {
        string Guid { get; }
        string Name { get; }
        Bitmap Icon { get; }
        List<IButton> ButtonList { get; }

        event EventOnFiscalChangedHandler EventOnFiscalChanged;
        event EventOnTagChangedHandler EventOnTagChanged;
        event EventGetParameterHandler EventGetParameter;
        event EventSetParameterHandler EventSetParameter;
        event EventSetChannelInHandler EventSetChannelIn;

        bool IsChannelSender { get; }
        bool IsChannelReceiver { get; }
        clsRetFunc funcExecuteChannelSender(clsDocScope pclsScope, string pFilePath, string pFileType);
        clsRetFunc funcExecuteChannelReceiver(string pChannel);

        bool IsTaskEnabled { get; }
        int TaskFrequency { get; }
        clsRetFunc funcExecuteTask();
    }
}
