using System;
using System.Collections.Generic;

namespace phpEnv.Data.Entity
{
    /// <summary>
    /// Update manifest: the version, the package URL, and the files, folders and processes to clear
    /// before installing.
    /// </summary>
    internal class UpdateEntity
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public Version Version { set; get; }

        /// <summary>
        /// 更新日期
        /// </summary>
        public string Date { set; get; }

        /// <summary>
        /// 下载包地址
        /// </summary>
        public string DLFileUrl { set; get; }

        /// <summary>
        /// 旧文件（相对于根目录，网站根目录只是示例）
        /// </summary>
        public List<string> DeleteFile { set; get; }

        /// <summary>
        /// 旧目录（相对于根目录，网站根目录只是示例）
        /// </summary>
        public List<string> DeleteDir { set; get; }

        /// <summary>
        /// 停止进程（示例：php-cgi.exe、nginx.exe、FileZilla.exe等）
        /// </summary>
        public List<string> StopProcess { set; get; }

        /// <summary>
        /// 更新内容
        /// </summary>
        public List<string> UpdateContent { set; get; }


        /// <summary>
        /// 是否是测试版本
        /// </summary>
        public bool IsTest { set; get; }
    }
}
