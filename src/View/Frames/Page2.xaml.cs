using System.Windows.Controls;

namespace H052_GatewayConfigurationTool.View.Frames
{
    /// <summary>Program intro; p_MainWindow enables its buttons after a delay</summary>
    public partial class Page2 : Page
    {
        public Page2()
        {
            InitializeComponent();
        }
    }
}
