/*
 * Looks up, queries, stops and removes Windows services by name, opening and disposing a new
 * ServiceController on each call. Deletion instead runs sc.exe delete through Command.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Windows services by name.
    /// </summary>
    public class ServiceControl
    {
        public static bool IsExist(string serviceName)
        {
            try
            {
                using var service = new ServiceController(serviceName);
                // Reading Status is what makes the lookup happen: for a name with no service it
                // throws InvalidOperationException, which gives false.
                _ = service.Status;
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static bool IsRun(string serviceName)
        {
            using var service = new ServiceController(serviceName);
            return service.Status == ServiceControllerStatus.Running;
        }

        /// <summary>
        /// Stops the service and waits until it has stopped.
        /// </summary>
        public static void Stop(string serviceName)
        {
            using var service = new ServiceController(serviceName);
            service.Stop();
            // With no timeout, this waits for as long as the service takes to stop.
            service.WaitForStatus(ServiceControllerStatus.Stopped);
        }

        public static async Task DeleteAsync(string serviceName)
        {
            await new Command().ExecFileAsync("sc.exe", $"delete {serviceName}");
        }
    }
}
