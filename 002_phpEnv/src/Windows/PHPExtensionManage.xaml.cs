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

    /// <summary>
    /// Group 1 is a leading ";" marking a commented line; group 2 is the name without ".dll",
    /// e.g. ";extension=curl.dll" gives "curl", switched off. The lookahead leaves the ".dll" and
    /// a CRLF line's "\r" outside the match.
    /// </summary>
    private const string ExtensionPattern = @"^(;)?extension\s*=\s*([^\s;]+?)(?=\.dll|\r?$)";

    /// <summary>
    /// The php.ini that the list was read from, and that Save writes.
    /// </summary>
    private string phpIniPath;

    private List<ExtensionItem> GetExtensionList()
    {
        var results = new List<ExtensionItem>();
        // Reads php.ini of the version chosen in the combo box, or of the default PHP version when
        // none is chosen; a missing file throws.
        var version = PHPComboBox.SelectedValue?.ToString() ?? PEConfig.Json.DefaultPHP;
        phpIniPath = PathConst.PhpDirPath + "\\php-" + version + "\\php.ini";
        var content = File.ReadAllText(phpIniPath);
        // Multiline makes ^ and $ match at each line, so each extension line is matched on its
        // own.
        var matches = Regex.Matches(content, ExtensionPattern, RegexOptions.Multiline);
        foreach (Match match in matches)
        {
            string extensionName = match.Groups[2].Value;
            bool isCommented = match.Groups[1].Success;
            results.Add(new ExtensionItem { Name = extensionName, IsEnabled = !isCommented });
        }
        return results;
    }

    private void PHPComboBox_DropDownClosed(object sender, EventArgs e)
    {
        ExtItemsControl.ItemsSource = GetExtensionList();
    }

    /// <summary>
    /// Writes each row's state back as "extension=name" or ";extension=name"; the ".dll" after a
    /// name and every other line stay as they were.
    /// </summary>
    private void Save(object sender, RoutedEventArgs e)
    {
        try
        {
            var states = new Dictionary<string, bool>();
            foreach (var item in (List<ExtensionItem>)ExtItemsControl.ItemsSource)
            {
                states[item.Name] = item.IsEnabled;
            }
            var content = Regex.Replace(File.ReadAllText(phpIniPath), ExtensionPattern, match =>
            {
                var name = match.Groups[2].Value;
                return states.TryGetValue(name, out var enabled) ? (enabled ? "" : ";") + "extension=" + name : match.Value;
            }, RegexOptions.Multiline);
            File.WriteAllText(phpIniPath, content);
            NotifyMessage.Success("保存PHP扩展配置成功！");
        }
        catch (Exception ex)
        {
            Library.MessageBox.Error("保存PHP扩展配置失败！" + Environment.NewLine + ex.Message);
        }
    }

    /// <summary>
    /// 扩展行：勾选表示该行未被注释
    /// </summary>
    public class ExtensionItem
    {
        public string Name { get; set; }

        public bool IsEnabled { get; set; }
    }
}
