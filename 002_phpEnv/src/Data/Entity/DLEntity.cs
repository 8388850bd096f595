using System.Threading.Tasks;

namespace phpEnv.Data.Entity
{
    /// <summary>
    /// A single download row: sizes and status are display text, and Task is the download that is
    /// running.
    /// </summary>
    internal class DLEntity
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 当前大小
        /// </summary>
        public string CurrentSize { set; get; }
        /// <summary>
        /// 总大小
        /// </summary>
        public string TotalSize { set; get; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { set; get; }
        /// <summary>
        /// 相应线程
        /// </summary>
        public Task Task { set; get; }
    }
}
