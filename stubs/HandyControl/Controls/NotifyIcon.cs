// Stand-in for HandyControl.Controls.NotifyIcon: a tray icon that hands on to Windows Forms'
// NotifyIcon. A left click raises Click, a right click opens the WPF ContextMenu.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using HandyControl.Data;
using Forms = System.Windows.Forms;

namespace HandyControl.Controls
{
    public class NotifyIcon : FrameworkElement, IDisposable
    {
        private readonly Forms.NotifyIcon trayIcon = new Forms.NotifyIcon();
        private ImageSource icon;

        public event RoutedEventHandler Click;

        public NotifyIcon()
        {
            trayIcon.MouseClick += TrayIcon_MouseClick;
        }

        public string Text
        {
            get => trayIcon.Text;
            set => trayIcon.Text = value;
        }

        public ImageSource Icon
        {
            get => icon;
            set
            {
                icon = value;
                trayIcon.Icon = ToFormsIcon(value);
                ShowIfVisible();
            }
        }

        public void ShowBalloonTip(string title, string text, NotifyIconInfoType infoType)
        {
            var toolTipIcon = infoType switch
            {
                NotifyIconInfoType.Info => Forms.ToolTipIcon.Info,
                NotifyIconInfoType.Warning => Forms.ToolTipIcon.Warning,
                NotifyIconInfoType.Error => Forms.ToolTipIcon.Error,
                _ => Forms.ToolTipIcon.None,
            };
            trayIcon.ShowBalloonTip(3000, title, text, toolTipIcon);
        }

        public void Dispose()
        {
            trayIcon.Visible = false;
            trayIcon.Dispose();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
            {
                ShowIfVisible();
            }
        }

        /// <summary>
        /// The tray shows the icon while the element is visible and has an icon.
        /// </summary>
        private void ShowIfVisible()
        {
            trayIcon.Visible = icon != null && Visibility == Visibility.Visible;
        }

        private void TrayIcon_MouseClick(object sender, Forms.MouseEventArgs e)
        {
            if (e.Button == Forms.MouseButtons.Left)
            {
                Click?.Invoke(this, new RoutedEventArgs());
            }
            else if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
            {
                ContextMenu.IsOpen = true;
            }
        }

        private static System.Drawing.Icon ToFormsIcon(ImageSource source)
        {
            if (source is not BitmapSource bitmapSource)
            {
                return null;
            }
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            using var stream = new MemoryStream();
            encoder.Save(stream);
            using var bitmap = new System.Drawing.Bitmap(stream);
            return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
        }
    }
}
