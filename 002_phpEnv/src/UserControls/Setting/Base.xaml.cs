using phpEnv.Config;
using phpEnv.Data.Enum;
using phpEnv.Library;
using System;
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

        public Base()
        {
            InitializeComponent();
            Instance = this;
            ThemeColor.ItemsSource = Enum.GetValues<ThemeColorEnum>();
            ThemeColor.SelectedValue = PEConfig.Json.ThemeColor;
            // Hooked after the configured skin is shown, so only a new choice is saved and applied.
            ThemeColor.SelectionChanged += ThemeColor_SelectionChanged;
        }

        private void ThemeColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var themeColor = (ThemeColorEnum)ThemeColor.SelectedValue;
            PEConfig.Json.ThemeColor = themeColor;
            PEConfig.Save();
            ((App)Application.Current).UpdateSkin(themeColor, WindowsTheme.CurrentThemeModel);
        }
    }
}
