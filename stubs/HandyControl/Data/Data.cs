// Stand-in for HandyControl's data types that phpEnv uses.
using System.Windows;

namespace HandyControl.Data
{
    /// <summary>
    /// Event data that carries one value, for example a search bar's text.
    /// </summary>
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(T info)
        {
            Info = info;
        }

        public T Info { get; }
    }

    /// <summary>
    /// The icon of a tray balloon.
    /// </summary>
    public enum NotifyIconInfoType
    {
        None,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// What a Growl toast shows.
    /// </summary>
    public class GrowlInfo
    {
        public string Message { get; set; }
    }
}
