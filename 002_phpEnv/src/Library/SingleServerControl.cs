/*
 * Starts or stops a single service, separately from the combined web and MySQL flow. Start refuses
 * when the executable is missing or when a process with the same name and path is already running.
 * PHP-FPM is launched through its own routine; other programs are launched through a Command
 * tracked by a HandleSingleServerMonitor. Stop kills the process by name in the background and
 * reports failures.
 */
using phpEnv.Const;
using phpEnv.UserControls.Layout;
using phpEnv.UserControls.MainWindow;
using phpEnvCore.Library;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace phpEnv.Library
{
    internal class SingleServerControl
    {
        #region 启动
        public static void Start(string name, string processName, string processPath, string arguments = "")
        {
            MainWindow.Instance.loadingMask.Show();

            //程序不存在
            if (File.Exists(processPath) == false)
            {
                MainWindow.Instance.loadingMask.Hide();

                NotifyMessage.Error($"启动“{name}”服务失败！{Environment.NewLine}{processPath}{Environment.NewLine}文件不存在！");
                return;
            }

            //判断是否已经启动过了
            if (IsRun(processName, processPath) == true)
            {
                MainWindow.Instance.loadingMask.Hide();

                NotifyMessage.Warning($"“{name}”服务已启动！");
                return;
            }

            //启动FPM
            if (processName == AliasConst.FpmProcessName)
            {
                // FPM returns here without a monitor; StartFpm hides the loading mask itself.
                StartFpm();

                return;
            }

            //------------其余启动方式
            HandleSingleServerMonitor serverMonitor = new HandleSingleServerMonitor(Data.Enum.HandleServerTypeEnum.Start);

            var console = new Command();
            // Not awaited; the monitor receives this Command along with name and processName.
            _ = console.ExecFileAsync(processPath, arguments);

            serverMonitor.name = name;
            serverMonitor.processName = processName;
            serverMonitor.SingleConsole = console;

            serverMonitor.Start();
        }
        #endregion

        #region 停止
        public static void Stop(string name, string processName)
        {
             // Fire and forget: the caller returns before the kill finishes, and errors are
             // handled inside StopAsync.
             _ = StopAsync(name, processName);
        }
        private static async Task StopAsync(string name, string processName)
        {
            MainWindow.Instance.loadingMask.Show();

            HandleSingleServerMonitor serverMonitor = new HandleSingleServerMonitor(Data.Enum.HandleServerTypeEnum.Stop)
            {
                name = name,
                processName = processName
            };

            serverMonitor.Start();

            try
            {
                await ServerProcess.KillProcessAsync(processName);
            }
            catch (Exception ex)
            {
                serverMonitor.Stop();

                MessageBox.Error($"停止“{name}”服务失败！{Environment.NewLine}{ex.Message}");
            }
        }
        #endregion

        #region 是否已启动过
        private static bool IsRun(string processName, string processPath)
        {
            try
            {
                var processes = Process.GetProcessesByName(processName);
                foreach (Process p in processes)
                {
                    // Reading MainModule can throw for processes we cannot access; such a process
                    // is skipped.
                    try
                    {
                        // The path is compared exactly, so the same program running from another
                        // folder does not count as started.
                        if (p.MainModule.FileName == processPath)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
                return false;
            }
            catch
            {
                // A failure while listing processes is treated as not running.
                return false;
            }
        }

        #endregion

        #region 启动FPM
        private static void StartFpm()
        {
            Task.Run(() =>
            {
                // Runs on a thread-pool thread. After a one-second pause, the mask is hidden and
                // the notice shown on the UI thread through the Dispatcher, because controls
                // cannot be touched from the pool thread.
                RunFpm();

                Thread.Sleep(1000);

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Instance.loadingMask.Hide();

                    NotifyMessage.Info($"已执行启动“FPM”服务的命令!");
                });
            });
        }

        public static void RunFpm()
        {
            var args = ServerCommand.GetPhpFpmArgs();

            // Runs the FPM executable once for each argument string from
            // ServerCommand.GetPhpFpmArgs; an empty list starts nothing.
            foreach (var arg in args)
            {
                Command.ExecFile(PathConst.FpmExePath, arg);
            }
        }
        #endregion
    }
}
