/*
 * Reads the running assembly's version and its file version resource; AssemblyFileVersion parses
 * that string, so a missing or non-numeric file version throws.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace phpEnv.Library
{
    class AppVersion
    {
        /// <summary>
        /// 程序集版本号
        /// </summary>
        public static Version AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// 程序集文件版本号
        /// </summary>
        public static Version AssemblyFileVersion =>
            new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
    }
}
