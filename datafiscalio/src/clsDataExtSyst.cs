using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataExtSyst : clsAbsData<ExtSyst>
    {
        /// <summary>
        /// How many external systems run on the machine.
        /// </summary>
        public async Task<long> funcGetTotalByMachineAsync(string pMachine)
        {
            return (await funcGetListWhereAsync("machine = @machine", new Dictionary<string, object> { { "machine", pMachine } })).Count;
        }

        /// <summary>
        /// The external systems the exported XMLs can be recycled to (Fiscal.io Connect): every
        /// one, by description.
        /// </summary>
        public async Task<List<ExtSyst>> funcGetListDFeRecycleAsync()
        {
            return await funcGetListWhereAsync("", null, "description");
        }
    }
}
