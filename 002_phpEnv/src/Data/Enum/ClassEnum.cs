/*
 * Enumerations for settings, software categories, update modes, and server states and actions.
 */
using System;

namespace phpEnv.Data.Enum
{
    /// <summary>
    /// 窗口主题类型
    /// </summary>
    public enum WindowsThemeTypeEnum
    {
        General,
        Dark,
    }

    /// <summary>
    /// Saved by member name through PEJson, so renaming a member makes an existing config file fail
    /// to load and fall back to defaults; Blue, as value 0, is used when the key is absent.
    /// </summary>
    public enum ThemeColorEnum
    {
        Blue,
        White,
        Green,
        Red,
        Pink,
        Purple,
        ZHBlue,
        Orange,
        Cyan,
        Brown,
        Gray
    }

    /// <summary>
    /// 软件资源大类
    /// </summary>
    public enum PESoftwareClassEnum
    {
        Server,
        PHP,
        MySQL,
        Tool
    }

    public enum ServerTypeEnum //必须按照PESoftwareClassEnum该大类 定义一个和类名相同的枚举
    {
        Apache,
        Nginx
    }

    /// <summary>
    /// 更新软件程序的方式
    /// </summary>
    public enum UpdateTypeEnum
    {
        Update,
        DownloadFull,
        None,
    }


    /// <summary>
    /// 最小化时通知消息类型
    /// </summary>
    public enum NotifyMessageTypeEnum
    {
        Windows,
        Mac
    }

    /// <summary>
    /// 服务状态
    /// </summary>
    enum ServerStateTypeEnum
    {
        Run, //运行服务
        Stop, //停止服务
        Other //无法检测当前状态
    }

    /// <summary>
    /// 服务处理方式
    /// </summary>
    enum HandleServerTypeEnum
    {
        Start,
        Stop,
        Restart
    }

    /// <summary>
    /// Cmd is the default for PEJson.CmdType because it is the zero value.
    /// </summary>
    public enum CmdTypeEnum
    {
        Cmd,
        PowerShell
    }

}
