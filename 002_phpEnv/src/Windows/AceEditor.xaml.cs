/*
 * Plain WPF window whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace phpEnv.Windows
{
    /// <summary>
    /// AceEditor.xaml 的交互逻辑
    /// </summary>
    public partial class AceEditor : Window
    {
        public AceEditor()
        {
            InitializeComponent();
        }
    }
}
