using phpEnvCore.Config;
using phpEnvCore.Data.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace phpEnvCore.Library
{
    /// <summary>
    /// PHP versions installed as php\php-&lt;version&gt; folders.
    /// </summary>
    public class PHP
    {
        /// <summary>
        /// One entry per php-&lt;version&gt; folder, ordered by version.
        /// </summary>
        public static List<PHPEntity> GetList()
        {
            return VersionFolder.GetList<PHPEntity>(CorePath.PhpDirPath, "php-");
        }

        /// <summary>
        /// Both the folder's name and the name shown, for example "php-7.4".
        /// </summary>
        public static string GetName(string version)
        {
            return "php-" + version;
        }
    }

    internal static class VersionFolder
    {
        /// <summary>
        /// Lists the folders named prefix + version; versions that are not numbers sort first.
        /// A missing folder means no version is installed.
        /// </summary>
        public static List<T> GetList<T>(string path, string prefix) where T : VersionEntity, new()
        {
            if (!Directory.Exists(path))
            {
                return new List<T>();
            }
            return Directory.GetDirectories(path, prefix + "*")
                .Select(dir => Path.GetFileName(dir))
                .Select(name => new T { Name = name, Version = name.Substring(prefix.Length), DirName = name })
                .OrderBy(entity => Version.TryParse(entity.Version, out var version) ? version : null)
                .ToList();
        }
    }
}
