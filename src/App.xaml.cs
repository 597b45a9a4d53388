using System.Windows;

namespace H052_GatewayConfigurationTool
{
    /// <summary>The application; StartupUri in App.xaml opens the main window</summary>
    public partial class App : Application
    {
    }
}
