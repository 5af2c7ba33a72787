/*
 * Delegate for inbound channel content; handlers return a clsRetFunc result.
 */
namespace plugin.fiscal.io
{
    public delegate clsRetFunc EventSetChannelInHandler(object sender, EventSetChannelInEventArgs e);
}
