/*
 * Lists TCP connections with their owning processes in a grid, and lets the user kill a process or
 * open its folder. On load, the columns of one shared DataTable are defined and its DefaultView is
 * bound to the grid. Load and the refresh button both show the loading mask and run GetAllTcp on a
 * worker thread. GetAllTcp builds rows off the UI thread and swaps them into the table through the
 * Dispatcher, hiding the mask on success and on failure. A right-click selects the row under the
 * cursor and opens the TcpProcessMenu.
 */
using phpEnv.Library;
using phpEnvCore.Library;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using HC = HandyControl.Controls;

namespace phpEnv.Windows
{
    /// <summary>
    /// TcpProcessList.xaml 的交互逻辑
    /// </summary>
    public partial class TcpProcessList : HC.Window
    {

        /// <summary>
        /// The one table behind the grid: its schema is added once in Window_Loaded, and later
        /// scans only replace its rows.
        /// </summary>
        private readonly DataTable dataTable = new();

        public TcpProcessList()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Icon, PID and Port are typed columns holding an ImageSource and ints; the untyped
            // columns default to string.
            dataTable.Columns.Add("Icon", typeof(ImageSource));
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("PID", typeof(int));
            dataTable.Columns.Add("Address");
            dataTable.Columns.Add("Port", typeof(int));
            dataTable.Columns.Add("State");
            dataTable.Columns.Add("Path");
            loadingMask.Show();
            TcpDataGrid.ItemsSource = dataTable.DefaultView;
            // The scan runs off the UI thread so the window and the mask stay responsive while
            // connection and process details are gathered.
            Task.Run(() =>
            {
                GetAllTcp();
            });
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            loadingMask.Show();
            Task.Run(() =>
            {
                GetAllTcp();
            });
        }

        /// <summary>
        /// Runs on a worker thread. It only builds the new rows; clearing and filling the table the
        /// grid is bound to, the mask and the grid refresh go back through Dispatcher.
        /// </summary>
        private void GetAllTcp()
        {
            try
            {
                // New rows are collected in a local list rather than added here, so the table
                // bound to the grid is changed only on the UI thread.
                var rows = new List<DataRow>();
                var tcpRows = NetworkExtend.GetAllTcpConnections();
                foreach (var tcpRow in tcpRows)
                {
                    var pid = tcpRow.owningPid;
                    var newRow = dataTable.NewRow();
                    System.Drawing.Icon? ico = null;
                    ImageSource? image = null;
                    var path = ProcessExtend.GetProcessPathByPID(pid);
                    // With a null or empty path no icon is extracted, and image stays null for
                    // this row.
                    if (!string.IsNullOrEmpty(path))
                    {
                        ico = System.Drawing.Icon.ExtractAssociatedIcon(path);
                    }
                    if (ico != null)
                    {
                        // The bitmap is built on this worker thread; Freeze lets the grid use it
                        // on the UI thread. The Icon is disposed once it has been converted.
                        image = Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        image.Freeze();
                        ico.Dispose();
                    }

                    newRow["Icon"] = image;
                    var processName = ProcessExtend.GetProcessNameByPID(pid);
                    // A connection whose process name cannot be resolved is dropped, so the grid
                    // can show fewer rows than there are connections.
                    if (processName != null)
                    {
                        newRow["Name"] = processName;
                        newRow["PID"] = pid;
                        newRow["Address"] = tcpRow.LocalAddress.ToString();
                        newRow["Port"] = tcpRow.LocalPort;
                        newRow["State"] = tcpRow.state.ToString();
                        newRow["Path"] = ProcessExtend.GetProcessPathByPID(pid);

                        rows.Add(newRow);
                    }

                }
                // Invoke blocks this worker until the UI thread has cleared the table, added the
                // new rows, hidden the mask and refreshed the grid.
                Dispatcher.Invoke(() =>
                {
                    dataTable.Rows.Clear();
                    // The rows came from this table's NewRow, so they match its schema.
                    rows.ForEach(dataTable.Rows.Add);
                    loadingMask.Hide();
                    TcpDataGrid.Items.Refresh();
                });
            }
            catch (System.Exception ex)
            {
                // On any failure the mask is still hidden on the UI thread before the error is
                // shown, and the table keeps its previous rows.
                Dispatcher.Invoke(() =>
                {
                    loadingMask.Hide();
                    Library.MessageBox.Error(ex.Message);
                });
            }
        }


        /// <summary>
        /// 鼠标右键时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests the grid at the click point; only a hit on a TextBlock or Border leads on
            // to a row, and any other hit opens no menu.
            var point = e.GetPosition(sender as ItemsControl);
            var hitResultTest = VisualTreeHelper.HitTest(sender as Visual, point);
            var dependencyObject = hitResultTest.VisualHit;
            if (dependencyObject is TextBlock or Border)
            {
                // Selecting the row under the cursor makes the menu act on that row rather than on
                // an earlier selection.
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
            if (TcpDataGrid.SelectedItem == null)
            {
                return;
            }
            // The menu is looked up by key in the window's resources and opened directly.
            var contentMenu = (ContextMenu)FindResource("TcpProcessMenu");
            contentMenu.IsOpen = true;
        }

        /// <summary>
        /// Climbs the visual tree one parent at a time and returns the first ancestor of type T. It
        /// returns null when the root is reached without a match, and never tests the starting
        /// element itself.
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

        private void KillProcess(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedItem is a DataRowView because the grid is bound to the table's
                // DefaultView.
                var row = (DataRowView)TcpDataGrid.SelectedItem;
                var pid = int.Parse(row.Row["PID"].ToString());
                var name = row.Row["Name"].ToString();
                // A name that fails VerifyProcessPermission is refused with a warning before any
                // process is looked up.
                if (!ProcessExtend.VerifyProcessPermission(name))
                {
                    NotifyMessage.Warning($"“{name}”系统进程不能被杀死！");
                    return;
                }
                // If the PID no longer exists or the kill is refused, the exception ends in the
                // error box. The grid is not rescanned afterwards, so the row stays until the next
                // refresh.
                using var process = System.Diagnostics.Process.GetProcessById(pid);
                process.Kill();
            }
            catch (System.Exception ex)
            {
                Library.MessageBox.Error(ex.Message);
            }
        }

        private void OpenDirectory(object sender, RoutedEventArgs e)
        {
            try
            {
                var row = (DataRowView)TcpDataGrid.SelectedItem;
                // Path holds whatever GetProcessPathByPID returned for the row, so it can be
                // empty.
                var path = row.Row["Path"].ToString();
                if (string.IsNullOrEmpty(path))
                {
                    NotifyMessage.Warning($"无法获取此进程的目录！");
                    return;
                }
                // explorer's /Select, switch opens the containing folder with the file
                // highlighted; the path is quoted, since it may hold spaces.
                var args = "/Select,\"" + path + "\"";
                PEProcess.Start("explorer.exe", args);
            }
            catch (System.Exception ex)
            {
                Library.MessageBox.Error(ex.Message);
            }
        }

    }
}
