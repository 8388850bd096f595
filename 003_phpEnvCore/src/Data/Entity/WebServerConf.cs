namespace phpEnvCore.Data.Entity
{
    /// <summary>
    /// 站点配置
    /// </summary>
    public class WebServerConf
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// 附加域名，以空格分隔
        /// </summary>
        public string ExtraDomain { get; set; }

        /// <summary>
        /// 网站目录
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// PHP版本号，纯静态站点为"纯静态"
        /// </summary>
        public string PHPVersion { get; set; }
    }
}
