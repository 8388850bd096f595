/*
 * Starts the WPF application: it installs process-wide handlers that report unhandled UI,
 * background-thread and task exceptions through MessageBox.Error, re-skins when Windows
 * preferences change, and loads language and skin from PEConfig. Before any window opens,
 * OnStartup looks for another process with the same name. If it finds one, it hands focus to that
 * copy's main window and exits, unless the first argument is AliasConst.AdminRunArg.
 * GetWindowHandle finds that window by walking desktop windows with user32 calls and matching
 * owner process, title, class name and the app-window style. Startup and the preference-change
 * handler both use UpdateSkin, which rebuilds the merged resource dictionaries.
 */
using HandyControl.Tools;
using Microsoft.Win32;
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnv.UserControls.MainWindow;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Application = System.Windows.Application;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// GWL_EXSTYLE and WS_EX_APPWINDOW are used by IsApplicationWindow. WM_SHOWWINDOW,
        /// SW_PARENTOPENING and SW_SHOWNORMAL are sent by HandleRunningInstance to bring back an
        /// existing copy.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const uint WS_EX_APPWINDOW = 0x40000;
        private const uint WM_SHOWWINDOW = 0x0018;
        private const int SW_PARENTOPENING = 3;
        private const int SW_SHOWNORMAL = 1;
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumWindowsProc ewp, int lParam);
        /// <summary>
        /// Callback for EnumDesktopWindows: returning true continues the walk, and returning false
        /// stops it at the current window.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowTextLength(IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowText(
            IntPtr hWnd,
            System.Text.StringBuilder lpString,
            uint nMaxCount);
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool GetClassName(
            IntPtr hWnd,
            System.Text.StringBuilder lpClassName,
            int nMaxCount);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            //UI线程未捕获异常处理事件（UI主线程）
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            //非UI线程未捕获异常处理事件(例如自己创建的一个子线程)
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            //Task线程内未捕获异常处理事件
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;


            //监听Windows主题颜色变化
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;

            //验证重复运行
            string[] commandArgs = Environment.GetCommandLineArgs();

            // The duplicate-instance check runs unless the first argument after the executable
            // path equals AliasConst.AdminRunArg. For example, a start with no arguments gives
            // Length 1, so the check runs; a start as "exe AdminRunArg ..." is let through even
            // while another copy runs.
            if (commandArgs.Length < 2 || commandArgs[1] != AliasConst.AdminRunArg)
            {
                var process = RunningInstance();
                if (process != null)
                {
                    HandleRunningInstance(process);
                    // Exit(0) ends this process at once, so nothing below runs for the second
                    // copy, including language and skin setup. This also happens when
                    // HandleRunningInstance found no window to show.
                    Environment.Exit(0);
                }
            }

            //以管理员身份运行
            if (!PEApp.IsAdmin() && PEConfig.Json.AdminAuthRun)
            {
                // Reached only when the process is not elevated and AdminAuthRun is enabled in the
                // configuration.
                PEApp.AdminAuthRun("");
            }

            //中文替换英文配置
            if (File.Exists(AppConst.InitFilePath) && !PETool.IsChineseSimple())
            {
                // The init marker file marks a first run. On a system whose UI language is not
                // Simplified Chinese, the language is forced to English and saved before SetLang
                // below reads it.
                PEConfig.Json.Lang = "en";
                PEConfig.Save();
            }

            ConfigHelper.Instance.SetLang(PEConfig.Json.Lang);

            //设置皮肤
            if (PEConfig.Json.ThemeColor != ThemeColorEnum.White ||
                WindowsTheme.CurrentThemeModel != WindowsThemeTypeEnum.General)
            {
                // Skipped only for the pair White and General; any other colour or Windows theme
                // model loads its dictionaries now.
                UpdateSkin(PEConfig.Json.ThemeColor, WindowsTheme.CurrentThemeModel);
            }
        }

        /// <summary>
        /// 监听Windows主题颜色变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            //当前皮肤是white&当前系统使用暗色主题，自动切换皮肤为blue
            if (PEConfig.Json.ThemeColor == ThemeColorEnum.White &&
                WindowsTheme.CurrentThemeModel == WindowsThemeTypeEnum.Dark)
            {
                // The combo box is a UI control, so the change is marshalled to the dispatcher
                // thread. Invoke blocks until the selection has been applied, before the
                // configuration is saved below.
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        var window = phpEnv.Windows.Setting.GetInstance();  //此方法将界面的皮肤下拉框数据加载出来，以进行下面的赋值
                        UserControls.Setting.Base.Instance.ThemeColor.SelectedValue = ThemeColorEnum.Blue;
                    }));
                // Blue is persisted, so later preference changes no longer meet the White
                // condition and the colour stays.
                PEConfig.Json.ThemeColor = ThemeColorEnum.Blue;
                PEConfig.Save();
            }

            // Runs on every preference change, not only theme changes, and reapplies whatever
            // colour and theme model are current.
            UpdateSkin(PEConfig.Json.ThemeColor, WindowsTheme.CurrentThemeModel);
        }

        /// <summary>
        /// 更新软件皮肤
        /// </summary>
        /// <param name="themeColor"></param>
        /// <param name="windowsThemeModel"></param>
        public void UpdateSkin(ThemeColorEnum themeColor, WindowsThemeTypeEnum windowsThemeModel)
        {
            // Clears HandyControl's shared dictionary cache so the dictionaries added below are
            // loaded again rather than reused.
            HandyControl.Themes.SharedResourceDictionary.SharedDictionaries.Clear();

            var mergedDictionaries = Resources.MergedDictionaries;
            mergedDictionaries.Clear();
            // Order matters: for duplicate keys the dictionary added last wins. So the colour
            // theme overrides the theme model, which overrides the package styles and the
            // HandyControl defaults.
            mergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/SkinDefault.xaml") });
            mergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/Theme.xaml") });
            mergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("Styles/StylePackage.xaml", UriKind.Relative) });
            // Enum names become file names; for example, Dark with Blue loads
            // Themes/Model/Dark.xaml and then Themes/Blue.xaml. Each enum value therefore needs a
            // matching XAML file.
            mergedDictionaries.Add(new ResourceDictionary() { Source = new Uri($"Themes/Model/{windowsThemeModel}.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary() { Source = new Uri($"Themes/{themeColor}.xaml", UriKind.Relative) });
        }

        /// <summary>
        /// UI线程未捕获异常处理事件（UI主线程）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                //e.Handled :是否将异常视为已处理。    true:表示已经处理。false:表示还没有被处理，将继续执行异常的处理程序。  
                //在这里设置e.Handled = true ，表示这个异常我们这里已经处理，所有异常就不会被应用程序退出。  
                //但有些异常的设置e.Handled = true还是会推出应用程序，我们将在该异常的代码定位，修复该异常:  
                e.Handled = true;

                // GetOriginalException unwraps to the innermost exception, so the dialog shows the
                // root cause's message rather than a wrapper's.
                Exception exception = GetOriginalException(e.Exception);

                MessageBox.Error("程序UI线程异常：" + Environment.NewLine + exception.Message, null);
            }
            catch (Exception ex)
            {
                // Reached if reporting itself throws. The exception was already marked handled
                // above, so the application keeps running.
                MessageBox.Error("程序UI线程致命异常：" + Environment.NewLine + ex.Message, null);
            }
        }

        /// <summary>
        /// 非UI线程未捕获异常处理事件(例如自己创建的一个子线程)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // When IsTerminating is true the runtime ends the process after this handler returns;
            // the title only tells the user which case applies.
            string exceptionTitle = e.IsTerminating ? "程序非UI线程致命异常" : "程序非UI线程异常";

            // ExceptionObject is declared as object, so it is cast to Exception before unwrapping.
            Exception exception = GetOriginalException((Exception)e.ExceptionObject);

            MessageBox.Error(exceptionTitle + "：" + Environment.NewLine + exception.Message, null);
        }

        /// <summary>
        /// Task线程内未捕获异常处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TaskScheduler_UnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            Exception exception = GetOriginalException(e.Exception);

            MessageBox.Error("程序Task异常：" + Environment.NewLine + exception.Message, null);

            e.SetObserved(); //标记异常为"已察觉"，这样异常将不会导致进程终止
        }

        /// <summary>
        /// 获取原异常
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private Exception GetOriginalException(Exception ex)
        {
            // Follows InnerException recursively. For example, a TargetInvocationException
            // wrapping an IOException returns the IOException, and an exception with no inner
            // exception returns itself.
            if (ex.InnerException == null) return ex;
            return GetOriginalException(ex.InnerException);
        }

        /// <summary>
        /// 验证程序是否重复运行
        /// </summary>
        /// <returns></returns>
        private static Process RunningInstance()
        {
            // Matches by process name only: it returns the first other process with the same name
            // as this one, or null when this is the only one.
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    return process;
                }
            }
            return null;
        }



        /// <summary>
        /// 显示已运行程序的主窗口
        /// </summary>
        /// <param name="instance"></param>
        private static void HandleRunningInstance(Process instance)
        {
            // The title found is discarded; only the handle is needed.
            IntPtr hWnd = GetWindowHandle(instance.Id, out _);
            if (hWnd == IntPtr.Zero)
            {
                // When no matching window is found, nothing is shown and the caller still exits.
                return;
            }
            // The running copy's main window may be hidden in the tray, so it is told it is being
            // shown and restored before it is brought to the front.
            SendMessage(hWnd, WM_SHOWWINDOW, new IntPtr(1), new IntPtr(SW_PARENTOPENING));
            ShowWindowAsync(hWnd, SW_SHOWNORMAL);
            // Foreground activation is requested after the show and restore requests, so the
            // restored window is the one raised.
            SetForegroundWindow(hWnd);
        }

        /// <summary>   
        /// 是否为应用程序窗口
        /// </summary>
        /// <param name="_hWnd"></param>
        /// <returns></returns>
        private static bool IsApplicationWindow(IntPtr _hWnd)
        {
            int style = GetWindowLong(_hWnd, GWL_EXSTYLE);
            // Tests the WS_EX_APPWINDOW bit of the extended style. For example, a style of 0x40100
            // gives 0x40000 after the mask, so true; 0x100 gives 0, so false.
            return (style & WS_EX_APPWINDOW) != 0;
        }


        /// <summary>
        /// Walks the desktop's top-level windows and returns the first one owned by pid that passes
        /// the title, class and style checks, with its title in mainWindowTitle. If none match, it
        /// returns IntPtr.Zero and an empty title.
        /// </summary>
        private static IntPtr GetWindowHandle(int pid, out string mainWindowTitle)
        {
            IntPtr _hwnd = IntPtr.Zero;
            string title = "";
            EnumWindowsProc ewp = new EnumWindowsProc(
                delegate (IntPtr hWnd, int lParam)
                {
                    int id;
                    // Windows owned by other processes fall through to return true, and the walk
                    // goes on.
                    GetWindowThreadProcessId(hWnd, out id);
                    if (pid == id)
                    {
                        System.Text.StringBuilder _sbClassName = new System.Text.StringBuilder(256);
                        // The class name is read into a 256-character buffer; if that call fails,
                        // the window is skipped.
                        bool IsClass = GetClassName(hWnd, _sbClassName, 256);
                        if (IsClass)
                        {
                            // GetWindowText's count includes the terminating null, so the buffer
                            // is sized to the text length plus one.
                            System.Text.StringBuilder _sbWindowsText = new System.Text.StringBuilder((int)GetWindowTextLength(hWnd) + 1);
                            GetWindowText(hWnd, _sbWindowsText, (uint)_sbWindowsText.Capacity);

                            var strTitle = _sbWindowsText.ToString();
                            var strClass = _sbClassName.ToString();

                            // All three conditions must hold: the title equals one of the two
                            // main-window titles exactly, the class name starts with HwndWrapper,
                            // and the window has the app-window style. MainWindow builds its title
                            // to match these strings.
                            if (new List<string> { "phpEnv", "phpEnv（管理员）" }.Contains(strTitle) && strClass.StartsWith("HwndWrapper") && IsApplicationWindow(hWnd))
                            {
                                _hwnd = hWnd;
                                title = strTitle;
                                // Stores the match in the captured locals and returns false to
                                // stop the enumeration.
                                return false;
                            }
                        }
                    }

                    return true;
                }
            );
            // EnumDesktopWindows runs the callback synchronously, so _hwnd and title are final
            // when it returns.
            EnumDesktopWindows(IntPtr.Zero, ewp, 0);
            mainWindowTitle = title;
            return _hwnd;
        }

    }
}
