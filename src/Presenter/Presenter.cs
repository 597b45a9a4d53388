using System.Windows.Controls;
using System;
using H052_GatewayConfigurationTool.Model;
using H052_GatewayConfigurationTool.View;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using H052_GatewayConfigurationTool.View.Frames;
using Newtonsoft.Json;
using System.Windows;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using NativeWifi;

namespace H052_GatewayConfigurationTool.Presenter
{
    class p_FourthWindow
    {
        /******************************************************************************************
         *   Initialisation
         ******************************************************************************************/
        //Model Variables
        private static M_Connection m_Connection;
        private static M_Router m_router;

        //View Variables
        private View.Frames.Page4 m_view;

        //Control Variables
        private static Boolean mb_peekEnable = false;

        public p_FourthWindow(View.Frames.Page4 _view, M_Connection _m_connection)
        {
            m_Connection = _m_connection;
            m_view = _view;

            m_router = M_Router.GetRouter();
        }

        //init the page
        public void init()
        {
            //populate wlan list with ssids
            this.PopulateWlanItems();

            //get security options for wlans
            m_Connection.GetSecurityDictionary(true);
            this.PopulateSecurityList();
            
            //add a default wlan option
            selectRandomWlan();

            //clear the password box
            clearPassword();

            //check completion field
            m_view.UpdateCompleteButton();
        }

        /******************************************************************************************
         *   Connection Class access
         ******************************************************************************************/
        public M_Connection Getm_connectionClass() { return m_Connection; }

        /******************************************************************************************
         *   Functions
         ******************************************************************************************/
        //Send all data back to the gateway
        public bool SendInfo()
        {
            string s_requestString;
            bool b_processComplete = false;

            try
            {
                s_requestString = "apply" + "\n\u000b\t\r"      //  Split line 1
                                + m_router.getSsid() + "\n\u000b\t\r" //  Split line 2
                                + m_router.getSecurity() + "\n\u000b\t\r"  //  Split line 3
                                + m_router.getPassword();

                b_processComplete = m_Connection.SendCredentials(s_requestString);
            }
            catch (Exception)
            {
                //error handling 
            }
            return b_processComplete;
        }

        //Enable the page 5 button if data is valid
        public bool CheckUpdateComplete()
        {
            //Check that a routerssid has been selected
            if (m_view.cbo_securityType.SelectedItem == null) { return false; }
            else
            {
                //populate object
                createRouterInstance();

                //open security means no password is needed
                Boolean b_securityOpen = m_view.cbo_securityType.SelectedItem.Equals("Open");
                UpdatePasswordBoxVisibility(b_securityOpen);

                //need to check that at least one of the password boxes are empty
                //need to wait until pwbx has a filled string before executing this funct. although passwords need to be synched on every keystroke
                Boolean b_passwordsNotEmpty = m_view.tbx_password.Text != "" || m_view.pwbx_password.Password != "";

                //has valid inputs (between a range)
                //Routerssid has been selected OR had text entered
                //open network has no password OR has a password
                return m_view.cbo_lanList.Text != "" && b_securityOpen | b_passwordsNotEmpty && RangeCheck();
            }
        }
        public bool RangeCheck()
        {
            //Check router's name in range
            bool ssidInRange = getSsidOfRouterFromView().Length > 0 && getSsidOfRouterFromView().Length < 33;

            //If no security selected just return ssid range
            if (m_view.cbo_securityType.SelectedItem.Equals("Open")) 
            {
                return ssidInRange;
            }

            bool pswdInRange = getPasswordOfRouterFromView().Length > 7 && getPasswordOfRouterFromView().Length < 65;
            return ssidInRange && pswdInRange;
        }

