// Stand-in for WixToolset.Dtf.WindowsInstaller (WiX DTF): the few members the installer custom
// actions call. The Session plays a deferred (commit) action's session: the installer has put the
// install folder in CustomActionData, GetTargetPath is not available, and Log collects the lines
// that Windows Installer would write to its log.
using System;
using System.Collections.Generic;

namespace WixToolset.Dtf.WindowsInstaller
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute { }

    public enum ActionResult { Success }

    public sealed class CustomActionData
    {
        private readonly string _Data;
        public CustomActionData(string pData) { _Data = pData ?? string.Empty; }
        public override string ToString() { return _Data; }
    }

    public sealed class Session
    {
        public List<string> LogLines { get; } = new List<string>();
        public CustomActionData CustomActionData { get; }

        public Session(string pInstallFolder)
        {
            CustomActionData = new CustomActionData(pInstallFolder);
        }

        public void Log(string pMessage)
        {
            lock (LogLines) { LogLines.Add(pMessage); }
        }

        // As in a deferred action: the directory table can't be read.
        public string GetTargetPath(string pDirectory)
        {
            throw new InvalidOperationException("Cannot access session details from a non-immediate custom action");
        }
    }
}
