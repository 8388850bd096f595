using System.Diagnostics;

namespace phpEnvCore.Library
{
    public class PEProcess
    {
        /// <summary>
        /// Starts through the shell, so URLs, documents, folders, .msc and .cpl files open with
        /// their program; throws when that fails.
        /// </summary>
        public static void Start(string file, string args = "")
        {
            using var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = true });
        }
    }
}
