using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using phpEnv.Config;
using phpEnv.Const;
using phpEnv.Library;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;
using HandyControl.Controls;

namespace phpEnv.Windows;

/// <summary>
/// PHPExtensionManage.xaml 的交互逻辑
/// </summary>
public partial class PHPExtensionManage : HandyControl.Controls.Window
{
    /// <summary>
    /// 多开实例
    /// </summary>
    private static PHPExtensionManage instance;

    /// <summary>
    /// 唯一窗口实例
    /// </summary>
    /// <returns></returns>
    public static PHPExtensionManage GetInstance()
    {
        // Lazily creates one shared window; Window_Closing hides it, so it is reused and
        // Window_Loaded does not run again.
        if (instance == null) instance = new PHPExtensionManage();
        return instance;
    }

    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Cancelling the close keeps the single instance usable; a closed WPF window cannot be
        // shown again.
        Hide();
        e.Cancel = true;
    }

    public PHPExtensionManage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 窗口加载后，设置控件属性
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        var phpList = PHP.GetList();
        PHPComboBox.ItemsSource = phpList;
        PHPComboBox.SelectedValue = PEConfig.Json.DefaultPHP;
        ExtItemsControl.ItemsSource = GetExtensionList();
    }

    private List<Tuple<string, bool>> GetExtensionList()
    {
        var results = new List<Tuple<string, bool>>();
        // Reads php.ini of the default PHP version, not the version chosen in the combo box; a
        // missing file throws.
        var file = PathConst.PhpDirPath + "\\php-" + PEConfig.Json.DefaultPHP + "\\php.ini";
        var content = File.ReadAllText(file);
        // Group 1 is a leading ";" marking a commented line; group 2 is the name without ".dll",
        // e.g. ";extension=curl.dll" gives ("curl", true).
        var regexPattern = @"^(;)?extension\s*=\s*([^\s;]+?)(?=\.dll|$)";
        // Multiline makes ^ and $ match at each line, so each extension line is matched on its
        // own.
        var matches = Regex.Matches(content, regexPattern, RegexOptions.Multiline);
        foreach (Match match in matches)
        {
            string extensionName = match.Groups[2].Value;
            bool isCommented = match.Groups[1].Success;
            results.Add(new Tuple<string, bool>(extensionName, isCommented));
        }
        return results;
    }

    private void PHPComboBox_DropDownClosed(object sender, EventArgs e)
    {
    }

    private void Save(object sender, RoutedEventArgs e)
    {
    }
}
