using System.Windows.Controls;
using System.Windows.Media;

namespace phpEnv.UserControls.Layout
{
    /// <summary>
    /// StateGroup.xaml 的交互逻辑
    /// </summary>
    public partial class StateGroup : UserControl
    {
        /// <summary>
        /// 运行状态颜色
        /// </summary>
        public static readonly SolidColorBrush RunIconBrush = new SolidColorBrush(Color.FromRgb(0x2D, 0xB8, 0x4D));

        /// <summary>
        /// 停止状态颜色
        /// </summary>
        public static readonly SolidColorBrush StopIconBrush = new SolidColorBrush(Color.FromRgb(0xDB, 0x33, 0x40));

        /// <summary>
        /// Set by the constructor; the static flags read it, so they only work once the control
        /// exists.
        /// </summary>
        public static StateGroup Instance;

        public StateGroup()
        {
            InitializeComponent();
            Instance = this;
            WebStopFlag();
            MySQLStopFlag();
        }

        public static void WebRunFlag()
        {
            Instance.WebStateIcon.Fill = RunIconBrush;
        }

        public static void WebStopFlag()
        {
            Instance.WebStateIcon.Fill = StopIconBrush;
        }

        public static void MySQLRunFlag()
        {
            Instance.MySQLStateIcon.Fill = RunIconBrush;
        }

        public static void MySQLStopFlag()
        {
            Instance.MySQLStateIcon.Fill = StopIconBrush;
        }
    }
}
