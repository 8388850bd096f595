/*
 * Holds the application's fixed names, remote addresses and file locations, most of them derived
 * from the folder the executable runs in. Static fields are initialized top to bottom, so
 * StartupPath must precede ProjectPath, and ProjectPath must precede ConfigFilePath and
 * InitFilePath; PathConst also builds on ProjectPath. WordDelimiter reads PEConfig.Json, which
 * loads the config file from ConfigFilePath on first use.
 */
using phpEnv.Const;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;

namespace phpEnv.Const
{
    /// <summary>
    /// Paths assume the executable sits one folder below the project root: with StartupPath
    /// D:\phpEnv\bin\, ProjectPath becomes D:\phpEnv\, ProjectSlashPath becomes D:/phpEnv/, and
    /// ConfigFilePath becomes D:\phpEnv\config\app.json.
    /// </summary>
    class AppConst
    {
        /// <summary>
        /// 软件名称
        /// </summary>
        public const string AppName = "phpEnv";

        /// <summary>
        /// 主窗口标题
        /// </summary>
        public const string MainWindowTitle = "phpEnv";

        /// <summary>
        /// 软件启动路径
        /// </summary>
        public static string StartupPath = AppContext.BaseDirectory;

        /// <summary>
        /// 项目地址
        /// </summary>
        public static string ProjectPath = Path.GetFullPath("..", StartupPath) + "\\";

        /// <summary>
        /// 项目地址 替换反斜杠
        /// </summary>
        public static string ProjectSlashPath = ProjectPath.Replace("\\", "/");

        /// <summary>
        /// 软件完整路径
        /// </summary>
        public static string ExecutablePath => Process.GetCurrentProcess().MainModule.FileName;

        /// <summary>
        /// 软件版本号
        /// </summary>
        public static Version Version
        {
            get
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version;
                return new Version(version.Major, version.Minor, version.Build);
            }
        }

        /// <summary>
        /// 软件更新程序路径
        /// </summary>
        public static string UpdateAppPath = StartupPath + "phpEnvUpdate.exe";

        /// <summary>
        /// 官方链接
        /// </summary>
        public const string OfficialUrl = "http://www.localstack.example";

        /// <summary>
        /// 官方版本更新链接
        /// </summary>
        public static string UpdateInfoUrl = "http://dl.localstack.example/update.json";

        /// <summary>
        /// 下载地址
        /// </summary>
        public const string DownloadUrl = "http://dl.localstack.example";

        /// <summary>
        /// 远程软件链接
        /// </summary>
        public static string SoftwareUrl = "http://dl.localstack.example/software/";

        /// <summary>
        /// QQ群地址
        /// </summary>
        public const string QQqunLink = "http://www.localstack.example/qun.html";

        /// <summary>
        /// 程序自定义配置文件路径
        /// </summary>
        public static string ConfigFilePath = ProjectPath + @"config\app.json";

        /// <summary>
        /// 初始化文件路径
        /// </summary>
        public static string InitFilePath = ProjectPath + AliasConst.InitFileName;

        /// <summary>
        /// 启动项路径
        /// </summary>
        public static string ShortcutStartupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "phpEnv.lnk");

        /// <summary>
        /// 软件特殊词间隔符
        /// </summary>
        public static string WordDelimiter
        {
            get
            {
                // Case-sensitive exact match: only "zh-cn" joins words with no separator, and any
                // other value, including "zh-CN", gets a space.
                if (phpEnv.Config.PEConfig.Json.Lang == "zh-cn") return "";
                return " ";
            }
        }

    }
}
