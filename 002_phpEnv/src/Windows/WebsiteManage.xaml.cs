/*
 * Manages the virtual-host sites of one web server, Apache or Nginx, in a grid with search, add,
 * delete and a context menu of per-site actions. Each server type has one lazily created window
 * kept in a static field, and closing only hides it, so the factories return the same window for a
 * type each time. The site list is rebuilt from the *.conf files in the server's vhosts folder,
 * one row per file, and is reassigned to the grid after each search, delete or refresh. A
 * right-click records the row's domain in serverName, which the menu actions use to build URLs and
 * file paths.
 */
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using HC = HandyControl.Controls;

namespace phpEnv.Windows
{
    /// <summary>
    /// WebsiteManage.xaml 的交互逻辑
    /// </summary>
    public partial class WebsiteManage : HC.Window
    {
        /// <summary>
        /// One window per server type, created on first request and then reused.
        /// </summary>
        private static WebsiteManage? apacheInstance;
        private static WebsiteManage? nginxInstance;
        /// <summary>
        /// Set by the factory methods right after construction and before the window is shown;
        /// Window_Loaded reads it to pick which vhosts to list.
        /// </summary>
        public ServerTypeEnum ServerType { get; private set; }

        /// <summary>
        /// Domain of the site that was last right-clicked or picked for deletion; the menu handlers
        /// read it instead of the selected row.
        /// </summary>
        private string? serverName;

        /// <summary>
        /// Private so that windows are made only through GetInstance or GetDefaultInstance, which
        /// also set ServerType.
        /// </summary>
        private WebsiteManage()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WebTypeName.Text = ServerType.ToString();
            WebDataGrid.ItemsSource = GetWebServers(ServerType);
        }

