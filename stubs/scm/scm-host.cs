// Stand-in for the Windows service control manager in its part of running a service: loads the
// service's exe, creates Service.FiscalService, calls OnStart with the start arguments and
// OnPause / OnContinue / OnStop when told, and keeps the service state by the SCM's numbers.
// It is told by sc.exe (beside it) over 127.0.0.1, one line a connection: "stop", "pause",
// "continue" or "query"; the answer is the state number or "ERR <code>". Started by hand, it takes
// the same words from its console.
// Usage: scm-host <Service.exe> [start arguments...]
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;

namespace scm
{
    static class clsHost
    {
        #region [STATE]
        // SERVICE_STATUS numbers: 1 STOPPED, 2 START_PENDING, 3 STOP_PENDING, 4 RUNNING,
        // 5 CONTINUE_PENDING, 6 PAUSE_PENDING, 7 PAUSED.
        static int varState, varPort, varAccept, varExitCode;
        static string varStateFile;
        static clsRunner varRunner;
        static readonly object varLock = new object();
        #endregion

        #region [Main]
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: scm-host <Service.exe> [start arguments...]");
                return 87;
            }

            // Set by sc start: the state goes to this file, the console to the log beside it, and
            // OnStart gets the arguments of sc start while the binPath ones stay on the command
            // line, as under the SCM.
            varStateFile = Environment.GetEnvironmentVariable("SCM_STATE_FILE");
            string[] varArgs = args.Skip(1).ToArray();
            if (varStateFile != null)
            {
                var varLog = new StreamWriter(new FileStream(Path.ChangeExtension(varStateFile, ".log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                Console.SetOut(TextWriter.Synchronized(varLog));
                Console.SetError(Console.Out);
                varArgs = (Environment.GetEnvironmentVariable("SCM_START_ARGS") ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }

            var varListener = new TcpListener(IPAddress.Loopback, 0);
            varListener.Start();
            varPort = ((IPEndPoint)varListener.LocalEndpoint).Port;
            funcSetState(2);

            string varError;
            try
            {
                // The service gets a domain based in its own folder, so that its dependencies and
                // its .config load as in a process of its own.
                string varExe = Path.GetFullPath(args[0]);
                var varSetup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(varExe), ConfigurationFile = varExe + ".config" };
                var varDomain = AppDomain.CreateDomain(Path.GetFileName(varExe), null, varSetup);
                varRunner = (clsRunner)varDomain.CreateInstanceFromAndUnwrap(typeof(clsRunner).Assembly.Location, typeof(clsRunner).FullName);
                varAccept = varRunner.funcCreate(varExe, Console.Out);
                varError = varRunner.funcCall("OnStart", varArgs);
            }
            catch (Exception e)
            {
                varError = e.ToString();
            }
            if (varError != null)
            {
                Console.Error.WriteLine(varError);
                varExitCode = 1064;
                funcSetState(1);
                Environment.Exit(1);
            }
            funcSetState(4);
            Console.WriteLine("scm-host: " + args[0] + " running (pid " + Process.GetCurrentProcess().Id + "), control on 127.0.0.1:" + varPort);

            new Thread(() =>
            {
                string varLine;
                while ((varLine = Console.In.ReadLine()) != null)
                {
                    Console.WriteLine(funcControl(varLine));
                    if (varState == 1) Environment.Exit(0);
                }
            }) { IsBackground = true }.Start();

            while (true)
            {
                try
                {
                    using (var varClient = varListener.AcceptTcpClient())
                    {
                        varClient.ReceiveTimeout = 10000;
                        var varStream = varClient.GetStream();
                        string varAnswer = funcControl(new StreamReader(varStream).ReadLine() ?? "");
                        new StreamWriter(varStream) { AutoFlush = true }.WriteLine(varAnswer);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
                // Exit, not return: threads the service left running must not keep the process.
                if (varState == 1) Environment.Exit(varExitCode);
            }
        }
        #endregion

        #region [funcControl]
        static string funcControl(string pCommand)
        {
            lock (varLock)
            {
                switch (pCommand.Trim().ToLowerInvariant())
                {
                    case "query": return varState.ToString();
                    case "stop": return funcDo("OnStop", 1, 3, 1, 4, 7);
                    case "pause": return funcDo("OnPause", 2, 6, 7, 4);
                    case "continue": return funcDo("OnContinue", 2, 5, 4, 7);
                    default: return "ERR 1052";
                }
            }
        }

        /// <summary>
        /// Runs one control as the SCM does: not started 1062, not accepted 1052 (pAccept is the
        /// SERVICE_ACCEPT bit), pending 1061; a handler that throws leaves the state as it was.
        /// </summary>
        static string funcDo(string pMethod, int pAccept, int pPending, int pDone, params int[] pFrom)
        {
            if (varState == 1) return "ERR 1062";
            if ((varAccept & pAccept) == 0) return "ERR 1052";
            if (varState == pDone) return varState.ToString();
            if (!pFrom.Contains(varState)) return "ERR 1061";

            int varBefore = varState;
            funcSetState(pPending);
            string varError = varRunner.funcCall(pMethod, null);
            if (varError != null)
            {
                Console.Error.WriteLine(varError);
                funcSetState(varBefore);
                return "ERR 1064";
            }
            funcSetState(pDone);
            return varState.ToString();
        }
        #endregion

        #region [funcSetState]
        static void funcSetState(int pState)
        {
            varState = pState;
            if (varStateFile == null) return;

            string varTemp = varStateFile + ".tmp";
            File.WriteAllText(varTemp, "state=" + pState + "\npid=" + Process.GetCurrentProcess().Id + "\nport=" + varPort
                + "\naccept=" + varAccept + "\nexit=" + varExitCode + "\n");
            if (File.Exists(varStateFile)) File.Replace(varTemp, varStateFile, null);
            else File.Move(varTemp, varStateFile);
        }
        #endregion
    }

    /// <summary>
    /// Lives in the service's domain and calls its protected handlers; errors come back as text.
    /// </summary>
    public class clsRunner : MarshalByRefObject
    {
        ServiceBase varService;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Creates the service; returns its SERVICE_ACCEPT bits (1 stop, 2 pause/continue, 4 shutdown).</summary>
        public int funcCreate(string pExe, TextWriter pOut)
        {
            Console.SetOut(pOut);
            Console.SetError(pOut);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.Error.WriteLine(e.ExceptionObject);
            varService = (ServiceBase)Activator.CreateInstance(Assembly.LoadFrom(pExe).GetType("Service.FiscalService", true));
            return (varService.CanStop ? 1 : 0) | (varService.CanPauseAndContinue ? 2 : 0) | (varService.CanShutdown ? 4 : 0);
        }

        public string funcCall(string pMethod, string[] pArgs)
        {
            try
            {
                typeof(ServiceBase).GetMethod(pMethod, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(varService, pArgs == null ? null : new object[] { pArgs });
                return null;
            }
            catch (TargetInvocationException e)
            {
                return e.InnerException.ToString();
            }
        }
    }
}
