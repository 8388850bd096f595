/*
 * Writes and removes the nginx server file of each domain under conf\vhosts and switches the
 * phpMyAdmin include inside it. The constructor hands the base class the file's path and three
 * patterns for reading an existing file back. Unlike Apache, nginx's port lives only in the server
 * block's listen line, so no separate listen file is kept.
 */
using phpEnvCore.Config;
using phpEnvCore.Data.Entity;
using System.IO;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Nginx站点配置，server\nginx\conf\vhosts\&lt;domain&gt;.conf
    /// </summary>
    public class NginxWebsite : Website
    {
        private const string PhpMyAdminLine = "include phpmyadmin.conf;";

        public NginxWebsite(string domain)
            : base(GetConfPath(domain), @"listen\s+(?:\S+:)?(\d+)", @"root\s+([^;]+);", @"include\s+php/php-([^;\s]+)\.conf\s*;")
        {
        }

        public static bool AddServerConf(WebServerConf conf, out string msg)
        {
            // PHP comes in as the same snippet that gives GetPhpFpmArgs its FastCGI port.
            var php = conf.PHPVersion == StaticWebsiteText ? string.Empty : $"\tinclude php/{PHP.GetName(conf.PHPVersion)}.conf;\n\n";
            // The PHP include sits before access_log and is empty for a static site. The 301 and
            // HTTP-to-HTTPS marker pairs start empty.
            var text = $$"""
                server {
                	listen {{conf.Port}};
                	server_name {{GetServerNames(conf)}};
                	root {{conf.Path}};
                	index index.php index.html;

                	#301_START
                	#301_END

                	#HTTP_TO_HTTPS_START
                	#HTTP_TO_HTTPS_END

                {{php}}	access_log logs/{{conf.Domain}}.access.log;
                	error_log logs/{{conf.Domain}}.error.log;
                }

                """;
            // Success and the message come straight from AddFile.
            return AddFile(GetConfPath(conf.Domain), text, out msg);
        }

        public static bool IsExist(string domain)
        {
            return File.Exists(GetConfPath(domain));
        }

        public static bool Delete(string domain, out string msg)
        {
            return DeleteFile(GetConfPath(domain), out msg);
        }

        /// <summary>
        /// phpMyAdmin comes in as conf\phpmyadmin.conf.
        /// </summary>
        public static bool SetPhpMyAdmin(string domain, bool enable, out string err)
        {
            // The include line is passed with "}" as its anchor.
            return SetLine(GetConfPath(domain), PhpMyAdminLine, "}", enable, out err);
        }

        private static string GetConfPath(string domain)
        {
            // The domain is used as the file name as given, so "test.com" maps to
            // conf\vhosts\test.com.conf.
            return CorePath.NginxVhostsPath + domain + ".conf";
        }
    }
}
