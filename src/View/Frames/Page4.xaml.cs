using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using H052_GatewayConfigurationTool.Model;
using H052_GatewayConfigurationTool.Presenter;

namespace H052_GatewayConfigurationTool.View.Frames
{
    /// <summary>Connection of the PC to the gateway as a wireless network</summary>
    public partial class Page4 : Page
    {
        p_FourthWindow p_presenter;
        /// <summary>
        /// Static, so every Page4 instance uses the main presenter passed to the most recent
        /// constructor.
        /// </summary>
        static p_MainWindow mainWindow;


        /// <summary>Constructor</summary>
        /// <param name="_mainWindow">Reference object to the main window presenter</param>
        /// <param name="_m_Connection">Connection protocol</param>
        public Page4(p_MainWindow _mainWindow, M_Connection _m_Connection)
        {
            InitializeComponent();
            mainWindow = _mainWindow;
            mainWindow.Setm_fourthPage(this);
            // The presenter is created after InitializeComponent, so handlers that run before this
            // line find it null; UpdateCompleteButton checks for that.
            p_presenter = new p_FourthWindow(this, _m_Connection);
        }
        /// <summary>Initialises the layout</summary>
        public void Init()
        {
            p_presenter.init();
        }
        /// <summary>Updates the complete button when all the entries are accurate</summary>
        public void UpdateCompleteButton()
        {
           try
            {
                // Any exception from the check is swallowed and the next button keeps its previous
                // state.
                if (p_presenter != null)
                {
                    if (p_presenter.CheckUpdateComplete())
                    {
                        setNextButtonEnabled(true);
                    }
                    else
                    {
                        setNextButtonEnabled(false);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>Synchronises changes and sends settings to the gateway, returns a value based on the result or possible triggered exceptions</summary>
        /// <returns>Message higher-up of what to do after calling for this method</returns>
        public int SendRouterDetails()
        {
            // Return codes: 0 means SendInfo succeeded, 2 means SendInfo returned false, 1 means
            // SyncPassword or SendInfo threw.
            try
            {
                // Runs before SendInfo so the send works on the synchronised password.
                p_presenter.SyncPassword();
                Boolean send = p_presenter.SendInfo();
                if (send == true)
                {
                    return 0;
                }
                else
                {
                    return 2;
                }
            }
            catch
            {
                return 1;
            }
        }
        /// <summary>Populates the SSID combo-box</summary>
        public void PopulateWlanList()
        {
            p_presenter.PopulateWlanItems();
        }
        /// <summary>Next button manager</summary>
        /// <param name="b">When to enable or disable the next button</param>
        private void setNextButtonEnabled(bool b)
        {
            mainWindow.SetNextBtnEnabled(b);
            // The disabled overlay image is toggled opposite to the button state, so the two
            // always agree.
            if (b == true)
            {
                mainWindow.ShowNextDisabledImage(false);
            }
            else
            {
                mainWindow.ShowNextDisabledImage(true);
            }

        }
        /// <summary>SSID combobox items selection indicator</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void lst_lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          // Security is auto-selected before the completeness check, so the check sees the
          // security type for the new SSID.
          p_presenter.AutoSelectSecurity();
          UpdateCompleteButton();
        }
        /// <summary>SSID combobox manual entry checker</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void cbo_lanList_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown fires before an editable ComboBox applies the keystroke to its text, and
            // KeyUp fires after it. Handling both keeps the checks current.
            p_presenter.SyncPassword();
            p_presenter.RangeCheck();
            UpdateCompleteButton();
        }
        /// <summary>SSID combobox manual entry checker</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void cbo_lanList_KeyUp(object sender, KeyEventArgs e)
        {
            p_presenter.SyncPassword();
            p_presenter.RangeCheck();
            UpdateCompleteButton();
        }
        /// <summary>Password field change listener</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void pwChanged(object sender, RoutedEventArgs e)
        {
            // Shared by the PasswordBox and the TextBox, so typing in either field re-checks
            // completeness.
            UpdateCompleteButton();
        }
        /// <summary>Eye icon toggle</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void togglePeek(object sender, RoutedEventArgs e)
        {
            p_presenter.TogglePeek();
        }
        /// <summary>Checks for click and calls the toggle method</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void btn_gear_Click(object sender, RoutedEventArgs e)
        {
            p_presenter.ToggleSecutityTypeVisiblility();
        }
        /// <summary>Security type combobox item selection indicator</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Non-functional to this event</param>
        private void lst_security_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateCompleteButton();
        }
    }
}
