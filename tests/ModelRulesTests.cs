/*
 * Checks the in-memory rules of M_Wifi, M_Gateway and M_Navigation, with no scan or socket
 * involved. The list tests add readings in a chosen order and check which entry each SSID keeps.
 * The navigation test walks the page counter past both ends.
 */
using System.Linq;
using H052_GatewayConfigurationTool.Model;
using Xunit;

namespace Tests
{
    /// <summary>The list and navigation rules the wizard's jobs rest on</summary>
    public class ModelRulesTests
    {
        [Fact]
        public void WifiListKeepsOneEntryPerSsidWithTheStrongestReading()
        {
            M_Wifi wifi = new M_Wifi();
            wifi.AddWifi("Home", "01", 3);
            wifi.AddWifi("Home", "01", 2);      // same SSID and MAC: takes the new icon
            Assert.True(wifi.CheckForGivenWifiDevice("Home", "01", 2));

            wifi.AddWifi("Home", "02", 4);      // stronger, other MAC: replaces
            wifi.AddWifi("Home", "03", 1);      // weaker, other MAC: dropped
            wifi.AddWifi("Cafe", "04", 0);      // icon 0: ignored
            // Of the five adds only Home survives, with MAC 02 and icon 4. A repeated MAC takes
            // its new icon even when weaker, a stronger other MAC replaces the entry, and icon 0
            // is never added.
            Assert.Equal(1, wifi.GetNumberOfWifiDevices());
            Assert.True(wifi.CheckForGivenWifiDevice("Home", "02", 4));

            wifi.AddWifi("Cafe", "04", 1);
            wifi.AddWifi("Office", "05", 5);
            wifi.SortWifiListOnIcon();
            // Sorting puts the highest icon first: Office 5, Home 4, Cafe 1.
            Assert.Equal(new[] { "Office", "Home", "Cafe" }, wifi.GetWifiDeviceList().Select(w => w.wifi_ssid));
        }

        [Fact]
        public void GatewayWithSameSsidAndOtherMacIsReplacedOnlyWhenStronger()
        {
            M_Gateway gateways = new M_Gateway();
            gateways.AddGateway("18M00000001", "01", "med", 50);
            gateways.AddGateway("18M00000001", "02", "low", 20);
            Assert.True(gateways.CheckForGivenGateway("18M00000001", "01", "med"));

            gateways.AddGateway("18M00000001", "03", "high", 90);
            // The 90 reading replaced the 50 one and the 20 reading was dropped, so the SSID still
            // has one entry.
            Assert.Equal(1, gateways.GetNumberOfGateways());
            Assert.True(gateways.CheckForGivenGateway("18M00000001", "03", "high"));
        }

        [Fact]
        public void NavigationStaysWithinPagesOneToFive()
        {
            M_Navigation navigator = M_Navigation.GetNavigator();
            // Page 0 is a starting point the decrement refuses to leave, and five increments walk
            // from it through pages 1 to 5.
            navigator.SetControlGuid(0);

            Assert.False(navigator.DecrementControlGuid());
            for (int page = 1; page <= 5; page++)
            {
                Assert.True(navigator.IncrementControlGuid());
            }
            Assert.False(navigator.IncrementControlGuid());
            Assert.Equal(5, navigator.GetControlGuid());

            for (int page = 4; page >= 1; page--)
            {
                Assert.True(navigator.DecrementControlGuid());
            }
            Assert.False(navigator.DecrementControlGuid());
            Assert.Equal(1, navigator.GetControlGuid());
        }
    }
}
