using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataTaskAction : clsAbsData<TaskAction>
    {
        public enum enProcType { USUARIO, SISTEMA }

        /// <summary>
        /// The tasks of the kind for the branches of the list; an empty list gives the tasks that
        /// belong to no branch.
        /// </summary>
        public async Task<List<TaskAction>> funcGetListByProcTypeAsync(enProcType pProcType, List<string> pCnpjList)
        {
            Dictionary<string, object> varParams = new Dictionary<string, object> { { "proctype", pProcType.ToString() } };
            for (int i = 0; i < pCnpjList.Count; i++) varParams["cnpj" + i] = pCnpjList[i];
            string varWhere = pCnpjList.Count == 0 ? "(cnpj IS NULL OR cnpj = '')"
                : "cnpj IN (" + string.Join(", ", pCnpjList.Select((c, i) => "@cnpj" + i)) + ")";
            return await funcGetListWhereAsync("proctype = @proctype AND " + varWhere, varParams, "nextrun");
        }

        /// <summary>
        /// The tasks of one task code (and of one branch, when given).
        /// </summary>
        public async Task<List<TaskAction>> funcGetListByActionAsync(string pAction, string pCNPJ = null)
        {
            Dictionary<string, object> varParams = new Dictionary<string, object> { { "action", pAction } };
            if (pCNPJ != null) varParams["cnpj"] = pCNPJ;
            return await funcGetListWhereAsync("action = @action" + (pCNPJ == null ? "" : " AND cnpj = @cnpj"), varParams, "taskid");
        }
    }
}
