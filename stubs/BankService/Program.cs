// Stand-in for the banking web service and the central bank's rate service: starts BankServiceHost and waits.
using System;
using System.Threading;

namespace BankService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var host = new BankServiceHost();
            host.Start(port);
            Console.WriteLine("BankService listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
