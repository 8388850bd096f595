/*
 * Runs the same site scenarios on Apache and on Nginx through the Theory data. Small helpers pick
 * the matching static methods or Website subclass by the server name. Each test builds both vhosts
 * folders with Layout before adding sites. The checks cover reading a site back, duplicate and
 * missing files, the phpMyAdmin line and Apache's Listen lines.
 */
using System.Text.RegularExpressions;
using phpEnvCore.Config;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;

namespace phpEnv.Tests;

public class WebsiteTests
{
    /// <summary>
    /// The port Apache itself listens on. AddServerConf receives it, and the last test shows that a
    /// site on this port adds no Listen line.
    /// </summary>
    private const int ApachePort = 80;

    public static TheoryData<string> Servers => new() { "Apache", "Nginx" };

    private static Layout NewLayout()
    {
        var layout = new Layout();
        layout.Dir("server", "apache", "conf", "vhosts");
        layout.Dir("server", "nginx", "conf", "vhosts");
        return layout;
    }

    private static WebServerConf Conf(string domain, int port = 8081, string phpVersion = "7.4")
    {
        return new WebServerConf { Domain = domain, ExtraDomain = "www." + domain, Path = "/env/www/" + domain, Port = port, PHPVersion = phpVersion };
    }

    private static bool Add(string server, WebServerConf conf, out string msg)
    {
        return server == "Apache" ? ApacheWebsite.AddServerConf(conf, ApachePort, out msg) : NginxWebsite.AddServerConf(conf, out msg);
    }

    private static bool IsExist(string server, string domain)
    {
        return server == "Apache" ? ApacheWebsite.IsExist(domain) : NginxWebsite.IsExist(domain);
    }

    private static bool Delete(string server, string domain, out string msg)
    {
        return server == "Apache" ? ApacheWebsite.Delete(domain, out msg) : NginxWebsite.Delete(domain, out msg);
    }

    private static bool SetPhpMyAdmin(string server, string domain, bool enable, out string err)
    {
        return server == "Apache" ? ApacheWebsite.SetPhpMyAdmin(domain, enable, out err) : NginxWebsite.SetPhpMyAdmin(domain, enable, out err);
    }

    private static Website Open(string server, string domain)
    {
        return server == "Apache" ? new ApacheWebsite(domain) : new NginxWebsite(domain);
    }

    private static string ConfText(string server, string domain)
    {
        return File.ReadAllText((server == "Apache" ? CorePath.ApacheVhostsPath : CorePath.NginxVhostsPath) + domain + ".conf");
    }

    [Theory, MemberData(nameof(Servers))]
    public void AddedSiteReadsBackAndIsDeleted(string server)
    {
        using var layout = NewLayout();
        Assert.True(Add(server, Conf("a.test"), out _));
        Assert.True(IsExist(server, "a.test"));

        var site = Open(server, "a.test");
        Assert.Equal(8081, site.GetPort());
        Assert.Equal("/env/www/a.test", site.GetPath());
        Assert.Equal("7.4", site.GetPhpVersion());
        var text = ConfText(server, "a.test");
        Assert.Contains("a.test www.a.test", text);
        Assert.Contains("logs/a.test.access.log", text);
        Assert.Contains("logs/a.test.error.log", text);
        // Expects the written template to end its 301 marker block before its HTTP-to-HTTPS block
        // begins.
        Assert.True(text.IndexOf("#301_END") < text.IndexOf("#HTTP_TO_HTTPS_START"));

        Assert.True(Delete(server, "a.test", out _));
        Assert.False(IsExist(server, "a.test"));
        // Deleting a second time must fail with a message instead of throwing.
        Assert.False(Delete(server, "a.test", out var msg));
        Assert.NotEmpty(msg);
    }

    [Theory, MemberData(nameof(Servers))]
    public void AddingTheSameSiteTwiceFails(string server)
    {
        using var layout = NewLayout();
        Assert.True(Add(server, Conf("a.test"), out _));
        Assert.False(Add(server, Conf("a.test"), out var msg));
        Assert.NotEmpty(msg);
    }

    [Theory, MemberData(nameof(Servers))]
    public void StaticSiteHasNoPhpVersion(string server)
    {
        using var layout = NewLayout();
        // 纯静态 is the static choice (Website.StaticWebsiteText), and such a site must read back an
        // empty PHP version.
        Assert.True(Add(server, Conf("static.test", phpVersion: "纯静态"), out _));
        Assert.Equal(string.Empty, Open(server, "static.test").GetPhpVersion());
    }

    [Theory, MemberData(nameof(Servers))]
    public void PhpMyAdminIsPutInOnceAndTakenOut(string server)
    {
        using var layout = NewLayout();
        var line = server == "Apache" ? "Alias /phpmyadmin" : "include phpmyadmin.conf;";
        var closing = server == "Apache" ? "</VirtualHost>" : "}";
        Assert.True(Add(server, Conf("a.test"), out _));

        Assert.True(SetPhpMyAdmin(server, "a.test", true, out _));
        // The second enable must not add a second copy, which the single match below checks. The
        // line must also come before the last closing tag.
        Assert.True(SetPhpMyAdmin(server, "a.test", true, out _));
        var text = ConfText(server, "a.test");
        Assert.Single(Regex.Matches(text, Regex.Escape(line)));
        Assert.True(text.IndexOf(line) < text.LastIndexOf(closing));

        Assert.True(SetPhpMyAdmin(server, "a.test", false, out _));
        Assert.DoesNotContain(line, ConfText(server, "a.test"));
        // Taking the line out must leave the rest of the file intact, which reading the port back
        // confirms.
        Assert.Equal(8081, Open(server, "a.test").GetPort());

        // A domain without a file fails with an error message.
        Assert.False(SetPhpMyAdmin(server, "missing.test", true, out var err));
        Assert.NotEmpty(err);
    }

    [Fact]
    public void ApacheListensOnceOnAPortOtherThanItsOwn()
    {
        using var layout = NewLayout();
        // Two sites on 8082 must give exactly one Listen 8082 line, and a site on Apache's own
        // port must give none.
        Assert.True(ApacheWebsite.AddServerConf(Conf("a.test", 8082), ApachePort, out _));
        Assert.True(ApacheWebsite.AddServerConf(Conf("b.test", 8082), ApachePort, out _));
        Assert.True(ApacheWebsite.AddServerConf(Conf("c.test", ApachePort), ApachePort, out _));

        var listens = File.ReadAllText(CorePath.ApacheListensPath);
        Assert.Single(Regex.Matches(listens, @"^Listen 8082\s*$", RegexOptions.Multiline));
        Assert.DoesNotMatch(new Regex($@"^Listen {ApachePort}\s*$", RegexOptions.Multiline), listens);
    }
}
