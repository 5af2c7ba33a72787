using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// The database connections of this machine: the one in use (registry values DbaConStr,
    /// DbaType, DbaName, DbaGuid, DbaDesc) and the list of known ones (value DbaConStrList).
    /// Values are written in both scopes (machine and user) and read machine first; the list keeps
    /// the passwords encrypted (clsSecurity).
    /// </summary>
    public class clsDbaConStr
    {
        private static List<DbaConStrModel> _Buffer;
        private static readonly object _Sync = new object();

        #region [REGISTRY]

        private static string funcGetRegValue(string pName)
        {
            foreach (RegistryKey varRoot in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                try
                {
                    using (RegistryKey varKey = varRoot.OpenSubKey(clsFunction.consRegKey))
                    {
                        string varValue = varKey?.GetValue(pName) as string;
                        if (!clsFunction.IsEmpty(varValue)) return varValue;
                    }
                }
                catch (Exception) { }
            }
            return string.Empty;
        }

        public static void funcSetRegValue(string pName, string pValue)
        {
            foreach (RegistryKey varRoot in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                try
                {
                    using (RegistryKey varKey = varRoot.CreateSubKey(clsFunction.consRegKey))
                    {
                        varKey.SetValue(pName, pValue ?? string.Empty);
                    }
                }
                catch (Exception) { }
            }
        }

        public DbaConStrModel funcGetDbaConfigRegedit()
        {
            return new DbaConStrModel
            {
                DbaConStr = funcGetRegValue("DbaConStr"),
                DbaType = funcGetRegValue("DbaType"),
                DbaName = funcGetRegValue("DbaName"),
                DbaGuid = funcGetRegValue("DbaGuid"),
                DbaDesc = funcGetRegValue("DbaDesc")
            };
        }

        /// <summary>
        /// Makes the model (encrypted con-str) the connection in use on this machine.
        /// </summary>
        public void funcSaveDbaConfigRegedit(DbaConStrModel pModel)
        {
            funcSetRegValue("DbaConStr", pModel.DbaConStr);
            funcSetRegValue("DbaType", pModel.DbaType);
            funcSetRegValue("DbaName", pModel.DbaName);
            funcSetRegValue("DbaGuid", pModel.DbaGuid);
            funcSetRegValue("DbaDesc", pModel.DbaDesc);
        }

        #endregion

        #region [CONNECTION LIST]

        public List<DbaConStrModel> funcLoadDbaConfigBuffer()
        {
            lock (_Sync)
            {
                if (_Buffer == null)
                {
                    string varJson = funcGetRegValue("DbaConStrList");
                    _Buffer = clsFunction.IsEmpty(varJson) ? new List<DbaConStrModel>() : JsonConvert.DeserializeObject<List<DbaConStrModel>>(varJson);
                    // The list keeps the passwords encrypted; one stored in plain text before stays as it is.
                    foreach (DbaConStrModel varModel in _Buffer)
                        try { varModel.DbaPassword = new clsSecurity().funcDecryptSymetric(varModel.DbaPassword, false); } catch (Exception) { }
                }
                // Copies: what a caller does to them never reaches the buffer.
                return _Buffer.Select(r => (DbaConStrModel)r.GetClone()).ToList();
            }
        }

        /// <summary>
        /// Adds or replaces (by DbaGuid; a new one gets its Guid) a connection of the list; pIsCurrent
        /// also makes it the one in use.
        /// </summary>
        public void funcSaveDbaConfigBuffer(DbaConStrModel pModel, bool pIsCurrent = true)
        {
            if (clsFunction.IsEmpty(pModel.DbaGuid)) pModel.DbaGuid = Guid.NewGuid().ToString().ToUpper();
            List<DbaConStrModel> varList = funcLoadDbaConfigBuffer();
            varList.RemoveAll(r => clsFunction.IsEqual(r.DbaGuid, pModel.DbaGuid));
            varList.Add((DbaConStrModel)pModel.GetClone());
            List<DbaConStrModel> varStored = varList.Select(r => (DbaConStrModel)r.GetClone()).ToList();
            varStored.ForEach(r => r.DbaPassword = new clsSecurity().funcEncryptTextSymetric(r.DbaPassword, false));
            lock (_Sync)
            {
                funcSetRegValue("DbaConStrList", JsonConvert.SerializeObject(varStored));
                _Buffer = varList;
            }
            if (pIsCurrent) funcSaveDbaConfigRegedit(pModel);
        }

        public void funcResetDbaConfigBuffer()
        {
            lock (_Sync) { _Buffer = null; }
        }

        /// <summary>
        /// Puts the connection in use into the list when it is not there yet.
        /// </summary>
        public Task funcSyncConfigDbaConStrAsync()
        {
            DbaConStrModel varCurrent = funcGetDbaConfigRegedit();
            if (!clsFunction.IsEmpty(varCurrent.DbaConStr) && !funcLoadDbaConfigBuffer().Any(r => clsFunction.IsEqual(r.DbaConStr, varCurrent.DbaConStr)))
            {
                if (clsFunction.IsEmpty(varCurrent.DbaGuid)) varCurrent.DbaGuid = Guid.NewGuid().ToString();
                funcSaveDbaConfigBuffer(varCurrent, false);
            }
            return Task.CompletedTask;
        }

        #endregion
    }
}
