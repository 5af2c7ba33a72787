using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using plugin.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The add-ons (IPlugin) installed in the Plugins folder of the program's data folder.
    /// </summary>
    public partial class clsPluginService
    {
        private static readonly List<IPlugin> _PluginList = new List<IPlugin>();

        private static string funcGetPluginFolder()
        {
            string varFolder = Path.Combine(new clsFileManager().funcGetDataFolder(), "Plugins");
            Directory.CreateDirectory(varFolder);
            return varFolder;
        }

        /// <summary>
        /// Loads the IPlugin classes of the dlls of the folder (and its sub-folders) that are not
        /// loaded yet. No add-on is no error; a dll that does not load or holds none is a warning.
        /// </summary>
        public async Task<clsReturn> funcSyncAsync()
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                foreach (string varFile in Directory.GetFiles(funcGetPluginFolder(), "*.dll", SearchOption.AllDirectories))
                {
                    try
                    {
                        List<Type> varTypes = funcGetPluginTypes(varFile);
                        if (varTypes.Count == 0)
                            varclsReturnFunc.AddMessage(new clsMessage("W", "9999", "Plugin " + Path.GetFileName(varFile) + " não carregado: nenhuma classe de IPlugin.", null));
                        foreach (Type varType in varTypes)
                        {
                            IPlugin varPlugin = (IPlugin)Activator.CreateInstance(varType);
                            lock (_PluginList)
                            {
                                if (_PluginList.Any(r => clsFunction.IsEqual(r.Guid, varPlugin.Guid))) continue;
                                _PluginList.Add(varPlugin);
                            }
                            funcAttachEvents(varPlugin);
                            varclsReturnFunc.AddMessage(new clsMessage("I", "", "Plugin carregado: " + varPlugin.Name, null));
                        }
                    }
                    catch (Exception ex)
                    {
                        varclsReturnFunc.AddMessage(new clsMessage("W", "9999", "Plugin " + Path.GetFileName(varFile) + " não carregado: " + ex.Message, ex, ""));
                    }
                }
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        // The public IPlugin classes of the dll that can be created.
        private static List<Type> funcGetPluginTypes(string pFile)
        {
            return Assembly.LoadFrom(pFile).GetTypes().Where(t => typeof(IPlugin).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
        }

        public IEnumerable<IPlugin> funcGetPluginList()
        {
            lock (_PluginList) { return _PluginList.ToList(); }
        }
    }
}
