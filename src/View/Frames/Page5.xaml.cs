using System;
using System.Windows;
using System.Windows.Controls;
using H052_GatewayConfigurationTool.Presenter;
using System.Threading.Tasks;
using System.Threading;

namespace H052_GatewayConfigurationTool.View.Frames
{
    /// <summary>Configuration file is valid and gateway has been configured</summary>
    public partial class Page5 : Page
    {
        p_fifthWindow p_presenter;
        p_MainWindow mainWindow;
        /// <summary>
        /// Static, so the value is shared by every Page5 instance.
        /// </summary>
        static int i_percent;
        public Page5(p_MainWindow _mainWindow)
        {
            InitializeComponent();
            mainWindow = _mainWindow;
            mainWindow.setm_fifthPage(this);
            p_presenter = new p_fifthWindow(this);

            // The fill starts as soon as the page is constructed, not when it is shown.
            try
            {
                Action LoadingBar = (() =>
                {
                    // A separate thread runs the timed loop so the UI thread never sleeps. All
                    // control changes go through Dispatcher.Invoke in the presenter. This is a
                    // foreground thread, so it keeps the process alive until the fill ends.
                    Thread Thread = new Thread(() =>
                    {
                        try
                        {
                            // Order: show the loader, hide the result, fill to 100%, hide the
                            // loader, then show the result, which enables next.
                            p_presenter.SetLoaderVisible(true);
                            p_presenter.SetUiVisible(false);
                            p_presenter.Fill60SecondBarLoader();
                            p_presenter.SetLoaderVisible(false);
                            p_presenter.SetUiVisible(true);
                        }
                        catch (Exception)
                        {
                        }
                        return;
                    });
                    Thread.SetApartmentState(ApartmentState.STA);
                    Thread.Start();
                });
                var tokenSource = new CancellationTokenSource();
                var cancellationToken = tokenSource.Token;
                //using action and lamda to start thread without creating new thread class
                Task.Factory.StartNew(() =>
                {
                    LoadingBar();
                }, cancellationToken);
            }
            catch (Exception)
            {
                //Do nothing
            }
        }
        /// <summary>Set the state of the previous button</summary>
        public void setPrevButtonEnabled(bool b)
        {
            mainWindow.SetPrevBtnEnabled(b);
        }
        /// <summary>Sets the state of the next button</summary>
        public void setNextButtonEnabled(bool b)
        {
            mainWindow.SetNextBtnEnabled(b);
        }
        /// <summary>Sets the visiblity of the loading ring</summary>
        /// <param name="_b_loaderVisible">Indicates when the loading ring in menu 5 should be visible or not</param>
        public void SetLoaderVisible(Boolean _b_loaderVisible)
        {
            // Showing the loader blocks closing, starts the timeout task and disables both
            // navigation buttons. Hiding it re-allows closing and cancels that timeout.
            if (_b_loaderVisible)
            {
                //Disable close button when ring is loading
                mainWindow.SetWindowCloseControlDisabled(true);
                //Initiate a timeout task to cover any crash instance with the loading ring
                mainWindow.loadingIndicatorTimeoutTask();
                lbl_percentage.Visibility = Visibility.Visible;

                bar_loader.Visibility = Visibility.Visible;
                setNextButtonEnabled(false);
                setPrevButtonEnabled(false);
            }
            else
            {
                bar_loader.Visibility = Visibility.Hidden;

                lbl_percentage.Visibility = Visibility.Hidden;
                mainWindow.SetWindowCloseControlDisabled(false);
                //Cancel the loading indicator timeout task
                mainWindow.CancelToken();
            }
        }
       /// <summary>Incremements the loading bar</summary>
       /// <param name="_i_val">The current percentage value</param>
        public void increment_bar_loader(int _i_val)
        {
            i_percent = _i_val;
            lbl_percentage.Content = i_percent.ToString() + "%";
        }
        /// <summary>Checks the whether the second page is visible or not</summary>
        /// <param name="b">Bool value based on whether the configuration was successful or not from higher-up</param>
        public void SetUIVisible(bool b)
        {
            // On success the done images appear, next is enabled and previous stays disabled.
            if (b)
            {
                img_comms_done.Visibility = Visibility.Visible;
                img_done.Visibility = Visibility.Visible;
                setNextButtonEnabled(true);
                setPrevButtonEnabled(false);
            }
            else
            {
                img_comms_done.Visibility = Visibility.Hidden;
                img_done.Visibility = Visibility.Hidden;
            }
        }
    }
}
