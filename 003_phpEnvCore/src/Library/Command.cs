using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace phpEnvCore.Library
{
    /// <summary>
    /// Runs programs hidden, without the shell.
    /// </summary>
    public class Command
    {
        private readonly object errorLock = new object();
        private string error = string.Empty;

        /// <summary>
        /// Standard error of the running ExecFileAsync, growing while the process writes it.
        /// </summary>
        public string Error
        {
            get { lock (errorLock) return error; }
        }

        /// <summary>
        /// Runs the file in workingDirectory, or else in the file's own folder, and returns its
        /// standard output once it exits.
        /// </summary>
        public async Task<string> ExecFileAsync(string file, string args = "", string workingDirectory = "")
        {
            using var process = new Process
            {
                StartInfo = new ProcessStartInfo(file, args)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WorkingDirectory = string.IsNullOrEmpty(workingDirectory) ? Path.GetDirectoryName(file) : workingDirectory,
                }
            };
            process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data == null) return;
                lock (errorLock) error += e.Data + Environment.NewLine;
            };
            process.Start();
            process.BeginErrorReadLine();
            var output = await process.StandardOutput.ReadToEndAsync();
            await process.WaitForExitAsync();
            return output;
        }

        /// <summary>
        /// Starts the file hidden and does not wait; throws when it can't start.
        /// </summary>
        public static void ExecFile(string file, string args)
        {
            using var process = Process.Start(new ProcessStartInfo(file, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            });
        }
    }
}
