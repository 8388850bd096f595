/*
 * Rewrites the bundled configuration files so the absolute paths in them point at the current
 * install location, and upgrades site configs once. InitAllAsync runs the steps in order: Apache
 * httpd.conf and its localhost site; the Nginx main, localhost and phpMyAdmin configs; every
 * php.ini; every my.ini. It then removes a Windows service named "mysql" and initializes any
 * missing MySQL data directory. Each edit reads the whole file, applies regex replacements and
 * writes the full text back. The Init steps catch their own exceptions and show a message box, so
 * one failure doesn't stop the steps after it.
 */
using phpEnv.Const;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace phpEnv.Library
{
    class PEInit
    {
        public static async Task InitAllAsync()
        {
            // Apache
            InitApachePath();
            // Nginx
            InitNginxPath();
            // PHP
            InitAllPHPIni();
            // MySQL
            InitAllMySQLIni();
            // DeleteMySQLServiceAsync has no catch of its own, so an exception from it leaves
            // InitAllAsync before any data directory is initialized.
            await DeleteMySQLServiceAsync();
            await InitAllMySQLDataAsync();
        }

        /// <summary>
        /// 升级处理
        /// </summary>
        public static void Update()
        {
            // Apache 站点301配置文件升级
            string[] apacheVhostsFiles = Directory.GetFiles(PathConst.ApacheVhostsPath, "*.conf");
            // Files that already contain #301_START are skipped, so running Update again leaves
            // upgraded files unchanged.
            foreach (string path in apacheVhostsFiles)
            {
                try
                {
                    string content = File.ReadAllText(path);
                    if (content.Contains("#301_START"))
                    {
                        continue;
                    }
                    // The lookahead matches the empty position before each #HTTP_TO_HTTPS_START,
                    // so the empty 301 block is inserted in front of that marker and nothing is
                    // removed. A file without the marker is written back unchanged.
                    string pattern = "(?=#HTTP_TO_HTTPS_START)";
                    string replacement = $"#301_START{Environment.NewLine}\t#301_END{Environment.NewLine}{Environment.NewLine}\t";
                    string output = System.Text.RegularExpressions.Regex.Replace(content, pattern, replacement);

                    File.WriteAllText(path, output);
                }
                catch (Exception ex)
                {
                    NotifyMessage.Error("升级Apache站点配置文件出错，" + path + "，" + ex.Message);
                }
            }

            // Nginx 站点301配置文件升级
            string[] nginxVhostsfiles = Directory.GetFiles(PathConst.NginxVhostsPath, "*.conf");
            // This is the same upgrade as the Apache loop, applied to the Nginx site files; errors
            // are reported per file and the loop continues.
            foreach (string path in nginxVhostsfiles)
            {
                try
                {
                    string content = File.ReadAllText(path);
                    if (content.Contains("#301_START"))
                    {
                        continue;
                    }
                    string pattern = "(?=#HTTP_TO_HTTPS_START)";
                    string replacement = $"#301_START{Environment.NewLine}\t#301_END{Environment.NewLine}{Environment.NewLine}\t";
                    string output = System.Text.RegularExpressions.Regex.Replace(content, pattern, replacement);

                    File.WriteAllText(path, output);
                }
                catch (Exception ex)
                {
                    NotifyMessage.Error("升级Nginx站点配置文件出错，" + path + "，" + ex.Message);
                }
            }
        }

        #region Apache

        /// <summary>
        /// 初始化配置Apache路径
        /// </summary>
        public static void InitApachePath()
        {
            try
            {
                string content = File.ReadAllText(PathConst.ApacheHttpdConfPath);
                // Every Define PHPENV_PATH line with a quoted value gets the project path with
                // forward slashes.
                string replacementRegex = "Define\\s+PHPENV_PATH\\s+\"[^\"]+\"";
                string replacement = "Define PHPENV_PATH \"" + AppConst.ProjectSlashPath + "\"";
                string result = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);
                File.WriteAllText(PathConst.ApacheHttpdConfPath, result);

                // httpd.conf is already written when this step runs. A failure here, including a
                // phpMyAdmin error rethrown as an exception, leaves the new PHPENV_PATH in place
                // and is reported by the catch below.
                InitApacheLocalhostPath();
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置Apache路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 初始化配置Apache Localhost路径
        /// </summary>
        private static void InitApacheLocalhostPath()
        {
            string path = PathConst.ApacheLocalhostPath;
            // A missing localhost config is not an error, but returning here also skips the
            // phpMyAdmin setup.
            if (!File.Exists(path))
            {
                return;
            }
            string content = File.ReadAllText(path);

            string replacementRegex = "DocumentRoot\\s+\"[^\"]+\"";
            string replacement = "DocumentRoot \"" + PathConst.LocalhostPath + "\"";
            content = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);

            // This replaces every quoted <Directory> opening tag in the file, not only the one
            // next to DocumentRoot.
            string directoryRegex = "<Directory\\s+\"[^\"]+\">";
            string directoryReplacement = "<Directory \"" + PathConst.LocalhostPath + "\">";
            content = System.Text.RegularExpressions.Regex.Replace(content, directoryRegex, directoryReplacement);

            File.WriteAllText(path, content);

            // SetPhpMyAdmin reports failure through its out string; the throw turns that into
            // InitApachePath's message box.
            bool result = ApacheWebsite.SetPhpMyAdmin("localhost", true, out string err);
            if (!result)
            {
                throw new Exception(err);
            }
        }

        #endregion

        #region Nginx

        /// <summary>
        /// 初始化配置Nginx路径
        /// </summary>
        public static void InitNginxPath()
        {
            try
            {
                string content = File.ReadAllText(PathConst.NginxConfFilePath);
                // Every root directive in nginx.conf becomes the Nginx folder's html/ directory,
                // with backslashes turned into forward slashes; \S+ takes one token without spaces
                // as the old value.
                string replacementRegex = "root\\s+\\S+\\s*;";
                string replacement = $"root {PathConst.NginxPath.Replace("\\", "/")}html/;";
                string result = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);
                File.WriteAllText(PathConst.NginxConfFilePath, result);

                // The localhost step runs first, so an exception there skips the phpMyAdmin
                // config; both steps report through the catch below.
                InitNginxLocalhostPath();
                InitNginxPHPMyAdminPath();
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置Nginx路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 初始化Nginx Localhost
        /// </summary>
        private static void InitNginxLocalhostPath()
        {
            string path = PathConst.NginxLocalhostPath;
            if (!File.Exists(path))
            {
                return;
            }
            string content = File.ReadAllText(path);
            string replacementRegex = "root\\s+\\S+\\s*;";
            string replacement = $"root {PathConst.LocalhostPath};";
            // Unlike the other Nginx edits, only the first root directive is replaced (count 1),
            // so any later root in the same file keeps its value.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(replacementRegex);
            content = regex.Replace(content, replacement, 1);
            File.WriteAllText(path, content);

            bool result = NginxWebsite.SetPhpMyAdmin("localhost", true, out string err);
            if (!result)
            {
                throw new Exception(err);
            }
        }

        public static void InitNginxPHPMyAdminPath()
        {
            // There is no existence check, so a missing phpMyAdmin config throws; inside
            // InitNginxPath that lands in its catch.
            string content = File.ReadAllText(PathConst.NginxPhpMyAdminPath);
            string replacementRegex = "root\\s+\\S+\\s*;";
            string replacement = $"root {AppConst.ProjectSlashPath}tools/;";
            string result = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);
            File.WriteAllText(PathConst.NginxPhpMyAdminPath, result);
        }

        #endregion

        #region PHP

        // 初始化所有PHP
        public static void InitAllPHPIni()
        {
            try
            {
                List<PHPEntity> phpList = PHP.GetList();

                foreach (PHPEntity item in phpList)
                {
                    // InitPHPIni catches its own errors, so one broken php.ini doesn't stop the
                    // loop; the outer catch covers a failure of PHP.GetList.
                    InitPHPIni(item.DirName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置PHP路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        // 初始化PHP
        public static void InitPHPIni(string dirName)
        {
            try
            {
                string path = PathConst.PhpDirPath + dirName + "\\php.ini";
                string content = File.ReadAllText(path);

                // 上传
                string replacementRegex = "(?<=\\n);?.?upload_tmp_dir\\s*=.*";
                // The pattern matches a whole line that follows a newline, with an optional ';'
                // and one more optional character before the key. So ";upload_tmp_dir = x" becomes
                // the active setting, and a key on the file's first line isn't matched. Uploads
                // and sessions share one folder: the project path in forward slashes plus
                // temp/php/.
                string replacement = "upload_tmp_dir = \"" + AppConst.ProjectSlashPath + "temp/php/\"";
                content = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);

                // session.save_path
                string sessionPathRegex = "(?<=\\n);?.?session.save_path\\s*=.*";
                string sessionPathReplacement = "session.save_path = \"" + AppConst.ProjectSlashPath + "temp/php/\"";
                content = System.Text.RegularExpressions.Regex.Replace(content, sessionPathRegex, sessionPathReplacement);

                File.WriteAllText(path, content);
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置PHP路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        #endregion

        #region MySQL

        public static void InitAllMySQLIni()
        {
            try
            {
                List<MySQLEntity> mySQLs = MySQL.GetVersionList();

                foreach (MySQLEntity item in mySQLs)
                {
                    // InitMySQLIni catches per file, so the loop continues after one failure.
                    InitMySQLIni(item.DirName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置MySQL日志路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        public static void InitMySQLIni(string dirName)
        {
            try
            {
                string path = PathConst.MySQLPath + dirName + "\\my.ini";
                string content = File.ReadAllText(path);

                // Only a quoted log-error value matches; the lazy .*? stops at the first closing
                // quote. The new value is MySQLPath with forward slashes, then dirName, then
                // /logs/mysql.log, so dirName "v" gives "<MySQLPath>/v/logs/mysql.log".
                string replacementRegex = "log-error\\s*=\\s*\".*?\"";
                string replacement = "log-error=\"" + PathConst.MySQLPath.Replace("\\", "/") + dirName + "/logs/mysql.log" + "\"";
                content = System.Text.RegularExpressions.Regex.Replace(content, replacementRegex, replacement);
                File.WriteAllText(path, content);
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置MySQL日志路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 初始化所有MySQL数据
        /// </summary>
        public static async Task InitAllMySQLDataAsync()
        {
            try
            {
                List<MySQLEntity> mySQLs = MySQL.GetVersionList();

                foreach (MySQLEntity item in mySQLs)
                {
                    // Each version is awaited in turn. InitMySQLDataAsync catches its own
                    // failures, so the loop moves on; the outer catch covers GetVersionList.
                    await InitMySQLDataAsync(item.Version);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置MySQL日志路径失败！" + Environment.NewLine + ex.Message);
            }
        }

        public static async Task InitMySQLDataAsync(string version)
        {
            // An existing data directory stops the call, so repeated runs initialize only the
            // versions that lack one.
            if (Directory.Exists(MySQL.GetDataPath(version)))
            {
                return;
            }

            try
            {
                // The server binary runs from the version's folder with "--defaults-file=<config
                // path> --initialize". Its returned value is discarded, so only an exception
                // reaches the message box.
                string defaultsFileArg = "--defaults-file=" + MySQL.GetConfFilePath(version);
                string initializeArg = "--initialize";
                Command commandManager = new Command();
                string args = $"{defaultsFileArg} {initializeArg}";
                _ = await commandManager.ExecFileAsync(MySQL.GetBinFilePath(version), args, MySQL.GetPath(version));
            }
            catch (Exception ex)
            {
                MessageBox.Error("初始化配置MySQL Data目录失败！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 删除MySQL服务
        /// </summary>
        public static async Task DeleteMySQLServiceAsync()
        {
            string serviceName = "mysql";
            if (ServiceControl.IsExist(serviceName))
            {
                // A running service is stopped before it is deleted; nothing happens when no
                // service named "mysql" exists.
                if (ServiceControl.IsRun(serviceName))
                {
                    ServiceControl.Stop(serviceName);
                }
                await ServiceControl.DeleteAsync(serviceName);
            }
        }
        #endregion
    }
}
