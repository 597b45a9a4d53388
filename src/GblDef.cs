/*
 * Holds program-wide constants: name and version, fixed strings, log field names, the network
 * endpoint and timeouts.
 */
namespace H052_GatewayConfigurationTool
{
    class GblDef
    {
        #region Application Details

        /// <summary>
        /// The main window shuts down when more than one running process has this name, so it must
        /// match the actual process name.
        /// </summary>
        public const string PROCESS_NAME = "ZenmeVo Gateway Configuration Tool";
        public const string MAJOR_VERSION = "1";
        public const string MINOR_VERSION= "0";
        public const string REVISION = "0";
        /// <summary>
        /// Concatenated at compile time, giving "v1.0.0" with the current parts; the main window
        /// appends it to its title.
        /// </summary>
        public const string SOFTWARE_VERSION = "v" + MAJOR_VERSION + "." + MINOR_VERSION + "." + REVISION;

        #endregion

        #region Fixed values

        public const string WEP_KEY = "1234567890";
        public const string CONNECTED_STATUS = "Connected";
        public const string DETAIL_PASSKEY = "apply";
        public const string DETAIL_DIVIDER = "\n\v\t\r";
        public const string LOG_FILE_PATH = @".\Logs\" ;
        public const string LOG_EVENT_TIME = "eventTime";
        public const string LOG_EVENT_TYPE = "eventType";
        public const string LOG_EVENT_SOURCE = "eventSource";
        public const string LOG_EVENT = "event";
        public const int    PORT = 80;
        public const string COMMS_IP = "169.254.169.1";
        public const int    PAGE2_ENABLE_BTN_TIMEOUT = 7000;
        public const int    LOADING_INDICATOR_TIMEOUT = 30000;

        #endregion
    }
}
