/*
 * Loads the application's settings once, in the static constructor, from the JSON file at
 * AppConst.ConfigFilePath into the shared PEJson held by PEConfig.Json, and Save writes that same
 * object back. Every caller reading or changing PEConfig.Json sees one process-wide instance, and
 * changes stay in memory until Save is called. PEJson's property initializers act as the defaults:
 * a missing file, a failed read, or keys absent from the file all leave those values in place.
 */
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Converters;
using phpEnv.Data.Enum;
using phpEnv.Const;

namespace phpEnv.Config
{
    /// <summary>
    /// 自定义应用程序配置文件，放在软件根目录的config/app.json
    /// </summary>
    class PEConfig
    {
        /// <summary>
        /// 自定义应用程序配置文件实体属性
        /// </summary>
        public static PEJson Json { get; set; }

        static PEConfig()
        {
            try
            {
                // A missing file is not an error; defaults are used and no file is created until
                // Save runs.
                if (File.Exists(AppConst.ConfigFilePath))
                {
                    Json = new PEJson();
                    // Newtonsoft builds PEJson with its parameterless constructor and sets only
                    // the keys present in the file, so an older file lacking AutoRestart still
                    // gets true; a file holding only null deserializes to null, hence the
                    // fallback.
                    Json = JsonConvert.DeserializeObject<PEJson>(File.ReadAllText(AppConst.ConfigFilePath)) ?? new PEJson();
                }
                else
                {
                    Json = new PEJson();
                }
            }
            catch
            {
                // Malformed JSON, an IO error, or a DefaultWeb name that is not a ServerTypeEnum
                // member all discard the whole file and fall back to defaults.
                Json = new PEJson();
            }

        }

        /// <summary>
        /// 保存当前配置文件到本地
        /// </summary>
        public static void Save()
        {
            var json = JsonConvert.SerializeObject(Json, Formatting.Indented);
            // Overwrites the whole file; exceptions are not caught here, so a missing config
            // folder or a locked file surfaces to the caller.
            File.WriteAllText(AppConst.ConfigFilePath, json);
        }
    }

    /// <summary>
    /// 自定义应用程序配置文件实体属性
    /// </summary>
    public class PEJson
    {
        /// <summary>
        /// 使用配置语言
        /// </summary>
        public string Lang { get; set; } = "zh-cn";

        /// <summary>
        /// 默认首页地址
        /// </summary>
        public string HomePage { get; set; } = "localhost";

        /// <summary>
        /// MySQL管理工具路径
        /// </summary>
        public string MySQLGuiPath { get; set; } = PathConst.MySQLGuiPath;

        /// <summary>
        /// 软件更新时提示
        /// </summary>
        public bool SoftwareUpdateNotify { get; set; }

        /// <summary>
        /// 启动软件时启动web服务
        /// </summary>
        public bool StartServerBySoft { get; set; }

        /// <summary>
        /// 关闭软件时关闭web服务
        /// </summary>
        public bool StopServerBySoft { get; set; }

        public bool AutoWriteWinEnv { get; set; } = true;

        /// <summary>
        /// 默认web服务
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ServerTypeEnum DefaultWeb { get; set; } = ServerTypeEnum.Nginx;

        /// <summary>
        /// 默认的PHP版本号
        /// </summary>
        public string DefaultPHP { get; set; } = @"7.4";

        /// <summary>
        /// 默认的MySQL版本号
        /// </summary>
        public string DefaultMySQL { get; set; } = @"5.7";

        /// <summary>
        /// Apache服务启动的端口号
        /// </summary>
        public int ApachePort { get; set; } = 80;

        /// <summary>
        /// nginx服务启动的端口号
        /// </summary>
        public int NginxPort { get; set; } = 80;

        /// <summary>
        /// MySQL服务启动的端口号
        /// </summary>
        public int MySQLPort { get; set; } = 3306;

        /// <summary>
        /// 是否用管理员权限启软件
        /// </summary>
        public bool AdminAuthRun { get; set; } = true;

        /// <summary>
        /// 后台进程通知消息类型
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public NotifyMessageTypeEnum NotifyMessageType { get; set; } = NotifyMessageTypeEnum.Mac;

        /// <summary>
        /// 是否自动修改HOSTS
        /// </summary>
        public bool AutoWriteHosts { get; set; } = true;

        public bool AutoRestart { get; set; } = true;

        /// <summary>
        /// Stored as the member name, e.g. "Blue", not its number; with no key in the file it stays
        /// Blue, the first ThemeColorEnum member.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ThemeColorEnum ThemeColor { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public CmdTypeEnum CmdType { get; set; }

        public bool TestUpdate { get; set; }
    }
}
