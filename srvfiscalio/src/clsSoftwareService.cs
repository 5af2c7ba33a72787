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
        /// True only when the licence service, asked in this call, grants the licence; a stored
        /// LICENSE-STATUS of OK is never trusted. With pUseBuffer a stored refusal is false
        /// without asking; without an answer the licence is not granted.
        /// </summary>
        public async Task<bool> funcHasPayedPlanAsync(object pclsSoftware, bool pUseBuffer)
        {
            clsDataParameter varclsDataParam = new clsDataParameter();
            string varStatus = await varclsDataParam.funcGetAsync("LICENSE-STATUS", false, true, false);
            bool varAnswered = false;
            if (!pUseBuffer || clsFunction.IsEmpty(varStatus) || clsFunction.IsEqual(varStatus, clsMetricService.consLicenseOk, true))
            {
                varAnswered = (await new clsMetricService().funcSyncAsync(false)).ActionDone;
                varStatus = await varclsDataParam.funcGetAsync("LICENSE-STATUS", false, true, false);
            }
            return varAnswered && clsFunction.IsEqual(varStatus, clsMetricService.consLicenseOk, true);
        }
    }
}
