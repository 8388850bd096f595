/*
 * Reads the current user's Windows personalization settings to tell whether apps and the system
 * use a light or dark theme. Both flags read the registry on every access. Each returns false
 * before Windows 10 or when its value cannot be read.
 */
using phpEnv.Const;
using phpEnvCore.Config;
using System;

namespace phpEnv.Library
{
    internal class WindowsTheme
    {

        /// <summary>
        /// 当前主题模式
        /// </summary>
        public static Data.Enum.WindowsThemeTypeEnum CurrentThemeModel
        {
            get
            {
                // Maps the dark flag onto the theme enum; anything that is not dark is General.
                if (IsDarkTheme)
                {
                    return Data.Enum.WindowsThemeTypeEnum.Dark;
                }

                return Data.Enum.WindowsThemeTypeEnum.General;
            }
        }

        /// <summary>
        /// 深色主题，true表示是，false表示否
        /// </summary>
        public static bool IsDarkTheme
        {
            get
            {
                // Versions before 10 report false without consulting the registry.
                if (Environment.OSVersion.Version.Major < 10)
                {
                    return false;
                }

                try
                {
                    var register = Microsoft.Win32.Registry.CurrentUser;
                    using var key = register.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
                    // A missing key or value makes key or GetValue return null, so the call on it
                    // throws, and the catch returns false.
                    var result = key.GetValue(@"AppsUseLightTheme").ToString();
                    key.Close();
                    register.Close();

                    //1表示 浅色主题
                    if (result == "1")
                    {
                        return false;
                    }
                    else
                    {
                        //0表示 深色主题
                        return true;
                    }
                }
                catch
                {
                    // Read errors fall back to the light appearance.
                    return false;
                }
            }
        }

        /// <summary>
        /// 是否采用浅色主题，true表示是，false表示否
        /// </summary>
        public static bool SystemUsesLightTheme
        {
            get
            {
                if (Environment.OSVersion.Version.Major < 10)
                {
                    return false;
                }

                try
                {
                    var register = Microsoft.Win32.Registry.CurrentUser;
                    using var key = register.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
                    var result = key.GetValue(@"SystemUsesLightTheme").ToString();
                    key.Close();
                    register.Close();

                    //1表示 浅色主题
                    if (result == "1")
                    {
                        // Reads SystemUsesLightTheme with the opposite sense to IsDarkTheme: "1"
                        // gives true, while any other value, older Windows or a read error gives
                        // false.
                        return true;
                    }
                    else
                    {
                        //0表示 深色主题
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

    }
}
