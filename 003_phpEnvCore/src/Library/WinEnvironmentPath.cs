using System;
using System.Collections.Generic;
using System.Linq;

namespace phpEnvCore.Library
{
    /// <summary>
    /// The user's Path environment variable.
    /// </summary>
    public class WinEnvironmentPath
    {
        /// <summary>
        /// The user's Path entries, or null when they can't be read.
        /// </summary>
        public static List<string> GetList()
        {
            try
            {
                return Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.User)?
                    .Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch
            {
                return null;
            }
        }

        public static void Set(string value)
        {
            Environment.SetEnvironmentVariable("Path", value, EnvironmentVariableTarget.User);
        }
    }
}
