using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using nginxService;

// Runs Worker as a Windows service; AddWindowsService does nothing when started from a console.
var builder = Host.CreateApplicationBuilder(args);
builder.Services.AddWindowsService();
builder.Services.AddHostedService<Worker>();
builder.Build().Run();
