using System.Windows;
using System.Windows.Controls;
using phpEnv.Config;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnvCore.Library;
using phpEnvCore.Data.Entity;

namespace phpEnv.Windows;

/// <summary>
/// NginxWebsiteSetting.xaml 的交互逻辑
/// </summary>
public partial class NginxWebsiteSetting : HandyControl.Controls.Window
{
    /// <summary>
    /// 窗口实例
    /// </summary>
    public static NginxWebsiteSetting Instance { get; private set; }

    /// <summary>
    /// 启动器名称：Nginx | Apache
    /// </summary>
    public string ServerName;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="serverName"></param>
    public NginxWebsiteSetting(string serverName)
    {
        InitializeComponent();
        ServerName = serverName;
        // Like the Apache window, the static Instance is overwritten by each new window.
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
        // The title shows the server name passed in.
        WebTitle.Text = ServerName;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }
}
