using System;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    public partial class clsWorkProcService
    {
        /// <summary>
        /// True when some service of the type ("Server"/"Local") is registered; with pOnThisMachine,
        /// one of this machine.
        /// </summary>
        private static async Task<bool> funcHasWorkProcAsync(string pSrvType, bool pOnThisMachine)
        {
            return (await new clsDataWorkProc().funcGetListByTypeAsync(pSrvType))
                .Any(r => !pOnThisMachine || clsFunction.IsEqual(r.SrvName, Environment.MachineName, true));
        }

        public Task<bool> funcHasFiscalServerAsync() { return funcHasWorkProcAsync("Server", false); }
        public Task<bool> funcIsFiscalServerAsync() { return funcHasWorkProcAsync("Server", true); }
        public Task<bool> funcHasFiscalLocalAsync() { return funcHasWorkProcAsync("Local", false); }
        public Task<bool> funcIsFiscalLocalAsync() { return funcHasWorkProcAsync("Local", true); }
    }
}
