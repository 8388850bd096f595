/*
 * Exercises phpEnvCore's helpers against real folders and processes. Tests that need files build a
 * bundle with Layout, which clears the php and server folders when it is created and when it is
 * disposed. Each test then checks the lists, command lines and process states the library gives
 * back. The process tests call /bin/sh, /bin/sleep and pwd, so they need a Unix-like system.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using phpEnvCore.Config;
using phpEnvCore.Library;

namespace phpEnv.Tests;

public class CoreTests
{
    private static readonly char Separator = Path.DirectorySeparatorChar;

    [Fact]
    public void PhpAndMySQLListsComeFromVersionFoldersOrderedByVersion()
    {
        using var layout = new Layout();
        // The names are chosen so that a text sort would put 10.1 before 7.4, and extras has no
        // version. The expected 7.4, 8.0, 10.1 therefore shows a numeric order and that the
        // unmatched folder is skipped.
        layout.Dir("php", "php-8.0");
        layout.Dir("php", "php-10.1");
        layout.Dir("php", "php-7.4");
        layout.Dir("php", "extras");
        layout.Dir("server", "mysql", "mysql-8.0");
        layout.Dir("server", "mysql", "mysql-5.7");

        var phpList = PHP.GetList();
        Assert.Equal(new[] { "7.4", "8.0", "10.1" }, phpList.Select(php => php.Version));
        Assert.Equal(PHP.GetName("7.4"), phpList[0].Name);
        Assert.True(Directory.Exists(CorePath.PhpDirPath + phpList[0].DirName));

        var mySQLList = MySQL.GetVersionList();
        Assert.Equal(new[] { "5.7", "8.0" }, mySQLList.Select(mySQL => mySQL.Version));
        Assert.Equal("mysql-5.7", mySQLList[0].Name);
        Assert.True(Directory.Exists(MySQL.GetPath(mySQLList[0].Version)));
        // GetPath is expected to end with the separator, the same form as CorePath.PhpDirPath,
        // which the check above joins directly to a folder name.
        Assert.EndsWith(Separator.ToString(), MySQL.GetPath("5.7"));
    }

    [Fact]
    public void MissingPhpAndMySQLFoldersGiveEmptyLists()
    {
        using var layout = new Layout();

        Assert.Empty(PHP.GetList());
        Assert.Empty(MySQL.GetVersionList());
    }

    [Fact]
    public void FpmArgsComeFromEachVersionsSnippetAndAVersionWithoutOneGetsNone()
    {
        using var layout = new Layout();
        layout.Dir("php", "php-7.4");
        layout.Dir("php", "php-8.1");
        layout.File("server/nginx/conf/php/php-7.4.conf", "location ~ \\.php$ {\n\tfastcgi_pass   127.0.0.1:9074;\n\tinclude fastcgi_params;\n}\n");

        var php = $"{CorePath.PhpDirPath}php-7.4{Separator}";
        // Only php-7.4 has a snippet, so only it yields arguments. Its port 9074 comes from the
        // fastcgi_pass line, while the -n and -i parts are fixed in the expected text.
        Assert.Equal(new[] { $"\"{php}php-cgi.exe -c {php}php.ini\" -n 4 -i 127.0.0.1 -p 9074" }, ServerCommand.GetPhpFpmArgs());
    }

    [Fact]
    public async Task ExecFileAsyncReturnsStandardOutputAndCollectsStandardError()
    {
        var command = new Command();
        var output = await command.ExecFileAsync("/bin/sh", "-c \"echo out; echo err 1>&2\"");
        Assert.Equal("out", output.Trim());
        Assert.Equal("err", command.Error.Trim());
    }

    [Fact]
    public async Task ExecFileAsyncRunsInTheGivenFolderOrElseTheFilesOwn()
    {
        using var layout = new Layout();
        var given = layout.Dir("server", "given");
        var script = layout.Executable(Path.Combine(layout.Dir("server", "own"), "pwd.sh"), "#!/bin/sh\npwd\n");

        Assert.Equal(Path.GetDirectoryName(script), (await new Command().ExecFileAsync(script)).Trim());
        // pwd prints the folder the process started in: the script's own folder when none is
        // given, otherwise the given one.
        Assert.Equal(given, (await new Command().ExecFileAsync(script, "", given)).Trim());
    }

    [Fact]
    public void ExecFileThrowsForAMissingFile()
    {
        Assert.ThrowsAny<Exception>(() => Command.ExecFile(Path.Combine(AppContext.BaseDirectory, "missing.exe"), ""));
    }

    [Fact]
    public async Task KillProcessAsyncEndsTheProcessesOfThatName()
    {
        using var layout = new Layout();
        var name = "pe" + Guid.NewGuid().ToString("N")[..8];
        // A copy of sleep under a random name gives a process that only this test's kill can
        // match. The second call below checks that killing a name with no processes left does not
        // throw.
        var file = layout.Executable(Path.Combine(AppContext.BaseDirectory, name), copyOf: "/bin/sleep");
        using var process = Process.Start(file, "60");

        await ServerProcess.KillProcessAsync(name);

        Assert.True(process.HasExited);
        await ServerProcess.KillProcessAsync(name);
    }

    [Fact]
    public void IsRunByPortSeesATcpListener()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the system choose a free port, which is read back here.
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Assert.True(ServerProcess.IsRunByPort(port));
        listener.Stop();
        Assert.False(ServerProcess.IsRunByPort(port));
    }

    [Fact]
    public void SystemProcessesMayNotBeKilled()
    {
        Assert.False(ProcessExtend.VerifyProcessPermission("svchost"));
        Assert.False(ProcessExtend.VerifyProcessPermission("System"));
        Assert.True(ProcessExtend.VerifyProcessPermission("nginx"));
    }
}
