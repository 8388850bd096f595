/*
 * Resets the MySQL root password for the default MySQL version. It writes an SQL statement to a
 * file in that version's folder, then launches the MySQL binary with an --init-file option
 * pointing at that file. A one-second DispatcherTimer then polls the server state through the
 * shared time and timer fields. When MySQL is seen running, the process is killed and the file
 * deleted; if it never runs, a timeout warning is shown. Reset refuses to run while MySQL is
 * already running.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnvCore.Library;
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Properties.Langs;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv.Windows;

/// <summary>
/// MySQLResetPassword.xaml 的交互逻辑
/// </summary>
public partial class MySQLResetPassword : HandyControl.Controls.Window
{
    // 计时器
    DispatcherTimer timer;

    // 超时时间（秒）
    private const int timeout = 6;

    // 当前执行时间
    int time;

    /// <summary>
    /// 初始化
    /// </summary>
    public MySQLResetPassword()
    {
        InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        DefaultMySQL.Text = MySQL.GetName(PEConfig.Json.DefaultMySQL);
    }

    /// <summary>
    /// 重置MySQL密码
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Reset(object sender, RoutedEventArgs e)
    {
        // MySQL运行中时无法重置密码，需先停止
        if (ServerState.MysqlState() == ServerStateTypeEnum.Run)
        {
            NotifyMessage.Warning(Lang.FirstStopMySQLServer_ThenResetPwd);
            return;
        }
        NotifyMessage.Info(Lang.Executing_PleaseWait);

        var verPath = MySQL.GetPath(PEConfig.Json.DefaultMySQL);
        // Tick rebuilds this same path so that it can delete the file afterwards.
        var resetPWDPath = verPath + AliasConst.MySQLResetPWDFileName;

        // Backslashes are doubled for the option value, e.g. "C:\mysql\" becomes "C:\\mysql\\".
        string dir = verPath.Replace("\\", "\\\\");
        var ver = PEConfig.Json.DefaultMySQL;
        // Backslashes are escaped before quotes, so the backslash added for a quote is not doubled
        // again; for example, a'b becomes a\'b inside the quoted literal.
        var password = Password.Text.Replace("\\", "\\\\").Replace("'", "\\'");
        string sql;
        // 5.5, 5.6 and mariadb-10.3 use SET PASSWORD with PASSWORD(); every other value, unknown
        // ones included, uses ALTER USER.
        switch (ver)
        {
            case "5.5":
            case "5.6":
            case "mariadb-10.3":
                sql = "SET PASSWORD FOR 'root'@'localhost' = PASSWORD('" + password + "');";
                break;
            case "5.7":
            case "8.0":
            default:
                sql = "ALTER USER 'root'@'localhost' IDENTIFIED BY '" + password + "';";
                break;
        }

        // Overwrites any reset file left from an earlier attempt.
        File.WriteAllText(resetPWDPath, sql);

        var initFile = $"--init-file={dir}{AliasConst.MySQLResetPWDFileName}";

        // native .exe
        phpEnvCore.Library.Command.ExecFile(MySQL.GetBinFilePath(PEConfig.Json.DefaultMySQL), initFile);
        // Polling starts right after launch so that the server is caught as soon as it comes up.
        MySQLTimer();
        Password.Text = string.Empty;
    }

    /// <summary>
    /// 启动计时器，等待密码修改执行
    /// </summary>
    void MySQLTimer()
    {
        // 初始计数
        time = 0;
        // A new timer is created on each reset, after the previous one is stopped.
        timer?.Stop();
        // Each reset gets a fresh timer with the count back at zero.
        timer = new DispatcherTimer();
        timer.Interval = new TimeSpan(0, 0, 1);
        timer.Tick += Timer_Tick;
        timer.Start();
    }

    /// <summary>
    /// 执行结果输出
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Timer_Tick(object sender, EventArgs e)
    {
        // Tick is not awaited; its own catch handles failures.
        Tick();
    }

    /// <summary>
    /// 执行命令异步
    /// </summary>
    /// <returns></returns>
    private async Task Tick()
    {
        var resetPWDPath = MySQL.GetPath(PEConfig.Json.DefaultMySQL) + AliasConst.MySQLResetPWDFileName;
        try
        {
            // Starting from 0, ticks one through six each add one and check the state; the seventh
            // tick, about seven seconds in, stops the timer and warns.
            if (time >= timeout)
            {
                //计时结束
                timer.Stop();
                // 执行超时
                NotifyMessage.Warning(Lang.ExecutionTimeout);
            }
            else
            {
                time++;
                if (ServerState.MysqlState() == ServerStateTypeEnum.Run)
                {
                    // Stopping first keeps further ticks from running while the kill is awaited.
                    timer.Stop();
                    await Task.Delay(100);
                    // Kills the server that ran the init file, so the user must start MySQL
                    // normally before testing the new password.
                    await phpEnvCore.Library.ServerProcess.KillProcessAsync(AliasConst.MySQLProcessName);
                    NotifyMessage.Info(Lang.Executed_PleaseTestAfterStartMySQL);
                    if (File.Exists(resetPWDPath))
                    {
                        File.Delete(resetPWDPath);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // On any error, polling stops, the message is shown and the reset file is removed.
            timer.Stop();
            MessageBox.Error(e.Message);
            if (File.Exists(resetPWDPath))
            {
                File.Delete(resetPWDPath);
            }
        }
    }
}
