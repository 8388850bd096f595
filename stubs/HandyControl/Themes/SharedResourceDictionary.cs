// Stand-in for HandyControl.Themes.SharedResourceDictionary: the cache of shared dictionaries,
// which phpEnv clears before it loads a new skin.
using System;
using System.Collections.Generic;
using System.Windows;

namespace HandyControl.Themes
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        public static Dictionary<Uri, ResourceDictionary> SharedDictionaries { get; } = new Dictionary<Uri, ResourceDictionary>();
    }
}
