// Stand-in for the film database API and the translator: one loopback server that answers the
// requests TMDBService and MSAzureTranslationService send, computed from data.json.
using System;
using System.Threading;

namespace WebStandIn
{
    public static class Program
    {
        /// <summary>
        /// Serves until stopped; the port is the first argument, else a free one.
        /// </summary>
        public static void Main(string[] args)
        {
            using var server = StandInServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine($"TMDB_API_URL={server.ApiUrl}");
            Console.WriteLine($"TRANSLATOR_URL={server.TranslatorUrl}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
