/*
 * Code-behind for a WPF page whose constructor only loads the content its XAML defines.
 */
using System.Windows.Controls;

namespace H052_GatewayConfigurationTool.View.Frames
{
    /// <summary>Start screen</summary>
    public partial class Page1 : Page
    {
        public Page1()
        {
            InitializeComponent();
        }
    }
}
