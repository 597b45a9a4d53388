/*
 * Keeps the gateways found by a scan, at most one GatewayDevice per SSID, each holding the best
 * access point seen for it. M_Connection feeds entries through AddGateway and then calls
 * SortGatewayListOnLinkQuality. GetGatewayList hands out the list object itself, which stays the
 * same instance for the object's life, so callers holding it see later adds, removals and sorts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace H052_GatewayConfigurationTool.Model
{
    /// <summary>
    /// Plain data for one gateway row; gateway_icon holds the pack URI of its quality image.
    /// </summary>
    public class GatewayDevice
    {
        public string gateway_ssid { get; set; }
        public string gateway_mac { get; set; }
        public string gateway_icon { get; set; }
        public uint gateway_linkQuality { get; set; }
    }

    public class M_Gateway
    {
        List<GatewayDevice> gateway_list;

        public M_Gateway()
        {
            gateway_list = new List<GatewayDevice>();
        }

        /// <summary>
        /// Rejects null or empty strings and qualities above 100, then walks the list for the SSID.
        /// The same SSID and MAC just takes the new icon and quality, even if lower. The same SSID
        /// with another MAC is replaced only by a strictly higher quality, and no match appends.
        /// With ("g", A, 40) stored, adding ("g", B, 70) switches to B at 70; adding ("g", B, 30)
        /// then lowers it to 30.
        /// </summary>
        public void AddGateway(string _s_ssid, string _s_mac, string _s_icon, uint _i_linkQuality)
        {
            if(_s_ssid != "" && _s_ssid != null
                && _s_mac != "" && _s_mac != null
                && _s_icon != "" && _s_icon != null
                && _i_linkQuality >= 0 && _i_linkQuality <= 100 )
            {
                foreach(GatewayDevice gate in gateway_list)
                {
                    // If ssid matches, there are 2 paths to go down:-
                    
                    // 1. Update the icon with the latest which is the quality.
                    if(gate.gateway_ssid == _s_ssid && gate.gateway_mac == _s_mac)
                    {
                        // Update icon depending on the quality
                        gate.gateway_icon = _s_icon;
                        // Update link quality number
                        gate.gateway_linkQuality = _i_linkQuality;
                        return;
                    }
                    // 2. If ssid is same, however mac is different
                    else if(gate.gateway_ssid == _s_ssid)
                    {
                        // Update whichever that has the higher link quality level
                        if(gate.gateway_linkQuality < _i_linkQuality)
                        {
                            // Update mac address for the new higher link quality
                            gate.gateway_mac = _s_mac;
                            // Update icon depending on the quality
                            gate.gateway_icon = _s_icon;
                            // Update link quality number
                            gate.gateway_linkQuality = _i_linkQuality;
                        }
                        return;
                    }
                }

                // Else add a new gateway to list if ssid does not exist yet.
                GatewayDevice newGate = new GatewayDevice();
                newGate.gateway_ssid = _s_ssid;
                newGate.gateway_mac = _s_mac;
                newGate.gateway_icon = _s_icon;
                newGate.gateway_linkQuality = _i_linkQuality;
                gateway_list.Add(newGate);
            }
        }

        /// <summary>
        /// Removes the first entry with the SSID; returning right after Remove stops the foreach
        /// from going on over a changed list, which would throw.
        /// </summary>
        public bool RemoveGateway(string _s_ssid)
        {
            foreach(GatewayDevice gate in gateway_list)
            {
                if(gate.gateway_ssid == _s_ssid)
                {
                    gateway_list.Remove(gate);
                    return true;
                }
            }
            return false;
        }

        public int GetNumberOfGateways()
        {
            return gateway_list.Count();
        }

        public bool CheckForGivenGatewaySsid(string _ssid)
        {
            foreach(GatewayDevice gate in gateway_list)
            {
                if(gate.gateway_ssid == _ssid)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckForGivenGatewayMac(string _mac)
        {
            foreach(GatewayDevice gate in gateway_list)
            {
                if(gate.gateway_mac == _mac)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckForGivenGateway(string _ssid, string _mac, string _icon)
        {
            foreach(GatewayDevice gate in gateway_list)
            {
                if(gate.gateway_ssid == _ssid &&
                    gate.gateway_mac == _mac &&
                    gate.gateway_icon == _icon)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OrderBy sorts ascending and is stable, and Reverse then makes it descending, so equal
        /// qualities end up in the reverse of their previous order. The sorted items are copied
        /// back into the same list, so existing references to it see the new order.
        /// </summary>
        public void SortGatewayListOnLinkQuality()
        {
            List<GatewayDevice> SortedList = gateway_list.OrderBy(GatewayDevice => GatewayDevice.gateway_linkQuality).ToList();
            SortedList.Reverse();

            gateway_list.Clear();
            foreach (GatewayDevice device in SortedList)
            {
                gateway_list.Add(device);
            }
        }

        public List<GatewayDevice> GetGatewayList() { return gateway_list; }
    }
}
