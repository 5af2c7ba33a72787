using util.fiscal.io;

namespace manager.fiscal.io
{
    /// <summary>
    /// What a BackgroundWorker reports to its screen: the row of the step list, its text and icon,
    /// and the result so far.
    /// </summary>
    public class clsObjWorker
    {
        public clsReturn ObjclsReturn { get; set; }
        public int ObjListIndex { get; set; }
        public int ObjImgIndex { get; set; }
        public string ObjMessage { get; set; }
    }
}
