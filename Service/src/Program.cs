using System.ServiceProcess;

namespace Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // ServiceBase.Run blocks until the service stops; needs the service control manager to
            // start it.
            ServiceBase.Run(new ServiceBase[] { new FiscalService() });
        }
    }
}
