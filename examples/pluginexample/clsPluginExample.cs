/*
 * Implements a sample IPlugin that never touches files or data of the host directly: parameters,
 * incoming documents, fiscal bookings and tags all pass through events the host subscribes to. The
 * receiver channel drains a folder into EventSetChannelIn, the hourly task keeps a run counter in
 * a global parameter, and clsButtonBook calls back into funcBook for each selected document. Every
 * event is invoked with ?. so a missing subscriber yields null or false and becomes a warning or
 * error result instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace plugin.fiscal.io.example
{
    /// <summary>
    /// An example add-on: its channel receives the XML files of a folder (parameter
    /// PLUGINEXAMPLE-FOLDER-{channel}), its button books documents and its hourly task counts its
    /// runs in the parameter PLUGINEXAMPLE-RUNS. All data goes through the host's events.
    /// </summary>
    public class clsPluginExample : IPlugin
    {
        public const string consRunsParam = "PLUGINEXAMPLE-RUNS";
        /// <summary>
        /// Completed with the channel id, so each channel reads its own folder, e.g. channel 01
        /// reads PLUGINEXAMPLE-FOLDER-01.
        /// </summary>
        public const string consFolderParam = "PLUGINEXAMPLE-FOLDER-";

        public clsPluginExample()
        {
            // The button keeps a reference to this plugin so its clicks reach funcBook and the
            // plugin's events.
            ButtonList = new List<IButton> { new clsButtonBook(this) };
        }

        public string Guid => "5b0f6d2e-8c1a-4e7b-9a53-2f4d8e61c0a7";
        public string Name => "Exemplo de plugin";
        public Bitmap Icon => new Bitmap(16, 16);
        public List<IButton> ButtonList { get; }

        public event EventOnFiscalChangedHandler EventOnFiscalChanged;
        public event EventOnTagChangedHandler EventOnTagChanged;
        public event EventGetParameterHandler EventGetParameter;
        public event EventSetParameterHandler EventSetParameter;
        public event EventSetChannelInHandler EventSetChannelIn;

        public bool IsChannelSender => false;
        public bool IsChannelReceiver => true;

        public clsRetFunc funcExecuteChannelSender(clsDocScope pclsScope, string pFilePath, string pFileType)
        {
            return new clsRetFunc { Type = "E", Number = "9999", Message = "Este plugin não envia documentos" };
        }

        public clsRetFunc funcExecuteChannelReceiver(string pChannel)
        {
            // With no subscriber varFolder stays null, which the next check reports as an
            // undefined folder.
            string varFolder = EventGetParameter?.Invoke(this, new EventGetParameterEventArgs { Param = consFolderParam + pChannel, Global = true });
            if (string.IsNullOrEmpty(varFolder) || !Directory.Exists(varFolder))
                return new clsRetFunc { Type = "W", Number = "9999", Message = "Pasta não definida: " + varFolder };

            int varCount = 0;
            foreach (string varFile in Directory.GetFiles(varFolder, "*.xml"))
            {
                clsRetFunc varRet = EventSetChannelIn?.Invoke(this, new EventSetChannelInEventArgs { Channel = pChannel, XmlContent = File.ReadAllText(varFile) });
                // A file the host rejects (Type E) or that got no answer stays in the folder and
                // is offered again on the next run.
                if (varRet == null || varRet.Type == "E") continue;
                // Deleted only after the host accepted its content, so varCount counts accepted
                // files only.
                File.Delete(varFile);
                varCount++;
            }
            return new clsRetFunc { Type = "I", Number = "", Message = varCount + " arquivo(s) recebido(s)" };
        }

        public bool IsTaskEnabled => true;
        public int TaskFrequency => 60;

        public clsRetFunc funcExecuteTask()
        {
            int varRuns;
            // A missing handler, an empty value or non-numeric text leaves varRuns at 0, so the
            // first run stores 1; a stored 4 becomes 5.
            int.TryParse(EventGetParameter?.Invoke(this, new EventGetParameterEventArgs { Param = consRunsParam, Global = true }), out varRuns);
            // Only an explicit true from the handler counts as stored; null or false turns the
            // result into an error.
            bool varStored = EventSetParameter?.Invoke(this, new EventSetParameterEventArgs { Param = consRunsParam, Value = (varRuns + 1).ToString(), Global = true }) == true;
            return new clsRetFunc { Type = varStored ? "I" : "E", Number = "", Message = "execução " + (varRuns + 1) + (varStored ? "" : " não registrada") };
        }

        /// <summary>
        /// Books the document (fiscal entry now, by this user) and tags it ESCRITURADO.
        /// </summary>
        internal bool funcBook(string pFilial, string pChave)
        {
            // DtRegFisc carries local date and time, DtEntFisc today's date, and DcNumFisc the
            // current time as yyyyMMddHHmmss digits.
            bool varBooked = EventOnFiscalChanged?.Invoke(this, new EventOnFiscalChangedEventArgs
            {
                Filial = pFilial, Chave = pChave, DtRegFisc = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                UsRegFisc = Environment.UserName, DtEntFisc = DateTime.Today.ToString("yyyy-MM-dd"), DcNumFisc = DateTime.Now.ToString("yyyyMMddHHmmss")
            }) == true;
            // The && means the tag is only requested after the booking returned true; the result
            // is true only when both handlers answered true.
            return varBooked && EventOnTagChanged?.Invoke(this, new EventOnTagChangedEventArgs { Filial = pFilial, Chave = pChave, Tag = "ESCRITURADO", SetTag = true }) == true;
        }
    }

    /// <summary>
    /// "Escriturar": books each document of the list (objects with Filial and Chave).
    /// </summary>
    public class clsButtonBook : IButton
    {
        private readonly clsPluginExample _Plugin;

        public clsButtonBook(clsPluginExample pPlugin)
        {
            _Plugin = pPlugin;
        }

        public string ibGuid => "0e7c4a91-3d25-4b6f-8f10-6a9b2c5d7e34";
        public string ibName => "Escriturar";
        public Bitmap ibIcon => new Bitmap(16, 16);
        public List<string> ibTabList => new List<string> { "NFE-IN", "CTE-IN" };

        public bool funcExecute(object pDocList)
        {
            bool varAll = true;
            // pDocList must be enumerable; its items can be any type that exposes Filial and Chave
            // properties.
            foreach (object varDoc in (IEnumerable)pDocList)
            {
                // Reads a property by name through reflection; a missing property or null value
                // gives an empty string via Convert.ToString.
                Func<string, string> varField = n => Convert.ToString(varDoc.GetType().GetProperty(n)?.GetValue(varDoc));
                // &= still books every remaining document after a failure; an empty list returns
                // true.
                varAll &= _Plugin.funcBook(varField("Filial"), varField("Chave"));
            }
            return varAll;
        }

        public bool funcExecute(object pDocList, object pRefList)
        {
            return funcExecute(pDocList);
        }
    }
}
