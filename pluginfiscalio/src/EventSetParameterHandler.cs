/*
 * Delegate for setting a parameter; handlers return a bool result.
 */
namespace plugin.fiscal.io
{
    public delegate bool EventSetParameterHandler(object sender, EventSetParameterEventArgs e);
}
