/*
 * Delegate for parameter lookups; the handler returns the value as a string.
 */
namespace plugin.fiscal.io
{
    public delegate string EventGetParameterHandler(object sender, EventGetParameterEventArgs e);
}
