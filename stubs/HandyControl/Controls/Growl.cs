// Stand-in for HandyControl.Controls.Growl: each message shows as a small toast window in the
// bottom-right corner of the screen that closes itself after a few seconds.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using HandyControl.Data;

namespace HandyControl.Controls
{
    public class Growl
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(4);

        public static void InfoGlobal(GrowlInfo info) => Show(info, "PrimaryBrush");

        public static void SuccessGlobal(GrowlInfo info) => Show(info, "SuccessBrush");

        public static void WarningGlobal(GrowlInfo info) => Show(info, "WarningBrush");

        public static void ErrorGlobal(GrowlInfo info) => Show(info, "DangerBrush");

        private static void Show(GrowlInfo info, string brushKey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var border = new Border
                {
                    BorderThickness = new Thickness(4, 0, 0, 0),
                    Padding = new Thickness(12),
                    MaxWidth = 320,
                    Child = new TextBlock { Text = info.Message, TextWrapping = TextWrapping.Wrap },
                };
                border.SetResourceReference(Border.BorderBrushProperty, brushKey);
                var toast = new System.Windows.Window
                {
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Content = border,
                };
                toast.SetResourceReference(Control.BackgroundProperty, "RegionBrush");
                toast.SetResourceReference(Control.ForegroundProperty, "PrimaryTextBrush");
                toast.Loaded += (sender, e) =>
                {
                    // Each toast is its own window placed at the same corner, so toasts shown
                    // together lie on top of one another. HandyControl instead stacks global
                    // growls in one panel.
                    var workArea = SystemParameters.WorkArea;
                    toast.Left = workArea.Right - toast.ActualWidth - 10;
                    toast.Top = workArea.Bottom - toast.ActualHeight - 10;
                };
                var timer = new DispatcherTimer { Interval = ShowTime };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    toast.Close();
                };
                toast.Show();
                timer.Start();
            });
        }
    }
}
