/*
 * Delegate for fiscal-change handlers, which return a bool result.
 */
namespace plugin.fiscal.io
{
    public delegate bool EventOnFiscalChangedHandler(object sender, EventOnFiscalChangedEventArgs e);
}
