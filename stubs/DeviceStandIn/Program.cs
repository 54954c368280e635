// Console entry of the stand-in for the video-wall processor (the device), not the real one:
//   dotnet run --project stubs/DeviceStandIn -- [--port N] [--user U --password P] [--seed FILE]
// Defaults: 127.0.0.1:10001, user "admin", password "admin", seed.txt beside the program. Runs until Ctrl+C or SIGTERM.
using System;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 10001;
            string user = StandInDevice.DefaultUser, password = StandInDevice.DefaultPassword, seed = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--user": user = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    case "--seed": seed = args[i + 1]; break;
                    default: Console.Error.WriteLine($"Unknown option {args[i]}"); return 2;
                }
            }

            using (var device = new StandInDevice(port, user, password, seed))
            {
                try
                {
                    device.Start();
                }
                catch (InvalidOperationException ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    return 1;
                }
                Console.WriteLine($"Device stand-in listening on 127.0.0.1:{device.Port} (user {user})");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }
    }
}
