/*
 * Registers or unregisters the running executable to start at user logon through one named value
 * under the current user's Run registry key.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace util.fiscal.io
{
    /// <summary>
    /// Início automático no logon do usuário: valor na chave Run do registro do usuário atual.
    /// </summary>
    public static class clsStartUpManager
    {
        public const string consRunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const string consAppName = "Monitor de Documentos Fiscais";

        public static void AddApplicationToStartup()
        {
            using (RegistryKey varKey = Registry.CurrentUser.CreateSubKey(consRunKey))
            {
                // The path is wrapped in quotes so that a path containing spaces is read as one
                // command.
                varKey.SetValue(consAppName, "\"" + Application.ExecutablePath + "\"");
            }
        }

        public static void RemoveApplicationFromStartup()
        {
            using (RegistryKey varKey = Registry.CurrentUser.OpenSubKey(consRunKey, true))
            {
                // A missing key gives a null varKey and a missing value is ignored, so removing an
                // absent entry does not throw.
                varKey?.DeleteValue(consAppName, false);
            }
        }
    }
}
