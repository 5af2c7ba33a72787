/*
 * Data access for ComexDeadLine rows, entirely through inherited clsAbsData members.
 */
namespace data.fiscal.io
{
    public class clsDataComexDeadLine : clsAbsData<ComexDeadLine>
    {
    }
}
