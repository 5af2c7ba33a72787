using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataDocFiscLink : clsAbsData<DocFiscLink>
    {
        private static Dictionary<string, object> funcGetParams(DocFiscal pclsFisc, string pDocKey)
        {
            return new Dictionary<string, object> { { "filial", pclsFisc.Filial }, { "doctype", pclsFisc.DocType }, { "dockey", pDocKey } };
        }

        /// <summary>
        /// The links of the branch's files of this type to the key by this record part and situation.
        /// </summary>
        public async Task<List<DocFiscLink>> funcGetListAsync(DocFiscal pclsFisc, string pDocKey, string pDocPart, string pDocStat)
        {
            Dictionary<string, object> varParams = funcGetParams(pclsFisc, pDocKey);
            varParams["docpart"] = pDocPart;
            varParams["docstat"] = pDocStat;
            return await funcGetListWhereAsync("filial = @filial AND doctype = @doctype AND dockey = @dockey AND docpart = @docpart AND docstat = @docstat", varParams);
        }

        /// <summary>
        /// A link of the branch's files of this type to the key by any of the record parts (an
        /// empty part is unused), or null.
        /// </summary>
        public async Task<DocFiscLink> funcGetItemByDocTypeDocKeyDocPart(DocFiscal pclsFisc, string pDocKey, string pDocPart1, string pDocPart2 = "", string pDocPart3 = "")
        {
            Dictionary<string, object> varParams = funcGetParams(pclsFisc, pDocKey);
            varParams["docpart1"] = pDocPart1;
            varParams["docpart2"] = pDocPart2;
            varParams["docpart3"] = pDocPart3;
            return (await funcGetListWhereAsync("filial = @filial AND doctype = @doctype AND dockey = @dockey AND docpart IN (@docpart1, @docpart2, @docpart3)", varParams)).FirstOrDefault();
        }

        /// <summary>
        /// The links of a bookkeeping file.
        /// </summary>
        public async Task<List<DocFiscLink>> funcGetListByDocFiscAsync(string pDocFisc)
        {
            return await funcGetListWhereAsync("docfisc = @docfisc", new Dictionary<string, object> { { "docfisc", pDocFisc } });
        }

        /// <summary>
        /// Removes the links of a bookkeeping file (before it is audited again).
        /// </summary>
        public async Task<int> funcDeleteByDocFiscAsync(string pDocFisc)
        {
            return await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE docfisc = @docfisc", new Dictionary<string, object> { { "docfisc", pDocFisc } });
        }
    }
}
