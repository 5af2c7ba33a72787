/*
 * Stores one electronic document per branch as a plain entity with no logic of its own. Every
 * column is text, so numbers, dates and flags travel as strings, and any parsing or arithmetic
 * happens in the code that reads them.
 */
using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A stored electronic fiscal document of a branch (Filial = its CNPJ), with the values of its
    /// XML that the program reads. Flags are "X" or empty; values are invariant decimal text.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Filial and Chave both carry the key attribute, so they form the identity only together;
        /// the same access key can be stored once under each branch that holds it.
        /// </summary>
        [Key]
        public string Filial { get; set; }
        [Key]
        public string Chave { get; set; }
        public string DocType { get; set; }
        public string Model { get; set; }
        public string Num { get; set; }
        public string Serie { get; set; }
        public string DtEmi { get; set; }
        public string Valor { get; set; }
        public string Nsu { get; set; }
        public string Canceled { get; set; }
        public string cStat { get; set; }
        public string HasXml { get; set; }
        public string XmlError { get; set; }
        public string FisIoApi { get; set; }
        public string Emitida { get; set; }
        public string ManifCode { get; set; }
        public string EmitID { get; set; }
        public string DestinID { get; set; }
        public string TomaID { get; set; }
        public string RemeteID { get; set; }
        public string TpDoc { get; set; }
        public string FinNFe { get; set; }
        public string ModFrete { get; set; }
        public string IndSimplesNac { get; set; }
        public string BaseICMS { get; set; }
        public string BaseICMSOutraUF { get; set; }
        public string ValorICMS { get; set; }
        public string ValorICMSOutraUF { get; set; }
        public string VlrBCST { get; set; }
        public string VlrTotST { get; set; }
        public string VlrTotProd { get; set; }
        public string VlrTotDesc { get; set; }
        public string VlrTotFrete { get; set; }
        public string VlrTotSeg { get; set; }
        public string VlrTotOutro { get; set; }
        public string VlrTotIPI { get; set; }
        public string VlrTotIPIDevol { get; set; }
        /// <summary>
        /// XmlContent sits beside the columns taken from it, so any single value can be checked
        /// against the full document text.
        /// </summary>
        public string XmlContent { get; set; }
        // Set by the add-ons (plugin.fiscal.io): tag and note, fiscal entry.
        public string Tag { get; set; }
        public string DocNote { get; set; }
        /// <summary>
        /// DtRegFisc through DcNumFisc are text like every other column, so a date or number here
        /// must be parsed by whoever reads it.
        /// </summary>
        public string DtRegFisc { get; set; }
        public string UsRegFisc { get; set; }
        public string DtEntFisc { get; set; }
        public string DcNumFisc { get; set; }
    }
}
