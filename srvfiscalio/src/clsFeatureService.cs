using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using data.fiscal.io;
using Newtonsoft.Json.Linq;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The features of the maker's plans: their type as the web service tells it for this install
    /// ("LOCK" in it while no paid plan covers the feature), kept in the Feature table.
    /// </summary>
    public class clsFeatureService
    {
        #region [CONSTANTS]
        public const string consSupportPriority = "SUPPORT-PRIORITY";
        public const string consAccessManager = "ACCESS-MANAGER";
        public const string consChangeManager = "CHANGE-MANAGER";
        public const string consFeatQuestor = "INTEG-QUESTOR";
        public const string consFeatOmie = "INTEG-OMIE";
        public const string consFeatMercLivre = "INTEG-MERCADOLIVRE";
        public const string consFeatBling = "INTEG-BLING";
        public const string consFeatCloudDrive = "INTEG-CLOUDDRIVE";
        public const string consFeatXmlJuridicValidation = "XML-JURIDIC-VALIDATION";
        public const string consFeatIntegEventFilter = "INTEG-EVENT-FILTER";
        public const string consFeatChannelAdvFilter = "CHANNEL-ADV-FILTER";
        public const string consFeatFiscalConnect = "FISCAL-CONNECT";
        public const string consFeatScanDocNFSeIn = "SCANDOC-NFSE-IN";
        public const string consFeatScanDocCFeOut = "SCANDOC-CFE-OUT";
        private const string consFeatLock = "LOCK";
        #endregion

        private static readonly ConcurrentDictionary<string, string> _FeatTypeList = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The type of the feature. The service's answer is stored (an unknown feature is removed);
        /// without an answer the feature is locked, whatever type is stored. pUseBuffer takes
        /// the type already read by this process.
        /// </summary>
        public async Task<string> funcGetFeatTypeAsync(string pFeatExtId, bool pUseBuffer = false)
        {
            if (clsFunction.IsEmpty(pFeatExtId)) return consFeatLock;

            string varFeatType;
            if (pUseBuffer && _FeatTypeList.TryGetValue(pFeatExtId, out varFeatType)) return varFeatType;

            clsDataFeature varclsDataFeature = new clsDataFeature();
            Feature varclsStored = await varclsDataFeature.funcGetItemByExtIdAsync(pFeatExtId);
            varFeatType = consFeatLock;
            try
            {
                JObject varJson = await clsSrvGeral.funcApiGetAsync("v1/feature/" + Uri.EscapeDataString(pFeatExtId));
                if (varJson == null)
                {
                    if (varclsStored != null) await varclsDataFeature.funcDeleteAsync(varclsStored);
                }
                else
                {
                    Feature varclsFeature = new Feature
                    {
                        FeatExtId = pFeatExtId,
                        FeatName = (string)varJson["featname"],
                        FeatDesc = (string)varJson["featdesc"],
                        FeatPlan = (string)varJson["featplan"],
                        FeatPrice = (string)varJson["featprice"],
                        FeatType = clsFunction.funcGetValue((string)varJson["feattype"], consFeatLock)
                    };
                    if (varclsStored == null) await varclsDataFeature.funcInsertAsync(varclsFeature);
                    else await varclsDataFeature.funcUpdateAsync(varclsFeature);
                    varFeatType = varclsFeature.FeatType;
                }
            }
            catch (Exception)
            {
                // sem resposta do serviço: a funcionalidade fica bloqueada
            }

            _FeatTypeList[pFeatExtId] = varFeatType;
            return varFeatType;
        }
    }
}
