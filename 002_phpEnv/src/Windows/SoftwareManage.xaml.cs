/*
 * Shows the software of one class, read from the JSON list at PathConst.SoftwareConfPath, with
 * each entry's icon and installed state filled in before it is bound to SoftwareList. One window
 * is shared through GetInstance, and closing it only hides it, so the same instance can be shown
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using phpEnv.Const;
using phpEnv.Data.Entity;
using phpEnv.Data.Enum;
using phpEnv.Library;

namespace phpEnv.Windows;

/// <summary>
/// SoftwareManage.xaml 的交互逻辑
/// </summary>
public partial class SoftwareManage : HandyControl.Controls.Window
{
    /// <summary>
    /// 多开实例
    /// </summary>
    private static SoftwareManage instance;

    public SoftwareManage()
    {
        InitializeComponent();
        SoftwareClass.ItemsSource = Enum.GetValues<PESoftwareClassEnum>();
    }

    /// <summary>
    /// 唯一窗口实例
    /// </summary>
    /// <returns></returns>
    public static SoftwareManage GetInstance()
    {
        // Created on first use and kept; because Window_Closing cancels every close, this instance
        // stays usable for later calls.
        if (instance == null) instance = new SoftwareManage();
        return instance;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Hiding and cancelling keeps the window alive; a closed WPF window cannot be shown again.
        Hide();
        e.Cancel = true;
    }

    /// <summary>
    /// 显示该分类的软件
    /// </summary>
    /// <param name="softwareClass"></param>
    public void SelectSoftwareClass(PESoftwareClassEnum softwareClass)
    {
        // The combo box shows the class being listed; the list is loaded here because it is
        // otherwise reloaded only when the drop-down closes.
        SoftwareClass.SelectedValue = softwareClass;
        ShowSoftwareList(softwareClass);
    }

    private void SoftwareClass_DropDownClosed(object sender, EventArgs e)
    {
        ShowSoftwareList((PESoftwareClassEnum)SoftwareClass.SelectedValue);
    }

    private void ShowSoftwareList(PESoftwareClassEnum softwareClass)
    {
        try
        {
            // The whole file is read and parsed again on each call, so changes to it show on the
            // next selection.
            var softwares = JsonConvert.DeserializeObject<List<SoftwareEntity>>(File.ReadAllText(PathConst.SoftwareConfPath))
                .Where(software => software.Type == softwareClass)
                .ToList();
            foreach (var software in softwares)
            {
                software.ImageSource = PESoftware.GetImageSourceIfExists(software.Icon);
                software.IsInstalled = PESoftware.IsInstalled(software);
            }
            SoftwareList.ItemsSource = softwares;
        }
        catch (Exception ex)
        {
            // Any failure while reading, parsing or checking entries shows this error and leaves
            // the previous list in place.
            MessageBox.Error("读取软件管理列表错误！" + Environment.NewLine + ex.Message);
        }
    }
}
