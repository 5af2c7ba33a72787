/*
 * Data access for SoftError rows, entirely through inherited clsAbsData members.
 */
namespace data.fiscal.io
{
    public class clsDataSoftError : clsAbsData<SoftError>
    {
    }
}