        /// <summary>
        /// Picks the window for the DefaultWeb server type in the config, creating it on first use
        /// as GetInstance does; any other value yields null.
        /// </summary>
        public static WebsiteManage GetDefaultInstance()
        {
            switch (Config.PEConfig.Json.DefaultWeb)
            {
                case ServerTypeEnum.Apache:
                    if (apacheInstance == null)
                    {
                        apacheInstance = new();
                        apacheInstance.ServerType = ServerTypeEnum.Apache;
                    }

                    return apacheInstance;
                case ServerTypeEnum.Nginx:
                    if (nginxInstance == null)
                    {
                        nginxInstance = new();
                        nginxInstance.ServerType = ServerTypeEnum.Nginx;
                    }

                    return nginxInstance;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the single window for the given type, creating and tagging it the first time; it
        /// returns null for any type other than Apache or Nginx.
        /// </summary>
        public static WebsiteManage? GetInstance(ServerTypeEnum serverType)
        {
            switch (serverType)
            {
                case ServerTypeEnum.Apache:
                    if (apacheInstance == null)
                    {
                        apacheInstance = new();
                        apacheInstance.ServerType = ServerTypeEnum.Apache;
                    }

                    return apacheInstance;
                case ServerTypeEnum.Nginx:
                    if (nginxInstance == null)
                    {
                        nginxInstance = new();
                        nginxInstance.ServerType = ServerTypeEnum.Nginx;
                    }

                    return nginxInstance;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dispatches to the reader for the server type. Both readers work the same way and differ
        /// only in folder, website class and fallback port; an empty keyword lists every site.
        /// </summary>
        private static List<WebServerConf>? GetWebServers(ServerTypeEnum serverType, string keyword = "")
        {
            switch (serverType)
            {
                case ServerTypeEnum.Apache:
                    return GetApacheWebServers(keyword);
                case ServerTypeEnum.Nginx:
                    return GetNginxWebServers(keyword);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 隐藏窗口，而不是关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive; a closed WPF window cannot be
            // shown again, and the static instance is reused by ShowWindow.
            Hide();
            e.Cancel = true;
        }

        private static List<WebServerConf>? GetApacheWebServers(string keyword)
        {
            try
            {
                var confDir = PathConst.ApacheVhostsPath;
                // Only *.conf files directly in the vhosts folder are read; a missing folder
                // throws, which ends in the error box and a null list.
                var confFiles = Directory.GetFiles(confDir, "*.conf");
                var webServers = new List<WebServerConf>();
                foreach (var confFile in confFiles)
                {
                    // The file name without .conf is taken as the domain, so each site's conf file
                    // is named after it.
                    var domain = Path.GetFileNameWithoutExtension(confFile);
                    // A blank keyword keeps every file; otherwise the test is a case-sensitive
                    // substring match, so "dev" matches "mydev.test" but not "Dev.test".
                    if (string.IsNullOrWhiteSpace(keyword) || domain.Contains(keyword))
                    {
                        var webServer = new WebServerConf()
                        {
                            Domain = domain,
                        };
                        var webSite = new ApacheWebsite(webServer.Domain);
                        var tmpPort = webSite.GetPort();
                        // When the site's conf yields no port, the configured ApachePort is shown
                        // instead.
                        webServer.Port = tmpPort.HasValue ? tmpPort.Value : Config.PEConfig.Json.ApachePort;
                        webServer.Path = webSite.GetPath();
                        var tmpPhpVersion = webSite.GetPhpVersion();
                        // A site with no PHP version is labelled with the static-site text.
                        webServer.PHPVersion = string.IsNullOrEmpty(tmpPhpVersion) ? AliasConst.StaticWebsiteText : tmpPhpVersion;
                        webServers.Add(webServer);
                    }
                }
                return webServers;
            }
            catch (Exception ex)
            {
                // Any read error shows a box and returns null, which leaves the grid with no rows.
                Library.MessageBox.Error("读取Apache站点配置文件出错，" + ex.Message);
                return null;
            }
        }

        private static List<WebServerConf>? GetNginxWebServers(string keyword)
        {
            try
            {
                var confDir = PathConst.NginxVhostsPath;
                var confFiles = Directory.GetFiles(confDir, "*.conf");
                var webServers = new List<WebServerConf>();
                foreach (var confFile in confFiles)
                {
                    var domain = Path.GetFileNameWithoutExtension(confFile);
                    if (string.IsNullOrWhiteSpace(keyword) || domain.Contains(keyword))
                    {
                        var webServer = new WebServerConf()
                        {
                            Domain = domain,
                        };
                        var webSite = new NginxWebsite(webServer.Domain);
                        var tmpPort = webSite.GetPort();
                        // Same rules as the Apache reader, with the Nginx folder, NginxWebsite and
                        // NginxPort as the fallback.
                        webServer.Port = tmpPort.HasValue ? tmpPort.Value : Config.PEConfig.Json.NginxPort;
                        webServer.Path = webSite.GetPath();
                        var tmpPhpVersion = webSite.GetPhpVersion();
                        webServer.PHPVersion = string.IsNullOrEmpty(tmpPhpVersion) ? AliasConst.StaticWebsiteText : tmpPhpVersion;
                        webServers.Add(webServer);
                    }
                }
                return webServers;
            }
            catch (Exception ex)
            {
                Library.MessageBox.Error("读取Nginx站点配置文件出错，" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 鼠标右键时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(sender as ItemsControl);
            var hitResultTest = VisualTreeHelper.HitTest(sender as Visual, point);
            var dependencyObject = hitResultTest.VisualHit;
            // Only a TextBlock or Border under the cursor selects its DataGridRow; a click
            // anywhere else opens no menu.
            if (dependencyObject is TextBlock or Border)
            {
                DataGridRow? dataGridRow = GetParentObject<DataGridRow>(dependencyObject);
                if (dataGridRow == null)
                {
                    return;
                }
                dataGridRow.Focus();
                dataGridRow.IsSelected = true;
            }
            else
            {
                return;
            }
            if (WebDataGrid.SelectedItem == null)
            {
                return;
            }
            // The clicked row's domain is stored before the menu opens, because the menu handlers
            // build their targets from serverName.
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            serverName = data.Domain;
            var contentMenu = (ContextMenu)FindResource("WebsiteManageMenu");
            contentMenu.IsOpen = true;
        }

        /// <summary>
        /// Returns the nearest visual ancestor of type T above obj, or null if there is none.
        /// </summary>
        private static T? GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject parentDependencyObject = VisualTreeHelper.GetParent(obj);
            while (parentDependencyObject != null)
            {
                if (parentDependencyObject is T parent)
                {
                    return parent;
                }
                else
                {
                    parentDependencyObject = VisualTreeHelper.GetParent(parentDependencyObject);
                }
            }
            return default;
        }

        /// <summary>
        /// Opens the settings dialog for the recorded site modally, using the dialog class that
        /// matches this window's server type.
        /// </summary>
        private void Setting(object sender, RoutedEventArgs e)
        {
            switch (ServerType)
            {
                case ServerTypeEnum.Apache:
                    new ApacheWebsiteSetting(serverName).ShowDialog();
                    break;
                case ServerTypeEnum.Nginx:
                    new NginxWebsiteSetting(serverName).ShowDialog();
                    break;
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // GetInstance returns the stored window for ServerType, so AddWebsite is handed this
            // same window.
            new AddWebsite(GetInstance(ServerType)).ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (WebDataGrid.SelectedItem == null)
            {
                NotifyMessage.Warning($"请选中你要删除的站点！");
                return;
            }
            // A row chosen with a plain left-click counts too, and its domain replaces serverName.
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            serverName = data.Domain;
            // The site is deleted only when Ask returns OK; the Delete methods report failure
            // through their bool result and the out message.
            if (Library.MessageBox.Ask("确定要删除" + serverName + "吗？") == MessageBoxResult.OK)
            {
                var res = false;
                var msg = string.Empty;
                switch (ServerType)
                {
                    case ServerTypeEnum.Apache:
                        res = ApacheWebsite.Delete(serverName, out msg);
                        break;
                    case ServerTypeEnum.Nginx:
                        res = NginxWebsite.Delete(serverName, out msg);
                        break;
                }
                // After a failed delete the list is not reloaded.
                if (!res)
                {
                    Library.MessageBox.Error(msg);
                    return;
                }
            }
            // Reached after a successful delete or a declined prompt; in both cases the list is
            // read again from disk.
            WebDataGrid.ItemsSource = GetWebServers(ServerType);
        }

        /// <summary>
        /// 刷新表格数据
        /// </summary>
        public void RefreshWindow()
        {
            WebDataGrid.ItemsSource = GetWebServers(ServerType);
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        public void ShowWindow()
        {
            // Show alone does not restore a minimized window, so the state is reset after it is
            // activated.
            Show();
            Activate();
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }
        }

        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void HideWindow()
        {
            // Minimizes rather than calling Hide; ShowWindow brings it back.
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void BrowseWebsite(object sender, RoutedEventArgs e)
        {
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            // Port 80 is left out of the URL, and any other port is appended, so 8080 gives the
            // host followed by ":8080". The host comes from serverName and the port from the
            // selected row, which the right-click made the same site.
            PETool.OpenUrl(data.Port == 80 ? "http://" + serverName : $"http://{serverName}:{data.Port}");
        }

        private void OpenPhpMyAdmin(object sender, RoutedEventArgs e)
        {
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            // Same port rule as BrowseWebsite, with the phpMyAdmin alias added as the URL path.
            PETool.OpenUrl(data.Port == 80 ? "http://" + serverName + "/" + AliasConst.PhpMyAdmin : $"http://{serverName}:{data.Port}/{AliasConst.PhpMyAdmin}");
        }

        private void OpenPath(object sender, RoutedEventArgs e)
        {
            var data = (WebServerConf)WebDataGrid.SelectedItem;

            // Forward slashes in the site path are turned into backslashes for the Windows folder
            // path.
            PETool.OpenDirectory(data.Path.Replace("/", "\\"));
        }

        private void OpenAccessLog(object sender, RoutedEventArgs e)
        {
            switch (ServerType)
            {
                case ServerTypeEnum.Apache:
                    // The log name is the domain plus ".access.log", appended directly to the logs
                    // folder constant, so that constant must end with a separator.
                    PETool.OpenText(PathConst.ApacheLogsPath + serverName + ".access.log");
                    break;
                case ServerTypeEnum.Nginx:
                    PETool.OpenText(PathConst.NginxLogsPath + serverName + ".access.log");
                    break;
            }
        }

        private void OpenErrorLog(object sender, RoutedEventArgs e)
        {
            switch (ServerType)
            {
                case ServerTypeEnum.Apache:
                    PETool.OpenText(PathConst.ApacheLogsPath + serverName + ".error.log");
                    break;
                case ServerTypeEnum.Nginx:
                    PETool.OpenText(PathConst.NginxLogsPath + serverName + ".error.log");
                    break;
            }
        }

        private void OpenConf(object sender, RoutedEventArgs e)
        {
            switch (ServerType)
            {
                case ServerTypeEnum.Apache:
                    // This is the same conf file the site list was read from: the vhosts folder
                    // path followed by the domain and ".conf".
                    PETool.OpenText(PathConst.ApacheVhostsPath + serverName + ".conf");
                    break;
                case ServerTypeEnum.Nginx:
                    PETool.OpenText(PathConst.NginxVhostsPath + serverName + ".conf");
                    break;
            }
        }

        private void EditIndex(object sender, RoutedEventArgs e)
        {
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            // Targets index.php at the site root, built from the path with backslashes.
            var indexPath = Path.Combine(data.Path.Replace("/", "\\"), "index.php");
            PETool.OpenText(indexPath);
        }

        private void SearchBar_SearchStarted(object sender, HandyControl.Data.FunctionEventArgs<string> e)
        {
            // Search reuses the reader with the bar's text as the keyword; an empty bar lists all
            // sites again.
            WebDataGrid.ItemsSource = GetWebServers(this.ServerType, SearchBarDomain.Text);
        }

        private void OpenCmdOrTerminal(object sender, RoutedEventArgs e)
        {
            var data = (WebServerConf)WebDataGrid.SelectedItem;
            // Passes the row's PHP version, which is the static-site label for sites without one,
            // together with the site folder in backslash form.
            PETool.OpenCmdOrTerminal(data.PHPVersion, data.Path.Replace("/", "\\"));
        }
    }
}
