// Stand-in for the Wlan types of the managed Windows Wi-Fi API (namespace NativeWifi). The
// Windows WLAN service and the wireless adapter are not on these machines; only the members the
// program calls are here. The radio calls only check the adapter's Guid (0 means success).
using System;

namespace NativeWifi
{
    public static class Wlan
    {
        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public byte[] dot11Bssid;
            public uint linkQuality;
        }

        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
            public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
        }

        public struct WlanConnectionAttributes
        {
            public string profileName;
        }

        public struct WlanProfileInfo
        {
            public string profileName;
        }

        public struct WlanPhyRadioState
        {
            public int dwPhyIndex;
            public Dot11RadioState dot11SoftwareRadioState;
        }

        public enum Dot11CipherAlgorithm { None, WEP40, TKIP, CCMP, WEP104, WPA_UseGroup, WEP }
        public enum WlanProfileFlags { AllUser }
        public enum WlanConnectionMode { Profile }
        public enum Dot11BssType { Any }
        public enum Dot11RadioState { On, Off }
        public enum WlanIntfOpcode { RadioState }
        public enum WlanInterfaceState { Disconnected, Connected }

        public static int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle)
        {
            negotiatedVersion = clientVersion;
            clientHandle = new IntPtr(1);
            return 0;
        }

        public static int WlanSetInterface(IntPtr clientHandle, Guid interfaceGuid, WlanIntfOpcode opCode, uint dataSize, IntPtr data, IntPtr reserved)
        {
            return interfaceGuid == WlanClient.AdapterGuid ? 0 : 1;
        }

        public static int WlanCloseHandle(IntPtr clientHandle, IntPtr reserved)
        {
            return 0;
        }
    }
}
