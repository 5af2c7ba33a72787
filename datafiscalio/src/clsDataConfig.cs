using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataConfig : clsAbsData<Configuration>
    {
        public const string consDefaultId = "MONITOR";

        private static string _UserName = string.Empty;

        /// <summary>
        /// The user of this process: the Configuration that an empty key gives.
        /// </summary>
        public void funcSetUserName(string pUserName)
        {
            _UserName = clsFunction.funcGetValue(pUserName);
        }

        /// <summary>
        /// The Configuration of the key; an empty key gives the user of this process, else the
        /// first one, created as the install's default when there is none. Each one read is also
        /// written (encrypted) to the temporary folder as Configuration_ID.bin.
        /// </summary>
        public async Task<Configuration> funcGetItemByKeyAsync(string pKey = "", bool pUseBuffer = true)
        {
            string varKey = clsFunction.IsEmpty(pKey) ? _UserName : pKey;
            Configuration varConfig = null;

            if (!clsFunction.IsEmpty(varKey))
                varConfig = await funcGetItemAsync(pUseBuffer, varKey);

            if (varConfig == null && clsFunction.IsEmpty(pKey))
            {
                varConfig = (await funcGetListAsync()).FirstOrDefault();
                if (varConfig == null)
                {
                    varConfig = new Configuration { ID = consDefaultId, InstallId = Guid.NewGuid().ToString(), DateModified = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") };
                    await funcInsertAsync(varConfig);
                }
            }

            if (varConfig != null)
            {
                File.WriteAllText(Path.Combine(new clsFileManager().funcGetTemporaryFolder(), "Configuration_" + varConfig.ID + ".bin"),
                    new clsSecurity().funcEncryptTextSymetric(JsonConvert.SerializeObject(varConfig), false));
            }
            return varConfig;
        }

        /// <summary>
        /// Drops the cached Configuration rows; pAll drops every data cache of the process.
        /// </summary>
        public void funcResetBuffer(bool pAll)
        {
            funcResetBuffer();
            if (pAll) clsObjectBuffer.funcResetBuffer();
        }
    }
}
