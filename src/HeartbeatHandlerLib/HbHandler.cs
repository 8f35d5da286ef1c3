/*
 * Runs a helper that watches a parent process and exchanges heartbeats with it over NetMQ until
 * either side goes away. The arguments give the parent pid and a port. The constructor resolves
 * the process, and Start hooks its exit event before entering the heartbeat loop. A volatile stop
 * flag is shared between the Exited callback and the loops, so a parent exit ends them at their
 * next check. The handler binds a random port, reports it to the ready port over a dealer socket
 * and waits for any reply, then sends Ping every three seconds and expects Pong.
 */
using System;
using System.Diagnostics;
using System.Threading;
using NetMQ;
using NetMQ.Sockets;


namespace HeartbeatHandlerLib
{
    public class HbHandler
    {
        /// <summary>
        /// Written from the Exited event thread and read by the loops; volatile makes the change
        /// visible to them without locks.
        /// </summary>
        private volatile bool stop = false;
        private readonly int readyPort;
        private readonly Process parentProcess;

        public static void Run(int parentPid, int readyPort)
        {
            new HbHandler(parentPid, readyPort).Start();
        }

        // Entry point
        public static void Run(string[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }
            if (args.Length != 2)
            {
                throw new ArgumentException($"Exactly 2 args expected - parent process pid and port number, but given: {String.Join("\n===\n", args)}", nameof(args));
            }
            if (!int.TryParse(args[0], out int parentPid))
            {
                throw new ArgumentException($"Cant' parse value {args[0]} as (int)pid", nameof(args));
            }
            if (!int.TryParse(args[1], out int readyPort))
            {
                throw new ArgumentException($"Cant' parse value {args[1]} as (int)port", nameof(args));
            }
            HbHandler.Run(parentPid, readyPort);
        }

        public HbHandler(int parentPid, int readyPort)
        {
            this.readyPort = readyPort;

            try
            {
                this.parentProcess = Process.GetProcessById(parentPid);
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine($"Can't get parent process by pid: {ex.Message}");
                // On an unknown pid, parentProcess stays null, so Start throws instead of running.
                stop = true;
            }
        }

        public void Start()
        {
            if (this.parentProcess == null)
            {
                throw new InvalidOperationException("Can't run, no parent process specified.");
            }

            this.MonitorParent();
            if (stop)
            {
                Console.Error.WriteLine("monitor parent stop");
                return;
            }

            this.HeartbeatHandler();
        }

        private void MonitorParent()
        {
            this.parentProcess.Exited += (o, args) =>
            {
                Console.Error.WriteLine("Parent exited event.");
                this.stop = true;
            };
            // Exit events only fire once EnableRaisingEvents is set, and the HasExited check below
            // covers a parent that exited before the handler was attached.
            this.parentProcess.EnableRaisingEvents = true;

            // or check for exit
            if (parentProcess.HasExited)
            {
                Console.Error.WriteLine("Parent exited without event.");
                this.stop = true;
            }
        }

        private void HeartbeatHandler()
        {
            // set up communication
            using (var pair = new RequestSocket())
            {
                // This bound port number is the ready message, telling the other side where to
                // connect for heartbeats.
                var portToConf = pair.BindRandomPort("tcp://*");
                // notify ready
                using (var req = new DealerSocket())
                {
                    req.Connect($"tcp://localhost:{this.readyPort}");
                    if (!req.TrySendFrame(TimeSpan.FromSeconds(2), portToConf.ToString()))
                    {
                        // If the ready message can't be queued within 2 seconds, no heartbeats run
                        // and stop is left unchanged.
                        return;
                    }

                    while (!this.stop)
                    {
                        // Waits in 10-second slices so a parent exit is noticed even while no
                        // reply arrives; the reply's content is ignored.
                        if (req.TryReceiveFrameString(TimeSpan.FromSeconds(10), out _))
                        {
                            break;
                        }
                    }
                }

                // hb
                while (!this.stop)
                {
                    Console.Error.WriteLine("Sending ping");
                    if (!pair.TrySendFrame(TimeSpan.FromSeconds(10), "Ping"))
                    {
                        Console.Error.WriteLine("Can't send ping");
                        break;
                    }
                    // A timeout or any reply other than "Pong" ends the loop; the request socket
                    // also needs this receive before it can send the next ping.
                    if (!pair.TryReceiveFrameString(TimeSpan.FromSeconds(10), out var pingRes) || pingRes != "Pong")
                    {
                        Console.Error.WriteLine("Can't receive pong");
                        break;
                    }

                    Console.Error.WriteLine("hb Pong received");
                    Console.WriteLine(pingRes);
                    Thread.Sleep(3000);
                }

                // Marks the handler stopped after a failed exchange as well as after the parent
                // exits.
                this.stop = true;
            }
        }
    }
}
