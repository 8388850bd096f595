/*
 * Main window that lives for the whole session: closing it only hides it, and a tray icon built at
 * startup brings it back. After the first render, Init runs the startup sequence in order: path
 * check, tray icon, first-run initialisation or an update check, removal of the init marker file,
 * optional server start, opening a site passed on the command line, and the server state monitor.
 * Any exception in that sequence hides the loading mask, shows the error and shuts the application
 * down. Exiting goes through AppExitAsync, which optionally stops the servers before Shutdown. The
 * static Instance lets other code reach the window.
 */
using HandyControl.Controls;
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnv.Properties.Langs;
using phpEnv.Windows;
using phpEnvCore.Library;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Window = HandyControl.Controls.Window;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed MainWindow.
        /// </summary>
        public static MainWindow Instance { get; private set; }
        /// <summary>
        /// Created by InitialNotifyIcon during Init and null before then, hence the null check when
        /// it is disposed.
        /// </summary>
        public NotifyIcon Notify { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (PEConfig.Json.Lang != "zh-cn")
            {
                // Non-Chinese languages get a fixed width of 580.
                this.Width = 580;
            }

            if (PEApp.IsAdmin())
            {
                // App.GetWindowHandle finds a running copy by comparing the exact window title
                // against two fixed strings. This title format has to stay in step with that list,
                // or duplicate launches cannot bring this window back.
                this.Title = $"{AppConst.MainWindowTitle}（{Lang.Administrator}）";
            }
            else
            {
                this.Title = AppConst.MainWindowTitle;
            }
        }

        /// <summary>
        /// 窗体布局和模板加载呈现完成后初始化界面数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Init's Task is not awaited; its own catch block handles its failures.
            Init();
        }

        /// <summary>
        /// 初始化基础数据
        /// </summary>
        /// <returns></returns>
        private async Task Init()
        {
            try
            {

                PEApp.PathCheck();

                //初始化系统通知托盘
                InitialNotifyIcon();


                //初始化
                if (NeedInit())
                {
                    // The loading mask stays up until first-run initialisation finishes; on
                    // failure the catch below hides it.
                    loadingMask.Show();
                    PEConfig.Save();

                    // Each name is looked for as a directory under initFiles in the project path.
                    string[] initFiles = new string[] { "php", "server", "temp", "tools", "www" };
                    //如果项目目录存在初始化目录，则软移动这些目录
                    SoftMoveInitFiles(initFiles);

                    await PEInit.InitAllAsync();

                    UserControls.MainWindow.Menu.RefreshMenu();

                    if (PEConfig.Json.AutoWriteWinEnv)
                    {
                        // With AutoWriteWinEnv on, server paths are written to the Windows
                        // environment. Cmd_Click refuses to open a terminal when this setting is
                        // off.
                        PETool.SetServerPathToWinEnv();

                        NotifyMessage.Info(Lang.ConfigEnvVarComplete);

                    }

                    NotifyMessage.Info("phpEnv " + Lang.InitComplete);

                    loadingMask.Hide();


                }
                else
                {
                    if (PEConfig.Json.SoftwareUpdateNotify)
                    {
                        // The update check runs only on normal starts, never right after a
                        // first-run initialisation.
                        await PEApp.SoftwareUpdateNotify();
                    }
                }

                if (File.Exists(AppConst.InitFilePath))
                {
                    // The marker is deleted after NeedInit has read it, so the next start decides
                    // on a first run only by whether the config file exists. App.OnStartup reads
                    // this marker before this point.
                    File.Delete(AppConst.InitFilePath);
                }

                //是否开机自动启动服务
                if (PEConfig.Json.StartServerBySoft && !ServerState.IsRunByAll())
                {
                    // Servers start only when the option is on and they are not all already
                    // running.
                    ServerControl.Start();
                }



                //启动命令参数带网站域名，则打开该域名网站
                string[] commandArgs = Environment.GetCommandLineArgs();
                // args[0] is the executable path, so this needs AdminRunArg as the first real
                // argument plus a third entry. For example, [exe, AdminRunArg, site] passes site
                // to OpenWindow.
                if (commandArgs.Length >= 3 && commandArgs[1] == AliasConst.AdminRunArg)
                {
                    PEApp.OpenWindow(commandArgs[2]);
                }


                //启动Server服务状态监控
                ServerStateMonitor.Start();

            }
            catch (Exception e)
            {
                // Any failure in the startup sequence ends the whole application after the message
                // is shown.
                loadingMask.Hide();
                MessageBox.Error("初始化失败，" + e.Message);
                Application.Current.Shutdown();
            }
        }


        /// <summary>
        /// 是否需要初始化
        /// </summary>
        /// <returns>true：需要初始化，false：不需要初始化</returns>
        private bool NeedInit()
        {
            //存在.init文件
            if (File.Exists(AppConst.InitFilePath))
            {
                // Either the init marker file exists or the config file is missing; both cases
                // lead to first-run initialisation.
                return true;
            }

            //不存在配置文件
            if (!File.Exists(AppConst.ConfigFilePath))
            {
                return true;
            }



            return false;
        }

        /// <summary>
        /// 如果项目目录存在初始化目录，则软移动这些目录
        /// </summary>
        /// <param name="files"></param>
        private void SoftMoveInitFiles(string[] files)
        {
            //初始化目录路径
            string initPath = Path.Join(AppConst.ProjectPath, "initFiles");

            foreach (var filename in files)
            {
                //初始化文件或目录路径
                string initFilename = Path.Join(initPath, filename);
                // Only directories are considered; a plain file with one of these names under
                // initFiles is ignored.
                string projectFilename = Path.Join(AppConst.ProjectPath, filename);

                //如果初始化文件或目录存在，并且目录文件或目录不存在，则移动该文件或目录
                if (Directory.Exists(initFilename))
                {
                    if (!Directory.Exists(projectFilename))
                    {
                        // The bundled directory is moved only when the project path has no
                        // directory of that name yet.
                        Directory.Move(initFilename, projectFilename);
                    }
                    else
                    {
                        // An existing project directory wins: the bundled copy is deleted
                        // recursively rather than merged.
                        Directory.Delete(initFilename, true);
                    }
                }
            }

        }



        /// <summary>
        /// 初始化任务栏
        /// </summary>
        private void InitialNotifyIcon()
        {
            Notify = new NotifyIcon();

            Uri iconUri;
            //判断windows版本
            if (Environment.OSVersion.Version.Major < 10 || WindowsTheme.SystemUsesLightTheme)
            {
                // Windows versions with a major number below 10, or a light system theme, use the
                // standard icon; otherwise the white icon is used.
                iconUri = new Uri("pack://application:,,,/phpEnv.ico");
            }
            else
            {
                iconUri = new Uri("pack://application:,,,/Static/Icons/phpEnvWhite.ico");
            }

            Notify.Visibility = Visibility.Visible;
            Notify.Text = "phpEnv";
            Notify.Icon = new System.Windows.Media.Imaging.BitmapImage(iconUri);
            // FindResource throws if NotifyIconMenu is not found in the resource lookup chain.
            Notify.ContextMenu = (System.Windows.Controls.ContextMenu)FindResource("NotifyIconMenu");
            Notify.Click += Notify_Click;

            panel.Children.Add(Notify);
        }

        private void Notify_Click(object sender, RoutedEventArgs e)
        {
            ShowMainWindow(sender, e);
        }

        /// <summary>
        /// 当单击窗口的关闭按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();  //最小化系统托盘

            // Because closing is always cancelled, the close button never ends the application;
            // AppExitAsync calls Shutdown for that.
            e.Cancel = true; //取消关闭主窗体
            return;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            //关闭任务栏图标
            Notify?.Dispose();
        }

        /// <summary>
        /// 显示主窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowMainWindow(object sender, EventArgs e)
        {
            this.Show();
            // Setting Normal restores a minimised window before Activate brings it forward.
            this.WindowState = WindowState.Normal;
            this.Activate();
        }

        /// <summary>
        /// 打开phpEnv官网
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HomePage(object sender, RoutedEventArgs e)
        {
            PETool.OpenHomePage();
        }

        /// <summary>
        /// 编辑hosts文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditHosts(object sender, RoutedEventArgs e)
        {
            PETool.OpenText(PathConst.HostsPath, true);
        }

        /// <summary>
        /// 打开命令行终端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cmd_Click(object sender, RoutedEventArgs e)
        {
            if (!PEConfig.Json.AutoWriteWinEnv)
            {
                // Blocked while AutoWriteWinEnv is off, because the terminal depends on the
                // environment variables that option writes.
                MessageBox.Warning("“自动配置环境变量”已关闭，命令行终端无法正常运行！");
                return;
            }

            PETool.OpenCmdOrTerminal("", "");
        }

        /// <summary>
        /// 网站管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebsiteManage_Click(object sender, RoutedEventArgs e)
        {
            Windows.WebsiteManage.GetDefaultInstance().ShowWindow();
        }

        /// <summary>
        /// MySQLGUI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MySQLGUI_Click(object sender, RoutedEventArgs e)
        {
            PEProcess.Start(PEConfig.Json.MySQLGuiPath);
        }

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            var window = Setting.GetInstance();
            window.Show();
            window.WindowState = WindowState.Normal;
            window.Activate();
        }

        /// <summary>
        /// 退出phpEnv
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppExit(object sender, RoutedEventArgs e)
        {
            // The returned Task is not awaited here; AppExitAsync itself awaits the server stop
            // before Shutdown.
            AppExitAsync();
        }

        public async Task AppExitAsync()
        {
            if (PEConfig.Json.StopServerBySoft)
            {
                // The stop is awaited, so when StopServerBySoft is on, Shutdown waits for the
                // servers to stop.
                await ServerControl.StopAsync();
            }

            Application.Current.Shutdown();
        }

    }
}
