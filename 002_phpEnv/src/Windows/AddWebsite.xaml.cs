/*
 * Collects a domain, a directory, a port and a PHP version for a new site, checks them, and saves
 * the site through the Apache or Nginx helper that matches the server type of the WebsiteManage
 * the dialog was opened from. On load, the port comes from the current web port, and the PHP list
 * gains an extra static-site entry. While the directory is empty or still a "www" default, typing
 * a domain fills in "www/<domain>". On add, such "www" paths are placed under the project folder
 * and created. After a successful save, a PHP site gets an index.php probe, then the dialog
 * closes, the hosts entry is written and a restart is started.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using HandyControl.Controls;
using HandyControl.Data;
using System.IO;
using System.Net.NetworkInformation;
using Microsoft.WindowsAPICodePack.Dialogs;
using phpEnv.Data.Enum;
using phpEnv.Library;
using phpEnvCore.Data.Entity;
using phpEnvCore.Library;
using phpEnv.Const;
using phpEnv.Config;
using phpEnv.Properties.Langs;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv.Windows;

/// <summary>
/// AddWebsite.xaml 的交互逻辑
/// </summary>
public partial class AddWebsite : HandyControl.Controls.Window
{
    public WebsiteManage WebsiteManage { get; private set; }

    /// <summary>
    /// 当前窗口网站服务类型
    /// </summary>
    private readonly ServerTypeEnum serverType;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="websiteManage"></param>
    public AddWebsite(WebsiteManage websiteManage)
    {
        WebsiteManage = websiteManage;
        // Read once here, so every later step uses the server type the dialog was opened with.
        serverType = WebsiteManage.ServerType;
        InitializeComponent();
    }

    /// <summary>
    /// 窗口加载后，激活窗口、设置控件属性
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        Activate();
        ServerTitle.Text = serverType.ToString();
        WebsitePort.Text = $"{ServerState.GetWebPort()}";
        var phpList = PHP.GetList();
        // This entry's Version is the static-site marker, which Add_Click checks later so that it
        // writes no index.php for static sites.
        phpList.Add(new PHPEntity
        {
            Name = Lang.Static,
            Version = AliasConst.StaticWebsiteText
        });
        PHPComboBox.ItemsSource = phpList;
        // If the default PHP version matches no entry, nothing is selected and Add_Click rejects
        // the form.
        PHPComboBox.SelectedValue = PEConfig.Json.DefaultPHP;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        WebsiteManage.RefreshWindow();
    }

    /// <summary>
    /// 选择网站目录按钮单击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Path_Click(object sender, RoutedEventArgs e)
    {
        using var commonOpenFileDialog = new CommonOpenFileDialog() { IsFolderPicker = true };
        commonOpenFileDialog.Title = "选择网站运行目录";
        commonOpenFileDialog.InitialDirectory = AppConst.ProjectPath;
        var res = commonOpenFileDialog.ShowDialog();
        if (res == CommonFileDialogResult.Ok)
        {
            // Backslashes become forward slashes, e.g. "D:\sites\a" becomes "D:/sites/a";
            // Add_Click converts them back before it writes index.php.
            WebsitePath.Text = commonOpenFileDialog.FileName.Replace("\\", "/");
        }
        // Brings this window to the front again after the folder dialog closes.
        Activate();
    }

    /// <summary>
    /// 添加虚拟主机
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Add_Click(object sender, RoutedEventArgs e)
    {
        var domain = WebsiteDomain.Text.Trim();
        var path = WebsitePath.Text.Trim();
        var port = WebsitePort.Text.Trim();
        // SelectedValue is null when the configured default PHP matches no entry, and then the
        // PHP version has to be chosen.
        var phpVersion = PHPComboBox.SelectedValue?.ToString();
        if (string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(path) || string.IsNullOrEmpty(port) || string.IsNullOrEmpty(phpVersion))
        {
            MessageBox.Error("添加失败，域名、目录、端口、PHP版本必填！");
            return;
        }
        if (!int.TryParse(port, out int portNumber))
        {
            MessageBox.Error("添加失败，端口必须是数字！");
            return;
        }
        // The duplicate check only looks at the current server type's site list.
        if (IsExist(domain))
        {
            MessageBox.Error($"添加失败，域名在{serverType}站点列表里重复！");
            return;
        }
        // Any path that begins with "www" counts as relative to the project folder; "wwwdata"
        // counts too. For example, "www/a.test" is combined with ProjectSlashPath, and the folder
        // is created if it is missing.
        if (path.StartsWith("www"))
        {
            path = Path.Combine(AppConst.ProjectSlashPath, path);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        var entity = new WebServerConf()
        {
            Domain = domain,
            Path = path,
            Port = portNumber,
            PHPVersion = phpVersion,
            ExtraDomain = "",
        };
        //存入数据文件
        bool result = false;
        string msg = string.Empty;
        // Apache also needs its configured listening port. For any other server type, result stays
        // false and the error branch runs.
        switch (serverType)
        {
        case ServerTypeEnum.Apache:
            result = ApacheWebsite.AddServerConf(entity, PEConfig.Json.ApachePort, out msg);
            break;
        case ServerTypeEnum.Nginx:
            result = NginxWebsite.AddServerConf(entity, out msg);
            break;
        }
        if (!result)
        {
            MessageBox.Error(msg);
            return;
        }
        // Only PHP sites get a probe page, and an existing index.php is left untouched.
        if (entity.PHPVersion != AliasConst.StaticWebsiteText)
        {
            var indexPath = Path.Combine(entity.Path.Replace("/", "\\"), "index.php");
            if (!File.Exists(indexPath))
            {
                File.WriteAllText(indexPath, "<?php" + Environment.NewLine + "phpinfo();");
            }
        }
        // Closing runs Window_Closing, which refreshes the manager's list; the hosts write and
        // restart follow, and the restart is not awaited.
        this.Close();
        PEApp.AutoWriteHosts(entity.Domain);
        PEApp.AutoRestartAsync();
    }

    /// <summary>
    /// 域名输入框变化事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void WebsiteDomain_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Auto-fill applies only while the path is empty or still a "www" default, so a folder
        // picked with Path_Click is kept. Typing "a.test" gives "www/a.test".
        if (string.IsNullOrEmpty(WebsitePath.Text) || WebsitePath.Text.StartsWith("www"))
        {
            if (string.IsNullOrEmpty(WebsiteDomain.Text))
            {
                // Clearing the domain clears the generated path too.
                WebsitePath.Text = string.Empty;
                return;
            }
            WebsitePath.Text = $"www/" + WebsiteDomain.Text.Trim();
        }
    }

    /// <summary>
    /// 检查域名是否已存在
    /// </summary>
    /// <param name="domain"></param>
    /// <returns></returns>
    bool IsExist(string domain)
    {
        // Stays false for server types other than Apache and Nginx.
        bool exist = false;
        switch (serverType)
        {
        case ServerTypeEnum.Apache:
            exist = ApacheWebsite.IsExist(domain);
            break;
        case ServerTypeEnum.Nginx:
            exist = NginxWebsite.IsExist(domain);
            break;
        }
        return exist;
    }
}
