using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using plugin.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The add-on files that the manager installs and removes (settings window, plugin tab).
    /// </summary>
    public partial class clsPluginService
    {
        /// <summary>
        /// Copies the dll into the Plugins folder (replacing one of the same name) and records it
        /// with the name, version, author and description of the file's version data. Value: Plugin.
        /// </summary>
        public async Task<clsReturn> funcAddPluginFileAsync(string pFilePath)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                string varFile = Path.GetFileName(pFilePath);
                File.Copy(pFilePath, Path.Combine(funcGetPluginFolder(), varFile), true);

                FileVersionInfo varInfo = FileVersionInfo.GetVersionInfo(pFilePath);
                // The add-on's own name (IPlugin.Name), else the product's, else the file's.
                Type varType = null;
                try { varType = funcGetPluginTypes(Path.Combine(funcGetPluginFolder(), varFile)).FirstOrDefault(); } catch (BadImageFormatException) { }
                Plugin varclsPlugin = new Plugin
                {
                    PlugFile = varFile,
                    PlugName = varType != null ? ((IPlugin)Activator.CreateInstance(varType)).Name : clsFunction.IsEmpty(varInfo.ProductName) ? Path.GetFileNameWithoutExtension(varFile) : varInfo.ProductName,
                    PlugVersion = varInfo.FileVersion,
                    PlugAuthor = varInfo.CompanyName,
                    PlugDesc = varInfo.FileDescription
                };
                clsDataPlugin varclsDataPlugin = new clsDataPlugin();
                if (await varclsDataPlugin.funcUpdateAsync(varclsPlugin) == 0)
                    await varclsDataPlugin.funcInsertAsync(varclsPlugin);

                varclsReturnFunc.AddValue("Plugin", varclsPlugin);
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// Removes the record of the add-on and its file from the Plugins folder.
        /// </summary>
        public async Task<clsReturn> funcRemovePluginFileAsync(Plugin pclsPlugin)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            try
            {
                await new clsDataPlugin().funcDeleteAsync(pclsPlugin);
                File.Delete(Path.Combine(funcGetPluginFolder(), pclsPlugin.PlugFile));
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            return varclsReturnFunc;
        }
    }
}
