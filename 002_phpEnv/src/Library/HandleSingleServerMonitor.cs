/*
 * Watches one service after a start or stop command, polling once a second on the UI dispatcher
 * for at most two checks. A start is judged only by the command's error output, while a stop is
 * judged by whether any process named processName remains. name only labels the messages, and
 * SingleConsole must be set before Start in start mode. Every finishing path calls Stop, which
 * halts the timer and hides the main window's loading mask.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnvCore.Library;

namespace phpEnv.Library
{
    /// <summary>
    /// 单个服务的监听器
    /// </summary>
    class HandleSingleServerMonitor
    {
        /// <summary>
        /// 要监听的服务名称
        /// </summary>
        public string name;

        /// <summary>
        /// 要监听的进程名
        /// </summary>
        public string processName;

        /// <summary>
        /// 监听服务的命令行
        /// </summary>
        public Command SingleConsole { get; set; }

        /// <summary>
        /// 计时器，每隔1秒执行一次
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// 间隔时间
        /// </summary>
        private readonly TimeSpan interval = new TimeSpan(0, 0, 1);

        /// <summary>
        /// 执行次数
        /// </summary>
        private int times = 0;

        /// <summary>
        /// 最大执行次数
        /// </summary>
        private const int maxTimes = 2;

        /// <summary>
        /// 启动或者停止服务的状态
        /// </summary>
        private readonly HandleServerTypeEnum type;

        public HandleSingleServerMonitor(HandleServerTypeEnum statetype)
        {
            type = statetype;
        }

        /// <summary>
        /// 开始服务
        /// </summary>
        public void Start()
        {
            timer.Interval = interval;
            switch (type)
            {
                case HandleServerTypeEnum.Start:
                    timer.Tick += StartServer;
                    break;
                case HandleServerTypeEnum.Stop:
                    timer.Tick += StopServer;
                    break;
            }
            timer.Start();
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartServer(object sender, EventArgs e)
        {
            // With maxTimes 2, ticks 1 and 2 check and tick 3 ends monitoring. An empty error
            // output across those ticks is reported as the command having run, with an
            // informational message rather than a success.
            if (times >= maxTimes)
            {
                Stop();
                NotifyMessage.Info("已执行启动“" + name + "”服务的命令!");
                return;
            }
            times++;

            string outText = SingleConsole.Error;
            if (string.IsNullOrEmpty(outText))
            {
                return;
            }
            // The timer stops on any non-empty error text before that text is classified, so every
            // branch below ends monitoring.
            Stop();
            if (outText.Contains("句柄无效"))
            {
                NotifyMessage.Warning("命令行输出“句柄无效”！" + Environment.NewLine + "请尝试重新启动服务！");
                return;
            }
            //mysql服务许多提示信息也输出到StandardErrorOutput
            if (processName == AliasConst.MySQLProcessName && outText.Contains("[Note]"))
            {
                // A MySQL [Note] message ends monitoring here without showing anything.
                return;
            }
            MessageBox.Error(outText);
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopServer(object sender, EventArgs e)
        {
            if (times >= maxTimes)
            {
                Stop();
                NotifyMessage.Error("停止“" + name + "”服务失败或者超时，请重试！");
                return;
            }
            times++;

            // GetProcessesByName matches the name without its file extension. Any matching process
            // means wait for the next tick.
            var processes = Process.GetProcessesByName(processName);
            if (processes.Length > 0)
            {
                return;
            }
            Stop();
            NotifyMessage.Success("停止“" + name + "”服务成功！");
        }

        /// <summary>
        /// 终止服务监听
        /// </summary>
        public void Stop()
        {
            timer.Stop();
            MainWindow.Instance.loadingMask.Hide();
        }
    }
}
