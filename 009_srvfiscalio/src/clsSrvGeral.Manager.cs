using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The lists of the manager's screens.
    /// </summary>
    public static partial class clsSrvGeral
    {
        public const string consServerMachine = "ZALSARIA_SERVER";

        /// <summary>
        /// The frequency types of a task (FreqType); Frequency counts units of the type.
        /// </summary>
        public static List<clsObjectType> funcGetFrequencylList()
        {
            return new List<clsObjectType>
            {
                new clsObjectType { Value = "MINUTE", Name = "Minuto(s)" },
                new clsObjectType { Value = "HOURLY", Name = "Hora(s)" },
                new clsObjectType { Value = "DAILY", Name = "Dia(s)" },
                new clsObjectType { Value = "WEEKLY", Name = "Semana(s)" },
                new clsObjectType { Value = "MONTHLY", Name = "Mês(es)" },
                new clsObjectType { Value = "ONETIME", Name = "Uma única vez" }
            };
        }

        /// <summary>
        /// Where a task or channel runs: the fiscal server, this machine, the machines of the
        /// program's services and the given machine.
        /// </summary>
        public static async Task<List<clsObjectType>> funcGetMachineListAsync(string pMachine)
        {
            List<clsObjectType> varList = new List<clsObjectType> { new clsObjectType { Value = consServerMachine, Name = "Fiscal.io Server" } };
            List<string> varMachineList = (await new clsDataWorkProc().funcGetListAsync()).Select(r => r.SrvName).OrderBy(r => r).ToList();
            foreach (string varMachine in new[] { Environment.MachineName }.Concat(varMachineList).Concat(new[] { pMachine }))
            {
                if (clsFunction.IsEmpty(varMachine) || varMachine == "." || varList.Any(r => clsFunction.IsEqual(r.Value, varMachine, true))) continue;
                varList.Add(new clsObjectType { Value = varMachine, Name = varMachine });
            }
            return varList;
        }

        /// <summary>
        /// The database types of the program's database.
        /// </summary>
        public static List<clsObjectType> funcGetExtSystDbaTypeList(bool pAddLocal, bool pAddPostgreSql)
        {
            List<clsObjectType> varList = new List<clsObjectType> { new clsObjectType { Value = "SQLSRV", Name = "Microsoft SQL Server" } };
            if (pAddLocal) varList.Add(new clsObjectType { Value = "SQLSRVLOC", Name = "Microsoft SQL Server LocalDB (local)" });
            if (pAddPostgreSql) varList.Add(new clsObjectType { Value = "POSTGRESQL", Name = "PostgreSQL" });
            return varList;
        }
    }
}
