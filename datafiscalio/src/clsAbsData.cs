/*
 * Generic create, read, update and delete for one model type, with SQL built from the table, field
 * and key metadata clsObjectBuffer gives for T. Every call gets a database object from
 * clsDbaFactory and disposes it afterwards. Reads by key go through a per-type cache. Any write
 * through funcExecuteAsync empties that cache, as do the reset methods and the delegate registered
 * with clsObjectBuffer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// Insert, update, delete and reads by key of one model on the database in use, from the
    /// metadata of clsObjectBuffer. Rows read by key are cached per model until a reset; every
    /// write through this class resets that cache. Each data class adds only its own queries.
    /// </summary>
    public abstract class clsAbsData<T> where T : class, new()
    {
        /// <summary>
        /// Static fields of a generic class exist once per T, so each model has its own metadata
        /// and its own cache.
        /// </summary>
        protected static readonly clsObjectBuffer.clsObjectMeta _Meta = clsObjectBuffer.funcGet<T>();
        private static readonly ConcurrentDictionary<string, T> _Buffer = new ConcurrentDictionary<string, T>();

        static clsAbsData()
        {
            // Hands clsObjectBuffer a delegate that empties this model's cache. It runs once per
            // T, the first time the type is used.
            clsObjectBuffer.funcRegisterBuffer(() => _Buffer.Clear());
        }

        #region [BUFFER]

        /// <summary>
        /// The cache is static, so resetting it through any instance empties it for every instance
        /// of the same T.
        /// </summary>
        public void funcResetBuffer()
        {
            _Buffer.Clear();
        }

        public Task funcResetBufferAsync()
        {
            _Buffer.Clear();
            return Task.CompletedTask;
        }

        #endregion

        #region [HELPERS]

        protected static async Task<intDatabase> funcGetDatabaseAsync()
        {
            return await new clsDbaFactory().funcGetClassAsync();
        }

        protected static object funcToDb(object pValue)
        {
            if (pValue == null) return null;
            // Values are sent as invariant-culture text, so 1.5 goes as 1.5 even where the current
            // culture writes 1,5.
            return Convert.ToString(pValue, CultureInfo.InvariantCulture);
        }

        protected static T funcToModel(Dictionary<string, object> pRow)
        {
            T varModel = new T();
            foreach (clsObjectBuffer.clsObjectField varField in _Meta.Fields)
            {
                object varValue;
                // A column missing from the row, or holding null, leaves the property at its
                // default.
                if (!pRow.TryGetValue(varField.Name, out varValue) || varValue == null) continue;
                // Nullable types are unwrapped first, so an int? property is converted with int as
                // the target. A value that cannot be converted throws.
                Type varType = Nullable.GetUnderlyingType(varField.Property.PropertyType) ?? varField.Property.PropertyType;
                varField.Property.SetValue(varModel, varType == typeof(string) ? Convert.ToString(varValue, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(varValue, varType, CultureInfo.InvariantCulture));
            }
            return varModel;
        }

        private static Dictionary<string, object> funcGetParams(T pModel, IEnumerable<clsObjectBuffer.clsObjectField> pFields, string pPrefix = "")
        {
            return pFields.ToDictionary(f => pPrefix + f.Name, f => funcToDb(f.Property.GetValue(pModel)));
        }

        private static string funcGetKeyWhere(string pPrefix = "")
        {
            // Keys A and B give A = @A AND B = @B; with prefix old_ they give A = @old_A AND B =
            // @old_B.
            return string.Join(" AND ", _Meta.Keys.Select(k => k.Name + " = @" + pPrefix + k.Name));
        }

        private static string funcGetBufferKey(IEnumerable<object> pKeys)
        {
            // Joins the key values with a control character, so keys (1, 23) and (12, 3) give
            // different cache keys.
            return string.Join("\u0001", pKeys.Select(k => Convert.ToString(k, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The rows of this model that a condition selects (SQL with @name parameters).
        /// </summary>
        protected async Task<List<T>> funcGetListWhereAsync(string pWhere, Dictionary<string, object> pParams = null, string pOrderBy = "")
        {
            string varSql = "SELECT * FROM " + _Meta.TableName + (clsFunction.IsEmpty(pWhere) ? "" : " WHERE " + pWhere) +
                (clsFunction.IsEmpty(pOrderBy) ? "" : " ORDER BY " + pOrderBy);
            using (intDatabase varDatabase = await funcGetDatabaseAsync())
            {
                return (await varDatabase.funcQueryAsync(varSql, pParams)).Select(funcToModel).ToList();
            }
        }

        protected async Task<int> funcExecuteAsync(string pSql, Dictionary<string, object> pParams = null)
        {
            // The cache is emptied before the statement runs, so even a failed write leaves no
            // cached row behind.
            _Buffer.Clear();
            using (intDatabase varDatabase = await funcGetDatabaseAsync())
            {
                return await varDatabase.funcExecuteAsync(pSql, pParams);
            }
        }

        #endregion

        #region [CRUD]

        public async Task<List<T>> funcGetListAsync()
        {
            return await funcGetListWhereAsync("", null, string.Join(", ", _Meta.Keys.Select(k => k.Name)));
        }

        /// <summary>
        /// The row of the key values (in key order), or null.
        /// </summary>
        public async Task<T> funcGetItemAsync(bool pUseBuffer, params object[] pKeys)
        {
            string varBufferKey = funcGetBufferKey(pKeys);
            T varModel;
            // With pUseBuffer false the lookup is skipped, but the row read is still cached. A
            // cached object is the same instance for every caller, so changing it changes the
            // cache.
            if (pUseBuffer && _Buffer.TryGetValue(varBufferKey, out varModel)) return varModel;

            Dictionary<string, object> varParams = new Dictionary<string, object>();
            // pKeys must hold at least one value per key column, in the metadata's key order, or
            // the index throws.
            for (int i = 0; i < _Meta.Keys.Count; i++) varParams[_Meta.Keys[i].Name] = funcToDb(pKeys[i]);

            varModel = (await funcGetListWhereAsync(funcGetKeyWhere(), varParams)).FirstOrDefault();
            // A missing row is not cached, so asking again queries the database again.
            if (varModel != null) _Buffer[varBufferKey] = varModel;
            return varModel;
        }

        public async Task<T> funcInsertAsync(T pModel)
        {
            string varSql = "INSERT INTO " + _Meta.TableName + " (" + string.Join(", ", _Meta.Fields.Select(f => f.Name)) +
                ") VALUES (" + string.Join(", ", _Meta.Fields.Select(f => "@" + f.Name)) + ")";
            await funcExecuteAsync(varSql, funcGetParams(pModel, _Meta.Fields));
            // Returns the instance it was given; nothing is read back from the database.
            return pModel;
        }

        /// <summary>
        /// Writes pNew over the row whose key pOld has (the key itself may change).
        /// </summary>
        public async Task<int> funcUpdateAsync(T pOld, T pNew)
        {
            // SET takes every field from pNew, while WHERE matches pOld's keys under old_ names,
            // so the two parameter sets never clash. The result is the number of rows changed,
            // which is 0 when no row has the old key.
            string varSql = "UPDATE " + _Meta.TableName + " SET " + string.Join(", ", _Meta.Fields.Select(f => f.Name + " = @" + f.Name)) +
                " WHERE " + funcGetKeyWhere("old_");
            Dictionary<string, object> varParams = funcGetParams(pNew, _Meta.Fields);
            foreach (KeyValuePair<string, object> varKey in funcGetParams(pOld, _Meta.Keys, "old_")) varParams[varKey.Key] = varKey.Value;
            return await funcExecuteAsync(varSql, varParams);
        }

        public Task<int> funcUpdateAsync(T pModel)
        {
            // Passing the model as both old and new updates the row under its own key.
            return funcUpdateAsync(pModel, pModel);
        }

        public async Task<int> funcDeleteAsync(T pModel)
        {
            return await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE " + funcGetKeyWhere(), funcGetParams(pModel, _Meta.Keys));
        }

        #endregion
    }
}
