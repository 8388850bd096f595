/*
 * Handles the main window's menu. Each click handler opens a tool window, starts or stops one
 * server, or opens a config file, log or folder. Software management, settings and PHP extension
 * management come from GetInstance and are shown, restored and activated. The other windows are
 * created anew on each click. Per-version items read the version from the clicked MenuItem's Tag
 * and build their path from it. The static Instance and RefreshMenu let other code rebuild the
 * PHP, MySQL and custom submenus, and the same rebuild runs when the control loads.
 */
using phpEnv.Const;
using phpEnv.Library;
using System.Windows;
using System.Windows.Controls;
using phpEnv.Windows;
using phpEnv.Config;
using phpEnv.Data.Enum;
using System.IO;
using phpEnvCore.Library;
using System;
using System.Threading.Tasks;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv.UserControls.MainWindow
{
    /// <summary>
    /// Menu.xaml 的交互逻辑
    /// </summary>
    public partial class Menu : UserControl
    {
        /// <summary>
        /// Set by the constructor to the last created Menu, so static callers reach the live
        /// control through it.
        /// </summary>
        public static Menu Instance;

        public Menu()
        {
            InitializeComponent();
            Instance = this;
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshMenu();
        }

        /// <summary>
        /// Static so callers outside the control can rebuild the three dynamic submenus, for
        /// example after software is added or removed.
        /// </summary>
        public static void RefreshMenu()
        {
            PEMenu.RefreshPhpMenu();
            PEMenu.RefreshMySQLMenu();
            PEMenu.RefreshCustomMenu();
        }
        /// <summary>
        /// 打开主页
        /// </summary>
        private void HomePage(object sender, RoutedEventArgs e)
        {
            PETool.OpenHomePage();
        }

        private void SoftwareManage(object sender, RoutedEventArgs e)
        {
            // Show alone would leave a minimized instance minimized, so the state is reset to
            // Normal and the window activated before the PHP class is selected.
            SoftwareManage window = phpEnv.Windows.SoftwareManage.GetInstance();
            window.Show();
            window.WindowState = WindowState.Normal;
            window.Activate();
            window.SelectSoftwareClass(PESoftwareClassEnum.PHP);
        }

        /// <summary>
        /// 打开phpMyAdmin
        /// </summary>
        private void Open_phpMyAdmin(object sender, RoutedEventArgs e)
        {
            int webPort = ServerState.GetWebPort();
            string url = webPort == 80 ? "http://" + Config.PEConfig.Json.HomePage + "/" + AliasConst.PhpMyAdmin : $"http://{Config.PEConfig.Json.HomePage}:{webPort}/" + AliasConst.PhpMyAdmin;
            PETool.OpenUrl(url);
        }

        private void WebRootPath(object sender, RoutedEventArgs e)
        {
            PETool.OpenDirectory(PathConst.WebPath);
        }

        private void Setting(object sender, RoutedEventArgs e)
        {
            Window window = phpEnv.Windows.Setting.GetInstance();
            window.Show();
            window.WindowState = WindowState.Normal;
            window.Activate();
        }

        private void SoftwareInit(object sender, RoutedEventArgs e)
        {
            // The task is not awaited. SoftwareInitAsync catches failures of the init itself, so
            // an error there surfaces as a message box rather than an exception on this handler.
            SoftwareInitAsync();
        }

        private async Task SoftwareInitAsync()
        {
            // Initialization runs only on OK. The loading mask covers the main window while
            // InitAllAsync runs, and is hidden again when it fails, with the error shown.
            if (MessageBox.Ask("软件初始化将会初始化配置" + Environment.NewLine + "集成软件和服务的路径" + Environment.NewLine + "确定初始化吗？") == MessageBoxResult.OK)
            {
                phpEnv.MainWindow.Instance.loadingMask.Show();
                try
                {
                    await PEInit.InitAllAsync();
                    NotifyMessage.Info("软件初始化全部完成");
                }
                catch (Exception ex)
                {
                    MessageBox.Error("软件初始化失败！" + ex.Message);
                }
                // Sits after the try/catch, so the mask is hidden on both success and failure.
                phpEnv.MainWindow.Instance.loadingMask.Hide();
            }
        }

        private void CreateShortcut(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = "phpEnv";
                // The shortcut always goes to the current user's desktop as phpEnv.lnk, and any
                // error from the call is reported in the catch below.
                PEApp.CreateShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), name + ".lnk"));
                NotifyMessage.Success($"创建桌面快捷方式成功！");
            }
            catch (Exception ex)
            {
                MessageBox.Error("创建桌面快捷方式失败！" + ex.Message);
            }
        }

        private void AppExit(object sender, RoutedEventArgs e)
        {
            // AppExitAsync is started without awaiting; the main window handles the exit sequence.
            phpEnv.MainWindow.Instance.AppExitAsync();
        }

        private void ServiceManager(object sender, RoutedEventArgs e)
        {
            PEProcess.Start("services.msc");
        }

        private void IISManager(object sender, RoutedEventArgs e)
        {
            PETool.OpenIIS();
        }

        private void StartApache(object sender, RoutedEventArgs e)
        {
            // Each Start call takes a display name, the process name used to find the process, and
            // the executable path; Stop only needs the first two.
            SingleServerControl.Start("Apache", AliasConst.ApacheProcessName, PathConst.ApacheExePath);
        }

        private void StopApache(object sender, RoutedEventArgs e)
        {
            SingleServerControl.Stop("Apache", AliasConst.ApacheProcessName);
        }

        private void StartNginx(object sender, RoutedEventArgs e)
        {
            // Nginx is the only server here started with extra arguments, which come from
            // ServerCommand.GetNginxArgs.
            SingleServerControl.Start("Nginx", AliasConst.NginxProcessName, PathConst.NginxExePath, ServerCommand.GetNginxArgs());
        }

        private void StopNginx(object sender, RoutedEventArgs e)
        {
            SingleServerControl.Stop("Nginx", AliasConst.NginxProcessName);
        }

        private void StartFPM(object sender, RoutedEventArgs e)
        {
            SingleServerControl.Start("FPM", AliasConst.FpmProcessName, PathConst.FpmExePath);
        }

        private void StopFPM(object sender, RoutedEventArgs e)
        {
            SingleServerControl.Stop("FPM", AliasConst.FpmProcessName);
        }

        private void StartMySQL(object sender, RoutedEventArgs e)
        {
            // MySQL starts from the binary of the configured DefaultMySQL version, not a fixed
            // path.
            SingleServerControl.Start("MySQL", AliasConst.MySQLProcessName, MySQL.GetBinFilePath(PEConfig.Json.DefaultMySQL));
        }

        private void StopMySQL(object sender, RoutedEventArgs e)
        {
            SingleServerControl.Stop("MySQL", AliasConst.MySQLProcessName);
        }

        private void OpenPHPConf(object sender, RoutedEventArgs e)
        {
            // The Tag holds the version. For a Tag of 8.0.30 the path is PhpDirPath +
            // "php-8.0.30\php.ini", joined by plain concatenation, so PhpDirPath must end in a
            // separator.
            var version = ((MenuItem)sender).Tag;
            PETool.OpenText(PathConst.PhpDirPath + "php-" + version.ToString() + "\\php.ini");
        }

        private void OpenApacheHttpd(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.ApacheHttpdConfPath);
        }

        private void OpenApacheFcgid(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.ApacheFcgiConfPath);
        }

        private void OpenApacheListens(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.ApacheListensPath);
        }

        private void OpenApacheDefaultWebConf(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.ApacheDefaultWebPath);
        }

        private void OpenNginxConf(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.NginxConfFilePath);
        }

        private void OpenMySQLConf(object sender, RoutedEventArgs e)
        {
            var version = ((MenuItem)sender).Tag;
            // Same pattern as the PHP config: the Tag version picks the folder mysql-<version>
            // under MySQLPath, which must end in a separator.
            PETool.OpenText(PathConst.MySQLPath + "mysql-" + version.ToString() + "\\my.ini");
        }
        private void OpenApacheAccessLog(object sender, RoutedEventArgs e)
        {
            // Apache and Nginx logs come from one shared logs folder each, while MySQL logs are
            // read per version.
            PETool.OpenText(PathConst.ApacheLogsPath + "access.log");
        }
        private void OpenApacheErrorLog(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.ApacheLogsPath + "error.log");
        }

        private void OpenNginxAccessLog(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.NginxLogsPath + "access.log");
        }
        private void OpenNginxErrorLog(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.NginxLogsPath + "error.log");
        }

        private void OpenMySQLLog(object sender, RoutedEventArgs e)
        {
            var version = ((MenuItem)sender).Tag;
            // For a Tag of 8.0.30 this opens MySQLPath + "mysql-8.0.30\logs\mysql.log".
            PETool.OpenText(PathConst.MySQLPath + "mysql-" + version.ToString() + "\\logs\\mysql.log");
        }
        private void OpenPhpEnvDirectory(object sender, RoutedEventArgs e)
        {
            PETool.OpenDirectory(AppConst.ProjectPath);
        }

        private void OpenPHPDirectory(object sender, RoutedEventArgs e)
        {
            var version = ((MenuItem)sender).Tag;
            // The trailing backslash makes the version folder itself the path that is opened.
            PETool.OpenDirectory(PathConst.PhpDirPath + "php-" + version.ToString() + @"\");
        }

        private void OpenApacheDirectory(object sender, RoutedEventArgs e)
        {
            PETool.OpenDirectory(PathConst.ApachePath);
        }

        private void OpenNginxDirectory(object sender, RoutedEventArgs e)
        {
            PETool.OpenDirectory(PathConst.NginxPath);
        }

        private void OpenMySQLDirectory(object sender, RoutedEventArgs e)
        {
            var version = ((MenuItem)sender).Tag;
            PETool.OpenDirectory(PathConst.MySQLPath + "mysql-" + version.ToString() + @"\");
        }

        private void EditHosts(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.HostsPath, true);
        }

        private void TcpProcessList(object sender, RoutedEventArgs e)
        {
            // The TCP process list only opens in-process when running as administrator. Otherwise
            // it is handed to PEApp.AdminAuthRun by its window name.
            if (PEApp.IsAdmin())
            {
                TcpProcessList window = new TcpProcessList();
                window.Show();
            }
            else
            {
                PEApp.AdminAuthRun("TcpProcessList");
            }
        }

        private void OpenTelnetWindow(object sender, RoutedEventArgs e)
        {
            TcpPing window = new TcpPing();
            window.Show();
        }

        private void Appwiz(object sender, RoutedEventArgs e)
        {
            PEProcess.Start("appwiz.cpl");
        }

        private void MySQLCMD(object sender, RoutedEventArgs e)
        {
            // The whole command is wrapped in an extra pair of quotes because cmd /k strips the
            // outer quotes. The result runs "<MySQL path>bin\mysql" -uroot -p, and -p with no
            // value makes the mysql client prompt for the root password. The window stays open
            // because of /k.
            string args = "/k \"\"" + MySQL.GetPath(PEConfig.Json.DefaultMySQL) + "bin\\mysql\" -uroot -p\"";
            PEProcess.Start("cmd.exe", args);
        }

        private void MySQLPwd_Click(object sender, RoutedEventArgs e)
        {
            MySQLResetPassword window = new MySQLResetPassword();
            window.Show();
        }

        private void OfficialWebsite(object sender, RoutedEventArgs e)
        {
            PETool.OpenUrl("http://www.devstack.example");
        }

        private void QQqun(object sender, RoutedEventArgs e)
        {
            PETool.OpenUrl("http://www.devstack.example/qun.html");
        }

        private void Donate(object sender, RoutedEventArgs e)
        {
            Donate window = new Donate();
            window.Show();
        }

        private void SoftwareUpdate(object sender, RoutedEventArgs e)
        {
            PEApp.SoftwareUpdate();
        }

        private void AboutSoftware(object sender, RoutedEventArgs e)
        {
            phpEnv.Windows.About window = new phpEnv.Windows.About();
            // Owned by the main window and shown with ShowDialog, so the About window stays on top
            // and blocks the main window until it closes.
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
        }

        private void PHPExtension(object sender, RoutedEventArgs e)
        {
            // Shown, restored and activated like the other GetInstance windows.
            Window window = PHPExtensionManage.GetInstance();
            window.Show();
            window.WindowState = WindowState.Normal;
            window.Activate();
        }
    }
}
