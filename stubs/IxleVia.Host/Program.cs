// Stand-in for the MAUI platform host: starts the app and reads typed commands from standard input.
using System;
using System.Linq;

namespace IxleVia.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new PlatformHost(!args.Contains("--no-browser"), Console.Out);
            string? line;
            while ((line = Console.ReadLine()) != null && host.Command(line.Trim()))
            {
            }
        }
    }
}
