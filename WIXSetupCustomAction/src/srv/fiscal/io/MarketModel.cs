/*
 * Describes one installation's usage record as plain public properties: identity and contact
 * strings, dates and yes/no flags kept as text, int counters and long document and event totals.
 * It nests core feature flags, daily usage entries and plan-versus-real measures, plus a free-form
 * list of named long values. The AddItem overloads convert double or string input to long and
 * funnel into one method that appends a MarketModelItem. No value is validated; callers supply
 * formats and ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using util.fiscal.io;
using System.Net.Http;
using Newtonsoft.Json;


namespace srv.fiscal.io
{
    public class MarketModel
    {
        public string mktemail { get; set; }
        public string mktinsid { get; set; }
        public string mktusername { get; set; }
        public string mktuserposition { get; set; }
        public string mktusercompany { get; set; }
        public string mktuserbusiness { get; set; }
        public string mktuserphone { get; set; }
        public string mktlastaccess { get; set; }
        public string mktfirstaccess { get; set; }
        /// <summary>
        /// Count fields are int while document and event totals further down are long.
        /// </summary>
        public int mktcnpjrecorded { get; set; }
        public string mktuninstallerdate { get; set; }
        public int mktcompanyrecorded { get; set; }
        public int mkttotalcerta1 { get; set; }
        public int mkttotalcerta3 { get; set; }
        public int mktcnpjsaopaulo { get; set; }
        public long mktnfetotaldocs { get; set; }
        public long mktctetotaldocs { get; set; }
        public long mktmdfetotaldocs { get; set; }
        public long mktnfcetotaldocs { get; set; }
        public long mktcfetotaldocs { get; set; }
        public long mktnfsetotaldocs { get; set; }
        public long mktgeraltotaldocs { get; set; }

        public long mktnfeevents { get; set; }
        public long mktcteevents { get; set; }
        public long mktmdfeevents { get; set; }
        public long mktevent747474 { get; set; }
        public long mktevent757575 { get; set; }
        public long mktevent858585 { get; set; }

        public long mktqtdsuframavistoria { get; set; }
        public long mktqtdsuframainternalizacao { get; set; }
        public string mktsoftversion { get; set; }
        public int mkttotalreferral { get; set; }
        public int mktemaildocs { get; set; }
        public int mktemailevents { get; set; }
        public string mktautostartup { get; set; }
        public int mktchannelsout { get; set; }
        public int mktchannelsinb { get; set; }


        public string mkttrialbegindate { get; set; }
        public string mkttrialenddate { get; set; }
        public string mktpricingdate { get; set; }
        public string mktpayedplans { get; set; }

        public long mktdbasizemega { get; set; }
        public string mktdbatype { get; set; }
        public string mktbackupactive { get; set; }

        public string mktfirstintent { get; set; }
        public string mktrequesttrain { get; set; }
        public string mktlastutilization { get; set; }

        public string mktprogramlist { get; set; }
        public string mktfiscalserver { get; set; }
        public long mktdatabasesize { get; set; }
        public string mktHasMercLivreDocs { get; set; }
        public string mktHasBlingDocs { get; set; }
        public string mktonboardingdate { get; set; }
        public string mktahamoment { get; set; }
        public string mktStoreDelete { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until assigned, as do the two list properties
        /// below.
        /// </summary>
        public MarketCoreFeatures mktcorefeats { get; set; }
        public List<MarketUserUsage> mktuserusage { get; set; }

        public string mktrecordedstates { get; set; }

        public List<MarketMeasureModel> mktmeasures { get; set; }

        /// <summary>
        /// A public field rather than a property, started as an empty list; it can still be set to
        /// null, which AddItem handles.
        /// </summary>
        public List<MarketModelItem> items = new List<MarketModelItem>();
        public void AddItem(string pItem, double pValue)
        {
            // Convert.ToInt64 rounds to the nearest integer with ties to even, so 2.5 becomes 2
            // and 3.5 becomes 4; NaN, infinity or values beyond the long range throw
            // OverflowException.
            var varValue = Convert.ToInt64(pValue);
            AddItem(pItem, varValue);
        }//public void AddItem(string pItem, double pValue)

        public void AddItem(string pItem, string pValue)
        {
            // Whatever funcConvStrToLong returns for the text is stored as the value.
            var varValue = clsFunction.funcConvStrToLong(pValue);
            AddItem(pItem, varValue);
        }//public void AddItem(string pItem, string pValue)

        /// <summary>
        /// Appends without merging, so adding the same name twice leaves two entries.
        /// </summary>
        public void AddItem(string pItem, long pValue)
        {
            // Recreates the list if it was set to null, so the Add below does not fail.
            if (this.items == null)
            {
                this.items = new List<MarketModelItem>();
            }//if (this.items==null)

            var vardata = new MarketModelItem() { featitem = pItem, featvalue = pValue };
            this.items.Add(vardata);
        }//public void AddItem(string pItem, long pValue)


    }//public class MarketModel

    /// <summary>
    /// A single name/value pair in MarketModel.items.
    /// </summary>
    public class MarketModelItem
    {
        public string featitem { get; set; }
        public long featvalue { get; set; }
    }

    /// <summary>
    /// Plan, real and percentage totals are stored independently; nothing here computes TotalPerc
    /// from the other two.
    /// </summary>
    public class MarketMeasureModel
    {
        public string MeaExtId { get; set; }
        public decimal TotalPlan { get; set; }
        public decimal TotalReal { get; set; }
        public decimal TotalPerc { get; set; }
    }

    /// <summary>
    /// One day's usage: minutes as a double, so fractions are kept, and open counts as an int.
    /// </summary>
    public class MarketUserUsage
    {
        public string mktdateday { get; set; }
        public double mktminutes { get; set; }
        public int mktscopens { get; set; }
    }

    /// <summary>
    /// Each flag is a string; names mix the mkt and mtk prefixes, so any code matching these
    /// properties by name must use each spelling as written.
    /// </summary>
    public class MarketCoreFeatures
    {
        public string mktcorefeatureutauditspedfiscal { get; set; }
        public string mtkcorefeatureutdesacordocte { get; set; }
        public string mtkcorefeatureutautoimportemail { get; set; }
        public string mtkcorefeatureutautoexportpasta { get; set; }

        public string mtkcorefeatureutautoesportemail { get; set; }
        public string mktcorefeatureutautoexportapi { get; set; }
        public string mktcorefeatureutautoconnect { get; set; }
        public string mktcorefeatureutreportsexportacao { get; set; }
        public string mktcorefeatureutreportsadv { get; set; }

        public string mktcorefeatureutdownloadnfecommanif { get; set; }
        public string mktcorefeatureutdownloadnfesemmanif { get; set; }
        public string mktcorefeatureutdownloadnfecommanifauto { get; set; }
        public string mktcorefeatureutdownloadnfesemmanifauto { get; set; }
    }
}
