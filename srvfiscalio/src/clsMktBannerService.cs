using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace srv.fiscal.io
{
    /// <summary>
    /// A marketing banner of the maker's web service.
    /// </summary>
    public class MktBanner
    {
        public string mbBannerId { get; set; }
        public string mbTitle { get; set; }
        public string mbText { get; set; }
        public string mbLinkUrl { get; set; }
    }

    /// <summary>
    /// The maker's marketing banners (popups offered instead of a sales screen).
    /// </summary>
    public class clsMktBannerService
    {
        /// <summary>
        /// The popup the service offers for the feature now, or null (none, or no answer).
        /// </summary>
        public async Task<MktBanner> funcGetPopupToShowForFeatureAsync(string pFeatExtId)
        {
            return await funcGetAsync("v1/mkt/banner/popup/" + Uri.EscapeDataString(pFeatExtId ?? string.Empty));
        }

        /// <summary>
        /// The banner of the id, or null.
        /// </summary>
        public async Task<MktBanner> funcGetBannerAsync(string pBannerId)
        {
            return await funcGetAsync("v1/mkt/banner/" + Uri.EscapeDataString(pBannerId ?? string.Empty));
        }

        private static async Task<MktBanner> funcGetAsync(string pApiPath)
        {
            try
            {
                JObject varJson = await clsSrvGeral.funcApiGetAsync(pApiPath);
                return varJson?.ToObject<MktBanner>();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
