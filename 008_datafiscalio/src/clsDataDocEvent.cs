namespace data.fiscal.io
{
    public class clsDataDocEvent : clsAbsData<DocEvent>
    {
    }
}
