/*
 * Decides whether the configured web server and MySQL are running by looking at which process owns
 * their ports. A port counts as Run only when the listening process's executable path equals the
 * path this app launches. A busy port with any other owner is Other, and a free port is Stop.
 * Settings are read from Config.PEConfig.Json on every call, so a changed port or server type
 * takes effect at the next check.
 */
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnvCore.Library;

namespace phpEnv.Library
{
    internal class ServerState
    {
        /// <summary>
        /// 当前Web服务状态
        /// </summary>
        public static ServerStateTypeEnum WebState()
        {
            var port = GetWebPort();

            //没有启动
            if (ServerProcess.IsRunByPort(port) == false)
            {
                return ServerStateTypeEnum.Stop;
            }

            //服务程序的路径
            if (ServerProcess.GetPathByPort(port) == GetWebExePath())
            {
                // The paths are compared as ordinal, case-sensitive strings, so any difference in
                // casing or separators gives Other.
                return ServerStateTypeEnum.Run;
            }

            //没有启动本服务，被其他程序占用
            return ServerStateTypeEnum.Other;
        }

        /// <summary>
        /// 当前MySQL服务状态
        /// </summary>
        public static ServerStateTypeEnum MysqlState()
        {
            var port = Config.PEConfig.Json.MySQLPort;

            //没有启动
            if (ServerProcess.IsRunByPort(port) == false)
            {
                return ServerStateTypeEnum.Stop;
            }

            // MySQL is matched against the bin path of the default MySQL version.
            if (ServerProcess.GetPathByPort(port) == MySQL.GetBinFilePath(Config.PEConfig.Json.DefaultMySQL))
            {
                return ServerStateTypeEnum.Run;
            }

            //没有启动本服务，被其他程序占用
            return ServerStateTypeEnum.Other;
        }

        /// <summary>
        /// 是否启动所有服务
        /// </summary>
        public static bool IsRunByAll()
        {
            //WEB服务
            if (WebState() != ServerStateTypeEnum.Run)
            {
                // Returns at the first service that is not Run, so MySQL is not checked when the
                // web server fails.
                return false;
            }

            //MySQL服务
            if (MysqlState() != ServerStateTypeEnum.Run)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取Web服务端口
        /// </summary>
        public static int GetWebPort()
        {
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    return Config.PEConfig.Json.ApachePort;
                case ServerTypeEnum.Nginx:
                    return Config.PEConfig.Json.NginxPort;
                default:
                    // Unknown server types fall back to Apache's port, just as GetWebExePath falls
                    // back to Apache's executable.
                    return Config.PEConfig.Json.ApachePort;
            }
        }

        /// <summary>
        /// 获取Web服务程序路径
        /// </summary>
        public static string GetWebExePath()
        {
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    return PathConst.ApacheExePath;
                case ServerTypeEnum.Nginx:
                    return PathConst.NginxExePath;
                default:
                    return PathConst.ApacheExePath;
            }
        }
    }
}
