/*
 * Shows a short desktop notification with Info, Success, Warning or Error severity, in one of two
 * styles. Each method takes the style from its argument, or from PEConfig.Json.NotifyMessageType
 * when the argument is null. It then either raises a balloon tip on the main window's tray icon or
 * shows a HandyControl global Growl. A style matching neither case shows nothing, and the tray
 * style needs MainWindow.Instance and its Notify icon to exist.
 */
using System;
using HandyControl.Controls;
using HandyControl.Data;
using phpEnv.Config;
using phpEnv.Data.Enum;

namespace phpEnv.Library
{
    /// <summary>
    /// 通知消息，仅右下角弹出提示消息
    /// </summary>
    internal class NotifyMessage
    {
        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="messageType">消息样式</param>
        public static void Info(string message, NotifyMessageTypeEnum? messageType = null)
        {
            // An explicit style wins over configuration; for example, Info("x",
            // NotifyMessageTypeEnum.Mac) shows a Growl even when the config says Windows.
            messageType ??= PEConfig.Json.NotifyMessageType;
            switch (messageType)
            {
                case NotifyMessageTypeEnum.Windows:
                    // The balloon title is "phpEnv" unless the reported OS major version is 10, in
                    // which case it is empty. A major version of 6 shows the title.
                    bool showTitle = Environment.OSVersion.Version.Major != 10;
                    MainWindow.Instance.Notify.ShowBalloonTip(showTitle ? "phpEnv" : string.Empty, message, HandyControl.Data.NotifyIconInfoType.Info);
                    break;
                case NotifyMessageTypeEnum.Mac:
                    // The Growl carries only the message text, with no title set.
                    HandyControl.Controls.Growl.InfoGlobal(new HandyControl.Data.GrowlInfo
                    {
                        Message = message,
                    });
                    break;
            }
        }

        /// <summary>
        /// 成功信息
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="messageType">消息样式</param>
        public static void Success(string message, NotifyMessageTypeEnum? messageType = null)
        {
            messageType ??= PEConfig.Json.NotifyMessageType;
            switch (messageType)
            {
                case NotifyMessageTypeEnum.Windows:
                    bool showTitle = Environment.OSVersion.Version.Major != 10;
                    // The tray balloon for success uses the Info icon type, so success and info
                    // look the same in the Windows style; only the Growl style distinguishes them.
                    MainWindow.Instance.Notify.ShowBalloonTip(showTitle ? "phpEnv" : string.Empty, message, HandyControl.Data.NotifyIconInfoType.Info);
                    break;
                case NotifyMessageTypeEnum.Mac:
                    HandyControl.Controls.Growl.SuccessGlobal(new HandyControl.Data.GrowlInfo
                    {
                        Message = message,
                    });
                    break;
            }
        }

        /// <summary>
        /// 警告信息
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="messageType">消息样式</param>
        public static void Warning(string message, NotifyMessageTypeEnum? messageType = null)
        {
            messageType ??= PEConfig.Json.NotifyMessageType;
            switch (messageType)
            {
                case NotifyMessageTypeEnum.Windows:
                    bool showTitle = Environment.OSVersion.Version.Major != 10;
                    // Warning maps to the Warning balloon icon and, in the Growl style, to
                    // WarningGlobal.
                    MainWindow.Instance.Notify.ShowBalloonTip(showTitle ? "phpEnv" : string.Empty, message, HandyControl.Data.NotifyIconInfoType.Warning);
                    break;
                case NotifyMessageTypeEnum.Mac:
                    HandyControl.Controls.Growl.WarningGlobal(new HandyControl.Data.GrowlInfo
                    {
                        Message = message,
                    });
                    break;
            }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="messageType">消息样式</param>
        public static void Error(string message, NotifyMessageTypeEnum? messageType = null)
        {
            // As in Info, a null style falls back to the configuration value read on this call, so
            // a configuration change applies to the next message.
            messageType ??= PEConfig.Json.NotifyMessageType;
            switch (messageType)
            {
                case NotifyMessageTypeEnum.Windows:
                    bool showTitle = Environment.OSVersion.Version.Major != 10;
                    MainWindow.Instance.Notify.ShowBalloonTip(showTitle ? "phpEnv" : string.Empty, message, HandyControl.Data.NotifyIconInfoType.Error);
                    break;
                case NotifyMessageTypeEnum.Mac:
                    HandyControl.Controls.Growl.ErrorGlobal(new HandyControl.Data.GrowlInfo
                    {
                        Message = message,
                    });
                    break;
            }
        }
    }
}
