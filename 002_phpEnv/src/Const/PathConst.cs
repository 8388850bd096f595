/*
 * Builds every on-disk location for the servers, runtimes, tools and configuration from
 * AppConst.ProjectPath, with each folder path ending in a backslash so further names can be
 * appended directly. Fields derive from ones above them and are initialized in textual order.
 * Moving a derived field above its base would concatenate with null and yield a relative path,
 * such as software\software.json. PEJson's MySQLGuiPath default reads this class, so it is also
 * initialized while the config loads.
 */
using phpEnv.Const;
using System;

namespace phpEnv.Const
{
    class PathConst
    {
        public static string ConfPath = AppConst.ProjectPath + @"config\";
        public static string WebPath = AppConst.ProjectPath + @"www\";
        public static string ServerPath = AppConst.ProjectPath + @"server\";
        public static string PhpDirPath = AppConst.ProjectPath + @"php\";
        public static string ToolPath = AppConst.ProjectPath + @"tools\";
        public static string DownloadPath = AppConst.ProjectPath + @"download\";
        public static string TempPath = AppConst.ProjectPath + @"temp\";

        public static string SoftwareConfPath = ConfPath + @"software\software.json";
        public static string SoftwareIconPath = ConfPath + @"software\icon\";

        public static string ApachePath = ServerPath + @"apache\";
        public static string NginxPath = ServerPath + @"nginx\";
        /// <summary>
        /// With ProjectPath D:\phpEnv\, this resolves to D:\phpEnv\server\apache\bin\httpd.exe.
        /// </summary>
        public static string ApacheExePath = ApachePath + @"bin\httpd.exe";
        public static string NginxExePath = NginxPath + "nginx.exe";
        /// <summary>
        /// The FPM executable is expected inside the nginx folder, not under PhpDirPath.
        /// </summary>
        public static string FpmExePath = NginxPath + "php-fpm.exe";

        public static string ApacheConfPath = ApachePath + @"conf\";
        public static string ApacheHttpdConfPath = ApacheConfPath + "httpd.conf";
        public static string ApacheFcgiConfPath = ApacheConfPath + @"php-fcgi.conf";

        public static string ApacheDefaultWebPath = ApacheConfPath + "000.default.com.conf";
        public static string ApacheVhostsPath = ApacheConfPath + @"vhosts\";
        public static string ApacheLocalhostPath = ApacheVhostsPath + "localhost.conf";
        public static string ApacheLogsPath = ApachePath + @"logs\";
        public static string ApacheListensPath = ApacheConfPath + @"listens.conf";

        public static string ApacheCertPath = ApacheConfPath + @"vhosts\cert\";

        public static string NginxConfPath = NginxPath + @"conf\";
        public static string NginxConfFilePath = NginxConfPath + "nginx.conf";
        public static string NginxPhpConfPath = NginxConfPath + @"php\";
        public static string NginxPhpMyAdminPath = NginxConfPath + @"phpmyadmin.conf";
        public static string NginxRewriteExamplePath = NginxConfPath + @"rewrite\";

        public static string NginxVhostsPath = NginxConfPath + @"vhosts\";
        public static string NginxLocalhostPath = NginxVhostsPath + "localhost.conf";
        public static string NginxVhostsRewritePath = NginxVhostsPath + @"rewrite\";

        public static string NginxLogsPath = NginxPath + @"logs\";
        /// <summary>
        /// Same folder as NginxVhostsPath plus cert\, spelled out from NginxPath rather than
        /// derived from it.
        /// </summary>
        public static string NginxCertPath = NginxPath + @"conf\vhosts\cert\";

        public static string MySQLPath = ServerPath + @"mysql\";

        public static string MySQLGuiPath = ToolPath + @"HeidiSQL\heidisql.exe";
        public static string ComposerPath = ToolPath + @"Composer\";
        public static string TextEditorPath = ToolPath + @"Notepad3\Notepad3.exe";

        /// <summary>
        /// Turns the Windows path into a file URI and takes its path part, which gives forward
        /// slashes, a leading slash and percent-escaping: D:\phpEnv\ yields
        /// /D:/phpEnv/www/localhost/, and a space would become %20.
        /// </summary>
        public static string LocalhostPath = new Uri(new Uri(AppConst.ProjectPath + @"www\localhost\"), "").AbsolutePath;

        public const string HostsPath = @"C:\Windows\System32\drivers\etc\hosts";
        public const string LocalhostRunPath = "";
    }
}
