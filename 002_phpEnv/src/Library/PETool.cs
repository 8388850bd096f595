/*
 * Static helpers that launch things for the user: the browser, files, folders, a text editor, IIS
 * Manager, and Cmd or PowerShell consoles with PHP on the path. It also edits the hosts file and
 * the user PATH variable. The file, folder, editor and IIS openers check that the target exists
 * first and report a missing target through NotifyMessage instead of throwing. The console and
 * PATH helpers read the default PHP and MySQL versions from Config.PEConfig.Json, so the config
 * must be loaded before they are called.
 */
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.UserControls.MainWindow;
using phpEnvCore.Library;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace phpEnv.Library
{
    internal class PETool
    {
        /// <summary>
        /// 打开默认浏览器
        /// </summary>
        public static bool OpenUrl(string url)
        {
            // Any exception from PEProcess.Start becomes an error dialog and a false result
            // instead of propagating.
            try
            {
                PEProcess.Start(url);
            }
            catch
            {
                MessageBox.Error($"打开默认浏览器失败！\n请重新设置默认浏览器！");

                return false;
            }

            return true;
        }

        #region 打开“命令提示符”或“PowerShell”

        /// <summary>
        /// Chooses a console by the configured CmdType; any other value opens nothing. Exceptions
        /// from starting the console are shown in an error dialog.
        /// </summary>
        public static void OpenCmdOrTerminal(string phpVersion = "", string workingDirectory = "")
        {
            try
            {
                switch (Config.PEConfig.Json.CmdType)
                {
                    case CmdTypeEnum.Cmd:
                        OpenPECmd(phpVersion, workingDirectory);
                        break;
                    case CmdTypeEnum.PowerShell:
                        OpenPEPowerShell(phpVersion, workingDirectory);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }

        /// <summary>
        /// 打开CMD
        /// </summary>
        public static void OpenPECmd(string phpVersion = "", string workingDirectory = "")
        {
            // /k keeps cmd open after the chained commands run. With a version given, the
            // arguments read /k set Path=<PhpDirPath><name>;%Path%&echo.&echo ..., so that PHP
            // folder is searched first, and only inside this console.
            var command = "/k ";
            if (string.IsNullOrEmpty(phpVersion) == true)
            {
                // Without a version, PATH is left unchanged and the default PHP version appears
                // only in the banner text.
                phpVersion = Config.PEConfig.Json.DefaultPHP;
            }
            else
            {
                var php = $"{PathConst.PhpDirPath}{PHP.GetName(phpVersion)}";
                var phpPathArgs = $"set Path={php};%Path%&";

                command += phpPathArgs;
            }

            // An empty working directory falls back to the website root.
            workingDirectory = string.IsNullOrEmpty(workingDirectory) ? PathConst.WebPath : workingDirectory;
            command += $"echo.&echo {AppConst.AppName}命令行，可执行{PHP.GetName(phpVersion)}、{phpEnvCore.Library.MySQL.GetName(Config.PEConfig.Json.DefaultMySQL)}、Composer的命令 ";

            var p = new Process();
            p.StartInfo = new ProcessStartInfo()
            {
                UseShellExecute = true,
                FileName = "cmd.exe",
                Arguments = command,
                WorkingDirectory = workingDirectory,
            };
            p.Start();
        }

        /// <summary>
        /// 打开PowerShell
        /// </summary>
        public static void OpenPEPowerShell(string phpVersion = "", string workingDirectory = "")
        {
            // The whole script is passed after -Command inside double quotes, so its parts use
            // single quotes, and the backtick escape `n prints blank lines.
            var command = "Write-Output \"`n\" ; ";
            if (string.IsNullOrEmpty(phpVersion) == true)
            {
                phpVersion = Config.PEConfig.Json.DefaultPHP;
            }
            else
            {
                var php = $"{PathConst.PhpDirPath}{PHP.GetName(phpVersion)}";

                // Prepends the PHP folder to the process-local $env:Path; the system PATH is not
                // touched.
                var phpPathArgs = $"$env:Path = '{php};' + $env:Path ; ";
                command += phpPathArgs;
            }

            workingDirectory = string.IsNullOrEmpty(workingDirectory) ? PathConst.WebPath : workingDirectory;
            command += $"Write-Output '{AppConst.AppName}命令行，可执行{PHP.GetName(phpVersion)}、{MySQL.GetName(Config.PEConfig.Json.DefaultMySQL)}、Composer的命令' ; ";
            command += "Write-Output \"`n\" ; ";

            // -NoExit keeps PowerShell open after the script runs, like /k does for cmd.
            var arg = $"-NoExit -Command \"{command}\"";

            var p = new Process();
            p.StartInfo = new ProcessStartInfo()
            {
                UseShellExecute = true,
                FileName = "powershell.exe",
                Arguments = arg,
                WorkingDirectory = workingDirectory
            };
            p.Start();
        }

        #endregion


        #region 打开文件
        /// <summary>
        /// 打开文件
        /// </summary>
        public static void OpenFile(string filePath)
        {
            // A missing file is reported in a notification and nothing is launched.
            if (File.Exists(filePath) == false)
            {
                var fileName = Path.GetFileName(filePath);
                NotifyMessage.Error($"打开失败，“{fileName}”文件不存在！");
                return;
            }
            PEProcess.Start(filePath);
        }

        /// <summary>
        /// 打开日志
        /// </summary>
        public static void OpenText(string filePath, bool adminAuth = false)
        {
            try
            {
                if (File.Exists(PathConst.TextEditorPath) == false)
                {
                    NotifyMessage.Error($"打开失败，文本编辑器程序不存在！");
                    return;
                }

                if (File.Exists(filePath) == false)
                {
                    var fileName = Path.GetFileName(filePath);
                    NotifyMessage.Error($"打开失败，“{fileName}”文件不存在！");
                    return;
                }

                // Elevation is requested only when the caller asks for admin rights and the app is
                // not already elevated. The runas verb shows the Windows elevation prompt, and
                // cancelling it throws an exception that the catch below reports.
                if (PEApp.IsAdmin() == false && adminAuth == true)
                {
                    Process.Start(new ProcessStartInfo()
                    {
                        UseShellExecute = true,
                        WorkingDirectory = Environment.CurrentDirectory,
                        FileName = PathConst.TextEditorPath,
                        Arguments = $"\"{filePath}\"",
                        Verb = "runas",
                    });
                }
                else
                {
                    // The path is wrapped in quotes so that a path with spaces reaches the editor
                    // as one argument.
                    PEProcess.Start(PathConst.TextEditorPath, $"\"{filePath}\"");
                }
            }
            catch (Exception ex)
            {
                NotifyMessage.Error(ex.Message);
            }
        }
        #endregion

        #region 打开目录
        /// <summary>
        /// 打开目录
        /// </summary>
        public static void OpenDirectory(string path)
        {
            if (Directory.Exists(path) == false)
            {
                NotifyMessage.Error($"打开失败，“{path}”目录不存在！");
                return;
            }
            PEProcess.Start(path);
        }
        #endregion

        #region 打开首页
        /// <summary>
        /// 打开首页
        /// </summary>
        public static void OpenHomePage()
        {
            int port = ServerState.GetWebPort();

            if (port == 80)
            {
                OpenUrl($"http://{Config.PEConfig.Json.HomePage}");
            }
            else
            {
                OpenUrl($"http://{Config.PEConfig.Json.HomePage}:{port}");
            }
        }
        #endregion

        #region 打开IIS窗口
        /// <summary>
        /// 打开IIS
        /// </summary>
        public static void OpenIIS()
        {
            // The presence of InetMgr.exe is taken as the sign that the IIS feature is enabled.
            var iisDir = GetIISPath();

            if (File.Exists($"{iisDir}InetMgr.exe") == true)
            {
                PEProcess.Start($"{iisDir}InetMgr.exe");
            }
            else
            {
                NotifyMessage.Warning($"打开IIS失败，系统没有启用“Internet信息服务”功能！");
            }
        }

        /// <summary>
        /// 检查是否已经启用IIS
        /// </summary>
        public static bool IsEnabledIIS()
        {
            if (File.Exists($"{GetIISPath()}InetMgr.exe") == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查是否已经启用IIS CGI模块
        /// </summary>
        public static bool IsEnabledIISCgi()
        {
            var iisDir = GetIISPath();

            // Both CGI module files must exist for IIS CGI to count as enabled.
            if (File.Exists($"{iisDir}cgi.dll") && File.Exists($"{iisDir}iisfcgi.dll"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取IIS目录
        /// </summary>
        public static string GetIISPath()
        {
            // A fixed system path ending in a backslash, so callers can append file names
            // directly.
            return $"C:\\Windows\\System32\\inetsrv\\";
        }
        #endregion

        #region 获取当前时间戳
        public static long GetTimestamp()
        {
            // Seconds since the Unix epoch, measured in UTC.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        #endregion

        #region 写入hosts文件
        /// <summary>
        /// 写入hosts文件
        /// </summary>
        public static bool WriteOneHosts(string serverName, out string message)
        {
            try
            {
                // Assigned first because the out parameter must be set on every path, including
                // success.
                message = string.Empty;

                //文件不存在
                if (File.Exists(PathConst.HostsPath) == false)
                {
                    NotifyMessage.Info($"hosts文件不存在，执行创建！");
                    // A missing hosts file is created empty so that the read below succeeds.
                    File.WriteAllText(PathConst.HostsPath, string.Empty);
                }

                //查看是否只读，是则取消
                FileInfo file = new FileInfo(PathConst.HostsPath);
                if (file.IsReadOnly == true)
                {
                    // Clears the read-only attribute so the rewrite below can proceed; the
                    // attribute is not set back afterwards.
                    file.IsReadOnly = false;
                }

                var content = File.ReadAllText(PathConst.HostsPath);
                // Dots are escaped so they match literally rather than matching any character.
                var escapedServerName = serverName.Replace(".", "\\.");
                // Matches any existing "IP name" entry for this host, along with the newline
                // before it. The name must end at whitespace or the end, so "a.test" leaves
                // "a.test.com" alone.
                var preg = @$"({Environment.NewLine})?[\d\.]+\s+{escapedServerName}(?!\S)";

                //移除
                var result = Regex.Replace(content, preg, string.Empty);

                //末尾加入
                result += Environment.NewLine + "127.0.0.1 " + serverName;

                File.WriteAllText(PathConst.HostsPath, result);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure during the read, attribute change or write is returned as false with
                // the message set.
                message = $"写入hosts文件失败，{ex.Message}";
                return false;
            }
        }
        #endregion

        #region 检查 UWP 是否已安装
        /// <summary>
        /// 检查 UWP 是否已安装
        /// </summary>
        public static bool CheckUWPInstalled(string packageFullName)
        {
            // Checks only whether the package folder exists under %LocalAppData%\Packages; the
            // name must match that folder name exactly.
            return Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", packageFullName));
        }
        #endregion

        #region 设置和移除phpEnv的PATH
        public static void SetServerPathToWinEnv()
        {
            // Entries belonging to the project are removed first, so repeated calls replace them
            // instead of piling them up.
            var pathList = GetServerPathRemovedList();

            if (pathList == null)
            {
                // If the current PATH could not be read, the new PATH holds only the three entries
                // added below.
                pathList = new List<string>();
            }

            //添加
            pathList.Add($"{PathConst.PhpDirPath}php-{Config.PEConfig.Json.DefaultPHP}\\");
            pathList.Add($"{MySQL.GetPath(Config.PEConfig.Json.DefaultMySQL)}bin\\");
            pathList.Add($"{PathConst.ComposerPath}");

            // Entries are joined with semicolons, the PATH separator on Windows.
            WinEnvironmentPath.Set(string.Join(";", pathList.ToArray()));
        }

        public static void RemoveServerPathToWinEnv()
        {
            var pathList = GetServerPathRemovedList();
            if (pathList == null)
            {
                // If PATH cannot be read, it is left as it is.
                return;
            }

            WinEnvironmentPath.Set(string.Join(";", pathList.ToArray()).Trim());
        }

        private static List<string>? GetServerPathRemovedList()
        {
            var pathList = WinEnvironmentPath.GetList();
            if (pathList == null)
            {
                return null;
            }

            var keptPathList = new List<string>();

            foreach (var path in pathList)
            {
                // This is a substring match: any entry containing the project path anywhere is
                // dropped, including its subfolders.
                if (path.Contains(AppConst.ProjectPath) == false)
                {
                    keptPathList.Add(path);
                }
            }
            return keptPathList;
        }
        #endregion

        #region 是否简体中文
        public static bool IsChineseSimple()
        {
            // Compares the culture name exactly, so other Chinese cultures such as zh-TW return
            // false.
            return Thread.CurrentThread.CurrentCulture.Name == "zh-CN";
        }
        #endregion
    }
}
