/*
 * Adds and removes Explorer context-menu entries for folders and folder backgrounds under
 * HKEY_CLASSES_ROOT, and tests whether a subkey exists. Each entry is a subkey named menuName
 * under a shell key. That subkey holds the display text as its default value, an Icon value, and a
 * command subkey whose default value is the program line to run. Failures are shown as error
 * dialogs instead of being thrown.
 */
using Microsoft.Win32;
using phpEnv.UserControls.MainWindow;
using System;

namespace phpEnv.Library
{
    internal class Regedit
    {
        #region 是否存在
        //检查某个name是否存在注册表中
        public static bool IsExist(RegistryKey registryKey, string name)
        {
            // The key passed in is closed on both the success and the failure path, so the caller
            // cannot use it after this call. The opened subkey is disposed by the using
            // declaration.
            try
            {
                using var subKey = registryKey.OpenSubKey(name);

                registryKey.Close();

                // A null result from OpenSubKey means the subkey does not exist.
                if (subKey != null)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                // Any exception, such as denied access, also counts as not existing.
                registryKey.Close();
                return false;
            }
        }
        #endregion

        #region 添加和删除文件夹右键菜单
        /// <summary>
        /// 添加文件夹右键菜单
        /// </summary>
        /// <param name="menuName">笔菜单名之前不能使用空格等特殊符号</param>
        /// <param name="displayName">显示的名称</param>
        ///<param name="pathAndArg">执行的程序路径和参数,例如: "C:\Windows\System32\curl.exe"</param>
        ///<param name="iconPath">图标所在的路径；例如："C://Windows//System32//curl.exe" ，可为""</param>
        public static void AddDirectoryContextMenu(string menuName, string displayName, string pathAndArg, string iconPath = "")
        {
            try
            {
                // Opened writable because the menu subkey is created beneath it.
                var shell = Registry.ClassesRoot.OpenSubKey(@"Directory\shell",true);
                
                if (shell  == null)
                {
                    // When Directory\shell is missing, it is created under Directory.
                    using var directory = Registry.ClassesRoot.OpenSubKey(@"Directory", true);
                    shell = directory.CreateSubKey(@"shell");
                }

                // CreateSubKey opens the subkey if it already exists, so calling again overwrites
                // the entry's text, icon and command.
                RegistryKey key = shell.CreateSubKey(menuName);
                key.SetValue("", displayName);//显示的文字
                //如果 command的Value设置为 %1 表示传入的是鼠标按的文件夹的路径, %V是传入鼠标右键所在的路径, 如果要鼠标右键没点击到文件夹也能传入该文件夹路径到参数,请的value设置为%V
                key.SetValue("Icon", iconPath);//显示的图标
                RegistryKey command = key.CreateSubKey("command");
                command.SetValue("", pathAndArg);//要执行的程序路径及参数,%V代表传入当前文件夹路径。 "" 是默认值。
                command.Close();
                key.Close();
                shell.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }

        /// <summary>
        /// 右键删除文件夹右键菜单
        /// </summary>
        /// <param name="menuName">右键菜单名</param>
        public static void DeleteDirectoryContextMenu(string menuName)
        {
            try
            {
                using RegistryKey shell =  Registry.ClassesRoot.OpenSubKey(@"Directory\shell", true);
                if (shell == null)
                {
                    return;
                }

                // DeleteSubKeyTree throws when menuName is absent, so removing a missing entry
                // ends in the error dialog.
                shell.DeleteSubKeyTree(menuName);
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }
        #endregion

        #region 添加和删除背景右键菜单
        /// <summary>
        /// 添加背景右键菜单
        /// </summary>                  
        /// <param name="menuName">右键菜单名称</param>
        /// <param name="displayName">显示的名称</param>
        /// <param name="pathAndArg">要执行的程序路径及参数,例如: "C:\Windows\System32\curl.exe"</param>
        /// <param name="iconPath">菜单图标的路径</param>
        public static void AddBackgroundContextMenu(string menuName, string displayName, string pathAndArg, string iconPath = "")
        {
            try
            {
                RegistryKey shell =  Registry.ClassesRoot.OpenSubKey(@"Directory\Background\shell", true);
                // Unlike the folder menu, a missing Background\shell key is reported as an error
                // and not created.
                if (shell == null)
                {
                    MessageBox.Error($"注册表添加失败，HKEY_CLASSES_ROOT\\Directory\\Background\\shell 丢失！");

                    return;
                }

                RegistryKey key = shell.CreateSubKey(menuName);
                key.SetValue("", displayName);//显示的文字
                //如果 command的Value设置为 %1 表示传入的是鼠标按的文件夹的路径, %V是传入鼠标右键所在的路径, 如果要鼠标右键没点击到文件夹也能传入该文件夹路径到参数,请的value设置为%V
                key.SetValue("Icon", iconPath);//显示的图标
                RegistryKey command = key.CreateSubKey("command");
                command.SetValue("", pathAndArg);//要执行的程序路径及参数,%V代表传入当前文件夹路径。 "" 是默认值。
                command.Close();
                key.Close();
                shell.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }

        public static void DeleteBackgroundContextMenu(string menuName)
        {
            try
            {
                using RegistryKey shell = Registry.ClassesRoot.OpenSubKey(@"Directory\Background\shell", true);
                if (shell == null)
                {
                    return;
                }

                // As with the folder menu, deleting an entry that does not exist throws and is
                // shown as an error.
                shell.DeleteSubKeyTree(menuName);
            }
            catch (Exception ex)
            {
                MessageBox.Error(ex.Message);
            }
        }

        #endregion
    }
}
