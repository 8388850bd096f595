// Stand-in for HandyControl.Controls.MessageBox: hands on to WPF's MessageBox.
using System.Windows;

namespace HandyControl.Controls
{
    public class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon, defaultResult);
        }

        public static MessageBoxResult Info(string messageBoxText, string caption = null) => Show(messageBoxText, caption, MessageBoxImage.Information);

        /// <summary>
        /// Success shows WPF's information icon here, since WPF has no success icon; HandyControl's
        /// own message box shows a success icon.
        /// </summary>
        public static MessageBoxResult Success(string messageBoxText, string caption = null) => Show(messageBoxText, caption, MessageBoxImage.Information);

        public static MessageBoxResult Warning(string messageBoxText, string caption = null) => Show(messageBoxText, caption, MessageBoxImage.Warning);

        public static MessageBoxResult Error(string messageBoxText, string caption = null) => Show(messageBoxText, caption, MessageBoxImage.Error);

        public static MessageBoxResult Fatal(string messageBoxText, string caption = null) => Show(messageBoxText, caption, MessageBoxImage.Stop);

        private static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxImage icon)
        {
            return Show(messageBoxText, caption, MessageBoxButton.OK, icon, MessageBoxResult.OK);
        }
    }
}
