using H052_GatewayConfigurationTool.Presenter;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace H052_GatewayConfigurationTool.View
{
    public partial class V_mainWindow : Window
    {
        /// <summary>
        /// Static, so each new window replaces the presenter used by every handler here.
        /// </summary>
        static p_MainWindow p_presenter;
        /// <summary>Run when the window loads</summary>
        public V_mainWindow()
        {
            InitializeComponent();

            this.Title += " " + GblDef.SOFTWARE_VERSION;

            // Shutdown does not return early from this constructor, so the presenter below is
            // still created, as closing needs it, but no page is requested while another copy is open.
            bool b_otherCopy = checkInstance();

            p_presenter = new p_MainWindow(this);
            if (b_otherCopy) return;
            // Moving forward from the start state shows the first page in the frame.
            p_presenter.MoveForward();
        }

        /// <summary>Ensures that only one instance of the program can be opened</summary>
        private bool checkInstance()
        {
            Process currentProcess = Process.GetCurrentProcess();
            Process[] otherProcess = Process.GetProcessesByName(GblDef.PROCESS_NAME);
            // The running process is counted too, so more than one match means another copy is
            // open.
            if (otherProcess.Length > 1)
            {
                App.Current.Shutdown();
            }
            return otherProcess.Length > 1;
        }

        /// <summary>Reusable functionality for enabling/disabling buttons</summary>
        /// <param name="_button">Button that needs to be changed</param>
        /// <param name="_b_ok">The new state of the button</param>
        public void SetButtonEnabled(Button _button, bool _b_ok)
        {
            //Checks if button should be visible or not
            if (_b_ok)
            {
                // Disabling leaves Visibility alone, so a hidden button stays hidden until it is
                // enabled again.
                _button.Visibility = Visibility.Visible;
                _button.IsEnabled = true;
            }
            else
            {
                _button.IsEnabled = false;
            }
        }
        /// <summary>Listens for click and calls for the next page</summary>
        private void btn_next_Click(object sender, RoutedEventArgs e)
        {
            p_presenter.MoveForward();
        }
        /// <summary>Listens for click and calls for the previous page</summary>
        private void btn_prev_Click(object sender, RoutedEventArgs e)
        {
            p_presenter.MoveBackward();
        }
        /// <summary>Listens for app close and sends the state of the window</summary>
        /// <param name="e">The current state of the window</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // When the presenter reports closing is blocked, the close is cancelled and the window
            // is minimized instead.
            if (p_presenter.VerifyWindowCloseControl())
            {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
            // Runs even when the close was cancelled above.
            p_presenter.VerifyDisconnectGateway();

            base.OnClosing(e);
        }
       
        #region Button Images

        /// <summary>Checks if the mouse has entered the next button and changes the image</summary>
        private void btn_mouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_nextImg.Source = new BitmapImage(new Uri("/images/next_white.png", UriKind.RelativeOrAbsolute));
        }
        /// <summary>Checks if the mouse has left the next button and changes the image</summary>
        private void btn_mouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_nextImg.Source = new BitmapImage(new Uri("/images/next_hst_blue.png", UriKind.RelativeOrAbsolute));
        }
        /// <summary>Checks if the mouse has entered the previous button and changes the image</summary>
        private void btn_mouseEnter_prev(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_prevImg.Source = new BitmapImage(new Uri("/images/prev_white.png", UriKind.RelativeOrAbsolute));
        }
        /// <summary>Checks if the mouse has left the previous button and changes the image</summary>
        private void btn_mouseLeave_prev(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_prevImg.Source = new BitmapImage(new Uri("/images/prev_hst_blue.png", UriKind.RelativeOrAbsolute));
        }
        #endregion
    }
}
