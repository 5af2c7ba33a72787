/*
 * Reads company branches (FilialView) by service, key, certificate type or availability, and
 * copies property values with the same name between any two types. The two filtered queries order
 * their results by CNPJ.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataFilial : clsAbsData<FilialView>
    {
        /// <summary>
        /// The companies linked to the service: WorkProcIdent for "Server", WorkProcLocal otherwise.
        /// </summary>
        public async Task<List<FilialView>> funcGetListByWorkProcAsync(string pSrvType, string pWorkProcIdent)
        {
            // "Server" selects the workprocident column and any other type selects workproclocal;
            // the column name comes only from these literals, and the value goes as a parameter.
            string varField = clsFunction.IsEqual(pSrvType, "Server") ? "workprocident" : "workproclocal";
            return await funcGetListWhereAsync(varField + " = @ident", new Dictionary<string, object> { { "ident", pWorkProcIdent } }, "cnpj");
        }

        public async Task<FilialView> funcGetItemByKeyAsync(string pCNPJ, bool pUseBuffer = true)
        {
            return await funcGetItemAsync(pUseBuffer, pCNPJ);
        }

        public async Task<List<FilialView>> funcGetListAsync(bool pLoadDummy, bool pOnlyAvailable)
        {
            // Filters the full list in memory. A branch that clsDataGeral.funcIsFilialDummny flags
            // by CNPJ stays only with pLoadDummy, and with pOnlyAvailable only branches whose
            // funcIsOpen is true stay.
            return (await funcGetListAsync())
                .Where(r => (pLoadDummy || !clsDataGeral.funcIsFilialDummny(r.CNPJ)) && (!pOnlyAvailable || r.funcIsOpen()))
                .ToList();
        }

        /// <summary>
        /// A new TDest with the values of the TSource properties it has by the same name.
        /// </summary>
        public TDest funcCopy<TSource, TDest>(object pSource) where TDest : new()
        {
            TDest varDest = new TDest();
            // Reads TSource's properties from pSource. A target property is set only if it exists,
            // is writable and has a type that accepts the source type, so an int copies to an
            // object property but not to a long one; all others keep their TDest defaults.
            foreach (var varProp in typeof(TSource).GetProperties().Where(p => p.CanRead))
            {
                var varDestProp = typeof(TDest).GetProperty(varProp.Name);
                if (varDestProp != null && varDestProp.CanWrite && varDestProp.PropertyType.IsAssignableFrom(varProp.PropertyType))
                    varDestProp.SetValue(varDest, varProp.GetValue(pSource));
            }
            return varDest;
        }

        public async Task<List<FilialView>> funcGetListByCertifTypeAsync(string pCertifType)
        {
            return await funcGetListWhereAsync("certiftype = @type", new Dictionary<string, object> { { "type", pCertifType } }, "cnpj");
        }
    }
}
