namespace phpEnv.Properties.Langs {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Lang {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Lang() { }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("phpEnv.Properties.Langs.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 关于 的本地化字符串。
        /// </summary>
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 访问日志 的本地化字符串。
        /// </summary>
        public static string AccessLog {
            get {
                return ResourceManager.GetString("AccessLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加 的本地化字符串。
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动Web服务进行更新 的本地化字符串。
        /// </summary>
        public static string AddWeb_RestartServer {
            get {
                return ResourceManager.GetString("AddWeb_RestartServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入host文件使其生效 的本地化字符串。
        /// </summary>
        public static string AddWeb_WriteHosts {
            get {
                return ResourceManager.GetString("AddWeb_WriteHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 管理员 的本地化字符串。
        /// </summary>
        public static string Administrator {
            get {
                return ResourceManager.GetString("Administrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请以管理员身份运行应用程序！
        ///
        ///(推荐使用&quot;start.bat&quot;脚本文件启动！) 的本地化字符串。
        /// </summary>
        public static string AdminRun {
            get {
                return ResourceManager.GetString("AdminRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高级 的本地化字符串。
        /// </summary>
        public static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 应用程序 的本地化字符串。
        /// </summary>
        public static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 应用 的本地化字符串。
        /// </summary>
        public static string AppStore {
            get {
                return ResourceManager.GetString("AppStore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置环境变量 的本地化字符串。
        /// </summary>
        public static string AutoConfigureEnvVariables {
            get {
                return ResourceManager.GetString("AutoConfigureEnvVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础 的本地化字符串。
        /// </summary>
        public static string Base {
            get {
                return ResourceManager.GetString("Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基本 的本地化字符串。
        /// </summary>
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开机启动 的本地化字符串。
        /// </summary>
        public static string BootRun {
            get {
                return ResourceManager.GetString("BootRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 浏览 的本地化字符串。
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取消 的本地化字符串。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检查TCP端口 的本地化字符串。
        /// </summary>
        public static string CheckTcpPort {
            get {
                return ResourceManager.GetString("CheckTcpPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检查更新 的本地化字符串。
        /// </summary>
        public static string CheckUpdate {
            get {
                return ResourceManager.GetString("CheckUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置 的本地化字符串。
        /// </summary>
        public static string Config {
            get {
                return ResourceManager.GetString("Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置环境变量成功！ 的本地化字符串。
        /// </summary>
        public static string ConfigEnvVarComplete {
            get {
                return ResourceManager.GetString("ConfigEnvVarComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确定 的本地化字符串。
        /// </summary>
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建 的本地化字符串。
        /// </summary>
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前 的本地化字符串。
        /// </summary>
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据库 的本地化字符串。
        /// </summary>
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 默认 的本地化字符串。
        /// </summary>
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除 的本地化字符串。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 桌面快捷方式 的本地化字符串。
        /// </summary>
        public static string DesktopShortcut {
            get {
                return ResourceManager.GetString("DesktopShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目录 的本地化字符串。
        /// </summary>
        public static string Directory {
            get {
                return ResourceManager.GetString("Directory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 域名 的本地化字符串。
        /// </summary>
        public static string DomainName {
            get {
                return ResourceManager.GetString("DomainName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 捐赠 的本地化字符串。
        /// </summary>
        public static string Donate {
            get {
                return ResourceManager.GetString("Donate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载 的本地化字符串。
        /// </summary>
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑 的本地化字符串。
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每行输入一个域名！ 的本地化字符串。
        /// </summary>
        public static string EnterOneDomainNamePerLine {
            get {
                return ResourceManager.GetString("EnterOneDomainNamePerLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 错误日志 的本地化字符串。
        /// </summary>
        public static string ErrorLog {
            get {
                return ResourceManager.GetString("ErrorLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已执行初始化MySQL数据库的命令，请启动MySQL服务后进行测试连接。
        ///
        ///root账号的默认密码为空，请使用命令行修改root账号密码。
        ///
        ///如遇连接MySQL服务报错，请尝试修复“mysql.dll”模块文件。 的本地化字符串。
        /// </summary>
        public static string Executed_PleaseTestAfterStartMySQL {
            get {
                return ResourceManager.GetString("Executed_PleaseTestAfterStartMySQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 “{0}”命令已在执行中，请稍等。
        ///
        ///如需执行其他命令，请稍等或关闭正在执行的命令。 的本地化字符串。
        /// </summary>
        public static string Executing_PleaseWait {
            get {
                return ResourceManager.GetString("Executing_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行超时 的本地化字符串。
        /// </summary>
        public static string ExecutionTimeout {
            get {
                return ResourceManager.GetString("ExecutionTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 退出 的本地化字符串。
        /// </summary>
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是否要在退出程序时停止服务？ 的本地化字符串。
        /// </summary>
        public static string ExitApp_StopServer {
            get {
                return ResourceManager.GetString("ExitApp_StopServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扩展 的本地化字符串。
        /// </summary>
        public static string Extra {
            get {
                return ResourceManager.GetString("Extra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件 的本地化字符串。
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先停止MySQL服务，再进行修改密码。
        ///
        ///如果修改密码提示未知账户或密码错误时，请检查mysql数据库中是否有相应账户。 的本地化字符串。
        /// </summary>
        public static string FirstStopMySQLServer_ThenResetPwd {
            get {
                return ResourceManager.GetString("FirstStopMySQLServer_ThenResetPwd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 帮助 的本地化字符串。
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主页 的本地化字符串。
        /// </summary>
        public static string HomePage {
            get {
                return ResourceManager.GetString("HomePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化完成，请点击关闭后，重启本程序！ 的本地化字符串。
        /// </summary>
        public static string InitComplete {
            get {
                return ResourceManager.GetString("InitComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化 的本地化字符串。
        /// </summary>
        public static string Initialize {
            get {
                return ResourceManager.GetString("Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入 的本地化字符串。
        /// </summary>
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 安装 的本地化字符串。
        /// </summary>
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 安装目录不能有空格！
        ///请移动phpEnv到其他目录，注意检查路径。 的本地化字符串。
        /// </summary>
        public static string InstallDirCannotContainSpaces {
            get {
                return ResourceManager.GetString("InstallDirCannotContainSpaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已安装的工具 的本地化字符串。
        /// </summary>
        public static string InstalledTool {
            get {
                return ResourceManager.GetString("InstalledTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束进程 的本地化字符串。
        /// </summary>
        public static string Kill {
            get {
                return ResourceManager.GetString("Kill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 语言 的本地化字符串。
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 列表 的本地化字符串。
        /// </summary>
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 日志 的本地化字符串。
        /// </summary>
        public static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主窗口 的本地化字符串。
        /// </summary>
        public static string MainWindow {
            get {
                return ResourceManager.GetString("MainWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 管理 的本地化字符串。
        /// </summary>
        public static string Manager {
            get {
                return ResourceManager.GetString("Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改 的本地化字符串。
        /// </summary>
        public static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更多配置项请参考右键菜单。 的本地化字符串。
        /// </summary>
        public static string MoreConfig_RightClickItem {
            get {
                return ResourceManager.GetString("MoreConfig_RightClickItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 的本地化字符串。
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更新成功,请重启应用程序！ 的本地化字符串。
        /// </summary>
        public static string NewVersionUpdated {
            get {
                return ResourceManager.GetString("NewVersionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通知消息样式 的本地化字符串。
        /// </summary>
        public static string NotifiyMsgStyle {
            get {
                return ResourceManager.GetString("NotifiyMsgStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前没有可用的更新！ 的本地化字符串。
        /// </summary>
        public static string NoUpdatesAvailable {
            get {
                return ResourceManager.GetString("NoUpdatesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 官方 的本地化字符串。
        /// </summary>
        public static string Official {
            get {
                return ResourceManager.GetString("Official", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开 的本地化字符串。
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是否要在打开应用程序时启动服务？ 的本地化字符串。
        /// </summary>
        public static string OpenApp_StartServer {
            get {
                return ResourceManager.GetString("OpenApp_StartServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作 的本地化字符串。
        /// </summary>
        public static string Operate {
            get {
                return ResourceManager.GetString("Operate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 其他 的本地化字符串。
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 路径 的本地化字符串。
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口 的本地化字符串。
        /// </summary>
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序和功能 的本地化字符串。
        /// </summary>
        public static string ProgramsAndFeatures {
            get {
                return ResourceManager.GetString("ProgramsAndFeatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 QQ群 的本地化字符串。
        /// </summary>
        public static string QQGroup {
            get {
                return ResourceManager.GetString("QQGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重定向 的本地化字符串。
        /// </summary>
        public static string Redirect {
            get {
                return ResourceManager.GetString("Redirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刷新 的本地化字符串。
        /// </summary>
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重置 的本地化字符串。
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重启 的本地化字符串。
        /// </summary>
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重启已启动的服务失败或者超时，请重试！ 的本地化字符串。
        /// </summary>
        public static string RestartServerFailedOrTimeout {
            get {
                return ResourceManager.GetString("RestartServerFailedOrTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重启已启动的服务成功！ 的本地化字符串。
        /// </summary>
        public static string RestartServerSuccessful {
            get {
                return ResourceManager.GetString("RestartServerSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重写 的本地化字符串。
        /// </summary>
        public static string Rewrite {
            get {
                return ResourceManager.GetString("Rewrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 根目录 的本地化字符串。
        /// </summary>
        public static string RootDirectory {
            get {
                return ResourceManager.GetString("RootDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存 的本地化字符串。
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 服务 的本地化字符串。
        /// </summary>
        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置 的本地化字符串。
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动 的本地化字符串。
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始菜单 的本地化字符串。
        /// </summary>
        public static string Start_Menu {
            get {
                return ResourceManager.GetString("Start_Menu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动服务失败或者超时，请重试！ 的本地化字符串。
        /// </summary>
        public static string StartServerFailedOrTimeout {
            get {
                return ResourceManager.GetString("StartServerFailedOrTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动服务成功！ 的本地化字符串。
        /// </summary>
        public static string StartServerSuccessful {
            get {
                return ResourceManager.GetString("StartServerSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 静态 的本地化字符串。
        /// </summary>
        public static string Static {
            get {
                return ResourceManager.GetString("Static", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止 的本地化字符串。
        /// </summary>
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止服务失败或者超时，请重试！ 的本地化字符串。
        /// </summary>
        public static string StopServerFailedOrTimeout {
            get {
                return ResourceManager.GetString("StopServerFailedOrTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止服务成功！ 的本地化字符串。
        /// </summary>
        public static string StopServerSuccessful {
            get {
                return ResourceManager.GetString("StopServerSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 提交 的本地化字符串。
        /// </summary>
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 任务 的本地化字符串。
        /// </summary>
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Tcp进程列表 的本地化字符串。
        /// </summary>
        public static string TcpProcessList {
            get {
                return ResourceManager.GetString("TcpProcessList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 终端 的本地化字符串。
        /// </summary>
        public static string Terminal {
            get {
                return ResourceManager.GetString("Terminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主题 的本地化字符串。
        /// </summary>
        public static string Theme {
            get {
                return ResourceManager.GetString("Theme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工具 的本地化字符串。
        /// </summary>
        public static string Tool {
            get {
                return ResourceManager.GetString("Tool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 卸载 的本地化字符串。
        /// </summary>
        public static string Uninstall {
            get {
                return ResourceManager.GetString("Uninstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更新通知 的本地化字符串。
        /// </summary>
        public static string UpdateNotify {
            get {
                return ResourceManager.GetString("UpdateNotify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 版本 的本地化字符串。
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查看 的本地化字符串。
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 服务器 的本地化字符串。
        /// </summary>
        public static string WebServer {
            get {
                return ResourceManager.GetString("WebServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网站 的本地化字符串。
        /// </summary>
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Windows服务 的本地化字符串。
        /// </summary>
        public static string WindowsServices {
            get {
                return ResourceManager.GetString("WindowsServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入host文件失败！ 的本地化字符串。
        /// </summary>
        public static string WriteHostsFail {
            get {
                return ResourceManager.GetString("WriteHostsFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入host文件成功！ 的本地化字符串。
        /// </summary>
        public static string WriteHostsSuccess {
            get {
                return ResourceManager.GetString("WriteHostsSuccess", resourceCulture);
            }
        }
    }
}
