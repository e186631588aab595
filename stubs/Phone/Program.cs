// Stand-in for the phone itself: reads one command a line on standard input, carries it out on
// the app and prints the screen as text once the app has settled.
using System;
using System.IO;

namespace PhoneStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null, link = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                    data = args[i + 1];
                else if (args[i] == "--link")
                    link = args[i + 1];
            }

            var device = new Device(data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ralbetra-phone"));
            device.Reported += line => Console.WriteLine("device: " + line);
            Console.WriteLine(Screen(() => device.Start(link)));

            string command;
            while ((command = Console.ReadLine()) != null)
            {
                command = command.Trim();
                if (command.Length == 0)
                    continue;
                if (command == "quit")
                    break;
                Console.WriteLine(Screen(() => device.Run(command)));
            }
            return 0;
        }

        /// <summary>The screen after a command; an app that does not settle is told, and the phone goes on.</summary>
        static string Screen(Func<string> command)
        {
            try
            {
                return command();
            }
            catch (TimeoutException ex)
            {
                return ex.Message;
            }
        }
    }
}
