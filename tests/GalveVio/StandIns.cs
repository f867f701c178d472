/*
 * Launches two helper processes on loopback ports chosen at construction: a .NET program serving
 * the exchange feeds and the trading server, and an aiosmtpd mail server writing into a Maildir.
 * It then writes gblconfig.json so that every exchange URL points at the first process. Each
 * instance has its own ports and its own temporary directory, which holds quotes.json, the order
 * log and the mailbox. The constructor returns only once all three ports accept connections, and
 * Dispose kills both processes and removes gblconfig.json.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FuncUtility;

namespace Tests.GalveVio
{
    /// <summary>
    /// Starts the exchange and trading-server stand-in (stubs/StandIn) and the mail server
    /// (python3-aiosmtpd) on free ports of 127.0.0.1, and points gblconfig.json beside the program's
    /// code at them.
    /// </summary>
    public class StandIns : IDisposable
    {
        public const string Password = "test-password";
        /// <summary>
        /// Each instance draws fresh ports as its fields initialise, before the constructor body
        /// runs.
        /// </summary>
        public readonly int ExchangePort = FreePort();
        public readonly int TradePort = FreePort();
        public readonly int SmtpPort = FreePort();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "standins-" + Guid.NewGuid().ToString("N"));
        public string OrdersPath { get { return Path.Combine(Dir, "orders.log"); } }
        public string MailDir { get { return Path.Combine(Dir, "mail", "new"); } }

        public const string Quotes = "{\"BTC\": {\"ba\": [43010.5, 43011], \"hb\": [43008.2, 43009.9], \"ok\": [43012, 43013.5], " +
            "\"bac\": [43120, 43121.5, 0.0001], \"hbp\": [42890, 42891, -0.00025], \"okp\": [43050, 43052, 0.0003]}, " +
            "\"DOGE\": {\"ba\": [0.0812, 0.0813], \"bac\": [0.0815, 0.0816, 0.0001]}}";

        private readonly Process standIn;
        private readonly Process smtp;

        public StandIns()
        {
            // Creates the Maildir layout the Mailbox handler writes into; delivered messages land
            // in new, which MailDir and MailCount read.
            foreach (string sub in new[] { "cur", "new", "tmp" })
                Directory.CreateDirectory(Path.Combine(Dir, "mail", sub));
            File.WriteAllText(Path.Combine(Dir, "quotes.json"), Quotes);
            string dll = FindUp(Path.Combine("stubs", "StandIn", "bin", "Debug", "net10.0", "StandIn.dll"));
            standIn = Start("dotnet", string.Format("\"{0}\" --port {1} --quotes \"{2}\" --trade-port {3} --password {4} --orders \"{5}\"",
                dll, ExchangePort, Path.Combine(Dir, "quotes.json"), TradePort, Password, OrdersPath));
            smtp = Start("/usr/bin/python3", string.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox \"{1}\"",
                SmtpPort, Path.Combine(Dir, "mail")));
            // gblconfig.json is written only after all three ports answer, so it does not point
            // the program at servers that are not yet listening.
            WaitForPort(ExchangePort);
            WaitForPort(TradePort);
            WaitForPort(SmtpPort);
            string root = "http://127.0.0.1:" + ExchangePort + "/";
            string ws = "ws://127.0.0.1:" + ExchangePort + "/";
            // UpdateInterval is 500; the REST roots and the websocket URLs all lead to the one
            // exchange port and differ only by path.
            File.WriteAllText(Utils.GetMapPath("gblconfig.json"), "{\"UpdateInterval\": 500, " +
                "\"BACMainURL\": \"" + root + "\", \"HBPMainURL\": \"" + root + "\", \"OKPMainURL\": \"" + root + "\", " +
                "\"HBWsURL\": \"" + ws + "hb/ws\", \"BAWsURL\": \"" + ws + "ba/stream?streams=\", \"OKWsURL\": \"" + ws + "okex/ws/v3\", " +
                "\"HBPWsURL\": \"" + ws + "hbp/linear-swap-ws\", \"HBPFundWsURL\": \"" + ws + "hbp/linear-swap-notification\", " +
                "\"BACWsURL\": \"" + ws + "bac/ws\"}");
        }

        public int MailCount
        {
            get { return Directory.GetFiles(MailDir).Length; }
        }

        private static string FindUp(string relative)
        {
            // Climbs from the test's base directory toward the root and returns the first match;
            // if none is found, the error asks for the solution to be built.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, relative);
                if (File.Exists(path))
                    return path;
            }
            throw new FileNotFoundException("build the solution first", relative);
        }

        private static Process Start(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
            return Process.Start(info);
        }

        private static int FreePort()
        {
            // Port 0 makes the system pick a free loopback port, which is released so the launched
            // process can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Up to 300 attempts 100 ms apart, about 30 seconds; the first accepted connection is
            // closed at once and ends the wait.
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("port " + port + " did not open");
        }

        public void Dispose()
        {
            foreach (Process process in new[] { standIn, smtp })
            {
                try
                {
                    // Kill throws InvalidOperationException when the process has already exited;
                    // it is ignored so the other process and the file are still handled.
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (InvalidOperationException)
                {
                }
            }
            File.Delete(Utils.GetMapPath("gblconfig.json"));
        }
    }
}
