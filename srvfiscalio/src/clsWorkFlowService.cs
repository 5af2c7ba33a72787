using System.Threading.Tasks;
using data.fiscal.io;

namespace srv.fiscal.io
{
    public class clsWorkFlowService
    {
        /// <summary>
        /// Drops the cached work flows.
        /// </summary>
        public Task funcResetBufferAsync()
        {
            return new clsDataWorkFlow().funcResetBufferAsync();
        }
    }
}
