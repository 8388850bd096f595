using phpEnv.Data.Enum;
using System;
using System.Windows.Media;

namespace phpEnv.Data.Entity
{
    /// <summary>
    /// Describes a bundled tool. IsMenu and CanDelete are stored as strings rather than bools, so
    /// consumers must parse them.
    /// </summary>
    public class SoftwareEntity
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 目录名
        /// </summary>
        public string DirName { get; set; }

        /// <summary>
        /// 进程名称
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// 启动文件名
        /// </summary>
        public string StartScript { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 分类
        /// </summary>
        public PESoftwareClassEnum Type { get; set; }

        /// <summary>
        /// 是否添加主菜单
        /// </summary>
        public string IsMenu { get; set; }

        /// <summary>
        /// 是否可以删除
        /// </summary>
        public string CanDelete { get; set; }

        /// <summary>
        /// 图标文件名
        /// </summary>
        public string Icon { get; set; }


        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource ImageSource { get; set; }


        /// <summary>
        /// 是否已经安装之后才能显示
        /// </summary>
        public bool IsInstalled { get; set; }



        /// <summary>
        /// 链接
        /// </summary>
        public string Url { get; set; }
    }
}
