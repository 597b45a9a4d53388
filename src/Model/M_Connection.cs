/*
 * Drives the PC's wireless interfaces through the NativeWifi WlanClient and talks to a gateway
 * over TCP. GetAvailableConnections scans every access point and splits them in two: names
 * matching CommsSerialRegex go to M_Gateway, all others to M_Wifi. ConnectToGateway installs a
 * profile, waits for the link and records the SSID in lastConnectedSerial, and RemoveGateway
 * deletes such profiles. SendCredentials writes a message, reads acknowledgements and JSON log
 * batches into m_logBuffer, and moves them into m_Log. It then writes them to a file named after
 * lastConnectedSerial, so the file is named after the SSID only when a connect came first.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using NativeWifi;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.IO;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Reflection;

namespace H052_GatewayConfigurationTool.Model
{
    /// <summary>
    /// Each instance owns its own gateway list, Wi-Fi list, security cache and log lists, but all
    /// instances share the one static WlanClient, so interfaces and stored profiles are common to
    /// all of them.
    /// </summary>
    public class M_Connection
    {
        //// Properties
        static WlanClient m_connection = new WlanClient();          // The client's connection to the network interface.

        //  Members to do with generating WiFi list
        private M_Wifi m_wifi;
        private M_Gateway m_gateway;
        /// <summary>
        /// Matches names ending in two digits, one M or m, and eight digits. The match is not
        /// anchored at the start, so any prefix is allowed: "X12M34567890" matches, while
        /// "12M3456789", with only seven final digits, does not. The same pattern decides gateway
        /// versus plain network in a scan, and which stored profiles RemoveGateway and
        /// CheckForGatewayProfile act on.
        /// </summary>
        private static Regex CommsSerialRegex
            = new Regex(@"\d{2}[mM]{1}\d{8}$");

        /// <summary>
        /// Null until ConnectToGateway sees a successful connection; WriteLogs uses it as the log
        /// file name and falls back to the current time while it is null.
        /// </summary>
        private string lastConnectedSerial;

        /// <summary>
        /// Cache of SSID to security code filled by GetSecurityDictionary; it is returned by
        /// reference, so callers holding it see it cleared and refilled on the next rescan.
        /// </summary>
        private Dictionary<string, string> m_securityDict;

        /// <summary>
        /// Staging list for one JSON batch read by ReceiveJSON; SendCredentials empties it after
        /// copying each batch into m_Log.
        /// </summary>
        private M_Log m_logBuffer;
        /// <summary>
        /// Logs gathered over one SendCredentials call; they are restamped, written to a file and
        /// cleared at its end.
        /// </summary>
        private M_Log m_Log;


        //// Constructor
        public M_Connection()
        {
            // Initialise all variables
            m_wifi = new M_Wifi();
            m_gateway = new M_Gateway();
            m_securityDict = new Dictionary<string, string>();
            m_logBuffer = new M_Log();
            m_Log = new M_Log();
        }

        /// <summary>
        /// Decodes only the first SSIDLength bytes as UTF-8, so bytes past the reported length
        /// never become part of the name.
        /// </summary>
        private static string GetStringForDot11Ssid(Wlan.Dot11Ssid _ssid)
        {
            return Encoding.UTF8.GetString(_ssid.SSID, 0, (int)_ssid.SSIDLength);
        }

        /// <summary>
        /// Rebuilds both scan lists from scratch: it clears them, walks every BSS entry of every
        /// interface, and files each named network as a gateway or a plain network. One SSID served
        /// by several access points, or seen on several interfaces, reaches the add methods once
        /// per entry, so merging repeats is left to them. It returns true whenever it finishes.
        /// </summary>
        public bool GetAvailableConnections()
        {
            Wlan.WlanBssEntry[] wlanBssEntries;
            string connectionSSID;
            string connectionMAC;

            // Clear the previously found gateways and wifi networks
            GetGatewayDeviceList().Clear();
            // The getters create the lists when null, so clearing through them also works before
            // any scan.
            GetWiFiDeviceList().Clear();

            // Go through each interface connected to.
            foreach (WlanClient.WlanInterface wlanIface in m_connection.Interfaces)
            {
                // Each entry is one BSS, so the same SSID can occur several times with different
                // MACs and link qualities.
                wlanBssEntries = wlanIface.GetNetworkBssList();
                foreach (Wlan.WlanBssEntry network in wlanBssEntries)
                {
                    // Convert the name unicode type to a string array
                    connectionSSID = GetStringForDot11Ssid(network.dot11Ssid);

                    // Only allow string that are not empty and not only null characters
                    if (connectionSSID != "" && !IsOnly(connectionSSID,'\0'))
                    {
                        // Get the MAC address of the currently selected connection which is hex and convert to string.
                        connectionMAC = Dot11BssidToMACString(network.dot11Bssid);
                        
                        // Gateway SSIDs go through AddToGatewaySortingIcon, which picks an icon by
                        // quality; the list is resorted after every add, so it is always in
                        // descending link quality.
                        if (CommsSerialRegex.IsMatch(connectionSSID))
                        {
                            // Add this connection to the list
                            AddToGatewaySortingIcon(connectionSSID, connectionMAC, network.linkQuality);
                            
                            // Sort the list by signal strength
                            m_gateway.SortGatewayListOnLinkQuality();
                        }
                        else
                        {
                            // Add this connection to the list
                            m_wifi.AddWifi(connectionSSID, connectionMAC, network.linkQuality);

                            // Sort the list by signal strength
                            m_wifi.SortWifiListOnIcon();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// With rescan false, returns the cache as last filled without touching the radio. With
        /// rescan true, rebuilds it from the available network list of every interface, mapping
        /// each SSID's default cipher to a code. None maps to "1"; TKIP, CCMP or WPA_UseGroup map
        /// to "2"; the three WEP variants map to "3". Any other cipher adds no entry.
        /// </summary>
        public Dictionary<string, string> GetSecurityDictionary(bool rescan)
        {
            // Records every SSID already handled, whether or not it produced an entry, so the
            // first occurrence wins and Dictionary.Add never meets a duplicate key, which would
            // throw.
            List<string> seenSsids = new List<string>();

            if(rescan)
            {
                Wlan.WlanAvailableNetwork[] networks;

                // Get list of interfaces
                WlanClient.WlanInterface[] interfaces = m_connection.Interfaces;

                // Delete all current items
                m_securityDict.Clear();

                // For each interface
                foreach (WlanClient.WlanInterface iface in interfaces)
                {
                    // Get list of networks
                    networks = iface.GetAvailableNetworkList(0);
                    // The same SSID can appear in several entries and on several interfaces, hence
                    // the seen-check below.
                    foreach (Wlan.WlanAvailableNetwork network in networks)
                    {
                        String connectionInformation = "";
                        connectionInformation = GetStringForDot11Ssid(network.dot11Ssid);

                        // Check for specific ssid
                        if (!seenSsids.Contains(connectionInformation))
                        {
                            // Add it to the security dictionary
                            switch (network.dot11DefaultCipherAlgorithm)
                            {
                                case Wlan.Dot11CipherAlgorithm.None:
                                    m_securityDict.Add(connectionInformation, "1");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.TKIP:
                                    m_securityDict.Add(connectionInformation, "2");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.CCMP:
                                    m_securityDict.Add(connectionInformation, "2");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.WPA_UseGroup:
                                    m_securityDict.Add(connectionInformation, "2");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.WEP40:
                                    m_securityDict.Add(connectionInformation, "3");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.WEP104:
                                    m_securityDict.Add(connectionInformation, "3");
                                    break;
                                case Wlan.Dot11CipherAlgorithm.WEP:
                                    m_securityDict.Add(connectionInformation, "3");
                                    break;
                            }
                            // Added after the switch even when no case matched, so a later entry
                            // for the same SSID with a known cipher is ignored.
                            seenSsids.Add(connectionInformation);
                        }
                    }
                }
            }
            return m_securityDict;
        }

        /// <summary>
        /// Installs an all-user profile named after the SSID, asks the first interface to connect
        /// with it, then polls until that interface reports Connected on that profile. Returns true
        /// and records the SSID on success, and false when there is no interface or the wait runs
        /// out. On timeout, and on any exception, every profile matching CommsSerialRegex is
        /// deleted first; the exception is then rethrown.
        /// </summary>
        public bool ConnectToGateway(string _ssid)
        {
            try
            {
                // Only the first interface is used, even on a machine with several.
                WlanClient.WlanInterface iface = m_connection.Interfaces.FirstOrDefault();
                if (null == iface)
                {
                    // no wifi available
                    return false;
                }

                // convert ssid for xml use
                string ssidHex = BitConverter.ToString(Encoding.UTF8.GetBytes(_ssid));
                // The profile needs the SSID as hex bytes: "AB" gives "41-42" from BitConverter
                // and "4142" once the dashes are removed.
                ssidHex = ssidHex.Replace("-", "");

                // HARDCODED to Open with WEP encryption & fixed network key
                string networkKey = "1234567890";

                // Connection profile.  Hardcoded to Open/WEP
                string profileXml = string.Format("<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\"><name>{0}</name><SSIDConfig><SSID><hex>{1}</hex><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><MSM><security><authEncryption><authentication>open</authentication><encryption>WEP</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>networkKey</keyType><protected>false</protected><keyMaterial>{2}</keyMaterial></sharedKey><keyIndex>0</keyIndex></security></MSM></WLANProfile>", _ssid, ssidHex, networkKey);
                // Overwrite is true, so an earlier profile with the same name is replaced rather
                // than making the call fail.
                iface.SetProfile(Wlan.WlanProfileFlags.AllUser, profileXml, true);
                // Connects by profile name, which is the SSID itself, so the profile just stored
                // is the one used.
                iface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, _ssid);

                // i only counts down the time budget: 10000 to 0 in steps of 500 gives 21 checks,
                // with a 500 ms sleep after each failed one, about 10.5 s in all.
                for (int i = 10000; i >= 0; i -= 500)
                {

                    // Both the state and the profile name are checked, so a connection to some
                    // other network on this interface does not count as success.
                    if (iface.InterfaceState.ToString() == "Connected" && iface.CurrentConnection.profileName == _ssid)
                    {
                        lastConnectedSerial = _ssid;
                        return true;
                    }
                    Thread.Sleep(500);
                }
                // The attempt timed out, so gateway profiles are removed; this also deletes
                // matching profiles on other interfaces.
                RemoveGateway();
                return false;
            }
            catch(Exception)
            {
                // Clean up the profiles, then rethrow with the original stack.
                RemoveGateway();
                throw;  
            }
        }

        /// <summary>
        /// Deletes every stored profile whose name matches CommsSerialRegex on every interface, not
        /// only the one stored by the last connect; the catch adds nothing and rethrows.
        /// </summary>
        public void RemoveGateway()
        {
            try
            {
                foreach (WlanClient.WlanInterface iface in m_connection.Interfaces)
                {
                    foreach (var profileInfo in iface.GetProfiles())
                    {
                        if(CommsSerialRegex.IsMatch(profileInfo.profileName))
                        {
                            iface.DeleteProfile(profileInfo.profileName);
                        }
                        
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// True only when s is non-empty and made up entirely of c. Splitting on c yields one more
        /// piece than there are c's, so the counts match exactly when every character is c: "\0\0"
        /// splits into three empty pieces, length 2 plus 1. The Contains check rules out the empty
        /// string, whose single split piece would otherwise match too.
        /// </summary>
        private bool IsOnly(string s, char c)
        {
            return s.Contains(c) && s.Split(c).Length == s.Length + 1;
        }

        /// <summary>
        /// Turns each byte into two upper-case hex digits, then inserts colons between the pairs:
        /// {0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E} gives "001A2B3C4D5E" and then "00:1A:2B:3C:4D:5E".
        /// The pattern spans exactly twelve characters, so only a six-byte address is fully
        /// formatted.
        /// </summary>
        public string Dot11BssidToMACString(byte[] _macAddr)
        {
            string tMac = "";

            for (var n = 0; n < _macAddr.Length; n++)
            {
                tMac +=  _macAddr[n].ToString("x2").PadLeft(2, '0').ToUpper();
            }
            string pattern = @"(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
            string replacement = "$1:$2:$3:$4:$5:$6";
            return Regex.Replace(tMac, pattern, replacement);

        }

        /// <summary>
        /// Picks an icon from link quality taken as 0 to 100: 0 to 25 is low, 26 to 79 medium, 80
        /// to 100 high, so 25 gives low.png and 80 gives high.png. Values above 100 add nothing.
        /// The icon is a pack URI into the running assembly, so the images must be resources of
        /// that assembly.
        /// </summary>
        public void AddToGatewaySortingIcon(string _ssid, string _macAddress ,uint _signalStrength)
        {
            if (_signalStrength >= 0 && _signalStrength <= 100)
            {
                if (_signalStrength <= 25)
                {
                    string link = String.Format("pack://application:,,,/{0};component/{1}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, "Images/low.png");
                    m_gateway.AddGateway(_ssid, _macAddress, link, _signalStrength);
                }
                else if (_signalStrength > 25 && _signalStrength < 80)
                {
                    string link = String.Format("pack://application:,,,/{0};component/{1}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, "Images/med.png");
                    m_gateway.AddGateway(_ssid, _macAddress, link, _signalStrength);
                }
                else if (_signalStrength >= 80)
                {
                    string link = String.Format("pack://application:,,,/{0};component/{1}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, "Images/high.png");
                    m_gateway.AddGateway(_ssid, _macAddress, link, _signalStrength);
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so clearing or editing it changes M_Gateway's state.
        /// </summary>
        public List<GatewayDevice> GetGatewayDeviceList()
        {
            if (m_gateway == null)
            {
                m_gateway = new M_Gateway();
            }
            return m_gateway.GetGatewayList();
        }

        /// <summary>
        /// Same lazy creation and live list as GetGatewayDeviceList, for plain networks.
        /// </summary>
        public List<WifiDevice> GetWiFiDeviceList()
        {
            if (m_wifi == null)
            {
                m_wifi = new M_Wifi();
            }
            return m_wifi.GetWifiDeviceList();
        }

        /// <summary>
        /// Sends one UTF-8 message, then loops on acknowledgements. An ack of 1 means log JSON
        /// follows, so a batch is read and moved into m_Log. An ack of 0 ends the loop, and so does
        /// -1 (no data, no "ack", or no comma). Gathered logs are written to file before returning,
        /// whatever the final ack. Returns true only for a final ack of 0, and false on a failed
        /// connect or a batch that never arrives; exceptions are rethrown.
        /// </summary>
        public bool SendCredentials(string _s_message)
        {
            try
            {
                // Instatiate the client that the GUI will talk on
                using TcpClient client = new TcpClient();

                // Connect to the gateway's address: COMMS_IP/COMMS_PORT where set, else the fixed one
                IAsyncResult ar = client.BeginConnect(Environment.GetEnvironmentVariable("COMMS_IP") ?? GblDef.COMMS_IP, int.TryParse(Environment.GetEnvironmentVariable("COMMS_PORT"), out int port) ? port : GblDef.PORT, null, null);
                // Waits at most one second for the connect; a connect that completes but fails
                // leaves Connected false, which counts as failure too.
                if (!ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1)) || !client.Connected)
                {
                    client.Close();
                    return false;
                }

                // Instantiate and populate the data stream
                NetworkStream stream = client.GetStream();
                // The message is sent as is, with no length prefix or terminator added here.
                Byte[] data = System.Text.Encoding.UTF8.GetBytes(_s_message);

                // Send the data over the client
                stream.Write(data, 0, data.Length);
                
                int ack;
                // ack outlives the loop, so the return value below can tell a clean 0 from a -1.
                while ((ack = ReceiveAck(stream)) == 1)
                {
                    // m_logBuffer is passed by ref, but readLogs only adds to it and never
                    // replaces it.
                    if(ReceiveJSON(ref m_logBuffer, stream))
                    {
                        // Append the logs with the timestamp that program receives the logs
                        m_Log.GetLogList().AddRange(m_logBuffer.GetLogList());
                        // Emptied so the next batch is not copied into m_Log twice.
                        m_logBuffer.GetLogList().Clear();
                    }
                    else
                    {
                        // A missing batch after an ack of 1 aborts the exchange; logs already in
                        // m_Log stay there and are written by a later call that reaches the write
                        // step.
                        client.Close();
                        return false;
                    }
                }

                // If there are any logs, proceed to write into the log files
                if (m_Log.GeNumberOfLogs() > 0)
                {
                    // Update the logs with current timestamp
                    m_Log.UpdateWithCurrentTimeStamp();

                    // Write the logs into text file with the filename based on serial number of gateway connected
                    WriteLogs();
                    // Written logs are cleared so that a later send does not write them again
                    m_Log.GetLogList().Clear();
                }

                // Done only once the gateway acknowledged it (-1 means no acknowledgement came)
                return ack == 0;
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Waits up to about 6.5 s for data: 13 checks, 500 ms apart, at 6000, 5500 and on down to
        /// 0 ms left. It then reads one chunk of up to six bytes and splits the text on commas.
        /// Returns 1 when the first character after the comma is 1, and 0 for any other digit.
        /// Returns -1 when nothing arrived, the text has no "ack", or there is no comma. A
        /// non-digit after the comma makes int.Parse throw.
        /// </summary>
        private int ReceiveAck(NetworkStream stream)
        {
            // Recieve the acknowledge message from the other computer, its closing carriage return
            // included so that it is not left ahead of the logs
            Byte[] rx_buffer = new byte[6];

            // Wait any amount of time until we receive something, if we don't quit after 6 seconds
            int timer = 6000;
            bool recevied = false;
            while (timer >= 0 && recevied == false)
            {
                if (stream.DataAvailable == true)
                {
                    // A single Read may return fewer than six bytes; unused slots stay zero and
                    // decode as null characters.
                    stream.Read(rx_buffer, 0, rx_buffer.Length);
                    recevied = true;
                }
                else
                {
                    Thread.Sleep(500);
                    timer -= 500;
                }
            }

            // A timeout leaves the buffer all zeros, with no "ack" in it, so a silent gateway
            // yields -1 here.
            if (!checkForAck(rx_buffer))
            {
                return -1;
            }

            // data format is <Acknowledge,< 1 - IN PROGRESS | 0 - NO IN PROGRESS > <carriage return character>
            string[] ack_buffer = Encoding.UTF8.GetString(rx_buffer).Split(',');

            if(ack_buffer.Length < 2)
            {
                return -1;
            }

            // Only the first character of the second field counts, so a trailing carriage return
            // is ignored: "ACK,1\r" splits into "ACK" and "1\r" and gives 1.
            if(int.Parse(ack_buffer[1].Substring(0, 1)) == 1)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Case-insensitive substring test, so "ACK", "Ack" and "Acknowledge" all pass.
        /// </summary>
        private bool checkForAck(Byte[] _rx_buffer)
        {
            string str = Encoding.UTF8.GetString(_rx_buffer);
            return str.ToLower().Contains("ack");
        }

        /// <summary>
        /// Same 13-check polling as ReceiveAck. True means readLogs ran once data showed up, even
        /// if it parsed no entries; false means nothing arrived within about 6.5 s.
        /// </summary>
        private bool ReceiveJSON(ref M_Log _logBuffer, NetworkStream stream)
        {
            // Wait any amount of time until we receive something, if we don't quit after 6 seconds
            int timer = 6000;
            bool recevied = false;
            while (timer >= 0 && recevied == false)
            {
                // Try and read/listen for data coming in
                if (stream.DataAvailable == true)
                {
                    // Read from the stream
                    readLogs(stream, ref _logBuffer);
                    recevied = true;
                }
                else
                {
                    Thread.Sleep(500);
                    timer -= 500;
                }
            }

            // Return if we read anything
            return recevied;
        }

        /// <summary>
        /// Drains whatever has arrived in 1200-byte reads, fixes a leading comma, then walks the
        /// JSON tokens. A property named eventTime, eventType or eventSource stores the next
        /// token's value. An "event" property stores its value and adds an entry from the values
        /// held so far. So each object must list its fields before "event", and a field missing
        /// from one object keeps the previous object's value.
        /// </summary>
        private void readLogs(NetworkStream _stream, ref M_Log _logBuffer)
        {
            // Initialise common variable
            byte[] rx_buffer = new byte[1200];
            string rx_message = "";
            // Read all that has arrived, as the payload may be longer than the buffer
            do
            {
                // Only count bytes are decoded, so leftovers from a longer earlier read in the
                // same buffer are never included.
                int count = _stream.Read(rx_buffer, 0, 1200);
                rx_message += Encoding.UTF8.GetString(rx_buffer, 0, count);
            } while (_stream.DataAvailable);

            // In some cases the JSON payload starts with a comma before the JSON object e.g. 
            /*     ,{
             *              "eventTime": "01T12:02:14",
             *              "eventType": "0",
             *              "eventSource": "0x05",
             *              "event": "0x00"
             *      }
             *      The leading comma is replaced with a [ so that the payload can be read
            */
            if(rx_message.Substring(0,1).Equals(","))
            {
                rx_message = rx_message.Remove(0, 1);
                rx_message = "[" + rx_message;
            }
            // The reader works token by token, so no classes are needed and unknown properties are
            // skipped.
            JsonReader jsonReader = new JsonTextReader(new StringReader(rx_message));

            string eventTime = "";      // Time of the event
            string eventType = "";      // Log Type (info/warn/error)
            string eventSource = "";    // description of where log came from
            string eventId = "";        // description of log reason
            while (jsonReader.Read())
            {
                // Start and end tokens have a null Value and are passed over.
                if (jsonReader.Value != null)
                {
                    if (jsonReader.Value.ToString() == "eventTime")
                    {
                        jsonReader.Read();
                        // Read has moved to the value token; ToString gives its text whether it
                        // was sent as a string or as a number.
                        eventTime = jsonReader.Value.ToString();
                    }
                    if (jsonReader.Value.ToString() == "eventType")
                    {
                        jsonReader.Read();
                        eventType = jsonReader.Value.ToString();
                    }
                    if (jsonReader.Value.ToString() == "eventSource")
                    {
                        jsonReader.Read();
                        eventSource = jsonReader.Value.ToString();
                    }
                    if (jsonReader.Value.ToString() == "event")
                    {
                        jsonReader.Read();
                        eventId = jsonReader.Value.ToString();

                        // Add this combination to list
                        _logBuffer.AddLog(eventTime, eventType, eventSource, eventId);
                    }
                }
            }
        }

        /// <summary>
        /// Writes all of m_Log to .\Logs\&lt;name&gt;.txt, appending if the file exists. The name
        /// is the SSID of the last successful connect, or else DateTime.Now.ToString(), whose
        /// slashes and colons ToSafeFileName strips later.
        /// </summary>
        public void WriteLogs()
        {
            // If we have managed to connect to any stations, use that name for log file
            if(lastConnectedSerial != null)
            {
                m_Log.CreateTextLog(lastConnectedSerial);
            }
            else // If no name exists i.e. e.g. Controller was moved around too early and was unable to connect to any other gateways, use current datetime as the name
            {
                m_Log.CreateTextLog(DateTime.Now.ToString());
            }
        }
        
        /// <summary>
        /// Get all names of all the interfaces of the machine (for checking network card driver)
        /// </summary>
        /// <returns> Returns all interfaces names </returns>
        public string[] GetInterfaceNames()
        {
            // TurnIfaceOn and TurnIfaceOff take one of these names.
            return m_connection.Interfaces.Select(x => x.InterfaceName).ToArray();
        }

        /// <summary>
        /// Turn specific wireless network card driver on
        /// </summary>
        /// <param name="ifaceName"> Name of the driver </param>
        /// <returns> True if it managed to turn on the driver, false otherwise </returns>
        public bool TurnIfaceOn(string ifaceName)
        {
            // An unknown name gives no GUID, and the call returns false without touching any
            // radio.
            Guid? guid = GetInterfaceGuid(ifaceName);
            if (!guid.HasValue)
                return false;

            return SetRadioState(guid.Value, Wlan.Dot11RadioState.On);
        }

        /// <summary>
        /// Turn specific wireless network card driver off
        /// </summary>
        /// <param name="ifaceName"> Name of the driver </param>
        /// <returns> True if it managed to turn off the driver, false otherwise </returns>
        public bool TurnIfaceOff(string ifaceName)
        {
            Guid? guid = GetInterfaceGuid(ifaceName);
            if (!guid.HasValue)
                return false;

            return SetRadioState(guid.Value, Wlan.Dot11RadioState.Off);
        }

        /// <summary>
        /// Get wifi interface by their names
        /// </summary>
        /// <param name="ifaceName"> Name of the driver </param>
        /// <returns> GUID of the wireless network card driver if exists, null otherwise </returns>
        private Guid? GetInterfaceGuid(string ifaceName)
        {
            // The first interface with exactly this name wins; ?. turns no match into null instead
            // of throwing.
            return m_connection.Interfaces.FirstOrDefault(x => x.InterfaceName == ifaceName)?.InterfaceGuid;
        }

        /// <summary>
        /// Check if the machine has any wireless network driver
        /// </summary>
        /// <returns> True if any wireless network driver, false otherwise </returns>
        public bool IsWifiPresent()
        {
            return m_connection.Interfaces.Count() > 0;
        }

        /// <summary>
        /// Set the driver onto the specific state
        /// </summary>
        /// <param name="interfaceGuid"> GUID of specific driver </param>
        /// <param name="radioState"> State of the driver </param>
        /// <returns> True if set successfully, false otherwise </returns>
        private bool SetRadioState(Guid interfaceGuid, Wlan.Dot11RadioState radioState)
        {
            // Only PHY index 0 is set, so on an adapter with several PHYs the others keep their
            // state.
            Wlan.WlanPhyRadioState state = new Wlan.WlanPhyRadioState()
            {
                dwPhyIndex = 0,
                dot11SoftwareRadioState = radioState
            };

            // The native call takes the struct as raw bytes, so it is copied into unmanaged memory
            // of exactly its marshalled size.
            int size = Marshal.SizeOf(state);

            IntPtr stateBuffer = IntPtr.Zero;
            try
            {
                stateBuffer = Marshal.AllocHGlobal(size);

                Marshal.StructureToPtr(state, stateBuffer, false);

                IntPtr wlanHandle = IntPtr.Zero;
                try
                {
                    uint negotiatedVersion;

                    // A fresh handle is opened for this one call, asking for client version 2. A
                    // nonzero result returns false, and both finally blocks still run.
                    if (Wlan.WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out wlanHandle) != 0)
                        return false;

                    var result = Wlan.WlanSetInterface(
                        wlanHandle,
                        interfaceGuid,
                        Wlan.WlanIntfOpcode.RadioState,
                        (uint)size,
                        stateBuffer,
                        IntPtr.Zero);

                    // Zero is the Win32 success code; any other value is reported only as false.
                    return (result == 0);
                }
                finally
                {
                    // Runs on every path out of the inner try, including the early return.
                    Wlan.WlanCloseHandle(wlanHandle, IntPtr.Zero);
                }

            }
            finally
            {
                // Frees the buffer on every path; FreeHGlobal does nothing when the pointer is
                // still zero.
                Marshal.FreeHGlobal(stateBuffer);
            }
        }

        /// <summary>
        /// Setup dummy gateway profile so the scanning system picks up the profile of the dummy gateway
        /// </summary>
        /// <param name="_ssid"> SSID of dummy gateway (profile name) </param>
        public void setDummyGatewayProfile(string _ssid)
        {
            // Takes the first interface without a null check, so at least one interface must exist
            // or the SetProfile call below throws.
            WlanClient.WlanInterface iface = m_connection.Interfaces.FirstOrDefault();

            // convert ssid for xml use
            string ssidHex = BitConverter.ToString(Encoding.UTF8.GetBytes(_ssid));
            ssidHex = ssidHex.Replace("-", "");

            // HARDCODED to Open with WEP encryption & fixed network key
            string networkKey = "1234567890";

            // Connection profile.  Hardcoded to Open/WEP
            string profileXml = string.Format("<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\"><name>{0}</name><SSIDConfig><SSID><hex>{1}</hex><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><MSM><security><authEncryption><authentication>open</authentication><encryption>WEP</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>networkKey</keyType><protected>false</protected><keyMaterial>{2}</keyMaterial></sharedKey><keyIndex>0</keyIndex></security></MSM></WLANProfile>", _ssid, ssidHex, networkKey);
            // Stores the same open/WEP profile as ConnectToGateway but never connects. The profile
            // stays until RemoveGateway deletes it, which happens only if the name matches
            // CommsSerialRegex.
            iface.SetProfile(Wlan.WlanProfileFlags.AllUser, profileXml, true);
        }

        /// <summary>
        /// Check if computer can find any profile with the gateway serial
        /// </summary>
        /// <returns> True if gateway profile found, false otherwise </returns>
        public bool CheckForGatewayProfile()
        {
            // Stops at the first matching profile on any interface; the catch only rethrows.
            try
            {
                foreach (WlanClient.WlanInterface iface in m_connection.Interfaces)
                {
                    foreach (var profileInfo in iface.GetProfiles())
                    {
                        if (CommsSerialRegex.IsMatch(profileInfo.profileName))
                        {
                            return true;
                        }

                    }
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fetch the M_Gateway of the model which contains a list of detected gateways
        /// </summary>
        /// <returns> M_Gateway of the model </returns>
        public M_Gateway GetGatewayDevices()
        {
            // Returns the live M_Gateway, so changes made through it show up in
            // GetGatewayDeviceList and in later sorts.
            return m_gateway;
        }
    }
}
