using System.Windows;

namespace phpEnv.Library
{
    /// <summary>
    /// HandyControl.Controls.MessageBox简单封装
    /// </summary>
    class MessageBox
    {
        /// <summary>
        /// 询问
        /// 可右键复制内容
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static MessageBoxResult Ask(string messageBoxText, string caption = null)
        {
            // The only wrapper with explicit buttons: OK and Cancel, with OK as the default
            // result.
            return HandyControl.Controls.MessageBox.Show(messageBoxText, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
        }

        /// <summary>
        /// 提示
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static MessageBoxResult Info(string messageBoxText, string caption = null)
        {
            // Caption defaults to null here and in the other wrappers, leaving the title to
            // HandyControl.
            return HandyControl.Controls.MessageBox.Info(messageBoxText, caption);
        }

        /// <summary>
        /// 操作成功
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static MessageBoxResult Success(string messageBoxText, string caption = null)
        {
            return HandyControl.Controls.MessageBox.Success(messageBoxText, caption);
        }

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static MessageBoxResult Warning(string messageBoxText, string caption = null)
        {
            return HandyControl.Controls.MessageBox.Warning(messageBoxText, caption);
        }

        /// <summary>
        /// 错误
        /// 可右键复制内容
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static MessageBoxResult Error(string messageBoxText, string caption = null)
        {
            // The text is passed through unchanged, so raw console output appears as it is.
            return HandyControl.Controls.MessageBox.Error(messageBoxText, caption);
        }

        /// <summary>
        /// 严重错误
        /// </summary>
        /// <returns></returns>
        public static MessageBoxResult Fatal(string messageBoxText, string caption = null)
        {
            // Fatal is kept separate from Error so it keeps HandyControl's own fatal style.
            return HandyControl.Controls.MessageBox.Fatal(messageBoxText, caption);
        }
    }
}
