using System.Windows;
using phpEnv.Config;
using phpEnv.Library;
using HandyControl.Controls;

namespace phpEnv.Windows;

/// <summary>
/// Setting.xaml 的交互逻辑
/// </summary>
public partial class Setting : HandyControl.Controls.Window
{
    /// <summary>
    /// 多开实例
    /// </summary>
    private static Setting instance;

    /// <summary>
    /// 初始化
    /// </summary>
    public Setting()
    {
        InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // 非中文界面时调整窗口尺寸
        if (PEConfig.Json.Lang != "zh-cn")
        {
            // Non-Chinese text is longer, so the window is made larger and resizable.
            this.Width = 820;
            this.Height = 530;
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
        }
    }

    /// <summary>
    /// 唯一窗口实例
    /// </summary>
    /// <returns></returns>
    public static Setting GetInstance()
    {
        // Single shared instance; closing only hides it.
        if (instance == null) instance = new Setting();
        return instance;
    }

    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // The close is cancelled and the window hidden so GetInstance can show the same instance
        // again.
        this.Hide();
        e.Cancel = true;
    }
}
