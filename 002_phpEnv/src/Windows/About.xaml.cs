using phpEnv.Const;
using phpEnv.Library;
using System.Windows;
using System.Windows.Documents;

namespace phpEnv.Windows
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : HandyControl.Controls.Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var version = AppConst.Version;
            string phpEnvVersion = $"{version.Major}.{version.Minor}.{version.Build}";
            this.AppVersion.Text = phpEnvVersion;
        }

        private void OfficialWebsite(object sender, RoutedEventArgs e)
        {
            // Both link handlers open the clicked Hyperlink's NavigateUri, so the address is set
            // in the XAML.
            PETool.OpenUrl((sender as Hyperlink).NavigateUri.AbsoluteUri);
        }

        private void UIWebsite(object sender, RoutedEventArgs e)
        {
            PETool.OpenUrl((sender as Hyperlink).NavigateUri.AbsoluteUri);
        }
    }
}
