/*
 * Polls once a second on the UI dispatcher after the web and MySQL services are started, restarted
 * or stopped, and reports the outcome as a notification or an error box. The constructor fixes the
 * mode and Start picks the tick handler for it. Every finishing path goes through Stop, which
 * halts the timer and hides the main window's loading mask. For start and restart, WebConsole and
 * MySQLConsole must be set before Start, since each tick reads their Error text; stopping checks
 * only service states.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using phpEnv.Data.Enum;
using phpEnv.Properties.Langs;
using phpEnvCore.Library;

namespace phpEnv.Library
{
    /// <summary>
    /// 监听处理服务的状态
    /// </summary>
    class HandleServerMonitor
    {
        /// <summary>
        /// 网站服务的命令行对象
        /// </summary>
        public Command WebConsole { get; set; }

        /// <summary>
        /// 数据库服务的命令行对象
        /// </summary>
        public Command MySQLConsole { get; set; }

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
        private const int maxTimes = 6;

        /// <summary>
        /// 启动或者停止服务的状态
        /// </summary>
        private readonly HandleServerTypeEnum type;

        public HandleServerMonitor(HandleServerTypeEnum statetype)
        {
            type = statetype;
        }

        /// <summary>
        /// 开始服务
        /// </summary>
        public void Start()
        {
            // The first Tick fires one interval after timer.Start, not immediately.
            timer.Interval = interval;
            switch (type)
            {
                case HandleServerTypeEnum.Start:
                    timer.Tick += StartServer;
                    break;
                case HandleServerTypeEnum.Stop:
                    timer.Tick += StopServer;
                    break;
                // Restart reuses the start check, since after a restart both services must be
                // running; only the final messages differ by type.
                case HandleServerTypeEnum.Restart:
                    timer.Tick += StartServer;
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
            // times is tested before it is incremented. With maxTimes 6, ticks 1 to 6 run checks
            // and tick 7 reports the timeout, about seven seconds after Start.
            if (times >= maxTimes)
            {
                Stop();
                if (type == HandleServerTypeEnum.Start)
                {
                    NotifyMessage.Error(Lang.StartServerFailedOrTimeout);
                    return;
                }
                NotifyMessage.Error(Lang.RestartServerFailedOrTimeout);
                return;
            }
            times++;

            // Any web console error text fails the attempt at once, before service states are
            // read. The "句柄无效" text gets a retry hint instead of the raw output.
            string webOutText = WebConsole.Error;
            if (!string.IsNullOrEmpty(webOutText))
            {
                Stop();
                if (webOutText.Contains("句柄无效"))
                {
                    NotifyMessage.Warning("命令行输出“句柄无效”！" + Environment.NewLine + "请尝试重新启动服务！");
                    return;
                }
                MessageBox.Error(webOutText);
                return;
            }
            string mySQLOutText = MySQLConsole.Error;
            // MySQL error text is ignored whenever it contains "[Note]" anywhere, so informational
            // output alone does not fail the start.
            if (!string.IsNullOrEmpty(mySQLOutText) && !mySQLOutText.Contains("[Note]"))
            {
                Stop();
                if (mySQLOutText.Contains("句柄无效"))
                {
                    NotifyMessage.Warning("命令行输出“句柄无效”！" + Environment.NewLine + "请尝试重新启动服务！");
                    return;
                }
                MessageBox.Error(mySQLOutText);
                return;
            }
            // If either service is not yet Run, the handler waits for the next tick; success needs
            // both reporting Run in the same tick.
            if (ServerState.WebState() != ServerStateTypeEnum.Run)
            {
                return;
            }
            if (ServerState.MysqlState() != ServerStateTypeEnum.Run)
            {
                return;
            }
            Stop();
            if (type == HandleServerTypeEnum.Start)
            {
                NotifyMessage.Success(Lang.StartServerSuccessful);
                return;
            }
            NotifyMessage.Success(Lang.RestartServerSuccessful);
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopServer(object sender, EventArgs e)
        {
            // Same budget as StartServer: six checks, then a timeout error on the seventh tick.
            if (times >= maxTimes)
            {
                Stop();
                NotifyMessage.Error(Lang.StopServerFailedOrTimeout);
                return;
            }
            times++;

            // Stopping succeeds only once neither service reports Run. Any other state counts
            // as stopped.
            if (ServerState.WebState() == ServerStateTypeEnum.Run)
            {
                return;
            }
            if (ServerState.MysqlState() == ServerStateTypeEnum.Run)
            {
                return;
            }
            Stop();
            NotifyMessage.Success(Lang.StopServerSuccessful);
        }

        /// <summary>
        /// 终止服务监听
        /// </summary>
        public void Stop()
        {
            // Touches MainWindow.Instance, so this needs the UI thread and an existing main
            // window; DispatcherTimer ticks run on that thread.
            timer.Stop();
            MainWindow.Instance.loadingMask.Hide();
        }
    }
}
