using System;
using System.Windows;
using System.Windows.Controls;
using H052_GatewayConfigurationTool.Presenter;
using System.Windows.Threading;

namespace H052_GatewayConfigurationTool.View.Frames
{
    /// <summary>Identifies and displays the available gateways</summary>
    public partial class Page3 : Page
    {
        p_ThirdWindow p_presenter;
        /// <summary>
        /// Static, so every Page3 instance uses the main presenter passed to the most recent
        /// constructor.
        /// </summary>
        static p_MainWindow mainWindow;

        static int i_percent;

        public Page3(p_MainWindow _mainWindow)
        {
            InitializeComponent();
            mainWindow = _mainWindow;
            // The page registers itself with the main presenter before creating its own presenter.
            _mainWindow.Setm_thirdPage(this);
            p_presenter = new p_ThirdWindow(this);
        }
        /// <summary>Cancels the loading indicator timeout task</summary>
        public void CancelLoaderTimeout()
        {
            mainWindow.CancelToken();
        }
        /// <summary>Sets the visiblity of the loading ring</summary>
        /// <param name="_b_loaderVisible">For when the loading ring should be visible or not</param>
        public void SetLoaderVisible(Boolean _b_loaderVisible)
        {
            // Showing the loader blocks closing, starts the timeout task and disables both
            // navigation buttons. Hiding it does not re-enable the buttons or cancel the timeout;
            // CancelLoaderTimeout does the cancelling.
            if (_b_loaderVisible)
            {
                //Disable close button when ring is loading
                mainWindow.SetWindowCloseControlDisabled(true);
                //Initiate a timeout task to cover any crash instance with the loading ring
                mainWindow.loadingIndicatorTimeoutTask();
                lbl_percentage.Visibility = Visibility.Visible;

                loadingring.Visibility = Visibility.Visible;
                setNextButtonEnabled(false);
                setPrevButtonEnabled(false);
            }
            else
            {
                loadingring.Visibility = Visibility.Hidden;

                lbl_percentage.Visibility = Visibility.Hidden;
                mainWindow.SetWindowCloseControlDisabled(false);
            }
        }
        /// <summary>Incremements the loading bar</summary>
        /// <param name="_i_val">The current percentage value</param>
        public void increment_bar_loader(int _i_val)
        {
            // The value is shown as given, with no clamp to 0-100.
            i_percent = _i_val;
            //Show percentage value in the middle of the loader
            lbl_percentage.Content = i_percent.ToString() + "%";
        }
        /// <summary>Completely fills the loading bar</summary>
        public void fill_bar_loader()
        {
            i_percent = 100;
            //Show percentage value in the middle of the loader
            lbl_percentage.Content = i_percent.ToString() + "%";
        }
        /// <summary>Completely empties the loading bar</summary>
        public void empty_bar_loader()
        {
            // Only hides the label; its last text stays until the next update.
            i_percent = 0;
            lbl_percentage.Visibility = Visibility.Hidden;
        }
        /// <summary>Sets the state of the previous button in the UI</summary>
        /// <param name="b">Message from the presenter to enable/disable the button</param>
        public void setPrevButtonEnabled(bool b)
        {
            //Set the previous button state based on the bool passed
            mainWindow.SetPrevBtnEnabled(b);
        }
        /// <summary>Sets the state of the next button in the UI</summary>
        /// <param name="b">Message from the presenter to enable/disable the button</param>
        public void setNextButtonEnabled(bool b)
        {
            //Set the next button state based on the bool passed
            mainWindow.SetNextBtnEnabled(b);
        }
        /// <summary>Checks if the user has selected one of the available gateways from the UI and send it to the presenter</summary>
        /// <param name="sender">no use but required when subscribing to the event</param>
        /// <param name="e">Pair of the mac address and ssid address of the selected gateway</param>
        private void lst_comms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means nothing is selected, as happens after the list is cleared.
            if (cbo_commsList.SelectedIndex > -1)
            {
                // Runs first so the presenter records the new selection before its connection
                // object is passed to the main presenter.
                p_presenter.SelectedID();
                setNextButtonEnabled(true);
                mainWindow.Setm_connectionClass(p_presenter.Getm_connectionClass());
            }
            else
            {
                setNextButtonEnabled(false);
                mainWindow.ShowNextDisabledImage(true);
            }

        }
        /// <summary>Updates the UI gateway list</summary>
        public void UpdateGatewayList()
        {
            //Clears the current gateway list
            cbo_commsList.Items.Clear();
            //Clears the mac address label
            lbl_commsMac.Content = "MAC:";
            //Call the presenter the display the gateway list
            p_presenter.DisplayGatewayList();
        }
        /// <summary>Send the connection instruction to the presenter</summary>
        public bool ConnectWithGateway()
        {
            // With nothing selected no connection is attempted and false is returned.
            if (cbo_commsList.SelectedIndex > -1)
            {
                // The SSID is read at connect time, so it follows the current selection.
                string ss = p_presenter.GetSelectedGatewaySsid(); 
                if (p_presenter.ConnectToGateway(ss))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>Move one page back when logic is telling to do so</summary>
        public void show_prevPage()
        {
            mainWindow.MoveBackward();
        }
    }
}
