/*
 * Holds the shared parts of a web server's site files. An instance reads one .conf file once, at
 * construction, so later changes to the file are not seen. It then pulls the port, the document
 * root and the PHP version out of that text with three regex patterns that the subclass passes in,
 * each taking the first capture group. The static helpers create, delete and edit such files, and
 * they report a failure through an out message in place of an exception.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace phpEnvCore.Library
{
    /// <summary>
    /// A site is one file, &lt;vhosts folder&gt;&lt;domain&gt;.conf. The instance reads the port, the
    /// document root and the PHP version back from that file.
    /// </summary>
    public abstract class Website
    {
        /// <summary>
        /// The PHP choice of a static site (AliasConst.StaticWebsiteText).
        /// </summary>
        protected const string StaticWebsiteText = "纯静态";

        private readonly string content;
        private readonly string portPattern;
        private readonly string pathPattern;
        private readonly string phpPattern;

        protected Website(string confPath, string portPattern, string pathPattern, string phpPattern)
        {
            content = File.ReadAllText(confPath);
            this.portPattern = portPattern;
            this.pathPattern = pathPattern;
            this.phpPattern = phpPattern;
        }

        public int? GetPort()
        {
            // Gives null when the port pattern finds nothing, since Find then gives an empty
            // string that int.TryParse rejects, and also when the capture is not a whole number.
            return int.TryParse(Find(portPattern), out var port) ? port : null;
        }

        public string GetPath()
        {
            return Find(pathPattern);
        }

        /// <summary>
        /// Empty for a static site.
        /// </summary>
        public string GetPhpVersion()
        {
            return Find(phpPattern);
        }

        private string Find(string pattern)
        {
            var match = Regex.Match(content, pattern);
            // Each pattern needs a capture group; with none, Groups[1] gives an empty value rather
            // than throwing.
            return match.Success ? match.Groups[1].Value.Trim() : string.Empty;
        }

        /// <summary>
        /// The domain and the extra domains, separated by spaces.
        /// </summary>
        protected static string GetServerNames(Data.Entity.WebServerConf conf)
        {
            // Trim drops the joining space when ExtraDomain is empty or null, so Domain a.test
            // with no extra domains gives "a.test".
            return $"{conf.Domain} {conf.ExtraDomain}".Trim();
        }

        protected static bool AddFile(string confPath, string text, out string msg)
        {
            msg = string.Empty;
            if (File.Exists(confPath))
            {
                msg = $"添加失败，“{Path.GetFileNameWithoutExtension(confPath)}”站点配置文件已存在！";
                return false;
            }
            try
            {
                // ReplaceLineEndings turns every line break in the template into the platform's
                // own.
                File.WriteAllText(confPath, text.ReplaceLineEndings());
                return true;
            }
            catch (Exception ex)
            {
                msg = "添加失败，写入站点配置文件出错，" + ex.Message;
                return false;
            }
        }

        protected static bool DeleteFile(string confPath, out string msg)
        {
            msg = string.Empty;
            if (!File.Exists(confPath))
            {
                msg = $"删除失败，“{Path.GetFileNameWithoutExtension(confPath)}”站点配置文件不存在！";
                return false;
            }
            try
            {
                File.Delete(confPath);
                return true;
            }
            catch (Exception ex)
            {
                msg = "删除失败，" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Takes the line out of the site, then, when enabled, puts it back once before the last
        /// closing tag.
        /// </summary>
        protected static bool SetLine(string confPath, string line, string closingTag, bool enable, out string err)
        {
            err = string.Empty;
            if (!File.Exists(confPath))
            {
                err = $"设置phpMyAdmin失败，“{Path.GetFileNameWithoutExtension(confPath)}”站点配置文件不存在！";
                return false;
            }
            try
            {
                // Removes every line whose text is the given line, with any indent or trailing
                // spaces. Enabling twice therefore still leaves one copy. A copy on the last line
                // with no line break after it is not matched.
                var text = Regex.Replace(File.ReadAllText(confPath), @"^[ \t]*" + Regex.Escape(line) + @"[ \t]*\r?\n", string.Empty, RegexOptions.Multiline);
                if (enable)
                {
                    // LastIndexOf finds the final closing tag, so the line lands just before the
                    // outermost block closes. If the tag is missing, the index of -1 makes Insert
                    // throw, and the catch reports the failure.
                    text = text.Insert(text.LastIndexOf(closingTag), "\t" + line + Environment.NewLine);
                }
                File.WriteAllText(confPath, text);
                return true;
            }
            catch (Exception ex)
            {
                err = "设置phpMyAdmin失败，" + ex.Message;
                return false;
            }
        }
    }
}
