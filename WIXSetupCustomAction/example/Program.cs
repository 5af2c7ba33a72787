using System;
using WixToolset.Dtf.WindowsInstaller;

namespace WIXSetupCustomAction.example
{
    /// <summary>
    /// Faz o papel do instalador: chama a ação de confirmação e a de remoção com a pasta de
    /// instalação dada e mostra o log da sessão.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("uso: mono wixexample.exe <pasta de instalação>");
                return 1;
            }

            var varCommit = new Session(args[0]);
            Console.WriteLine("funcCommitted: " + CustomActions.funcCommitted(varCommit));
            varCommit.LogLines.ForEach(r => Console.WriteLine("  " + r));

            var varUninstall = new Session(args[0]);
            Console.WriteLine("funcUninstall: " + CustomActions.funcUninstall(varUninstall));
            varUninstall.LogLines.ForEach(r => Console.WriteLine("  " + r));
            return 0;
        }
    }
}
