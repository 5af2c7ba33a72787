/*
 * Carries a document's Filial and Chave with its fiscal registration fields, plus a DoManifest
 * flag and an integer ManifestDelay, to fiscal-change handlers.
 */
using System;

namespace plugin.fiscal.io
{
    public class EventOnFiscalChangedEventArgs : EventArgs
    {
        public string Filial { get; set; }
        public string Chave { get; set; }
        public string DtRegFisc { get; set; }
        public string UsRegFisc { get; set; }
        public string DtEntFisc { get; set; }
        public string DcNumFisc { get; set; }
        public bool DoManifest { get; set; }
        public int ManifestDelay { get; set; }
    }
}
