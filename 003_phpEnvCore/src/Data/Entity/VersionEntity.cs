namespace phpEnvCore.Data.Entity
{
    /// <summary>
    /// One installed version folder, for example Name "php-7.4", Version "7.4", DirName "php-7.4".
    /// </summary>
    public class VersionEntity
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 目录名
        /// </summary>
        public string DirName { get; set; }
    }

    public class PHPEntity : VersionEntity
    {
    }

    public class MySQLEntity : VersionEntity
    {
    }
}
