// Small working replacement of the Jira SOAP v2 service: mono JiraServer.exe PORT DATAFILE
using System;
using System.Threading;

namespace JiraServer
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: JiraServer.exe PORT DATAFILE");
                return 2;
            }

            JiraSoapServer server = new JiraSoapServer(args[1], Console.Out);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Serving {0}", server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
