using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The plan of this install: paid while the maker's licence service grants its licence.
    /// </summary>
    public class clsSoftwareService
    {
        /// <summary>
        /// True when the licence (LICENSE-STATUS, as clsMetricService stored it) is granted;
        /// without pUseBuffer, or with nothing stored, the licence service is asked first.
        /// </summary>
        public async Task<bool> funcHasPayedPlanAsync(object pclsSoftware, bool pUseBuffer)
        {
            clsDataParameter varclsDataParam = new clsDataParameter();
            string varStatus = await varclsDataParam.funcGetAsync("LICENSE-STATUS", false, true, false);
            if (!pUseBuffer || clsFunction.IsEmpty(varStatus))
            {
                await new clsMetricService().funcSyncAsync(false);
                varStatus = await varclsDataParam.funcGetAsync("LICENSE-STATUS", false, true, false);
            }
            return clsFunction.IsEqual(varStatus, clsMetricService.consLicenseOk, true);
        }
    }
}
