/*
 * Starts, stops and restarts the pair of services the app manages: the configured web server
 * (Apache, or Nginx with PHP-FPM) and MySQL. Each action shows the loading mask and creates a
 * HandleServerMonitor for that action; on failure it stops the monitor and shows an error.
 * Starting first clears ports held by other programs, then launches both executables without
 * awaiting them and hands their Command objects to the monitor. Restarting kills the processes by
 * name, waits for mysqld to disappear, then starts them again.
 */
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.UserControls.Layout;
using phpEnv.UserControls.MainWindow;
using phpEnvCore.Library;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace phpEnv.Library
{
    internal class ServerControl
    {
        #region 启动或停止
        public static async Task SwitchAsync()
        {
            // The button label stands in for the current state: while it shows the stop label, the
            // services are treated as running and get stopped.
            if (ControlButton.Instance.ServerSwitchText.Text == AliasConst.StopServerText)
            {
                await StopAsync();
            }
            else
            {
                Start();
            }
        }

        public static void Start()
        {
            MainWindow.Instance.loadingMask.Show();

            // The monitor is created before the file check, but when files are missing the method
            // returns without starting it.
            HandleServerMonitor serverMonitor = new HandleServerMonitor(HandleServerTypeEnum.Start);

            //检查文件是否缺失
            if (CheckServerFile() == false)
            {
                return;
            }

            try
            {
                // Ports must be cleared before launching, otherwise the new servers could not bind
                // to them.
                CheckAndKillPort();

                serverMonitor = DoStartServerMonitor(serverMonitor);

                // Started only after DoStartServerMonitor has set both console properties.
                serverMonitor.Start();
            }
            catch (Exception ex)
            {
                // Stopping the monitor here also covers KillProcess throwing after the user
                // declines elevation.
                serverMonitor.Stop();

                MessageBox.Error($"启动服务失败！{Environment.NewLine}{ex.Message}");
            }
        }


        /// <summary>
        /// 检查并关闭端口
        /// </summary>
        private static void CheckAndKillPort()
        {
            //浏览器服务非本程序启动的服务
            if (ServerState.WebState() == ServerStateTypeEnum.Other)
            {
                // Only ports held by other programs are cleared; a port held by this app's own
                // server, state Run, is left alone.
                KillProcess(ServerState.GetWebPort());
            }


            //MySQL服务非本程序启动的服务
            if (ServerState.MysqlState() == ServerStateTypeEnum.Other)
            {
                KillProcess(Config.PEConfig.Json.MySQLPort);
            }
        }
        private static void KillProcess(int port)
        {
            // An empty process name means nothing owns the port, so nothing is done.
            var processName = ServerProcess.GetProcessNameByPort(port);
            if (string.IsNullOrEmpty(processName))
            {
                return;
            }

            //系统服务（使用管理员权限执行命令）
            if (processName == "System")
            {
                // When the app is already elevated, ServerProcess.StopWebService is called;
                // otherwise the user is asked to relaunch with admin rights.
                if (PEApp.IsAdmin())
                {
                    ServerProcess.StopWebService();
                }
                else if (MessageBox.Ask($"端口被系统服务占用，需要管理员权限解除端口占用\n确定用管理员权限重新运行phpEnv？") == System.Windows.MessageBoxResult.OK)
                {
                    PEApp.AdminAuthRun();
                }
                else
                {
                    MainWindow.Instance.loadingMask.Hide();
                    // The exception aborts Start, whose catch stops the monitor and shows this
                    // text in the error dialog.
                    throw new Exception($"你取消了获取管理员权限的操作！");
                }
            }
            else
            {
                // Not awaited, so the launch continues while the kill may still be in progress.
                _ = ServerProcess.KillProcessAsync(processName);
            }
        }


        /// <summary>
        /// 检查是否缺少web服务程序文件
        /// </summary>
        private static bool CheckServerFile()
        {
            // Checks that the configured web server's executables exist; Nginx also needs the
            // PHP-FPM executable. Any other server type fails the check.
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    //程序不存在
                    if (File.Exists(PathConst.ApacheExePath) == false)
                    {
                        MainWindow.Instance.loadingMask.Hide();
                        MessageBox.Error($"启动“{ServerTypeEnum.Apache}”失败{Environment.NewLine}{PathConst.ApacheExePath}{Environment.NewLine}文件不存在！");

                        return false;
                    }
                    break;
                case ServerTypeEnum.Nginx:
                    //FPM程序不存在
                    if (File.Exists(PathConst.FpmExePath) == false)
                    {
                        MainWindow.Instance.loadingMask.Hide();
                        MessageBox.Error($"启动“{AliasConst.FpmProcessName}”失败！{Environment.NewLine}{PathConst.FpmExePath}{Environment.NewLine}文件不存在！");

                        return false;
                    }

                    //Nginx程序不存在
                    if (File.Exists(PathConst.NginxExePath) == false)
                    {
                        MainWindow.Instance.loadingMask.Hide();
                        MessageBox.Error($"启动“{ServerTypeEnum.Nginx}”失败{Environment.NewLine}{PathConst.NginxExePath}{Environment.NewLine}文件不存在！");

                        return false;
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Launches the web server and MySQL through Command.ExecFileAsync without awaiting either
        /// one. It stores both Command objects on the monitor passed in and returns that same
        /// monitor.
        /// </summary>
        private static HandleServerMonitor DoStartServerMonitor(HandleServerMonitor serverMonitor)
        {
            //启动Web服务
            var webExePath = string.Empty;
            var arg = string.Empty;
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    webExePath = PathConst.ApacheExePath;

                    break;
                case ServerTypeEnum.Nginx:

                    // For Nginx, PHP-FPM is started before the web server.
                    SingleServerControl.RunFpm();

                    webExePath = PathConst.NginxExePath;
                    arg = ServerCommand.GetNginxArgs();

                    break;
            }
            var consoleWeb = new Command();
            _ = consoleWeb.ExecFileAsync(webExePath, arg);

            serverMonitor.WebConsole = consoleWeb;


            //启动MySQL服务
            var mySQL = $"{MySQL.GetBinFilePath(Config.PEConfig.Json.DefaultMySQL)}";
            // MySQL is pointed at its config file through --defaults-file, with backslashes turned
            // into forward slashes, so C:\a\my.ini becomes C:/a/my.ini.
            var mySQLArg = $"--defaults-file={MySQL.GetConfFilePath(Config.PEConfig.Json.DefaultMySQL).Replace("\\", "/")}";
            var consoleMySQL = new Command();
            _ = consoleMySQL.ExecFileAsync(mySQL, mySQLArg);

            serverMonitor.MySQLConsole = consoleMySQL;


            return serverMonitor;
        }
        #endregion

        #region 停止服务
        public static async Task StopAsync()
        {
            MainWindow.Instance.loadingMask.Show();

            HandleServerMonitor serverMonitor = new HandleServerMonitor(HandleServerTypeEnum.Stop);

            try
            {
                // When stopping, the monitor starts before the kills begin.
                serverMonitor.Start();

                // Web and MySQL processes are killed in parallel, and both kills must finish
                // before the method continues.
                await Task.WhenAll(StopWebAsync(), ServerProcess.KillProcessAsync(AliasConst.MySQLProcessName));
            }
            catch (Exception ex)
            {
                serverMonitor.Stop();

                MessageBox.Error($"停止服务失败！{Environment.NewLine}{ex.Message}");
            }
        }
        #endregion

        #region 重启服务
        public static async Task RestartAsync()
        {
            MainWindow.Instance.loadingMask.Show();

            HandleServerMonitor serverMonitor = new HandleServerMonitor(HandleServerTypeEnum.Restart);

            try
            {
                //结束mysqld进程后，10秒钟左右才会真正关闭进程，启动也要10秒左右才能启动服务
                await Task.WhenAll(StopWebAsync(), ServerProcess.KillProcessAsync(AliasConst.MySQLProcessName));

                //等待结束进程
                for (int i = 0; i < 999; i++)
                {
                    // Checks back to back with no delay between them. The loop ends as soon as no
                    // mysqld process is found, or after 999 checks, and startup goes ahead either
                    // way.
                    if (MySqlIsRun() == false)
                    {
                        break;
                    }
                }


                //启动web、db服务
                serverMonitor = DoStartServerMonitor(serverMonitor);
                serverMonitor.Start();
            }
            catch (Exception ex)
            {
                serverMonitor.Stop();

                MessageBox.Error($"重启服务失败！{Environment.NewLine}{ex.Message}");
            }
        }
        #endregion

        #region 停止Web服务
        private static async Task StopWebAsync()
        {
            // Starts empty, so an unknown server type completes at once.
            var stopTask = Array.Empty<Task>();
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    // php-cgi is killed for both server types, and Nginx also stops php-fpm.
                    stopTask = new Task[] { ServerProcess.KillProcessAsync(AliasConst.ApacheProcessName), ServerProcess.KillProcessAsync(AliasConst.CgiProcessName) };
                    break;
                case ServerTypeEnum.Nginx:
                    stopTask = new Task[] { ServerProcess.KillProcessAsync(AliasConst.NginxProcessName), ServerProcess.KillProcessAsync(AliasConst.FpmProcessName), ServerProcess.KillProcessAsync(AliasConst.CgiProcessName) };
                    break;
            }

            await Task.WhenAll(stopTask);
        }
        #endregion

        #region MySQL是否在运行
        /// <summary>
        /// MySQL是否在运行
        /// </summary>
        private static bool MySqlIsRun()
        {
            var items = Process.GetProcessesByName(AliasConst.MySQLProcessName);
            // The process handles are disposed at once, since only the count is needed afterwards.
            Array.ForEach(items, item => item.Dispose());
            if (items.Length > 0)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
