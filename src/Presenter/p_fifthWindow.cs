/*
 * Marshals page-five display updates onto the WPF UI thread and drives a timed percentage fill.
 * Each setter passes its call on the page to Dispatcher.Invoke, which waits until the UI thread
 * has run it, and swallows any exception, so a failed update is silently skipped. Page5 calls
 * these from a worker thread: show the loader, hide the done images, fill, then reverse both.
 */
using H052_GatewayConfigurationTool.View.Frames;
using System;

namespace H052_GatewayConfigurationTool.Presenter
{
    public class p_fifthWindow
    {
        private Page5 m_view;

        /// <summary>Constructor</summary>
        /// <param name="_view">Reference object to the fifth page</param>
        public p_fifthWindow(Page5 _view)
        {
            m_view = _view;
        }

        /// <summary>Sets the UI loader visible</summary>
        public void SetLoaderVisible(bool b)
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    m_view.SetLoaderVisible(b);
                }));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>Sets the Page 5 visibility</summary>
        public void SetUiVisible(bool b)
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    m_view.SetUIVisible(b);
                }));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>Increments the loading bar</summary>
        /// <param name="val">Percentage of loader(0-100)</param>
        public void IncrementBarLoader(int val)
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    m_view.increment_bar_loader(val);
                }));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>Fills the bar loader over duration of timer specified</summary>
        public void Fill60SecondBarLoader()
        {
            // Sends 0 to 100 inclusive, 101 updates each after a 65 ms sleep, so a fill takes at
            // least 6565 ms; the sleep blocks the caller, so this belongs off the UI thread.
            for(int i = 0; i<=100; i++)
            {
                System.Threading.Thread.Sleep(65);
                IncrementBarLoader(i);
            }
        }
    }
}
