using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using data.fiscal.io;
using plugin.fiscal.io;
using srv.fiscal.io.email;
using srv.fiscal.io.ftp;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The reading of an inbound channel by its task on the service's system-task tick: each XML
    /// of its medium is stored for the companies of the channel that it names, as the channel's
    /// document choices say, and then deleted (DELE), moved to [Processados] (MOVE) or kept (KEEP).
    /// </summary>
    public partial class clsChannelManager
    {
        public const string consProcessed = "Processados";
        // What funcStoreXmlAsync did with one XML (value "Result").
        public const string consStoredNew = "NEW", consStoredOld = "OLD", consForeign = "FOREIGN", consNotChosen = "NOTCHOSEN", consNotFiscal = "NOTFISCAL";

        private Channel _ChannelRead;
        private clsReturn _ReturnRead;
        private int _Read, _Stored, _Left;

        #region [TASK]

        /// <summary>
        /// Reads the channel of the task (DocKey) once. Value LastResult: what was read, stored and left.
        /// </summary>
        public async Task<clsReturn> funcReadInboundAsync(TaskAction pTask, clsTraceService pTracer)
        {
            clsReturn varclsReturnFunc = _ReturnRead = new clsReturn();
            try
            {
                Channel varChannel = _ChannelRead = await new clsDataChannel().funcGetItemAsync(false, pTask.DocKey);
                if (varChannel == null)
                {
                    varclsReturnFunc.AddError("9999", "Canal " + pTask.DocKey + " não encontrado.", null);
                    return varclsReturnFunc;
                }

                string varType = clsFunction.funcGetValue(varChannel.TypeInt).ToUpper();
                if (varType == "FOLDER")
                    varclsReturnFunc.AddRange(await funcReadFolderAsync(varChannel));
                else if (varType == "FTP")
                    varclsReturnFunc.AddRange(await new clsFtpFactory().funcGetClass(null, varChannel, pTracer).funcReceiveAsync(varChannel.Ftp_FolderIn, varChannel.Ftp_ActionIn, funcReadFileAsync));
                else if (varType == "EMAIL")
                    varclsReturnFunc.AddRange(await new clsEmailFactory().funcGetClass(null, varChannel, pTracer, null, await new clsDataChannelScope().funcGetListByChannelAsync(varChannel.ID))
                        .funcReceiveAsync(varChannel.Email_ActionIn, funcReadFileAsync));
                else if (varType == "PLUGIN")
                {
                    IPlugin varPlugin = new clsPluginService().funcGetPluginList().FirstOrDefault(p => p.IsChannelReceiver && clsFunction.IsEqual(p.Guid, varChannel.Plugin_Guid));
                    if (varPlugin == null)
                    {
                        varclsReturnFunc.AddError("9999", "Canal " + varChannel.Name + ": plugin " + varChannel.Plugin_Guid + " não carregado.", null);
                        return varclsReturnFunc;
                    }
                    clsRetFunc varRet = await Task.Run(() => varPlugin.funcExecuteChannelReceiver(varChannel.ID));
                    varclsReturnFunc.AddMessage(new clsMessage(clsFunction.funcGetValue(varRet?.Type, "I"), varRet?.Number, "Canal " + varChannel.Name + ": plugin " + varPlugin.Name + ": " + varRet?.Message));
                    varclsReturnFunc.AddValue("LastResult", "OK " + varPlugin.Name + ": " + varRet?.Message);
                    return varclsReturnFunc;
                }
                else
                {
                    string varMessage = "o meio " + varChannel.TypeInt + " não é lido por este serviço.";
                    varclsReturnFunc.AddMessage(new clsMessage("W", "", "Canal " + varChannel.Name + ": " + varMessage));
                    varclsReturnFunc.AddValue("LastResult", "W " + varMessage);
                    return varclsReturnFunc;
                }

                string varSummary = _Read + " arquivo(s) lido(s), " + _Stored + " documento(s) armazenado(s), " + _Left + " deixado(s)";
                varclsReturnFunc.AddMessage(new clsMessage("I", "", "Canal " + varChannel.Name + ": " + varSummary + "."));
                varclsReturnFunc.AddValue("LastResult", "OK " + varSummary);
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// The files of Folder_FolderIn (with its sub-folders when Folder_SubDirIn is set, the
        /// [Processados] ones aside); a network folder with a user is opened with its credentials.
        /// </summary>
        private async Task<clsReturn> funcReadFolderAsync(Channel pChannel)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            string varFolder = clsFunction.funcFixFilePath(pChannel.Folder_FolderIn);
            using (clsFunction.funcGetValue(pChannel.Folder_FolderIn).StartsWith("\\") && !clsFunction.IsEmpty(pChannel.Folder_UserId) ? new clsNetworkService(pChannel.Folder_FolderIn, pChannel.Folder_UserId, pChannel.Folder_Password) : null)
            {
                if (!Directory.Exists(varFolder))
                {
                    varclsReturnFunc.AddError("9999", "O diretório " + pChannel.Folder_FolderIn + " não existe ou não pode ser lido.", null);
                    return varclsReturnFunc;
                }
                foreach (string varFile in Directory.GetFiles(varFolder, "*", clsFunction.IsEmpty(pChannel.Folder_SubDirIn) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)
                    .Where(f => !f.Substring(varFolder.Length).Split(Path.DirectorySeparatorChar).Contains(consProcessed)))
                {
                    if (!await funcReadFileAsync(varFile.Substring(varFolder.Length).TrimStart(Path.DirectorySeparatorChar), File.ReadAllBytes(varFile))) continue;
                    if (clsFunction.IsEqual(pChannel.Folder_ActionIn, "DELE")) File.Delete(varFile);
                    else if (clsFunction.IsEqual(pChannel.Folder_ActionIn, "MOVE"))
                    {
                        string varTarget = Path.Combine(Path.GetDirectoryName(varFile), consProcessed, Path.GetFileName(varFile));
                        Directory.CreateDirectory(Path.GetDirectoryName(varTarget));
                        if (File.Exists(varTarget)) File.Delete(varTarget);
                        File.Move(varFile, varTarget);
                    }
                }
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// One file of the medium: true when its document is stored (now or before), so that the
        /// medium's action applies; otherwise it stays where it is and is reported.
        /// </summary>
        private async Task<bool> funcReadFileAsync(string pName, byte[] pContent)
        {
            _Read++;
            clsReturn varReturnStore = null;
            try
            {
                using (MemoryStream varStream = new MemoryStream(pContent))
                    varReturnStore = await funcStoreXmlAsync(_ChannelRead, XDocument.Load(varStream).ToString(SaveOptions.DisableFormatting));
            }
            catch (XmlException) { }

            string varResult = varReturnStore?.GetValue("Result") ?? consNotFiscal;
            if (varResult == consStoredNew) _Stored++;
            if (varResult == consStoredNew || varResult == consStoredOld) return true;

            _Left++;
            string varReason = varResult == consForeign ? "não cita empresa do canal" : varResult == consNotChosen ? "não está entre os documentos escolhidos no canal"
                : varReturnStore != null && varReturnStore.HasError ? varReturnStore.FirstErrorMessage() : "não é um XML fiscal";
            _ReturnRead.AddMessage(new clsMessage("W", "", "Canal " + _ChannelRead.Name + ": arquivo " + pName + " deixado: " + varReason + "."));
            return false;
        }

        #endregion

        #region [STORE]

        /// <summary>
        /// Stores one XML received by the channel (document, summary or event) for each company of
        /// the channel (every company when ForAllCompanies) that it names as a party, or that holds
        /// the document of an event, and whose document choices take it. Value Result: NEW, OLD
        /// (stored before), FOREIGN, NOTCHOSEN or NOTFISCAL.
        /// </summary>
        public static async Task<clsReturn> funcStoreXmlAsync(Channel pChannel, string pXml)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            string varResult = consNotFiscal;
            try
            {
                XElement varRoot = XDocument.Parse(pXml).Root;
                clsDFeDistInService varclsDistIn = new clsDFeDistInService();
                bool varIsEvent = varRoot.Name.LocalName.StartsWith("procEvento") || varRoot.Name.LocalName == "resEvento";
                Document varDoc = varIsEvent ? null : varclsDistIn.funcReadHeader(varRoot);
                string varChave = varIsEvent ? varRoot.Descendants().FirstOrDefault(e => e.Name.LocalName == "chNFe" || e.Name.LocalName == "chCTe")?.Value : varDoc?.Chave;
                if (clsFunction.IsEmpty(varChave)) return varclsReturnFunc;

                string varDocType = clsFunction.funcIsCTe(varChave) || clsFunction.funcIsCTeOs(varChave) ? "CTe" : clsFunction.funcIsNFCe(varChave) ? "NFCe" : "NFe";
                List<string> varParties = varRoot.Descendants().Where(e => e.Name.LocalName == "CNPJ" || e.Name.LocalName == "CPF").Select(e => e.Value).ToList();
                if (varIsEvent) varParties.AddRange((await new clsDataDoc().funcGetListByChaveAsync(varChave)).Select(d => d.Filial));

                varResult = consForeign;
                foreach (string varCnpj in varParties.Where(p => !clsFunction.IsEmpty(p)).Distinct())
                {
                    if (clsFunction.IsEmpty(pChannel.ForAllCompanies) ? await new clsDataChannelFilial().funcGetItemByKeyAsync(pChannel.ID, varCnpj) == null
                        : await new clsDataFilial().funcGetItemByKeyAsync(varCnpj) == null) continue;
                    if (!funcIsChosen(pChannel, varCnpj, varDocType, varDoc))
                    {
                        if (varResult == consForeign) varResult = consNotChosen;
                        continue;
                    }

                    clsReturn varReturnSave = await varclsDistIn.funcSaveDocAsync(varDocType, varCnpj, "", pXml);
                    varclsReturnFunc.AddRange(varReturnSave.Messages);
                    if (varReturnSave.HasError) continue;
                    if (varReturnSave.GetObject<bool>("New")) varResult = consStoredNew;
                    else if (varResult != consStoredNew) varResult = consStoredOld;
                }
            }
            catch (XmlException) { }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            varclsReturnFunc.AddValue("Result", varResult);
            return varclsReturnFunc;
        }

        /// <summary>
        /// The channel's document choices (frmChannelItem) for the company: XML issued by it
        /// (DocOut) or received (DocIn); per type, the documents it takes (Tom: the NF-e's
        /// recipient, the CT-e's taker) or of third parties (Ter), any of them for its own; the
        /// NF-e summaries of the distribution (Dist); the events (Evt) of each type.
        /// </summary>
        public static bool funcIsChosen(Channel pChannel, string pCnpj, string pDocType, Document pDoc)
        {
            Func<string, bool> varOn = v => !clsFunction.IsEmpty(v);
            if (pDoc == null) return varOn(pDocType == "CTe" ? pChannel.CTeEvt : pDocType == "NFCe" ? pChannel.NFCeEvt : pChannel.NFeEvt);

            bool varIssued = clsFunction.IsEqual(pDoc.EmitID, pCnpj);
            if (!varOn(varIssued ? pChannel.DocOut : pChannel.DocIn)) return false;
            if (clsFunction.IsEmpty(pDoc.HasXml)) return varOn(pChannel.NFeDist);
            if (pDocType == "NFCe") return varOn(pChannel.NFCeDoc);

            bool varCTe = pDocType == "CTe";
            string varTom = varCTe ? pChannel.CTeDocTom : pChannel.NFeDocTom, varTer = varCTe ? pChannel.CTeDocTer : pChannel.NFeDocTer;
            if (varOn(varCTe ? pChannel.CTeDoc : pChannel.NFeDoc)) return true;
            if (varIssued) return varOn(varTom) || varOn(varTer);
            return varOn(clsFunction.IsEqual(varCTe ? pDoc.TomaID : pDoc.DestinID, pCnpj) ? varTom : varTer);
        }

        #endregion
    }
}
