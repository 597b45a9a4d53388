// Stand-in for WlanClient of the managed Windows Wi-Fi API (namespace NativeWifi), for one
// wireless adapter. The networks in range come from the text file named by WLAN_NETWORKS, read
// at every call, one "ssid,mac,linkQuality,cipher" a line; without that file there is no adapter.
// Connecting to a network out of range leaves the adapter on the network it was on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace NativeWifi
{
    public class WlanClient
    {
        internal static readonly Guid AdapterGuid = Guid.NewGuid();

        private readonly WlanInterface adapter = new WlanInterface();

        public WlanInterface[] Interfaces
        {
            get { return File.Exists(NetworksFile()) ? new[] { adapter } : new WlanInterface[0]; }
        }

        private static string NetworksFile()
        {
            return Environment.GetEnvironmentVariable("WLAN_NETWORKS") ?? "";
        }

        public class WlanInterface
        {
            // Profile name -> SSID of the network the profile joins
            private readonly Dictionary<string, string> profiles = new Dictionary<string, string>();

            public string InterfaceName { get { return "Wi-Fi"; } }
            public Guid InterfaceGuid { get { return AdapterGuid; } }
            public Wlan.WlanInterfaceState InterfaceState { get; private set; }
            public Wlan.WlanConnectionAttributes CurrentConnection { get; private set; }

            public Wlan.WlanBssEntry[] GetNetworkBssList()
            {
                return ReadNetworks().Select(n => new Wlan.WlanBssEntry
                {
                    dot11Ssid = ToDot11Ssid(n[0]),
                    dot11Bssid = n[1].Split(':').Select(b => Convert.ToByte(b, 16)).ToArray(),
                    linkQuality = uint.Parse(n[2])
                }).ToArray();
            }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                return ReadNetworks().Select(n => new Wlan.WlanAvailableNetwork
                {
                    dot11Ssid = ToDot11Ssid(n[0]),
                    dot11DefaultCipherAlgorithm = Enum.Parse<Wlan.Dot11CipherAlgorithm>(n[3])
                }).ToArray();
            }

            /// <summary>
            /// The flags and overwrite arguments are ignored, so a profile with the same name is
            /// always replaced. The Windows call refuses to replace an existing profile when
            /// overwrite is false.
            /// </summary>
            public void SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                XElement profile = XElement.Parse(profileXml);
                string name = profile.Elements().First(e => e.Name.LocalName == "name").Value;
                string ssid = profile.Descendants().First(e => e.Name.LocalName == "SSID")
                    .Elements().First(e => e.Name.LocalName == "name").Value;
                profiles[name] = ssid;
            }

            /// <summary>
            /// This connects at once and ignores mode and bssType. The Windows connect call only
            /// starts the connection and returns before it completes.
            /// </summary>
            public void Connect(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, string profile)
            {
                if (profiles.ContainsKey(profile) && ReadNetworks().Any(n => n[0] == profiles[profile]))
                {
                    InterfaceState = Wlan.WlanInterfaceState.Connected;
                    CurrentConnection = new Wlan.WlanConnectionAttributes { profileName = profile };
                }
            }

            public Wlan.WlanProfileInfo[] GetProfiles()
            {
                return profiles.Keys.Select(k => new Wlan.WlanProfileInfo { profileName = k }).ToArray();
            }

            public void DeleteProfile(string profileName)
            {
                profiles.Remove(profileName);
            }

            private static List<string[]> ReadNetworks()
            {
                string file = NetworksFile();
                if (!File.Exists(file))
                {
                    return new List<string[]>();
                }
                return File.ReadAllLines(file).Where(l => l != "").Select(l => l.Split(',')).ToList();
            }

            private static Wlan.Dot11Ssid ToDot11Ssid(string ssid)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(ssid);
                return new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length };
            }
        }
    }
}
