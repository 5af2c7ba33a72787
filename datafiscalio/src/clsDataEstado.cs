/*
 * Supplies the Brazilian states with their IBGE code, abbreviation and name from a constant, with
 * no database access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    /// <summary>
    /// The states of the IBGE table (fixed list, no database table).
    /// </summary>
    public class clsDataEstado
    {
        /// <summary>
        /// Entries are separated by '|' and laid out as a two-digit code, a two-letter abbreviation
        /// and then the name; for example "35SPSão Paulo" gives 35, SP and São Paulo.
        /// </summary>
        private const string consStates = "11RORondônia|12ACAcre|13AMAmazonas|14RRRoraima|15PAPará|16APAmapá|17TOTocantins|21MAMaranhão|" +
            "22PIPiauí|23CECeará|24RNRio Grande do Norte|25PBParaíba|26PEPernambuco|27ALAlagoas|28SESergipe|29BABahia|" +
            "31MGMinas Gerais|32ESEspírito Santo|33RJRio de Janeiro|35SPSão Paulo|41PRParaná|42SCSanta Catarina|" +
            "43RSRio Grande do Sul|50MSMato Grosso do Sul|51MTMato Grosso|52GOGoiás|53DFDistrito Federal";

        public Task<List<Estado>> funcGetListAsync(bool pUseBuffer)
        {
            // A fresh list is built on every call.
            return Task.FromResult(consStates.Split('|').Select(r => new Estado { Code = r.Substring(0, 2), Sigla = r.Substring(2, 2), Nome = r.Substring(4) }).ToList());
        }
    }
}
