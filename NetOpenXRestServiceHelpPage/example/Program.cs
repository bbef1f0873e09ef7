using System;
using NetOpenX.Rest.Service.HelpPage;

namespace NetOpenX.Rest.Service.HelpPage.Example
{
    // Prints the friendly name suffix of each key given on the command line.
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (var key in args)
                Console.WriteLine("{0} => \"{1}\"", key, FrindlyNameHelper.GetFriendlyName(key));
        }
    }
}
