/*
 * Application-wide helpers for the WPF shell: checking and requesting elevation, toggling a
 * startup shortcut, checking for updates, swapping skin dictionaries, writing hosts entries,
 * restarting services and validating the install path. The update check has one required order: it
 * sets the shared AppUpdate.UpdateInfoUrl, then calls AppUpdate.InitUpdate, then CompareVersion.
 * CheckSoftwareUpdate throws on purpose when the remote version can't be read, and both of its
 * callers catch that. Most other members report failures through NotifyMessage or MessageBox
 * rather than throwing.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ShellLink;
using HandyControl.Controls;
using System.Security.Principal;
using phpEnvCore.Library;
using phpEnv.Data.Enum;
using phpEnv.UserControls.MainWindow;
using phpEnv.Config;
using System.IO;
using System.Reflection;
using phpEnv.Data.Entity;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using phpEnv.Const;
using phpEnv.Properties.Langs;
using phpEnv.Windows;
using Microsoft.Win32;

namespace phpEnv.Library
{
    class PEApp
    {
        /// <summary>
        /// 检查是否管理员模式
        /// </summary>
        public static bool IsAdmin()
        {
            // Checks the role on the current process token, so under UAC an administrator running
            // unelevated gets false.
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// 管理员运行
        /// </summary>
        public static void AdminAuthRun(string arg = "")
        {
#pragma warning disable CA1416 // 验证平台兼容性

            // The "runas" verb needs UseShellExecute and asks Windows to elevate. If the prompt is
            // declined, Start throws and the catch shows the message, and this instance keeps
            // running because Shutdown is never reached.
            try
            {
                Process p = new Process();
                // AdminRunArg always leads the argument string, followed by a space and the
                // caller's argument, so the default empty arg leaves a trailing space.
                ProcessStartInfo pi = new ProcessStartInfo
                {
                    UseShellExecute = true,
                    WorkingDirectory = Environment.CurrentDirectory,
                    FileName = AppConst.ExecutablePath,
                    Arguments = AliasConst.AdminRunArg + " " + arg,
                    Verb = "runas"
                };
                p.StartInfo = pi;
                p.Start();
                // This instance closes only after the elevated copy has been started.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                NotifyMessage.Error(ex.Message);
            }

#pragma warning restore CA1416 // 验证平台兼容性
        }

        /// <summary>
        /// 开机自动启动
        /// </summary>
        /// <param name="isAuto"></param>
        public static void SoftPowerBoot(bool isAuto)
        {
            string startupPath = AppConst.ShortcutStartupPath;

            // Enabling writes a shortcut at the startup path; disabling deletes that file, and
            // File.Delete doesn't throw when the file is already absent.
            if (isAuto)
            {
                CreateShortcut(startupPath);
            }
            else
            {
                File.Delete(startupPath);
            }
        }

        public static void CreateShortcut(string shortcutPath, string args = "")
        {
            // The shortcut targets the running executable with the given arguments and uses
            // StartupPath as its working directory.
            Shortcut shortcut = Shortcut.CreateShortcut(AppConst.ExecutablePath, args, AppConst.StartupPath);
            shortcut.WriteToFile(shortcutPath);
        }

        public static async Task<UpdateTypeEnum> CheckSoftwareUpdate(bool manualCheck)
        {
            // Both URLs carry the current version; a manual check only adds "&type=manual", giving
            // "{UpdateInfoUrl}?version={Version}&type=manual".
            if (manualCheck)
            {
                AppUpdate.UpdateInfoUrl = $"{AppConst.UpdateInfoUrl}?version={AppConst.Version}&type=manual";
            }
            else
            {
                AppUpdate.UpdateInfoUrl = $"{AppConst.UpdateInfoUrl}?version={AppConst.Version}";
            }

            // InitUpdate must run after the URL above is set. A false result becomes an exception,
            // so callers can tell a failed fetch from UpdateTypeEnum.None.
            if (!await AppUpdate.InitUpdate(PEConfig.Json.TestUpdate))
            {
                throw new Exception("获取远程版本失败！");
            }

            return AppUpdate.CompareVersion(AppConst.Version);
        }

        public static async Task SoftwareUpdateNotify()
        {
            // Every exception, including a failed fetch, is swallowed here, and a None result
            // shows nothing.
            try
            {
                UpdateTypeEnum updateResult = await CheckSoftwareUpdate(false);
                // DownloadFull and Update only produce a notice here; installing is left to the manual
                // path.
                switch (updateResult)
                {
                    case UpdateTypeEnum.DownloadFull:
                    case UpdateTypeEnum.Update:
                        NotifyMessage.Info(Lang.NewVersionUpdated);
                        return;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This is async void, so callers can't await it; every exception is caught inside, and the
        /// loading mask shown first is hidden in finally on every return path.
        /// </summary>
        public static async void SoftwareUpdate()
        {
            try
            {
                MainWindow.Instance.loadingMask.Show();
                UpdateTypeEnum updateResult = await CheckSoftwareUpdate(true);
                switch (updateResult)
                {
                    case UpdateTypeEnum.DownloadFull:
                    case UpdateTypeEnum.Update:
                        {
                            if (MessageBox.Ask(Lang.NewVersionUpdated) == MessageBoxResult.OK)
                            {
                                // The updater gets the TestUpdate flag as its only argument, as
                                // the bool text "True" or "False".
                                PEProcess.Start(AppConst.UpdateAppPath, $"{PEConfig.Json.TestUpdate}");
                            }
                        }
                        return;
                    case UpdateTypeEnum.None:
                        {
                            NotifyMessage.Info(Lang.NoUpdatesAvailable);
                        }
                        return;
                    default:
                        return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Error("检测更新失败，" + ex.Message);
                return;
            }
            finally
            {
                MainWindow.Instance.loadingMask.Hide();
            }

        }

        public static void UpdateSkin(string skin)
        {
            // The four merged dictionaries are replaced by index, so Resources must already hold
            // at least four; otherwise the index error lands in the catch. The skin goes last, at
            // index 3, because later merged dictionaries override earlier ones. A skin name maps
            // to Themes/{skin}.xaml.
            try
            {
                // 修改主题
                Application.Current.Resources.MergedDictionaries[0] = new ResourceDictionary { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/SkinDefault.xaml") };
                Application.Current.Resources.MergedDictionaries[1] = new ResourceDictionary { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/Theme.xaml") };
                Application.Current.Resources.MergedDictionaries[2] = new ResourceDictionary { Source = new Uri("Styles/StylePackage.xaml", UriKind.Relative) };
                Application.Current.Resources.MergedDictionaries[3] = new ResourceDictionary { Source = new Uri($"Themes/{skin}.xaml", UriKind.Relative) };
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }

        public static void AutoWriteHosts(string domain)
        {
            // An unelevated instance returns without writing or reporting anything, even when
            // AutoWriteHosts is on.
            if (!IsAdmin())
            {
                return;
            }
            if (PEConfig.Json.AutoWriteHosts)
            {
                if (PETool.WriteOneHosts(domain, out string err))
                {
                    NotifyMessage.Success(domain + "，" + Lang.WriteHostsSuccess);
                }
                else
                {
                    MessageBox.Error($"{domain}，{Lang.WriteHostsFail}，{err}");
                }
            }
        }

        /// <summary>
        /// 自动重启服务
        /// </summary>
        public static async Task AutoRestartAsync()
        {
            if (!PEConfig.Json.AutoRestart)
            {
                return;
            }
            // It restarts only when the web state is Run; in any other state it leaves the
            // services alone.
            if (ServerState.WebState() != ServerStateTypeEnum.Run)
            {
                return;
            }
            await ServerControl.RestartAsync();
        }

        public static void PathCheck()
        {
            string path = AppConst.ProjectPath;

            // 检查是否存在空格
            if (path.Contains(" "))
            {
                MessageBox.Error(Lang.InstallDirCannotContainSpaces, "软件初始化失败");
                Environment.Exit(0);
            }
            // 匹配中文
            string pattern = @"[\u4e00-\u9fa5]";
            if (Regex.IsMatch(path, pattern))
            {
                MessageBox.Error("安装目录不能包含中文！", "软件初始化失败");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// 打开窗体
        /// </summary>
        /// <param name="className"></param>
        public static void OpenWindow(string className)
        {
            // The name is built as "<executing assembly name>.Windows.<className>". Type.GetType
            // without an assembly qualifier searches the executing assembly, so the window type
            // must live there.
            string name = Assembly.GetExecutingAssembly().GetName().Name + ".Windows." + className;
            Type type = Type.GetType(name);
            if (type == null)
            {
                return;
            }
            // CreateInstance uses the parameterless constructor. An unknown name returns above,
            // and a type that isn't a Window is ignored; neither case shows a message.
            if (type.Assembly.CreateInstance(name) is System.Windows.Window window)
            {
                window.Show();
            }
        }
    }
}
