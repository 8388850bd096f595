using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Processes of the servers, found by name or by the port they listen on.
    /// </summary>
    public class ServerProcess
    {
        /// <summary>
        /// Kills every process of that name (without ".exe") with its child tree and waits for
        /// them to end; no process of that name is not an error.
        /// </summary>
        public static async Task KillProcessAsync(string name)
        {
            foreach (var process in Process.GetProcessesByName(name))
            {
                using (process)
                {
                    try
                    {
                        process.Kill(true);
                    }
                    catch (InvalidOperationException)
                    {
                        // Already exited.
                        continue;
                    }
                    await process.WaitForExitAsync();
                }
            }
        }

        /// <summary>
        /// 端口是否有TCP监听
        /// </summary>
        public static bool IsRunByPort(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);
        }

        /// <summary>
        /// Path of the program listening on the port, or empty when there is none.
        /// </summary>
        public static string GetPathByPort(int port)
        {
            var pid = GetPidByPort(port);
            return pid == null ? string.Empty : ProcessExtend.GetProcessPathByPID(pid.Value) ?? string.Empty;
        }

        /// <summary>
        /// Name of the process listening on the port, "System" for the kernel's PID 4, or empty
        /// when there is none.
        /// </summary>
        public static string GetProcessNameByPort(int port)
        {
            var pid = GetPidByPort(port);
            if (pid == null)
            {
                return string.Empty;
            }
            return pid == 4 ? "System" : ProcessExtend.GetProcessNameByPID(pid.Value) ?? string.Empty;
        }

        /// <summary>
        /// Stops the Windows services that hold port 80: IIS, then the HTTP driver.
        /// </summary>
        public static void StopWebService()
        {
            foreach (var serviceName in new[] { "W3SVC", "HTTP" })
            {
                if (ServiceControl.IsExist(serviceName) && ServiceControl.IsRun(serviceName))
                {
                    ServiceControl.Stop(serviceName);
                }
            }
        }

        private static int? GetPidByPort(int port)
        {
            return NetworkExtend.GetAllTcpConnections()
                .Where(tcpRow => tcpRow.state == TcpState.Listen && tcpRow.LocalPort == port)
                .Select(tcpRow => (int?)tcpRow.owningPid)
                .FirstOrDefault();
        }
    }
}
