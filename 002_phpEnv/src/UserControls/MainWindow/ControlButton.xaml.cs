/*
 * Code-behind for the main window's server buttons. The switch and restart buttons hand off to
 * ServerControl, and a restart is refused with a notice unless the default web service is running.
 * The static RunFlag and StopFlag restyle the switch through the last constructed Instance.
 */
using phpEnv.Library;
using phpEnv.UserControls.Layout;
using System.Windows;
using System.Windows.Controls;

namespace phpEnv.UserControls.MainWindow
{
    /// <summary>
    /// ControlButton.xaml 的交互逻辑
    /// </summary>
    public partial class ControlButton : UserControl
    {
        public static ControlButton Instance;
        public ControlButton()
        {
            InitializeComponent();
            Instance = this;
        }
        private void ServerSwitch_Click(object sender, RoutedEventArgs e)
        {
            ServerControl.SwitchAsync();
        }

        private void RestartServer_Click(object sender, RoutedEventArgs e)
        {
            // The restart only goes ahead when WebState reports Run; any other state shows a
            // notice and returns.
            if(ServerState.WebState() != Data.Enum.ServerStateTypeEnum.Run)
            {
                NotifyMessage.Info("你没有启动默认Web服务，不能重启！");
                return;
            }
            ServerControl.RestartAsync();
        }
        private void HomePage(object sender, RoutedEventArgs e)
        {
            PETool.OpenHomePage();
        }

        /// <summary>
        /// While servers run, the switch shows the stop brush and text, offering to stop. Calling
        /// this before any ControlButton is constructed fails, because Instance is still null.
        /// </summary>
        public static void RunFlag()
        {
            Instance.ServerSwitchIcon.Foreground = StateGroup.StopIconBrush;
            Instance.ServerSwitchText.Text = Const.AliasConst.StopServerText;
        }

        public static void StopFlag()
        {
            Instance.ServerSwitchIcon.Foreground = StateGroup.RunIconBrush;
            Instance.ServerSwitchText.Text = Const.AliasConst.StartServerText;
        }
    }
}
