// Stand-in for the cloud drive provider and its sign-in (clsCloudDriveServer on
// http://127.0.0.1:<port>/, signed in as <user>), and for the user's browser: "browse <url>" opens
// the page and follows its redirects, as a browser whose user is already signed in would.
using System;
using System.Net;
using System.Threading;

namespace clouddrive
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int varPort;
            if (args.Length == 2 && args[0] == "browse")
            {
                HttpWebRequest varRequest = (HttpWebRequest)WebRequest.Create(args[1]);
                try
                {
                    using (HttpWebResponse varResponse = (HttpWebResponse)varRequest.GetResponse())
                        Console.WriteLine((int)varResponse.StatusCode + " " + varResponse.ResponseUri);
                    return 0;
                }
                catch (WebException ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    return 1;
                }
            }
            if (args.Length < 2 || !int.TryParse(args[0], out varPort))
            {
                Console.Error.WriteLine("uso: mono clouddrive.exe <porta> <usuário> | browse <url>");
                return 1;
            }

            var varServer = new clsCloudDriveServer(varPort, args[1]);
            varServer.funcStart();
            Console.WriteLine("clouddrive: " + varServer.BaseUrl + " (" + args[1] + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
