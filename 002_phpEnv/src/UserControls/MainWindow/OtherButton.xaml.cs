/*
 * Code-behind for the main window's extra buttons. The terminal button only opens when the
 * environment-variable setting is on, and warns otherwise. The MySQL GUI button launches whatever
 * path is configured. The website button shows the default website management window.
 */
using phpEnv.Library;
using phpEnv.Config;
using System.Windows;
using System.Windows.Controls;
using phpEnv.UserControls.MainWindow;
using phpEnv.Windows;
using phpEnvCore.Library;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv.UserControls.MainWindow
{
    /// <summary>
    /// OtherButton.xaml 的交互逻辑
    /// </summary>
    public partial class OtherButton : UserControl
    {
        public OtherButton()
        {
            InitializeComponent();
        }

        private void Cmd_Click(object sender, RoutedEventArgs e)
        {
            // With AutoWriteWinEnv off the terminal would not find the integrated tools, so the
            // user is warned and nothing opens.
            if (!PEConfig.Json.AutoWriteWinEnv)
            {
                MessageBox.Warning("“自动配置环境变量”已关闭，命令行终端无法正常运行！");
                return;
            }
            PETool.OpenCmdOrTerminal();
        }

        private void MySQLGUI_Click(object sender, RoutedEventArgs e)
        {
            // The configured path is passed straight to PEProcess.Start without checks here.
            PEProcess.Start(PEConfig.Json.MySQLGuiPath);
        }

        private void WebsiteManage_Click(object sender, RoutedEventArgs e)
        {
            WebsiteManage.GetDefaultInstance().ShowWindow();
        }
    }
}
