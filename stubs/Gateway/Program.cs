// Stand-in for the gateway device. It takes the router details the tool sends over TCP and
// answers "ACK,1", its event logs as JSON, then "ACK,0", as M_Connection.SendCredentials reads
// them. Usage: Gateway <events.json>; it listens on COMMS_IP:COMMS_PORT (127.0.0.1:8080 unset).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Gateway
{
    public class Program
    {
        // The divider between "apply", SSID, security and password in the tool's message
        private const string DETAIL_DIVIDER = "\n\v\t\r";

        public static void Main(string[] args)
        {
            string ip = Environment.GetEnvironmentVariable("COMMS_IP") ?? "127.0.0.1";
            int port = int.TryParse(Environment.GetEnvironmentVariable("COMMS_PORT"), out int p) ? p : 8080;
            TcpListener listener = new TcpListener(IPAddress.Parse(ip), port);
            listener.Start();
            Console.WriteLine("Gateway stand-in listening on {0}:{1}", ip, port);
            while (true)
            {
                ServeOne(listener, args[0]);
            }
        }

        /// <summary>
        /// Serves one connection: reads the message, answers "ACK,1\r" with the events of the
        /// file in the same write, waits for the client to read them, answers "ACK,0\r" and closes.
        /// </summary>
        /// <returns>The message received</returns>
        public static string ServeOne(TcpListener listener, string eventsFile)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[4096];
                string message = Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                string[] details = message.Split(DETAIL_DIVIDER);
                Console.WriteLine("Router SSID: {0}, security: {1}", details.ElementAtOrDefault(1), details.ElementAtOrDefault(2));

                Write(stream, "ACK,1\r" + File.ReadAllText(eventsFile));
                Thread.Sleep(1500);
                Write(stream, "ACK,0\r");
                return message;
            }
        }

        private static void Write(NetworkStream stream, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            stream.Write(data, 0, data.Length);
        }
    }
}
