/*
 * Data access for Plugin rows, entirely through inherited clsAbsData members.
 */
namespace data.fiscal.io
{
    public class clsDataPlugin : clsAbsData<Plugin>
    {
    }
}
