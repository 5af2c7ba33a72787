using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// Code tables of the electronic documents: manifest events, freight mode, document type.
    /// (Namespace srv.fiscal.io: the audit and frmConfig import only that one.)
    /// </summary>
    public class clsDFeCodes
    {
        #region [MANIFEST]

        // Event types of the recipient's manifest (NF-e) and of the taker's disagreement (CT-e).
        public const string consNFeConfirm = "210200";
        public const string consNFeAware = "210210";
        public const string consNFeUnknow = "210220";
        public const string consNFeDisagree = "210240";
        public const string consCTeDisagree = "610110";
        public const string consCancel = "110111";

        public bool IsNFeDisagree(string pManifCode) { return clsFunction.IsEqual(pManifCode, consNFeDisagree); }
        public bool IsNFeUnknow(string pManifCode) { return clsFunction.IsEqual(pManifCode, consNFeUnknow); }
        public bool IsCTeDisagree(string pManifCode) { return clsFunction.IsEqual(pManifCode, consCTeDisagree); }

        public bool IsManifest(string pTpEvento)
        {
            return clsFunction.IsEqual(pTpEvento, consNFeConfirm, consNFeAware, consNFeUnknow, consNFeDisagree, consCTeDisagree);
        }

        #endregion

        #region [DESCRIPTIONS]

        /// <summary>
        /// The text of the freight mode (modFrete of NF-e/NFC-e, IND_FRT of the books).
        /// </summary>
        public string funcGetNFeModFrete(string pModel, string pModFrete)
        {
            switch (clsFunction.funcGetValue(pModFrete).Trim())
            {
                case "0": return "Contratação do Frete por conta do Remetente (CIF)";
                case "1": return "Contratação do Frete por conta do Destinatário (FOB)";
                case "2": return "Contratação do Frete por conta de Terceiros";
                case "3": return "Transporte Próprio por conta do Remetente";
                case "4": return "Transporte Próprio por conta do Destinatário";
                case "9": return "Sem Ocorrência de Transporte";
            }
            return string.Empty;
        }

        /// <summary>
        /// The text of the document type: tpCTe for CT-e/CT-e OS, tpNF for the notes.
        /// </summary>
        public string funcGetTipoDoc(string pModel, string pTpDoc)
        {
            string varTpDoc = clsFunction.funcGetValue(pTpDoc).Trim();
            if (clsFunction.funcIsCTe(pModel) || clsFunction.funcIsCTeOs(pModel))
            {
                switch (varTpDoc)
                {
                    case "0": return "CT-e Normal";
                    case "1": return "CT-e de Complemento de Valores";
                    case "2": return "CT-e de Anulação";
                    case "3": return "CT-e de Substituição";
                }
                return string.Empty;
            }
            return varTpDoc == "0" ? "Entrada" : varTpDoc == "1" ? "Saída" : string.Empty;
        }

        #endregion
    }
}
