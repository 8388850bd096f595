/*
 * Fills the main window's menus from data. PHP and MySQL version lists become the ItemsSource of
 * their submenus, and entries from the software config JSON are built into items under the Server
 * or Tool menu. IsAddCustomMenu decides whether an entry gets an item, GetAddCustomParentMenu
 * picks the parent and GetAddCustomMenu builds it. Each clickable item stores its SoftwareEntity
 * in Tag, and the click handlers read it back to start, stop or open the program. The header text,
 * equal to the software name, is what RemoveCustomMenu matches on.
 */
using Newtonsoft.Json;
using phpEnv.Const;
using phpEnv.Data.Entity;
using phpEnv.Data.Enum;
using phpEnv.UserControls.MainWindow;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Menu = phpEnv.UserControls.MainWindow.Menu;

namespace phpEnv.Library
{
    class PEMenu
    {
        /// <summary>
        /// 刷新PHP菜单列表
        /// </summary>
        public static void RefreshPhpMenu()
        {
            try
            {
                Menu menuInstance = Menu.Instance;
                List<PHPEntity> phpList = PHP.GetList();
                // One list instance feeds both the ini and the directory submenus, so both show
                // the same versions.
                menuInstance.phpIniMenu.ItemsSource = phpList;
                menuInstance.phpDirMenu.ItemsSource = phpList;
            }
            catch (Exception ex)
            {
                MessageBox.Error("读取PHP菜单错误！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 刷新MySQL菜单列表
        /// </summary>
        public static void RefreshMySQLMenu()
        {
            try
            {
                Menu menuInstance = Menu.Instance;
                List<MySQLEntity> mySQLList = MySQL.GetVersionList();
                // The same MySQL list feeds the ini, directory and log submenus.
                menuInstance.MySQLIniMenu.ItemsSource = mySQLList;
                menuInstance.MySQLDirMenu.ItemsSource = mySQLList;
                menuInstance.MySQLLogMenu.ItemsSource = mySQLList;
            }
            catch (Exception ex)
            {
                MessageBox.Error("读取MySQL菜单错误！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 刷新自定义菜单列表
        /// </summary>
        public static void RefreshCustomMenu()
        {
            try
            {
                string content = File.ReadAllText(PathConst.SoftwareConfPath);
                List<SoftwareEntity> softwares = JsonConvert.DeserializeObject<List<SoftwareEntity>>(content);
                // Each qualifying entry's item is removed by name before being added again, so
                // repeated refreshes don't duplicate it. Software that no longer qualifies keeps
                // any item it already has.
                foreach (SoftwareEntity item in softwares)
                {
                    if (IsAddCustomMenu(item))
                    {
                        RemoveCustomMenu(item);
                        MenuItem parent = GetAddCustomParentMenu(item);
                        MenuItem menu = GetAddCustomMenu(item);
                        parent.Items.Add(menu);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception whose message contains "VisualStudio" ends the process with exit
                // code 0 instead of showing the error.
                if (ex.Message.Contains("VisualStudio")) {
                    Environment.Exit(0);
                }
                MessageBox.Error("读取软件管理列表错误！" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// 新增菜单
        /// </summary>
        /// <param name="software"></param>
        public static void AddCustomMenu(SoftwareEntity software)
        {
            // Unlike RefreshCustomMenu, this doesn't remove an existing item first, so calling it
            // twice for the same software adds a second item.
            if (!IsAddCustomMenu(software))
            {
                return;
            }

            MenuItem parent = GetAddCustomParentMenu(software);
            MenuItem menu = GetAddCustomMenu(software);
            parent.Items.Add(menu);
        }

        /// <summary>
        /// 删除菜单
        /// </summary>
        /// <param name="software"></param>
        public static void RemoveCustomMenu(SoftwareEntity software)
        {
            MenuItem parent = GetAddCustomParentMenu(software);

            if (parent == null)
            {
                return;
            }

            // Walking backwards keeps the indexes still to be visited valid after a removal. Every
            // child whose header equals the name is removed, and each child must be a MenuItem or
            // the cast throws.
            for (int i = parent.Items.Count - 1; i >= 0; i--)
            {
                MenuItem item = (MenuItem)parent.Items[i];

                if (item.Header.ToString() == software.Name)
                {
                    parent.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// 是否允许新增菜单
        /// </summary>
        /// <param name="software"></param>
        /// <returns></returns>
        public static bool IsAddCustomMenu(SoftwareEntity software)
        {
            // Only installed software, meaning software whose folder exists, can get an item.
            if (!PESoftware.IsInstalled(software))
            {
                return false;
            }
            switch (software.Type)
            {
                case PESoftwareClassEnum.Server:
                    // A server entry needs CanDelete, and a tool entry needs IsMenu, to parse as
                    // true. bool.Parse accepts "true" or "false" in any case and throws on other
                    // text, which RefreshCustomMenu's catch reports.
                    if (bool.Parse(software.CanDelete))
                    {
                        return true;
                    }
                    break;
                case PESoftwareClassEnum.Tool:
                    if (bool.Parse(software.IsMenu))
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// 获取父菜单
        /// </summary>
        /// <param name="software"></param>
        /// <returns></returns>
        public static MenuItem GetAddCustomParentMenu(SoftwareEntity software)
        {
            // Types other than Server and Tool get null. RemoveCustomMenu checks for that, and
            // AddCustomMenu never reaches it because IsAddCustomMenu already returned false.
            MenuItem menuItem = null;

            switch (software.Type)
            {
                case PESoftwareClassEnum.Server:
                    menuItem = Menu.Instance.ServerMenu;
                    break;
                case PESoftwareClassEnum.Tool:
                    menuItem = Menu.Instance.ToolMenu;
                    break;
                default:
                    break;
            }

            return menuItem;
        }

        /// <summary>
        /// 获取菜单
        /// </summary>
        /// <param name="software"></param>
        /// <returns></returns>
        public static MenuItem GetAddCustomMenu(SoftwareEntity software)
        {
            MenuItem menuItem = new MenuItem();
            switch (software.Type)
            {
                case PESoftwareClassEnum.Server:
                    // A server item is only a header with an icon; its start and stop children
                    // carry the entity in Tag.
                    menuItem.Header = software.Name;

                    MenuItem serverMenuItemStart = new MenuItem
                    {
                        Header = "启动" + software.Name + "服务",
                        Tag = software
                    };
                    serverMenuItemStart.Click += new RoutedEventHandler(StartCustomServer);
                    MenuItem serverMenuItemStop = new MenuItem
                    {
                        Header = "停止" + software.Name + "服务",
                        Tag = software
                    };
                    serverMenuItemStop.Click += new RoutedEventHandler(StopCustomServer);


                    menuItem.Icon = new Image
                    {
                        Source = PESoftware.GetImageSource(software.Icon)
                    };
                    menuItem.Items.Add(serverMenuItemStart);
                    menuItem.Items.Add(serverMenuItemStop);

                    break;
                case PESoftwareClassEnum.Tool:
                    // A tool item is clickable itself and carries the entity in its own Tag.
                    menuItem.Header = software.Name;
                    menuItem.Tag = software;
                    menuItem.Icon = new Image
                    {
                        Source = PESoftware.GetImageSource(software.Icon)
                    };
                    menuItem.Click += new RoutedEventHandler(OpenCustomTool);

                    break;
                default:
                    break;
            }

            return menuItem;
        }

        /// <summary>
        /// 菜单启动服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void StartCustomServer(object sender, RoutedEventArgs e)
        {
            SoftwareEntity data = (SoftwareEntity)((MenuItem)sender).Tag;
            string processName = data.ProcessName;
            string dirPath = PESoftware.GetSoftwarePath(data);
            // An empty StartScript falls back to the process name. ProcessName "svc" with no
            // StartScript runs "<software path>\svc", with no ".exe" added, unlike OpenCustomTool.
            string exeScript = string.IsNullOrEmpty(data.StartScript) ? processName : data.StartScript;
            string exePath = dirPath + "\\" + exeScript;
            SingleServerControl.Start(data.Name, processName, exePath);
        }

        /// <summary>
        /// 菜单停止服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void StopCustomServer(object sender, RoutedEventArgs e)
        {
            SoftwareEntity data = (SoftwareEntity)((MenuItem)sender).Tag;
            string processName = data.ProcessName;
            // Stopping is keyed by display name and process name only; no path is built.
            SingleServerControl.Stop(data.Name, processName);
        }

        /// <summary>
        /// 菜单打开软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OpenCustomTool(object sender, RoutedEventArgs e)
        {
            SoftwareEntity data = (SoftwareEntity)((MenuItem)sender).Tag;
            string processName = data.ProcessName;
            // The path is "<software path>\<ProcessName>.exe"; StartScript isn't used here.
            PETool.OpenFile(PESoftware.GetSoftwarePath(data) + "\\" + processName + ".exe");
        }
    }
}
