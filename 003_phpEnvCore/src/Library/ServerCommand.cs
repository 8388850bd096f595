using phpEnvCore.Config;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Command lines of nginx and of the FastCGI spawner php-fpm.exe.
    /// </summary>
    public class ServerCommand
    {
        /// <summary>
        /// nginx's prefix and conf, for example -p "C:/env/server/nginx/" -c "conf/nginx.conf".
        /// </summary>
        public static string GetNginxArgs()
        {
            return $"-p \"{CorePath.NginxPath.Replace("\\", "/")}\" -c \"conf/nginx.conf\"";
        }

        /// <summary>
        /// One argument string per installed PHP version that has a conf\php\php-&lt;version&gt;.conf
        /// snippet; host and port come from the snippet's fastcgi_pass.
        /// </summary>
        public static List<string> GetPhpFpmArgs()
        {
            var argsList = new List<string>();
            foreach (var php in PHP.GetList())
            {
                var confPath = CorePath.NginxPhpConfPath + PHP.GetName(php.Version) + ".conf";
                if (!File.Exists(confPath))
                {
                    continue;
                }
                var match = Regex.Match(File.ReadAllText(confPath), @"fastcgi_pass\s+([^:\s;]+):(\d+)\s*;");
                if (!match.Success)
                {
                    continue;
                }
                var phpPath = CorePath.PhpDirPath + php.DirName + Path.DirectorySeparatorChar;
                argsList.Add($"\"{phpPath}php-cgi.exe -c {phpPath}php.ini\" -n 4 -i {match.Groups[1].Value} -p {match.Groups[2].Value}");
            }
            return argsList;
        }
    }
}
