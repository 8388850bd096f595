/*
 * Wraps the Loading indicator in an overlay: Show makes it visible and starts its animation, and
 * Hide reverses both.
 */
using System.Windows;
using System.Windows.Controls;
using HC = HandyControl.Controls;

namespace phpEnv.UserControls
{
    /// <summary>
    /// LoadingMask.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingMask : UserControl
    {
        public LoadingMask()
        {
            InitializeComponent();
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
            Loading.IsRunning = true;
        }

        public void Hide()
        {
            // Hidden, not Collapsed, keeps the mask's layout space.
            Visibility = Visibility.Hidden;
            Loading.IsRunning = false;
        }

    }
}
