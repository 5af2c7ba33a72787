using System;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// Parameters: pGlobal ones are shared by every user; the others belong to the user of this
    /// process (funcSetUserName), or with pMachine to this machine.
    /// </summary>
    public class clsDataParameter : clsAbsData<Parameter>
    {
        private static string _UserName = string.Empty;

        public void funcSetUserName(string pUserName)
        {
            _UserName = clsFunction.funcGetValue(pUserName);
        }

        private static string funcGetOwner(bool pGlobal, bool pMachine)
        {
            return pMachine ? Environment.MachineName : pGlobal ? string.Empty : _UserName;
        }

        /// <summary>
        /// The value of the parameter, "" when it is not stored.
        /// </summary>
        public async Task<string> funcGetAsync(string pKey, bool pUseBuffer = true, bool pGlobal = true, bool pMachine = false)
        {
            Parameter varParam = await funcGetItemAsync(pUseBuffer, pKey, funcGetOwner(pGlobal, pMachine));
            return clsFunction.funcGetValue(varParam?.ParValue);
        }

        public async Task funcSetAsync(string pKey, string pValue, bool pGlobal = true, bool pMachine = false)
        {
            Parameter varNew = new Parameter { ParKey = pKey, ParUser = funcGetOwner(pGlobal, pMachine), ParValue = pValue };
            if (await funcUpdateAsync(varNew) == 0)
                await funcInsertAsync(varNew);
        }

        /// <summary>
        /// Adds one to a counter parameter (e.g. the clicks on a feature).
        /// </summary>
        public async Task funcAddCounterAsync(string pKey, bool pGlobal = true)
        {
            string varValue = await funcGetAsync(pKey, false, pGlobal);
            await funcSetAsync(pKey, (clsFunction.funcConvStrToLong(varValue) + 1).ToString(), pGlobal);
        }
    }
}
