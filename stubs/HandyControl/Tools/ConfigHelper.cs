// Stand-in for HandyControl.Tools.ConfigHelper: keeps the language of the library's own texts.
using System.Globalization;

namespace HandyControl.Tools
{
    public class ConfigHelper
    {
        public static ConfigHelper Instance { get; } = new ConfigHelper();

        /// <summary>
        /// The culture of the library's own texts.
        /// </summary>
        public CultureInfo Culture { get; private set; } = CultureInfo.CurrentUICulture;

        public void SetLang(string lang)
        {
            Culture = new CultureInfo(lang);
        }
    }
}
