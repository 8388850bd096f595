/*
 * Builds the process names used to stop the servers and the absolute paths of the bundled nginx
 * and php-fpm executables, all rooted in the parent of the application's base directory.
 */
namespace nginxService.Const;

using System;

internal class AliasConst
{
    public const string NginxProcessName = "nginx";
    public const string FpmProcessName = "php-fpm";
    public const string CgiProcessName = "php-cgi";
}

internal class AppConst
{
    public static string StartupPath = System.AppContext.BaseDirectory;
    /// <summary>
    /// Resolving ".." against the base folder, then adding a backslash, turns a folder such as
    /// C:\app\bin\ into C:\app\, and this must follow StartupPath because static fields initialise
    /// in textual order.
    /// </summary>
    public static string ProjectPath = System.IO.Path.GetFullPath(@"..", StartupPath) + @"\";
    public static string ProjectSlashPath = ProjectPath.Replace(@"\", "/");
}

internal class PathConst
{
    public static string ServerPath = AppConst.ProjectPath + @"server\";

    public static string NginxPath = ServerPath + @"nginx\";
    public static string NginxExePath = NginxPath + "nginx.exe";
    public static string FpmExePath = NginxPath + "php-fpm.exe";
}
