// Stand-in for HandyControl.Controls.Window: a WPF window whose background and text follow the
// skin's RegionBrush and PrimaryTextBrush.
namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
        public Window()
        {
            SetResourceReference(BackgroundProperty, "RegionBrush");
            SetResourceReference(ForegroundProperty, "PrimaryTextBrush");
        }
    }
}
