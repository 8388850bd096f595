/*
 * Maps a software entry to its folder and icon. GetTypePath picks the root folder for the entry's
 * type, GetSoftwarePath appends DirName, and IsInstalled checks that folder exists. Both icon
 * helpers build their path from SoftwareIconPath plus the file name.
 */
using phpEnv.Const;
using phpEnv.Data.Entity;
using phpEnv.Data.Enum;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace phpEnv.Library
{
    class PESoftware
    {
        /// <summary>
        /// No existence check is made, unlike GetImageSourceIfExists; a missing icon fails when the
        /// image loads.
        /// </summary>
        public static BitmapImage GetImageSource(string iconName)
        {
            // new Uri(string) needs an absolute path, and the name is appended directly, so
            // SoftwareIconPath has to end with a separator.
            return new BitmapImage(new Uri(PathConst.SoftwareIconPath + iconName));
        }

        public static BitmapFrame? GetImageSourceIfExists(string iconName)
        {
            string path = PathConst.SoftwareIconPath + iconName;
            if (!File.Exists(path))
            {
                return null;
            }
            // OnLoad reads the whole file when the frame is created, so the icon file isn't kept
            // open afterwards.
            return BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
        }

        /// <summary>
        /// 是否已安装
        /// </summary>
        /// <param name="software"></param>
        /// <returns></returns>
        public static bool IsInstalled(SoftwareEntity software)
        {
            if (Directory.Exists(GetSoftwarePath(software)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取软件路径
        /// </summary>
        /// <param name="software"></param>
        public static string GetSoftwarePath(SoftwareEntity software)
        {
            string rootDirPath = GetTypePath(software.Type);
            // This is plain concatenation: a Tool entry with DirName "x" gives ToolPath + "x". An
            // unknown type yields just DirName, which resolves against the current directory.
            return rootDirPath + software.DirName;
        }

        /// <summary>
        /// 获取类型路径
        /// </summary>
        /// <param name="type"></param>
        public static string GetTypePath(PESoftwareClassEnum type)
        {
            switch (type)
            {
                case PESoftwareClassEnum.Server:
                    return PathConst.ServerPath;
                case PESoftwareClassEnum.PHP:
                    return PathConst.PhpDirPath;
                case PESoftwareClassEnum.MySQL:
                    return PathConst.MySQLPath;
                case PESoftwareClassEnum.Tool:
                    return PathConst.ToolPath;
                default:
                    return string.Empty;
            }
        }

        
    }
}
