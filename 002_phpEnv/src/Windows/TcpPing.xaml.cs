/*
 * Checks whether a TCP connection to the entered host and port succeeds within three seconds and
 * reports the result as a notification.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using phpEnv.Library;

namespace phpEnv.Windows;

/// <summary>
/// TcpPing.xaml 的交互逻辑
/// </summary>
public partial class TcpPing : HandyControl.Controls.Window
{
    /// <summary>
    /// 连接超时时间（秒）
    /// </summary>
    private const int timeout = 3;

    public TcpPing()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 检测TCP端口能否连接
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void Check_Click(object sender, RoutedEventArgs e)
    {
        var host = Host.Text.Trim();
        // For example, "8080" passes, while "0", "70000" or "abc" only warn and no connection is
        // tried.
        if (string.IsNullOrEmpty(host) || !int.TryParse(Port.Text.Trim(), out var port) || port < 1 || port > 65535)
        {
            NotifyMessage.Warning("请输入主机和1-65535之间的端口！");
            return;
        }
        try
        {
            using var client = new TcpClient();
            // When the timeout passes, the token cancels the connect, which throws and is reported
            // below as a failure with its message.
            using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            await client.ConnectAsync(host, port, cancellation.Token);
            NotifyMessage.Success($"{host}:{port}，端口连接成功！");
        }
        catch (Exception ex)
        {
            NotifyMessage.Error($"{host}:{port}，端口连接失败！{ex.Message}");
        }
    }
}
