// Stand-in for the book web service: starts BookService on the address given on the command line.
using System;
using System.Threading;

namespace FindBookLiteService
{
    static class Program
    {
        /// <summary>
        /// FindBookLiteService.exe [prefix], the prefix defaulting to the program's WSURL.
        /// </summary>
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8066/";
            new BookService(prefix).Start();
            Console.WriteLine("FindBookLiteService stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
