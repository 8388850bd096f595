/*
 * Writes and removes the Apache vhost file of each domain under conf\vhosts, adds a Listen line to
 * conf\listens.conf for a port other than the main one, and switches the phpMyAdmin alias inside
 * the vhost. The constructor hands the base class the file's path and three patterns for reading
 * an existing file back.
 */
using phpEnvCore.Config;
using phpEnvCore.Data.Entity;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Apache站点配置，server\apache\conf\vhosts\&lt;domain&gt;.conf
    /// </summary>
    public class ApacheWebsite : Website
    {
        /// <summary>
        /// PHPENV_PATH is the Define that PEInit sets in httpd.conf.
        /// </summary>
        private const string PhpMyAdminLine = "Alias /phpmyadmin \"${PHPENV_PATH}tools/phpmyadmin\"";

        /// <summary>
        /// For example, "&lt;VirtualHost *:8080&gt;" gives port 8080, DocumentRoot "D:/www" gives
        /// D:/www, and php/php-7.4/php-cgi.exe gives version 7.4.
        /// </summary>
        public ApacheWebsite(string domain)
            : base(GetConfPath(domain), @"<VirtualHost\s+[^>]*:(\d+)\s*>", "DocumentRoot\\s+\"([^\"]+)\"", @"php/php-([^/""]+)/php-cgi\.exe")
        {
        }

        /// <summary>
        /// A port other than apachePort also gets its Listen line in conf\listens.conf.
        /// </summary>
        public static bool AddServerConf(WebServerConf conf, int apachePort, out string msg)
        {
            // PHP runs through mod_fcgid.
            var php = conf.PHPVersion == StaticWebsiteText ? string.Empty : $$"""
                	<Files ~ "\.php$">
                		AddHandler fcgid-script .php
                		FcgidWrapper "${PHPENV_PATH}php/{{PHP.GetName(conf.PHPVersion)}}/php-cgi.exe" .php
                	</Files>


                """;
            // The PHP block ends with a blank line and sits before ErrorLog, and for a static site
            // it is empty. The 301 and HTTP-to-HTTPS marker pairs start empty.
            var text = $$"""
                <VirtualHost *:{{conf.Port}}>
                	ServerName {{conf.Domain}}
                	ServerAlias {{GetServerNames(conf)}}
                	DocumentRoot "{{conf.Path}}"
                	<Directory "{{conf.Path}}">
                		Options FollowSymLinks ExecCGI
                		AllowOverride All
                		Require all granted
                	</Directory>

                	#301_START
                	#301_END

                	#HTTP_TO_HTTPS_START
                	#HTTP_TO_HTTPS_END

                {{php}}	ErrorLog "logs/{{conf.Domain}}.error.log"
                	CustomLog "logs/{{conf.Domain}}.access.log" common
                </VirtualHost>

                """;
            // When the vhost file cannot be written, AddFile's message is returned and
            // listens.conf is not touched.
            if (!AddFile(GetConfPath(conf.Domain), text, out msg))
            {
                return false;
            }
            // The main Apache port is not written to listens.conf, so that file holds only extra
            // ports.
            if (conf.Port == apachePort)
            {
                return true;
            }
            try
            {
                // A missing listens.conf counts as empty and is created by the append.
                var listens = File.Exists(CorePath.ApacheListensPath) ? File.ReadAllText(CorePath.ApacheListensPath) : string.Empty;
                // Multiline lets ^ and $ match each line, so an existing "Listen 8080" stops a
                // duplicate. "Listen 80800" does not count for 8080, because only spaces may
                // follow the number.
                if (!Regex.IsMatch(listens, $@"^\s*Listen\s+{conf.Port}\s*$", RegexOptions.Multiline))
                {
                    // A file whose last line has no newline, such as "Listen 81", first gets one,
                    // so the result reads "Listen 81", then "Listen 8080".
                    var separator = listens.Length == 0 || listens.EndsWith('\n') ? string.Empty : Environment.NewLine;
                    File.AppendAllText(CorePath.ApacheListensPath, $"{separator}Listen {conf.Port}{Environment.NewLine}");
                }
                return true;
            }
            catch (Exception ex)
            {
                // The vhost file has already been written at this point, but the result is still
                // false.
                msg = "添加监听端口失败，" + ex.Message;
                return false;
            }
        }

        public static bool IsExist(string domain)
        {
            return File.Exists(GetConfPath(domain));
        }

        public static bool Delete(string domain, out string msg)
        {
            return DeleteFile(GetConfPath(domain), out msg);
        }

        public static bool SetPhpMyAdmin(string domain, bool enable, out string err)
        {
            return SetLine(GetConfPath(domain), PhpMyAdminLine, "</VirtualHost>", enable, out err);
        }

        private static string GetConfPath(string domain)
        {
            // The domain is used as the file name as given, so "test.com" maps to
            // vhosts\test.com.conf.
            return CorePath.ApacheVhostsPath + domain + ".conf";
        }
    }
}
