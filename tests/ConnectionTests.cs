using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using H052_GatewayConfigurationTool.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// M_Connection through the stand-ins, and the log translation and file it writes.
    /// Environment variables are process-wide, so every test that sets them sits in this one
    /// class, which xunit runs serially.
    /// </summary>
    public class ConnectionTests
    {
        /// <summary>
        /// Each call writes a new temp file and repoints the variable, so the stub's next scan sees
        /// only these lines, one network per line.
        /// </summary>
        private static void SetNetworks(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable("WLAN_NETWORKS", file);
        }

        // A listener on a free loopback port, with COMMS_IP/COMMS_PORT pointing the tool at it
        private static TcpListener StartGatewayListener()
        {
            // Port 0 lets the system pick a free port; LocalEndpoint then gives the chosen one,
            // which is handed on as COMMS_PORT.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // SendCredentials gives its connect one second; the test host holds the pool's two
            // threads, and a starved pool would finish the connect too late
            ThreadPool.SetMinThreads(16, 16);
            Environment.SetEnvironmentVariable("COMMS_IP", "127.0.0.1");
            Environment.SetEnvironmentVariable("COMMS_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            return listener;
        }

        [Fact]
        public void FindGatewaysListsGatewaysStrongestFirstAndRoutersApart()
        {
            // The empty-SSID line belongs to neither list, and the lowercase 18m SSID still counts
            // as a gateway.
            SetNetworks("18M00000001,aa:bb:cc:dd:ee:01,10,WEP40",
                        "HomeRouter,00:11:22:33:44:55,70,CCMP",
                        "18m00000002,aa:bb:cc:dd:ee:02,90,WEP40",
                        ",00:00:00:00:00:09,60,None",
                        "18M00000003,aa:bb:cc:dd:ee:03,50,WEP40",
                        "Neighbour,00:11:22:33:44:66,20,None");
            M_Connection connection = new M_Connection();

            Assert.True(connection.GetAvailableConnections());

            var gateways = connection.GetGatewayDeviceList();
            // Gateways come back by link quality, 90 then 50 then 10, and the same readings give
            // the high, med and low icons checked below.
            Assert.Equal(new[] { "18m00000002", "18M00000003", "18M00000001" }, gateways.Select(g => g.gateway_ssid));
            // The BSSID comes back as upper-case hex pairs joined by colons.
            Assert.Equal("AA:BB:CC:DD:EE:02", gateways[0].gateway_mac);
            Assert.EndsWith(";component/Images/high.png", gateways[0].gateway_icon);
            Assert.EndsWith(";component/Images/med.png", gateways[1].gateway_icon);
            Assert.EndsWith(";component/Images/low.png", gateways[2].gateway_icon);
            Assert.Equal(new[] { "HomeRouter", "Neighbour" }, connection.GetWiFiDeviceList().Select(w => w.wifi_ssid));
        }

        [Fact]
        public void ConnectToGatewayJoinsOnlyAGatewayInRange()
        {
            SetNetworks("18M00000001,00:11:22:33:44:55,90,WEP40");
            M_Connection connection = new M_Connection();

            Assert.True(connection.ConnectToGateway("18M00000001"));
            // Still on 18M00000001, a gateway out of range is not joined
            Assert.False(connection.ConnectToGateway("18M00000009"));
            // The failed attempt leaves CheckForGatewayProfile false although the stub adapter is
            // still on 18M00000001, so the check does not follow the adapter's connection alone.
            Assert.False(connection.CheckForGatewayProfile());

            Assert.True(connection.ConnectToGateway("18M00000001"));
            Assert.True(connection.CheckForGatewayProfile());
            connection.RemoveGateway();
            Assert.False(connection.CheckForGatewayProfile());
        }

        [Fact]
        public void SecurityDictionaryMapsCipherToGatewaySecurityType()
        {
            SetNetworks("Open,00:00:00:00:00:01,50,None",
                        "Wpa,00:00:00:00:00:02,50,CCMP",
                        "Wep,00:00:00:00:00:03,50,WEP40");

            var security = new M_Connection().GetSecurityDictionary(true);

            // Keys are SSIDs and values are the security code as text: no cipher gives 1, CCMP
            // gives 2 and WEP40 gives 3.
            Assert.Equal("1", security["Open"]);
            Assert.Equal("2", security["Wpa"]);
            Assert.Equal("3", security["Wep"]);
        }

        [Fact]
        public void RadioTogglesOnlyAKnownInterface()
        {
            SetNetworks("HomeRouter,00:11:22:33:44:55,70,CCMP");
            M_Connection connection = new M_Connection();
            // Single holds only while the networks file set above exists, since the stub shows no
            // adapter without it.
            string adapter = connection.GetInterfaceNames().Single();

            Assert.True(connection.TurnIfaceOff(adapter));
            Assert.True(connection.TurnIfaceOn(adapter));
            Assert.False(connection.TurnIfaceOff("No such adapter"));
            Assert.False(connection.TurnIfaceOn("No such adapter"));
        }

        [Fact]
        public void SendCredentialsWritesTheGatewaysTranslatedLogsUnderItsSerial()
        {
            SetNetworks("18M00000001,00:11:22:33:44:55,90,WEP40");
            M_Connection connection = new M_Connection();
            Assert.True(connection.ConnectToGateway("18M00000001"));
            M_Log log = new M_Log();
            // Deleting first means that afterwards the file holds only what this test's sends
            // wrote.
            log.DeleteLogFile("18M00000001");
            string events = Path.GetTempFileName();
            // Two gateway events as a JSON array. Source 0x02 with event 0x00 reads as
            // Registration Complete, and source 0x05 with event 0x1F reads as Regional server
            // response with the raw id appended.
            File.WriteAllText(events, "[{\"eventTime\": \"01T12:02:14\", \"eventType\": \"0\", \"eventSource\": \"0x02\", \"event\": \"0x00\"},"
                                    + " {\"eventTime\": \"01T12:02:15\", \"eventType\": \"0\", \"eventSource\": \"0x05\", \"event\": \"0x1F\"}]");
            TcpListener listener = StartGatewayListener();
            Task<string> received = Task.Run(() => Gateway.Program.ServeOne(listener, events));
            // Fields are joined by the four-character separator \n\v\t\r: a command, the router
            // SSID, a security code and the password.
            string message = "apply\n\v\t\rHomeRouter\n\v\t\r2\n\v\t\rpassword1";

            Assert.True(connection.SendCredentials(message));

            // Result blocks until the listener side has returned what it read, which must be the
            // whole message unchanged.
            Assert.Equal(message, received.Result);
            string text = log.ReadLogFile("18M00000001");
            // Each log line is the event time, a tab, the translated text and CRLF.
            Assert.Contains("\tRegistration Complete\r\n", text);
            Assert.Contains("\tRegional server response: 0x1F\r\n", text);

            // Sent again, as after going back a page, the logs in their comma-led form this time:
            // only the new logs are added to the file
            File.WriteAllText(events, ",{\"eventTime\": \"01T12:03:00\", \"eventType\": \"0\", \"eventSource\": \"0x02\", \"event\": \"0x00\"}");
            received = Task.Run(() => Gateway.Program.ServeOne(listener, events));
            Assert.True(connection.SendCredentials(message));
            // Waiting for the served task makes sure the gateway side has finished before the file
            // is counted.
            received.Wait();
            // Split gives one more piece than there are matches, so this counts two Registration
            // Complete lines, one per send, with the first send's lines not written a second time.
            Assert.Equal(2, log.ReadLogFile("18M00000001").Split("\tRegistration Complete\r\n").Length - 1);
            listener.Stop();
            connection.RemoveGateway();
        }

        [Fact]
        public void SendCredentialsFailsWithoutAGatewayOrWithoutItsLogs()
        {
            TcpListener listener = StartGatewayListener();
            // Stopping the listener at once leaves nothing on COMMS_PORT, so the connect is
            // refused and SendCredentials reports false.
            listener.Stop();
            Assert.False(new M_Connection().SendCredentials("apply"));

            // A gateway that acknowledges but sends no logs, and one that never acknowledges
            foreach (string reply in new[] { "ACK,1", "" })
            {
                listener = StartGatewayListener();
                Task gateway = Task.Run(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        stream.Read(new byte[4096], 0, 4096);
                        // Sends the ACK without logs, or zero bytes for the gateway that never
                        // answers.
                        stream.Write(Encoding.UTF8.GetBytes(reply));
                        stream.Read(new byte[1], 0, 1);     // until the tool hangs up
                    }
                });
                // Both replies make SendCredentials fail, and it must close the socket for the
                // read above to return and the task to end.
                Assert.False(new M_Connection().SendCredentials("apply"));
                gateway.Wait();
                listener.Stop();
            }
        }

        [Fact]
        public void TranslatorRemapsIdsAppendsRawValuesAndLeavesOutUnknownEntries()
        {
            M_Log log = new M_Log();
            log.AddLog("t", "0", "0x02", "0x05");   // remapped source: its table text
            log.AddLog("t", "0", "0x01", "0x07");   // 0x01: raw event id appended
            log.AddLog("t", "0", "0x08", "0x2A");   // 0x04-0x08: raw event id appended
            log.AddLog("t", "0", "0x0A", "0x00");   // unknown source
            log.AddLog("t", "0", "0x03", "0x09");   // unknown event id

            // Entry 4, the unknown event id under source 0x03, translates to null.
            Assert.Null(M_LogTranslator.GetLogTranslator().LogToHumanReadable(log.GetLogList()[4]));
            // The list form joins each translated line and leaves out the two null entries, so
            // five logs give three lines. Source 0x02 with id 0x05 comes out as its table text
            // alone.
            Assert.Equal("t\tUnable to connect to router\r\nt\tComms Self-Test Result: 0x07\r\nt\tComms Temperature value: 0x2A\r\n",
                         M_LogTranslator.GetLogTranslator().LogListToHumanReadable(log));
        }

        [Fact]
        public void LogFileIsWrittenReadAndDeleted()
        {
            M_Log log = new M_Log();
            log.DeleteLogFile("18M00000042");
            // A missing log file gives this fixed text rather than an exception.
            Assert.Equal("No such file!!!", log.ReadLogFile("18M00000042"));

            log.AddLog("t", "0", "0x00", "0x01");
            // CreateTextLog writes the entries added so far, translated, to the file named by the
            // serial.
            log.CreateTextLog("18M00000042");
            Assert.Equal("t\tApplication shutdown\r\n", log.ReadLogFile("18M00000042"));

            log.DeleteLogFile("18M00000042");
            Assert.Equal("No such file!!!", log.ReadLogFile("18M00000042"));
        }
    }
}
