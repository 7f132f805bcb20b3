/*
 * Hosts the service at the given URL with the given PFX, then blocks.
 */
using System;
using System.IO;
using System.Threading;

namespace RepositoryServiceStub
{
    /// <summary>
    /// mono RepositoryService.exe URL REPO_PFX, for example
    /// mono RepositoryService.exe http://127.0.0.1:8080/RepositoryService/RepositoryService.svc stubs/certs/repo.pfx
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: RepositoryService.exe URL REPO_PFX");
                Environment.Exit(2);
            }
            var organizations = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "organizations.xml");
            RepositoryService.Start(args[0], args[1], organizations);
            Console.WriteLine("Repository service stand-in listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
