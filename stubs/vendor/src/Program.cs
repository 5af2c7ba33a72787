// Stand-in for the maker's web services: console host of clsVendorServer on http://127.0.0.1:<port>/.
using System;
using System.Threading;

namespace vendor
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int varPort;
            if (args.Length < 1 || !int.TryParse(args[0], out varPort))
            {
                Console.Error.WriteLine("uso: mono vendor.exe <porta>");
                return 1;
            }

            var varServer = new clsVendorServer(varPort);
            varServer.Answered += (pRequest, pAnswer) => Console.WriteLine(pRequest.Method + " " + pRequest.Path + " -> " + pAnswer.Status + " " + pAnswer.Text);
            varServer.funcStart();
            Console.WriteLine("vendor: " + varServer.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
