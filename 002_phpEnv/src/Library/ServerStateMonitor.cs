/*
 * Polls server state once per second and updates the web and MySQL status indicators and the main
 * start/stop button to match.
 */
using phpEnv.UserControls.Layout;
using phpEnv.UserControls.MainWindow;
using System;
using System.Windows;
using System.Windows.Threading;

namespace phpEnv.Library
{
    internal class ServerStateMonitor
    {
        private static readonly DispatcherTimer timer;

        static ServerStateMonitor()
        {
            // DispatcherTimer raises Tick on the UI thread, so the handler can update controls
            // directly. The handler is attached once, in the static constructor, so calling Start
            // again adds no further handlers.
            timer = new DispatcherTimer();

            timer.Tick += Timer_Tick;
        }
        public static void Start()
        {
            // Sets the timer to tick once per second.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();
        }

        private static void Timer_Tick(object sender, EventArgs e)
        {
            var web = ServerState.WebState();
            var mySQL = ServerState.MysqlState();

            if (web == Data.Enum.ServerStateTypeEnum.Run)
            {
                StateGroup.WebRunFlag();
            }
            else
            {
                StateGroup.WebStopFlag();
            }

            if (mySQL == Data.Enum.ServerStateTypeEnum.Run)
            {
                StateGroup.MySQLRunFlag();
            }
            else
            {
                StateGroup.MySQLStopFlag();
            }

            // The control button shows running only when both services are Run; Other counts as
            // stopped.
            if (web == Data.Enum.ServerStateTypeEnum.Run && mySQL == Data.Enum.ServerStateTypeEnum.Run)
            {
                ControlButton.RunFlag();
                
            }
            else
            {
                ControlButton.StopFlag();
            }

        }


    }
}
