/*
 * Keeps the shared state of a page-by-page setup wizard: which page is showing, a flag for closing
 * the window, and the network name, security and password entered for the router. M_Navigation
 * holds its page number and flag in static fields, so every instance reads and writes the same
 * values. M_Router keeps one lazily created instance, and its getters and setters work through
 * that instance.
 */
using System.Net.Sockets;
using NativeWifi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using Newtonsoft.Json.Converters;
using System.Net.NetworkInformation;

using Microsoft.Win32;
using System.Windows;

using H052_GatewayConfigurationTool.View;
using H052_GatewayConfigurationTool.View.Frames;


namespace H052_GatewayConfigurationTool.Model
{
    public class M_Navigation
    {
        //sigleton is required to stop multiple screens from generating

        /* 
        0: NULL
        1: Start screen
        2: Program Intro
        3: Finding gateway page
        4: User entry (wifi config)
        5: Restart page
        */

        private static M_Navigation navigator;
        /// <summary>
        /// Current page number, starting at 0. The increment and decrement methods keep it between
        /// 1 and 5 once it has moved off 0.
        /// </summary>
        private static int control_guid = 0;
        /// <summary>
        /// Static, so setting it through any M_Navigation instance is seen by all the others.
        /// </summary>
        private static bool WindowCloseControl  = false;

        public M_Navigation()
        {
        }

        //Check that an instance has been generated
        public static M_Navigation GetNavigator()
        {
            if (navigator == null)
            {
                navigator = new M_Navigation();
            }
            return navigator;
        }

        public void SetControlGuid(int _guid)
        {
            control_guid = _guid;
        }
        public int GetControlGuid()
        {
            return control_guid;
        }

        /// <summary>
        /// Returns false and leaves the page unchanged at 5. For example, 4 becomes 5 and returns
        /// true, then a second call at 5 returns false.
        /// </summary>
        public bool IncrementControlGuid()
        {
            //prevent forward integration when it isn't allowed
            if (control_guid < 5)
            {
                control_guid ++;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Stops at 1, so a call at 1 (or at 0) returns false and the number is not changed.
        /// </summary>
        public bool DecrementControlGuid()
        {
            //Prevent backward integration when it isn't allowed
            if (control_guid > 1)
            {
                control_guid--;
                return true;
            }
            return false;
        }

        public bool GetWindowCloseControl()
        {
            return WindowCloseControl;
        }
        public void SetWindowCloseControl()
        {
            WindowCloseControl = true;
        }
        public void ClearWindowCloseControl()
        {
            WindowCloseControl = false;
        }
    }
    //#############################################################################
    //   Router Info
    //#############################################################################
    public class M_Router
    {
        //Singleton class - accessed through public methods
        private static M_Router routerEntry;

        //Class Members
        public string ssid { get; set; }
        public string password { get; set; }
        public string security { get; set; }


        public M_Router()
        {
        }
        //singleton -- can be used without instantiation
        public static M_Router GetRouter()
        {
            // Creates the instance on the first call; every later call returns that same object.
            if (routerEntry == null) { routerEntry = new M_Router(); }
            return routerEntry;
        }

        //Getters and setters
        public void setSsid(string _ssid)
        {
            // Writes to the shared routerEntry rather than to this object. GetRouter must have run
            // first, or routerEntry is null.
            routerEntry.ssid = _ssid;
        }
        public void setPassword(string _password)
        {
            routerEntry.password = _password;
        }
        public void setSecurity(string _security)
        {
            routerEntry.security = _security;
        }
        public string getSsid()
        {
            return routerEntry.ssid;
        }
        public string getPassword()
        {
            return routerEntry.password;
        }
        public string getSecurity()
        {
            return routerEntry.security;
        }
    }

    
}
