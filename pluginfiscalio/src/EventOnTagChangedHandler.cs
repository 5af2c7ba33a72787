/*
 * Delegate for tag-change handlers, which return a bool result.
 */
namespace plugin.fiscal.io
{
    public delegate bool EventOnTagChangedHandler(object sender, EventOnTagChangedEventArgs e);
}
