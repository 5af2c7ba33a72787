// Stand-in for the maker's feature plans and marketing banners: the features it sells, their type
// for a customer without a paid plan (locked), and the popup banners of its campaigns, each offered
// once per feature.
using System;
using System.Collections.Generic;

namespace vendor
{
    public class clsFeatureRoutes
    {
        private class clsFeature
        {
            public string Name;
            public string Desc;
            public string Plan;
            public string Price;
        }

        private static readonly Dictionary<string, clsFeature> _Features = new Dictionary<string, clsFeature>(StringComparer.OrdinalIgnoreCase)
        {
            { "SUPPORT-PRIORITY", new clsFeature { Name = "Suporte prioritário", Desc = "Atendimento técnico com prioridade.", Plan = "PRO", Price = "49.90" } },
            { "ACCESS-MANAGER", new clsFeature { Name = "Controle de acesso", Desc = "Permissões por usuário e rotina.", Plan = "PRO", Price = "29.90" } },
            { "CHANGE-MANAGER", new clsFeature { Name = "Histórico de alterações", Desc = "Quem alterou cada canal e quando.", Plan = "PRO", Price = "19.90" } },
            { "INTEG-QUESTOR", new clsFeature { Name = "Integração Questor", Desc = "Envio dos documentos ao Questor.", Plan = "ENTERPRISE", Price = "99.90" } },
            { "INTEG-OMIE", new clsFeature { Name = "Integração Omie", Desc = "Envio dos documentos ao Omie.", Plan = "ENTERPRISE", Price = "99.90" } },
            { "INTEG-MERCADOLIVRE", new clsFeature { Name = "Integração Mercado Livre", Desc = "Notas das vendas do marketplace.", Plan = "ENTERPRISE", Price = "79.90" } },
            { "INTEG-BLING", new clsFeature { Name = "Integração Bling", Desc = "Notas do ERP Bling.", Plan = "ENTERPRISE", Price = "79.90" } },
            { "INTEG-CLOUDDRIVE", new clsFeature { Name = "Armazenamento em nuvem", Desc = "Cópia dos XML no seu drive.", Plan = "PRO", Price = "39.90" } },
            { "XML-JURIDIC-VALIDATION", new clsFeature { Name = "Validade jurídica do XML", Desc = "Confere a assinatura e o protocolo.", Plan = "PRO", Price = "29.90" } },
            { "INTEG-EVENT-FILTER", new clsFeature { Name = "Filtro de eventos", Desc = "Escolha os eventos enviados.", Plan = "PRO", Price = "9.90" } },
            { "CHANNEL-ADV-FILTER", new clsFeature { Name = "Filtro avançado de canais", Desc = "Fluxos de trabalho nos canais.", Plan = "PRO", Price = "19.90" } },
            { "FISCAL-CONNECT", new clsFeature { Name = "Fiscal Connect", Desc = "Reenvio aos sistemas externos.", Plan = "ENTERPRISE", Price = "149.90" } },
            { "SCANDOC-NFSE-IN", new clsFeature { Name = "NFS-e Nacional", Desc = "Busca das NFS-e recebidas.", Plan = "PRO", Price = "39.90" } },
            { "SCANDOC-CFE-OUT", new clsFeature { Name = "CF-e SAT", Desc = "Cupons fiscais emitidos.", Plan = "PRO", Price = "29.90" } }
        };

        // Campaign banners: feature -> banner id; the banners by id.
        private static readonly Dictionary<string, string> _Campaigns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "INTEG-CLOUDDRIVE", "BNR-CLOUD-01" }
        };

        private static readonly Dictionary<string, string[]> _Banners = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "BNR-CLOUD-01", new[] { "Seus XML na nuvem", "Guarde uma cópia de cada documento no seu drive, sem esforço.", "sales/feature/INTEG-CLOUDDRIVE" } }
        };

        // The customer's paid plans: none (unpaid customer).
        private readonly HashSet<string> _PaidPlans = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _BannersShown = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void funcRegister(clsVendorServer pServer)
        {
            pServer.Routes["GET v1/feature/"] = funcFeature;
            pServer.Routes["GET v1/mkt/banner/popup/"] = funcPopup;
            pServer.Routes["GET v1/mkt/banner/"] = funcBanner;
        }

        private clsVendorAnswer funcFeature(clsVendorRequest pRequest)
        {
            string varId = pRequest.Arg.Trim('/');
            clsFeature varFeature;
            if (!_Features.TryGetValue(varId, out varFeature))
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "recurso desconhecido: " + varId }, 404);

            return clsVendorAnswer.funcJson(new
            {
                featextid = varId,
                featname = varFeature.Name,
                featdesc = varFeature.Desc,
                featplan = varFeature.Plan,
                featprice = varFeature.Price,
                feattype = _PaidPlans.Contains(varFeature.Plan) ? "PAYED" : "PAYED-LOCK"
            });
        }

        private clsVendorAnswer funcPopup(clsVendorRequest pRequest)
        {
            string varId = pRequest.Arg.Trim('/');
            string varBannerId;
            lock (_BannersShown)
            {
                if (!_Campaigns.TryGetValue(varId, out varBannerId) || !_BannersShown.Add(varId))
                    return clsVendorAnswer.funcJson(new { result = "ERROR", message = "nenhum banner para " + varId }, 404);
            }
            return funcBannerJson(varBannerId);
        }

        private clsVendorAnswer funcBanner(clsVendorRequest pRequest)
        {
            string varId = pRequest.Arg.Trim('/');
            if (!_Banners.ContainsKey(varId))
                return clsVendorAnswer.funcJson(new { result = "ERROR", message = "banner desconhecido: " + varId }, 404);
            return funcBannerJson(varId);
        }

        private static clsVendorAnswer funcBannerJson(string pBannerId)
        {
            string[] varBanner = _Banners[pBannerId];
            return clsVendorAnswer.funcJson(new { mbBannerId = pBannerId, mbTitle = varBanner[0], mbText = varBanner[1], mbLinkUrl = varBanner[2] });
        }
    }
}
