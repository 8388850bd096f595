using System.Windows;
using System.Windows.Controls;
using phpEnv.Library;
using phpEnvCore.Library;
using phpEnvCore.Data.Entity;
using phpEnv.Data.Enum;
using phpEnv.Config;
using Microsoft.WindowsAPICodePack.Dialogs;
using phpEnv.Properties.Langs;

namespace phpEnv.Windows;

/// <summary>
/// ApacheWebsiteSetting.xaml 的交互逻辑
/// </summary>
public partial class ApacheWebsiteSetting : HandyControl.Controls.Window
{
    /// <summary>
    /// 窗口实例
    /// </summary>
    public static ApacheWebsiteSetting Instance { get; private set; }

    /// <summary>
    /// 启动器名称：Nginx | Apache
    /// </summary>
    public string ServerName { get; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="serverName"></param>
    public ApacheWebsiteSetting(string serverName)
    {
        InitializeComponent();
        ServerName = serverName;
        // Each construction replaces the static Instance, so it always points at the most recent
        // window.
        Instance = this;
    }

    /// <summary>
    /// 窗口加载后，激活窗口、设置控件属性
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        Activate();
        // The title shows the server name passed in, "Nginx" or "Apache".
        WebTitle.Text = ServerName;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }
}