        //Get the list of Wifi from the gateway
        public void PopulateWlanItems()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    //clear the drop down list
                    m_view.cbo_lanList.Items.Clear();
                    //populate the drop down list with available lan devices
                    foreach (WifiDevice wifi in m_Connection.GetWiFiDeviceList())
                    {
                        m_view.cbo_lanList.Items.Add(wifi.wifi_ssid);
                    }
                }));
            }
            catch (Exception)
            {
                //handle exception
            }
        }

        /******************************************************************************************
         *   View Modifiers
         ******************************************************************************************/
        /*
         * Keeps the passwords identical if to view is crossed or disabled
         * Is run in every operation the requires use of the password from the view
         */
        public void SyncPassword()
        {
            //Check if the boxes are empty
            if (m_view.pwbx_password.Password.ToString() == m_view.tbx_password.Text) { return; }
            else
            {
                //sync 
                if (mb_peekEnable) { m_view.pwbx_password.Password = m_view.tbx_password.Text; }
                else { m_view.tbx_password.Text = m_view.pwbx_password.Password.ToString(); }
            }
        }                                                                                    

        /*Handles switching from password box visible to Textbox DISPLAYED and back
         *Call synch password if switching from.
         */
        public void TogglePeek()
        {
            if (mb_peekEnable)
            {
                //we want to hide so set boxes up
                m_view.pwbx_password.Password = m_view.tbx_password.Text;
                //hide and display boxes
                peekDisabled();
            }
            else
            {
                m_view.tbx_password.Text = m_view.pwbx_password.Password.ToString();
                peekEnabled();
            }
            m_view.UpdateCompleteButton();
        }
        
        /*
         * Disable Password box
         * Used if open security type selected
         */
        public void DisablePasswordBox()
        {
            peekDisabled();
            m_view.pwbx_password.Password = "";
            m_view.tbx_password.Clear();
            m_view.tbx_password.IsEnabled = false;
            m_view.pwbx_password.IsEnabled = false;
        }

        /*
         * Enable Password box
         * Used if Secure security type selected
         */
        public void EnablePasswordBox()
        {
            m_view.tbx_password.IsEnabled = true;
            m_view.pwbx_password.IsEnabled = true;
        }

        /*
         * Swtich between password visibility
         * Used if open security type selected
         */
        public void UpdatePasswordBoxVisibility(Boolean isOpenSec)
        {
            if (isOpenSec) { DisablePasswordBox(); }
            else { EnablePasswordBox(); }
        }

        /*
         * Adds items to drop down box
         * Order of addition must match the response from the gateway
         * 
         */
        public void PopulateSecurityList()
        {
            m_view.cbo_securityType.Items.Clear();
            m_view.cbo_securityType.Items.Add("Open");
            m_view.cbo_securityType.Items.Add("WPA/WPA2 Personal");
            m_view.cbo_securityType.SelectedIndex = 1;
        }

        /*
         * Toggles the visibility of the security list and img that displays the sec opts
         */
        public void ToggleSecutityTypeVisiblility()
        {
            //if the security box is enabled then disable it and the secure logo 
            if ( m_view.cbo_securityType.Visibility.Equals(System.Windows.Visibility.Visible) )
            {
                m_view.cbo_securityType.Visibility = System.Windows.Visibility.Hidden;
                m_view.img_shield.Visibility = System.Windows.Visibility.Hidden;
            } else
            {
                m_view.cbo_securityType.Visibility = System.Windows.Visibility.Visible;
                m_view.img_shield.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /******************************************************************************************
         *   Security option selector
         ******************************************************************************************/
        //Grab a wlan ssid
        //get the dictionary
        //find the security options and select them (if a result been populated in the dictioanry)
        public void AutoSelectSecurity()
        {
            try {
                //get ssid from view
                string s_ssid = m_view.cbo_lanList.SelectedItem as string;

                //if the combobox value hasn't changed then just exit
                if ( s_ssid == null) {  return; }

                //check if the dictionary has anything to process
                if (checkForValidSecurityDictionary() )
                {
                    //lookup security and set router object
                    m_router.setSecurity( Getm_connectionClass().GetSecurityDictionary(false)[s_ssid]);
                    //update combo box to show the security from dictionary
                    updateSecurityComboBox();
                }
                
            } catch (Exception)
            {
            }
        }


        //##############################################################################
        //                                Private
        //##############################################################################
        private void selectRandomWlan()
        {
            //Hightlight first ssid from dict
            if (m_view.cbo_lanList.HasItems) { m_view.cbo_lanList.SelectedIndex = 0; }
        }

        //###############################
        //:: View Functions
        //###############################
        private string getSsidOfRouterFromView()
        {
            string s_routerssid = "";
            if (m_view.cbo_lanList.SelectedItem == null) { s_routerssid = m_view.cbo_lanList.Text; }
            else { s_routerssid = m_view.cbo_lanList.SelectedItem.ToString(); }
            return s_routerssid;
        }
        private string getPasswordOfRouterFromView()
        {
            //refresh view object
            this.SyncPassword();
            return m_view.pwbx_password.Password.ToString();
        }
        private string getSecurityOfRouterFromView()
        {
            return secTypeSwap(m_view.cbo_securityType.SelectedItem.ToString());
        }
        private void peekEnabled()
        {
            m_view.tbx_password.Visibility = System.Windows.Visibility.Visible;
            m_view.pwbx_password.Visibility = System.Windows.Visibility.Hidden;
            m_view.tbx_password.Text = m_view.pwbx_password.Password.ToString();
            mb_peekEnable = true;
        }
        private void peekDisabled()
        {
            m_view.tbx_password.Visibility = System.Windows.Visibility.Hidden;
            m_view.pwbx_password.Visibility = System.Windows.Visibility.Visible;
            mb_peekEnable = false;
        }
        private void clearPassword()
        {
            if (!m_view.cbo_securityType.SelectedItem.Equals("Open"))
            {
                DisablePasswordBox();
                EnablePasswordBox();
            }
        }

        //#######################
        private void updateSecurityComboBox()
        {
            //search presented options for a match
            foreach (var sec_opt in m_view.cbo_securityType.Items)
            {
                //if strings contain then return
                if (((string)sec_opt).Contains(secTypeSwap(m_router.getSecurity())))
                {
                    m_view.cbo_securityType.SelectedValue = sec_opt;
                    return;
                }
            }
        }
        //does the security dictionary send or return epmty
        private bool checkForValidSecurityDictionary()
        {
            if (Getm_connectionClass().GetSecurityDictionary(false) == null) { return false; }
            else { if (Getm_connectionClass().GetSecurityDictionary(false).Count == 0) { return false; } }
            return true;
        }
        private string secTypeSwap(string sec)
        {
            //the security options from the gateway do not match the strings presented in the view
            //dictioanry was set '1' = 'Open' and '2' = 'WPA/WPA2 Personal'. bi-directional search
            var securityDict = new Dictionary<string, string>() { { "1", "Open" }, { "Open", "1" }, { "2", "WPA/WPA2 Personal" }, { "WPA/WPA2 Personal", "2" } };

            try { return securityDict[sec]; }
            catch (Exception)
            {
                //catch error
                return null;
            }
        }
        private void createRouterInstance()
        {
            m_router.setSsid(this.getSsidOfRouterFromView());
            m_router.setPassword(this.getPasswordOfRouterFromView());
            m_router.setSecurity(this.getSecurityOfRouterFromView());
        }
    }


    //################################################################################
    //  Navigation Presenter
    //################################################################################
    public class p_Navigation
    {
        //Model Variables
        private static M_Navigation m_Navigator;
        private static p_MainWindow p_mainPresenter;

        //View Variables
        private static Frame v_frame;
        private static M_Connection m_connectionClass;

        public p_Navigation(p_MainWindow _mainPresenter)
        {
            m_Navigator = M_Navigation.GetNavigator();
            p_mainPresenter = _mainPresenter;
        }

        public void SetFrame(Frame _frame) { v_frame = _frame; }

        //Move back a page - returns the new page number or 0 if no move was made
        public int GoBack()
        {
            if (v_frame != null && v_frame.CanGoBack && m_Navigator.DecrementControlGuid())
            {
                p_mainPresenter.SetDefaultBtnStatus(m_Navigator.GetControlGuid());
                v_frame.GoBack();
                return m_Navigator.GetControlGuid();
            }
            return 0;
        }

        //Move forward a page - returns the new page number or 0 if no move was made
        public int GoForward()
        {
            if (m_Navigator.IncrementControlGuid())
            {
                p_mainPresenter.SetDefaultBtnStatus(m_Navigator.GetControlGuid());
                //reuse the page if it already exists in the journal
                if (v_frame != null && v_frame.CanGoForward) { GoForwardExisting(); }
                else { CreateFrame(); }
                return m_Navigator.GetControlGuid();
            }
            return 0;
        }

        public void GoForwardExisting()
        {
            v_frame.GoForward();
        }

        //Create the page for the current page number
        public void CreateFrame()
        {
            switch (m_Navigator.GetControlGuid())
            {
                case 1:
                    v_frame.Navigate(new View.Frames.Page1());
                    break;
                case 2:
                    v_frame.Navigate(new View.Frames.Page2());
                    break;
                case 3:
                    v_frame.Navigate(new View.Frames.Page3(p_mainPresenter));
                    break;
                case 4:
                    v_frame.Navigate(new View.Frames.Page4(p_mainPresenter, m_connectionClass));
                    break;
                case 5:
                    v_frame.Navigate(new View.Frames.Page5(p_mainPresenter));
                    break;
                default:
                    break;
            }
        }

        public int CheckControlGuid() { return m_Navigator.GetControlGuid(); }
        public bool CheckCloseControl() { return m_Navigator.GetWindowCloseControl(); }

        public void SetWindowCloseControl(bool _b)
        {
            if (_b) { m_Navigator.SetWindowCloseControl(); }
            else { m_Navigator.ClearWindowCloseControl(); }
        }

        public void Setm_connectionClassInNavigator(M_Connection _m_connectionClass) { m_connectionClass = _m_connectionClass; }
    }


    //################################################################################
    //  Page two (Page3.xaml) Presenter
    //################################################################################
    class p_ThirdWindow
    {
        //Model Variables
        private static M_Connection m_Connection;

        //View Variables
        private View.Frames.Page3 m_view;
        private System.Threading.CancellationTokenSource m_token;

        public p_ThirdWindow(View.Frames.Page3 _view)
        {
            init();
            m_view = _view;
        }

        private void init()
        {
            //Initialise new model object
            m_token = new CancellationTokenSource();
            m_Connection = new M_Connection();
        }

        //Update the list of gateways once the loading function has complete
        public void UpdateUI()
        {
            GetGatewayList();

            if (m_view.cbo_commsList.Items.Count > 0)
            {
                HideGatewayList(false);
            }
            else
            {
                HideGatewayList(true);
            }
        }

        /******************************************************************************************
         *   Model calls
         ******************************************************************************************/
        public bool ConnectToGateway(string _s_ssid)
        {
            try { return m_Connection.ConnectToGateway(_s_ssid); }
            catch (Exception)
            {
                //error handling 
                return false;
            }
        }
        //Get gateway list 
        public void GetGatewayList()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    m_view.cbo_commsList.Items.Clear();
                    foreach (GatewayDevice gateway in m_Connection.GetGatewayDeviceList())
                    {
                        string gate_ssid = gateway.gateway_ssid;
                        m_view.cbo_commsList.Items.Add(gate_ssid.Replace('m', 'M'));
                    }
                })); 
            }
            catch (Exception)
            {
                //error handling 
            }
        }


        /******************************************************************************************
         *   Data Functions
         ******************************************************************************************/
        public void DisplayGatewayList()
        {
            try
            {
                Action CreateLoadingBarDoWork = new Action(() =>
                {
                    Thread p3loadingThread = new Thread(new ThreadStart(
                        delegate
                        {
                            try
                            {
                                try
                                {
                                    searchingForDevices();
                                }
                                catch (Exception)
                                {
                                    // A failed search still hides the loader and shows the list found
                                }
                                SetLoaderVisible(false);
                                EmptyBarLoader();
                                UpdateUI();
                            }
                            catch (Exception)
                            {
                                //error handling
                            }
                        }));
                    p3loadingThread.SetApartmentState(ApartmentState.STA);
                    p3loadingThread.Start();
                });

                Task.Factory.StartNew(() => { CreateLoadingBarDoWork(); }, m_token.Token);
            }
            catch (Exception)
            {
                //error handling
            }
        }

        //Toggle the viewing of the gateway list
        public void HideGatewayList(bool _b_hidden)
        {
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                if (_b_hidden)
                {
                    m_view.cbo_commsList.Visibility = System.Windows.Visibility.Hidden;
                    m_view.lbl_commsMac.Visibility = System.Windows.Visibility.Hidden;
                    m_view.img_gateway.Visibility = System.Windows.Visibility.Hidden;
                    m_view.wifi_signal.Visibility = System.Windows.Visibility.Hidden;
                    m_view.show_prevPage();
                }
                else
                {
                    m_view.cbo_commsList.Visibility = System.Windows.Visibility.Visible;
                    m_view.lbl_commsMac.Visibility = System.Windows.Visibility.Visible;
                    m_view.img_gateway.Visibility = System.Windows.Visibility.Visible;
                    m_view.wifi_signal.Visibility = System.Windows.Visibility.Visible;
                    m_view.cbo_commsList.SelectedIndex = 0;
                    m_view.setPrevButtonEnabled(true);
                }
            }));
        }


        public string GetSelectedGatewaySsid()
        {
            int counter = 0;
            foreach (GatewayDevice gateway in m_Connection.GetGatewayDeviceList())
            {
                if (counter == m_view.cbo_commsList.SelectedIndex)
                {
                    return gateway.gateway_ssid;
                }
                counter++;
            }
            return null ;
        }
        public void SetLoaderVisible(bool b) {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    m_view.SetLoaderVisible(b);
                }));
            }
            catch (Exception)
            {
                //error handling
            }
        }
        public void IncrementBarLoader(int val)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    m_view.increment_bar_loader(val);
                }));
            }
            catch (Exception)
            {
                //error handling
            }
        }
        //Search for any devices
        public void searchingForDevices()
        {
            SetLoaderVisible(true);
            for (int i = 0; i <= 55; i++)
            {
                Thread.Sleep(100);
                IncrementBarLoader(i);
            }
            if (m_Connection.IsWifiPresent())
            {
                m_view.CancelLoaderTimeout();
            }
            foreach (string s_netGUID in m_Connection.GetInterfaceNames())
            {
                m_Connection.TurnIfaceOff(s_netGUID);
                Thread.Sleep(1000);
                m_Connection.TurnIfaceOn(s_netGUID);
            }
            for (int i = 55; i <= 100; i++)
            {
                Thread.Sleep(100);
                IncrementBarLoader(i);
            }

            Thread.Sleep(2000);
            m_Connection.GetAvailableConnections();
        }
        private void EmptyBarLoader()
        {
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                m_view.empty_bar_loader();
            }));
        }
        /******************************************************************************************
         *   Connection Class access
         ******************************************************************************************/
        public M_Connection Getm_connectionClass() { return m_Connection; }

        //Change other fields based off selected gateway ssid
        public void SelectedID()
        {
            int counter = 0;
            //Foreach gateway device
            foreach (GatewayDevice gateway in m_Connection.GetGatewayDeviceList())
            {
                //if index counter matches the selected index in the combo box
                if (counter == m_view.cbo_commsList.SelectedIndex)
                {
                    //handle MAC address text
                    m_view.lbl_commsMac.Content = "MAC: " + gateway.gateway_mac;

                    //handle signal image
                    m_view.wifi_signal.Source = new BitmapImage(new Uri(gateway.gateway_icon));
                    return;
                }
                //else move up to next entry in selected gateways
                counter++;
            }
        }
    }

    //################################################################################
    //                  Main Window Controller
    //################################################################################
    public class p_MainWindow
    {
        private static V_mainWindow m_view;
        private static p_Navigation p_navigator;
        //2 connection states - RSSID connection and TCP connection. Non-TCP keeps listed devices whereas no RSSID will lose the list
        private static bool mb_gatewayConnected =   false;  //Controls connection to a gateway - TCP Connection 
        private CancellationTokenSource p_tokenSource;
        private static int mi_childCount = 0;
        private static int mi_tokenCancelCount = 0;
        private static M_Connection m_connectionClass;

        private static View.Frames.Page3 m_thirdPage;
        private static View.Frames.Page4 m_fourthPage;
        private static View.Frames.Page5 m_fifthPage;
        public p_MainWindow(V_mainWindow _m_view)
        {
            m_view = _m_view;
            p_navigator = new p_Navigation(this);
            p_navigator.SetFrame(m_view.MainFrame);
        }

        public void Setm_thirdPage(View.Frames.Page3 _m_thirdPage) { m_thirdPage = _m_thirdPage; }
        public void Setm_fourthPage(View.Frames.Page4 _m_fourthPage) { m_fourthPage = _m_fourthPage; }
        public void setm_fifthPage (View.Frames.Page5 _m_fifthPage) { m_fifthPage = _m_fifthPage; }

        public void Setm_connectionClass(M_Connection _m_connectionClass) { m_connectionClass = _m_connectionClass; p_navigator.Setm_connectionClassInNavigator(_m_connectionClass); }

        /*###################################################################
         * Navigation of frames
         * ##################################################################*/
        public void MoveForward()
        {
            if (frameTermination())
            {
                int i_guid = p_navigator.GoForward();
                frameInitiation(i_guid);
            }
        }
        public void MoveBackward()
        {
            int guid = p_navigator.GoBack();
            frameInitiation(guid);
        }

        private void frameInitiation(int guid)
        {
            switch(guid)
            {
                //2 - Start for new page
                case 2:
                    EnableButtonsTask();
                    break;
                //3 - Find me page
                case 3:
                    Initm_thirdPage();
                    break;
                //4 - Main User option page
                case 4:
                    m_fourthPage.Init();
                    break;
                default:
                    break;
            }
        }

        //This runs checks to see if it is safe to move pages and to do any data validation before final page transition
        private bool frameTermination()
        {
            int f_currentPage = p_navigator.CheckControlGuid();
            switch(f_currentPage)
            {
                //3 - Find me page
                case 3:
                    if (!ConnectToGateway()) { MoveBackward(); return false; } //if connect returns false
                    break;
                //4 - Main User option page
                //Application sends data to the gateway
                case 4:
                    //On success remove connected gateway
                    int transitions;
                    transitions = m_fourthPage.SendRouterDetails();
                    //if no error
                    if (transitions == 0)
                    {
                        m_connectionClass.RemoveGateway();
                        mb_gatewayConnected = false;
                    }
                    else
                    {
                        int new_guid = 0;
                        //need to handle multiple backward page transitions
                        if (transitions == 1) { MoveBackward(); }
                        else
                        {
                            do
                            {
                                new_guid = p_navigator.GoBack();
                                transitions--;
                            } while (transitions > 0);
                            frameInitiation(new_guid);
                        }
                        return false;
                    }
                    break;
                //5 - Status page, moving on closes the application
                case 5:
                    AppShutdown();
                    return false;
                default:
                    break;
            }
            return true;
        }

        //Establish a connection to the gateway
        public bool ConnectToGateway()
        {
            mb_gatewayConnected = m_thirdPage.ConnectWithGateway();
            return mb_gatewayConnected;
        }

        //Sets the next and prev buttons based on the page
        public void SetDefaultBtnStatus(int page_num)
        {
            switch (page_num)
            {
                //1 = F1 Welcome Page
                case 1:
                    SetPrevBtnEnabled(false);
                    SetNextBtnEnabled(true);
                    break;
                //2 = F2 Program Intro
                //3 = F3 Searching for device loading bar
                //5 = F5 Status page
                case 2:
                case 3:
                case 5:
                    SetPrevBtnEnabled(false);
                    SetNextBtnEnabled(false);
                    break;
                //4 = F4 User Entry
                default:
                    break;
            }
        }

        //#######################
        public void SetPrevBtnEnabled(bool b)
        {
            if (b) { m_view.btn_prevImg.Visibility = System.Windows.Visibility.Visible; }
            else { m_view.btn_prevImg.Visibility = System.Windows.Visibility.Hidden; }
            m_view.SetButtonEnabled(m_view.btn_prev, b);
        }
        public void SetNextBtnEnabled(bool _b)
        {
            if (_b)
            {
                m_view.btn_nextDisabledImg.Visibility = System.Windows.Visibility.Hidden;
                m_view.btn_nextImg.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                m_view.btn_nextImg.Visibility = System.Windows.Visibility.Hidden;
                m_view.btn_nextDisabledImg.Visibility = System.Windows.Visibility.Hidden;
            }
            m_view.SetButtonEnabled(m_view.btn_next, _b);
        }
        /*###########################################################################
         *  TASKS
         ###########################################################################*/

        public void Initm_thirdPage()
        {
            if (mb_gatewayConnected) { m_connectionClass.RemoveGateway(); }
            m_thirdPage.UpdateGatewayList();
        }

        //Create a task to async delay the page -- 7 seconds to allow some visual displays of information
        async private Task EnableButtons()
        {
            await Task.Delay(7000);
        }
        async public void EnableButtonsTask()
        {
            await EnableButtons();
            SetPrevBtnEnabled(true);
            SetNextBtnEnabled(true);
        }
        async private Task loadingIndicatorTimeout()
        {
            await Task.Delay(30000);
        }
        async public void loadingIndicatorTimeoutTask()
        {
            //if token has been cancelled - but an earlier task has RunSynchronously() after then we need to check if the token is Cancelled
            if (p_tokenSource == null) { p_tokenSource = new CancellationTokenSource(); }
            //run the task that will timeout
            await loadingIndicatorTimeout();
            //when the child task completes - need to increment the count - increasing all previous task callbacks by 1 with each task initiation and resolution
            loadingIndicatorTimeoutAction(p_tokenSource.Token);
        }

        void loadingIndicatorTimeoutAction(CancellationToken token)
        {
            mi_childCount++;    // increment the number of child tasks that have resolved -- this number & num of tks cancellations == the current count
            if (mi_childCount <= mi_tokenCancelCount) { return; }
            if (token.IsCancellationRequested)
            {
                //resets the token so that it can be cancelled again
                p_tokenSource.Dispose();
                p_tokenSource = new CancellationTokenSource();
                //need to reset the counts to zero
                mi_tokenCancelCount = 0; mi_childCount = 0;
            }
            loadingIndicatorTimeoutToDo();
        }

        void loadingIndicatorTimeoutToDo()
        {
            if (VerifyWindowCloseControl())
            {
                switch (p_navigator.CheckControlGuid())
                {
                    //F3 - Find me
                    case 3:
                        m_thirdPage.SetLoaderVisible(false);
                        MoveBackward();
                        break;
                    //F5 - User update status
                    case 5:
                        m_fifthPage.SetLoaderVisible(false);
                        MoveBackward();
                        break;
                    default:
                        break;
                }
            }
        }

        public void CancelToken()
        {
            if (p_tokenSource != null)
            {
                if (p_tokenSource.Token.CanBeCanceled)
                {
                    p_tokenSource.Cancel();
                    //increment the number of task cancellations to ensure callback alignment
                    mi_tokenCancelCount++;
                }
            }
        }

        //close the application
        public void AppShutdown ()
        {
            VerifyDisconnectGateway();
            Environment.Exit(0);
        }

        public bool VerifyWindowCloseControl()
        {
            return p_navigator.CheckCloseControl();
        }
        public void VerifyDisconnectGateway()
        {
            //if there is living connection to the gateway
            if (mb_gatewayConnected)
            {
                //of the close control (i.e. router set up complete) is not set then remove gateway connection
                if (!(p_navigator.CheckControlGuid() == 5) || !this.VerifyWindowCloseControl())
                {
                    m_connectionClass.RemoveGateway();
                    mb_gatewayConnected = false;
                }
            }
        }

        //show the next image
        public void ShowNextDisabledImage(bool _b) { if (_b) { m_view.btn_nextDisabledImg.Visibility = Visibility.Visible; }else { m_view.btn_nextDisabledImg.Visibility = Visibility.Hidden; } }
        public void SetWindowCloseControlDisabled(Boolean _b) { p_navigator.SetWindowCloseControl(_b); }
    }
}
