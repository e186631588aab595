// Stand-in for the app's back-end server: the command-line start.
//   dotnet run --project stubs/Api -- [--urls URL] [--data FILE]
// Listens on URL (default http://localhost:5080) until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Api
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var url = "http://localhost:5080";
            string dataFile = null;
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                string value = null;
                var eq = arg.IndexOf('=');
                if (arg.StartsWith("--") && eq > 0)
                {
                    value = arg.Substring(eq + 1);
                    arg = arg.Substring(0, eq);
                }
                else if (i + 1 < args.Length && (arg == "--urls" || arg == "--data"))
                {
                    value = args[++i];
                }

                switch (arg)
                {
                    case "--urls" when value != null:
                        url = value.Split(';')[0];
                        break;
                    case "--data" when value != null:
                        dataFile = value;
                        break;
                    default:
                        Console.Error.WriteLine($"unknown argument: {args[i]}");
                        Console.Error.WriteLine("usage: Api [--urls URL] [--data FILE]");
                        return 2;
                }
            }

            ApiServer server;
            try
            {
                server = ApiServer.Start(url, dataFile);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"could not start: {ex.Message}");
                return 1;
            }

            var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                done.TrySetResult();
            };
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c =>
            {
                c.Cancel = true;
                done.TrySetResult();
            });

            Console.WriteLine($"listening on {server.Url}");
            await done.Task;
            Console.WriteLine("stopping");
            await server.StopAsync();
            return 0;
        }
    }
}
