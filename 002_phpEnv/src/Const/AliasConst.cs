/*
 * Holds the string constants shared by the server controls: process names, config-file suffixes,
 * service and file names, and button labels. The start and stop labels are static fields built
 * once from the localized resources. ServerControl.SwitchAsync compares the button text with the
 * stop label to choose its action, so the two labels must stay in step with that check.
 */
namespace phpEnv.Const
{
    internal class AliasConst
    {
        public const string InitFileName = "init.txt";

        /// <summary>
        /// 启动服务按钮文本
        /// </summary>
        public static string StartServerText = $"{phpEnv.Properties.Langs.Lang.Start}{AppConst.WordDelimiter}{phpEnv.Properties.Langs.Lang.Server}";
        /// <summary>
        /// 停止服务按钮文本
        /// </summary>
        public static string StopServerText = $"{phpEnv.Properties.Langs.Lang.Stop}{AppConst.WordDelimiter}{phpEnv.Properties.Langs.Lang.Server}";

        public const string StaticWebsiteText = "纯静态";

        public const string RedirectAllText = "整站";

        public const string InstallMoreVersionText = "安装更多版本";

        public const string PhpMyAdmin = "phpmyadmin";


        public const string IISServiceName = "W3SVC";


        public const string CustomVersionValue = "custom";


        /// <summary>
        /// Process names have no .exe extension because Process.GetProcessesByName and
        /// ServerProcess.KillProcessAsync are given these names.
        /// </summary>
        public const string ApacheProcessName = "httpd";
        public const string NginxProcessName = "nginx";
        public const string FpmProcessName = "php-fpm";
        public const string CgiProcessName = "php-cgi";
        public const string MySQLProcessName = "mysqld";

        public const string ApacheWebConfSuffix = ".conf";
        public const string NginxWebConfSuffix = ".conf";

        public const string AdminRunArg = "admin";

        public const string MySQLResetPWDFileName = "reset-password.txt";
    }
}
