using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnvCore.Library;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace phpEnv.UserControls.Setting
{
    /// <summary>
    /// Base.xaml 的交互逻辑
    /// </summary>
    public partial class Base : UserControl
    {
        /// <summary>
        /// Set by the constructor, which also loads the skin choices, so App can set the skin here
        /// once the settings window exists.
        /// </summary>
        public static Base Instance { get; private set; }

        /// <summary>
        /// True while UserControl_Loaded fills the choices, so only a choice the user makes is saved.
        /// </summary>
        private bool loading;

        public Base()
        {
            InitializeComponent();
            Instance = this;
            ThemeColor.ItemsSource = Enum.GetValues<ThemeColorEnum>();
            ThemeColor.SelectedValue = PEConfig.Json.ThemeColor;
            // Hooked after the configured skin is shown, so only a new choice is saved and applied.
            ThemeColor.SelectionChanged += ThemeColor_SelectionChanged;
        }

        /// <summary>
        /// The versions are read again on every load, so newly installed ones can be chosen.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            loading = true;
            try
            {
                PowerBoot.IsChecked = File.Exists(AppConst.ShortcutStartupPath);
                StartServerBySoft.IsChecked = PEConfig.Json.StartServerBySoft;
                StopServerBySoft.IsChecked = PEConfig.Json.StopServerBySoft;
                SoftwareUpdateNotify.IsChecked = PEConfig.Json.SoftwareUpdateNotify;
                AdminAuthRun.IsChecked = PEConfig.Json.AdminAuthRun;
                AutoWriteWinEnv.IsChecked = PEConfig.Json.AutoWriteWinEnv;
                DefaultWeb.ItemsSource = Enum.GetValues<ServerTypeEnum>();
                DefaultWeb.SelectedValue = PEConfig.Json.DefaultWeb;
                DefaultPHP.ItemsSource = PHP.GetList();
                DefaultPHP.SelectedValue = PEConfig.Json.DefaultPHP;
                DefaultMySQL.ItemsSource = MySQL.GetVersionList();
                DefaultMySQL.SelectedValue = PEConfig.Json.DefaultMySQL;
                CmdType.ItemsSource = Enum.GetValues<CmdTypeEnum>();
                CmdType.SelectedValue = PEConfig.Json.CmdType;
                NotifyMessageType.ItemsSource = Enum.GetValues<NotifyMessageTypeEnum>();
                NotifyMessageType.SelectedValue = PEConfig.Json.NotifyMessageType;
            }
            catch (Exception ex)
            {
                Library.MessageBox.Error(ex.Message);
            }
            finally
            {
                loading = false;
            }
        }

        private void ThemeColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var themeColor = (ThemeColorEnum)ThemeColor.SelectedValue;
            PEConfig.Json.ThemeColor = themeColor;
            PEConfig.Save();
            ((App)Application.Current).UpdateSkin(themeColor, WindowsTheme.CurrentThemeModel);
        }

        private void DefaultWeb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading) return;
            PEConfig.Json.DefaultWeb = (ServerTypeEnum)DefaultWeb.SelectedValue;
            PEConfig.Save();
        }

        private void DefaultPHP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading) return;
            PEConfig.Json.DefaultPHP = DefaultPHP.SelectedValue.ToString();
            PEConfig.Save();
        }

        private void DefaultMySQL_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading) return;
            PEConfig.Json.DefaultMySQL = DefaultMySQL.SelectedValue.ToString();
            PEConfig.Save();
        }

        private void CmdType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading) return;
            PEConfig.Json.CmdType = (CmdTypeEnum)CmdType.SelectedValue;
            PEConfig.Save();
        }

        private void NotifyMessageType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading) return;
            PEConfig.Json.NotifyMessageType = (NotifyMessageTypeEnum)NotifyMessageType.SelectedValue;
            PEConfig.Save();
        }

        /// <summary>
        /// Writes or deletes the startup shortcut; the switch shows whether that shortcut exists.
        /// </summary>
        private void PowerBoot_Click(object sender, RoutedEventArgs e)
        {
            PEApp.SoftPowerBoot(PowerBoot.IsChecked.Value);
        }

        /// <summary>
        /// These switches show PEConfig.Json from the start of each load, so all of them are saved
        /// together when any one is clicked.
        /// </summary>
        private void Switch_Click(object sender, RoutedEventArgs e)
        {
            PEConfig.Json.StartServerBySoft = StartServerBySoft.IsChecked.Value;
            PEConfig.Json.StopServerBySoft = StopServerBySoft.IsChecked.Value;
            PEConfig.Json.SoftwareUpdateNotify = SoftwareUpdateNotify.IsChecked.Value;
            PEConfig.Json.AdminAuthRun = AdminAuthRun.IsChecked.Value;
            PEConfig.Json.AutoWriteWinEnv = AutoWriteWinEnv.IsChecked.Value;
            PEConfig.Save();
        }
    }
}
