using System.Collections.Generic;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The lists of the channel screens.
    /// </summary>
    public static partial class clsSrvGeral
    {
        /// <summary>
        /// The media of a channel for its proposal: marketplaces only receive, Questor only
        /// receives what is sent to it.
        /// </summary>
        public static List<clsObjectType> funcGetChannelTypeList(string pProposal)
        {
            bool varSender = clsFunction.IsEqual(pProposal, "SENDER");
            List<clsObjectType> varList = new List<clsObjectType>
            {
                new clsObjectType { Value = "FOLDER", Name = "Diretório" },
                new clsObjectType { Value = "FTP", Name = "FTP" },
                new clsObjectType { Value = "EMAIL", Name = "E-mail" },
                new clsObjectType { Value = "APIWEB", Name = "API Web (HTTP)" },
                new clsObjectType { Value = "APISOC", Name = "API Socket" },
                new clsObjectType { Value = "PLUGIN", Name = "Plugin" }
            };
            if (varSender) varList.Add(new clsObjectType { Value = "QUESTOR", Name = "Questor" });
            varList.Add(new clsObjectType { Value = "OMIE", Name = "Omie" });
            if (!varSender)
            {
                varList.Add(new clsObjectType { Value = "MLIVRE", Name = "Mercado Livre" });
                varList.Add(new clsObjectType { Value = "BLING", Name = "Bling" });
            }
            varList.Add(new clsObjectType { Value = "CDRIVE", Name = "Cloud Drive" });
            return varList;
        }
    }
}
