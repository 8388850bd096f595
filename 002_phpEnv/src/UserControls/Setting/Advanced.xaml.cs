/*
 * Two settings checkboxes mirror the AutoWriteHosts and AutoRestart flags of PEConfig.Json.
 * Loading copies the stored values into the boxes, and each click writes the new value back and
 * saves it at once.
 */
using phpEnv.Config;
using phpEnv.Library;
using System;
using System.Windows;
using System.Windows.Controls;

namespace phpEnv.UserControls.Setting
{
    /// <summary>
    /// Advanced.xaml 的交互逻辑
    /// </summary>
    public partial class Advanced : UserControl
    {
        public Advanced()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A failure while reading the config is shown in a message box, and the control still
            // loads.
            try
            {
                AutoWriteHosts.IsChecked = PEConfig.Json.AutoWriteHosts;
                AutoRestart.IsChecked = PEConfig.Json.AutoRestart;

            }
            catch (Exception ex)
            {
                Library.MessageBox.Error(ex.Message);
            }
        }

        private void AutoWriteHosts_Click(object sender, RoutedEventArgs e)
        {
            var check = AutoWriteHosts.IsChecked.Value;
            PEConfig.Json.AutoWriteHosts = check;
            PEConfig.Save();
            // The flag is saved even without admin rights; the warning only tells the user it will
            // not take effect yet.
            if (check && !PEApp.IsAdmin())
            {
                NotifyMessage.Warning("phpEnv 需要管理员身份运行，自动生成hosts 才能生效！");
            }
        }

        private void AutoRestart_Click(object sender, RoutedEventArgs e)
        {
            var check = AutoRestart.IsChecked.Value;
            PEConfig.Json.AutoRestart = check;
            PEConfig.Save();
        }
    }
}
