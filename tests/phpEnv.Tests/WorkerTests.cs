/*
 * Checks that starting the worker launches php-fpm for each PHP config snippet and also nginx.
 * Shell scripts placed at both executable paths append their own arguments to one record file, and
 * the test compares those lines.
 */
using Microsoft.Extensions.Logging.Abstractions;
using nginxService;
using phpEnvCore.Config;

namespace phpEnv.Tests;

public class WorkerTests
{
    [Fact]
    public async Task StartAsyncLaunchesPhpFpmForEachSnippetThenNginx()
    {
        using var layout = new Layout();
        layout.Dir("php", "php-7.4");
        layout.Dir("php", "php-8.1");
        // The port in each snippet's fastcgi_pass line becomes the -p argument of the matching fpm
        // launch, for example 9074 here.
        layout.File("server/nginx/conf/php/php-7.4.conf", "fastcgi_pass 127.0.0.1:9074;\n");
        layout.File("server/nginx/conf/php/php-8.1.conf", "fastcgi_pass 127.0.0.1:9081;\n");
        // Stand-ins at the exact paths nginxService.Const.PathConst computes, recording their arguments.
        var record = layout.File("server/launches.txt", "");
        layout.Executable(nginxService.Const.PathConst.FpmExePath, $"#!/bin/sh\necho \"fpm $(printf '[%s]' \"$@\")\" >> '{record}'\n");
        layout.Executable(nginxService.Const.PathConst.NginxExePath, $"#!/bin/sh\necho \"nginx $(printf '[%s]' \"$@\")\" >> '{record}'\n");

        using (var worker = new Worker(NullLogger<Worker>.Instance))
        {
            await worker.StartAsync(CancellationToken.None);
        }
        // The scripts may finish after StartAsync returns, so this polls up to 100 times at 100 ms
        // until three lines appear.
        for (var i = 0; i < 100 && File.ReadAllLines(record).Length < 3; i++) await Task.Delay(100);

        var php74 = CorePath.PhpDirPath + "php-7.4/";
        var php81 = CorePath.PhpDirPath + "php-8.1/";
        // Launch order is not fixed, so the lines are compared after an ordinal sort.
        Assert.Equal(new[]
        {
            $"fpm [{php74}php-cgi.exe -c {php74}php.ini][-n][4][-i][127.0.0.1][-p][9074]",
            $"fpm [{php81}php-cgi.exe -c {php81}php.ini][-n][4][-i][127.0.0.1][-p][9081]",
            $"nginx [-p][{CorePath.NginxPath}][-c][conf/nginx.conf]",
        }, File.ReadAllLines(record).OrderBy(line => line, StringComparer.Ordinal));
    }
}
