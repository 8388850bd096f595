/*
 * Runs as a hosted background service that launches one php-fpm process per argument set and then
 * nginx before the base start, logs a heartbeat every second while running, and on stop kills
 * nginx, php-fpm and php-cgi by process name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using nginxService.Const;
using phpEnvCore.Library;
using phpEnvCore.Data.Entity;

namespace nginxService;

public class Worker : BackgroundService
{
    private readonly ILogger<Worker> _logger;
    public Worker(ILogger<Worker> logger)
    {
        _logger = logger;
    }

    public override async Task StartAsync(CancellationToken cancellationToken)
    {
        var phpConfigs = ServerCommand.GetPhpFpmArgs();
        foreach (var config in phpConfigs)
        {
            // Each argument set from GetPhpFpmArgs starts its own php-fpm instance, so an empty
            // list starts none.
            Command.ExecFile(PathConst.FpmExePath, config);
        }

        Command.ExecFile(PathConst.NginxExePath, ServerCommand.GetNginxArgs());
        await base.StartAsync(cancellationToken);
    }
    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        var taskList = new[] {
            ServerProcess.KillProcessAsync(AliasConst.NginxProcessName),
            ServerProcess.KillProcessAsync(AliasConst.FpmProcessName),
            ServerProcess.KillProcessAsync(AliasConst.CgiProcessName)
        };
        // All three kills run concurrently, and the base stop waits until every one has finished.
        await Task.WhenAll(taskList);
        await base.StopAsync(cancellationToken);
    }
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);
            // Passing the token makes the delay throw when cancellation is requested, ending the
            // loop without waiting out the second.
            await Task.Delay(1000, stoppingToken);
        }
    }
}
