using System;
using System.IO;

namespace phpEnvCore.Config
{
    /// <summary>
    /// The core's paths, laid out like phpEnv.Const.PathConst: everything hangs off the parent of
    /// the running program's folder, and folders end in the system's separator.
    /// </summary>
    public static class CorePath
    {
        public static readonly string ProjectPath = Dir(Path.GetFullPath("..", AppContext.BaseDirectory));

        public static readonly string PhpDirPath = Dir(ProjectPath, "php");
        public static readonly string MySQLPath = Dir(ProjectPath, "server", "mysql");

        public static readonly string ApacheConfPath = Dir(ProjectPath, "server", "apache", "conf");
        public static readonly string ApacheVhostsPath = Dir(ApacheConfPath, "vhosts");
        public static readonly string ApacheListensPath = ApacheConfPath + "listens.conf";

        public static readonly string NginxPath = Dir(ProjectPath, "server", "nginx");
        public static readonly string NginxPhpConfPath = Dir(NginxPath, "conf", "php");
        public static readonly string NginxVhostsPath = Dir(NginxPath, "conf", "vhosts");

        private static string Dir(params string[] parts)
        {
            return Path.Combine(parts).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }
    }
}
