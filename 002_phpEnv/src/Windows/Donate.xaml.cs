using System.Windows;
using phpEnv.Library;
using HandyControl.Controls;
using phpEnv.Data.Enum;
using phpEnvCore.Library;

namespace phpEnv.Windows;

/// <summary>
/// Donate.xaml 的交互逻辑
/// </summary>
public partial class Donate : HandyControl.Controls.Window
{
    /// <summary>
    /// 捐赠弹窗
    /// </summary>
    public Donate()
    {
        // Display only; the window has no logic beyond its markup.
        InitializeComponent();
    }
}
