/*
 * Builds the paths of a MySQL version's folder, server program, my.ini and data folder from the
 * version string, and lists the installed mysql-<version> folders.
 */
using phpEnvCore.Config;
using phpEnvCore.Data.Entity;
using System.Collections.Generic;
using System.IO;

namespace phpEnvCore.Library
{
    /// <summary>
    /// MySQL versions installed as server\mysql\mysql-&lt;version&gt; folders.
    /// </summary>
    public class MySQL
    {
        public static List<MySQLEntity> GetVersionList()
        {
            // Each entry's Version is the folder name without "mysql-". A missing server\mysql
            // folder gives an empty list.
            return VersionFolder.GetList<MySQLEntity>(CorePath.MySQLPath, "mysql-");
        }

        public static string GetName(string version)
        {
            return "mysql-" + version;
        }

        /// <summary>
        /// The version's folder, with a trailing separator, so callers can append "bin\mysql".
        /// </summary>
        public static string GetPath(string version)
        {
            return CorePath.MySQLPath + GetName(version) + Path.DirectorySeparatorChar;
        }

        public static string GetBinFilePath(string version)
        {
            // For example, version "8.0" gives ...\server\mysql\mysql-8.0\bin\mysqld.exe.
            return Path.Combine(GetPath(version), "bin", "mysqld.exe");
        }

        public static string GetConfFilePath(string version)
        {
            return GetPath(version) + "my.ini";
        }

        public static string GetDataPath(string version)
        {
            // Unlike GetPath, this path has no trailing separator.
            return GetPath(version) + "data";
        }
    }
}
