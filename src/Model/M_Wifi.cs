using System;
using System.Collections.Generic;
using System.Linq;

namespace H052_GatewayConfigurationTool.Model
{
    public class WifiDevice
    {
        /// <summary>
        /// Ssid wifi [Get/Set].
        /// </summary>
        public string wifi_ssid { get; set; }
        /// <summary>
        /// Bss id [Get/Set].
        /// </summary>
        public string wifi_mac { get; set; }
        /// <summary>
        /// Icon [Get/Set].
        /// </summary>
        public uint wifi_icon { get; set; }
    }

    public class M_Wifi { 
        private List<WifiDevice> m_wifiList;


        public M_Wifi()
        {
            m_wifiList = new List<WifiDevice>();
        }

        /// <summary>
        /// Add new Wifi device to the list.
        /// </summary>
        /// <param name="_s_ssid">Given SSID of the device to add.</param>
        /// <param name="_s_mac">Given MAC of the device to add.</param>
        /// <param name="_s_icon">Given icon of the device to add.</param>
        public void AddWifi(string _s_ssid, string _s_mac, uint _s_icon)
        {


            // A null or empty SSID or MAC, or icon 0, is ignored without notice.
            if ((_s_ssid != null) && (_s_ssid != "") && (_s_mac != null) && (_s_mac != "") && (_s_icon >= 1))
            {
                //First check if (_s_ssid + _s_mac) already exists.
                foreach (WifiDevice wd in m_wifiList)
                {
                    // An SSID plus MAC match takes the new icon as given, even when it is weaker.
                    if ((wd.wifi_ssid == _s_ssid) && (wd.wifi_mac == _s_mac))
                    {
                        wd.wifi_icon = _s_icon;
                        return;
                    } 
                }

                //Define a new wifi device object to be added to the list.
                WifiDevice tWifiDevice = new WifiDevice();
                tWifiDevice.wifi_ssid = _s_ssid;
                tWifiDevice.wifi_mac = _s_mac;
                tWifiDevice.wifi_icon = _s_icon;

                // When filled only through this method, the list holds at most one entry per SSID.
                foreach (WifiDevice t_wd in m_wifiList)
                {
                    //Do not add if there is a network with the same name and equal or higher signal strength.
                    if (t_wd.wifi_ssid.Equals(_s_ssid))
                    {
                        // A stronger reading of the same SSID with another MAC replaces the stored
                        // entry; an equal or weaker one is dropped. Example: stored icon 2, new
                        // icon 3 replaces it, new icon 2 is ignored.
                        if (t_wd.wifi_icon < _s_icon)
                        {   
                            //remove old device
                            m_wifiList.Remove(t_wd);
                            m_wifiList.Add(tWifiDevice);
                        }
                        // Returning right after changing the list is required, since going on with
                        // the foreach after Remove or Add would throw. The replacement is
                        // appended, so the list order changes.
                        return;
                    }
                }
                m_wifiList.Add(tWifiDevice);
            }
        }

        /// <summary>
        /// Remove network from the list.
        /// </summary>
        /// <param name="_s_ssid">Given ssid of the device to remove.</param>
        /// <returns>Return true if give device is removed from the list.</returns>
        public bool RemoveWifi(string _s_ssid)
        {

            foreach (WifiDevice wd in m_wifiList)
            {
                if (wd.wifi_ssid == _s_ssid)
                {
                    // Returning at once stops the enumeration after Remove; only the first entry
                    // with this SSID is removed.
                    m_wifiList.Remove(wd);
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Get number of Wifi devices in the list.
        /// </summary>
        /// <returns>Return number of network in the list.</returns>
        public int GetNumberOfWifiDevices()
        {
            return m_wifiList.Count;
        }

        /// <summary>
        /// Check if the given wifi ssid is on the list.
        /// </summary>
        /// <param name="_ssid">Given ssid.</param>
        /// <returns>Return true if value is on the list.</returns>
        public bool CheckForGivenWifiSsid(string _ssid)
        {
            foreach (WifiDevice wd in m_wifiList)
            {
                if (wd.wifi_ssid == _ssid)
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Check if the given wifi mac is on the list.
        /// </summary>
        ///  <param name="_mac">Given mac.</param>
        /// <returns>Return true if value is on the list.</returns>
        public bool CheckForGivenWifiMac(string _mac)
        {
            foreach (WifiDevice wd in m_wifiList)
            {
                if (wd.wifi_mac == _mac)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Check if the given wifi device is on the list.
        /// At least one list member's SSID, MAC and Icon must all match the given values.
        /// </summary>
        ///  <param name="_ssid">Given ssid.</param>
        /// <param name="_mac">Given mac.</param>
        /// <param name="_icon">Given icon.</param>
        /// <returns>Return true if value is on the list.</returns>
        public bool CheckForGivenWifiDevice(string _ssid, string _mac, uint _icon)
        {
            foreach (WifiDevice wd in m_wifiList)
            {
                if ((wd.wifi_ssid == _ssid) && (wd.wifi_mac == _mac) && (wd.wifi_icon == _icon))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Sort Wifi list on Wifi icon.
        /// </summary>
        public void SortWifiListOnIcon()
        {

            // OrderBy is stable and ascending, so Reverse gives the strongest first but puts equal
            // icons in reverse insertion order, e.g. icons [2, 4, 2] become [4, second 2, first
            // 2].
            List<WifiDevice> newList = m_wifiList.OrderBy(WifiDevice => WifiDevice.wifi_icon).ToList();
            newList.Reverse();

            // Clearing and refilling keeps the same list instance, so a reference taken from
            // GetWifiDeviceList stays current.
            m_wifiList.Clear();
            foreach (WifiDevice wd in newList)
            {
                m_wifiList.Add(wd);
            }
        }

        /// <summary>
        /// Return Wifi list.
        /// </summary>
        public List<WifiDevice> GetWifiDeviceList()
        {
            // This is the live list, so changes made by callers bypass the one-per-SSID rule.
            return m_wifiList;
        }

    }

}
