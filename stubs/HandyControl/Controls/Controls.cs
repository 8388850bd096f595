// Stand-in for HandyControl's small controls: LoadingCircle, Carousel, SearchBar and InfoElement.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HandyControl.Data;

namespace HandyControl.Controls
{
    /// <summary>
    /// A busy indicator, shown and animated while IsRunning.
    /// </summary>
    public class LoadingCircle : ProgressBar
    {
        public LoadingCircle()
        {
            Width = 160;
            Height = 6;
            IsRunning = true;
        }

        public bool IsRunning
        {
            get => IsIndeterminate;
            set
            {
                IsIndeterminate = value;
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// Shows its items.
    /// </summary>
    public class Carousel : ItemsControl
    {
    }

    /// <summary>
    /// A text box that raises SearchStarted with its text when Enter is pressed.
    /// </summary>
    public class SearchBar : TextBox
    {
        public event EventHandler<FunctionEventArgs<string>> SearchStarted;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                SearchStarted?.Invoke(this, new FunctionEventArgs<string>(Text));
            }
        }
    }

    /// <summary>
    /// Attached text of an input, such as its placeholder.
    /// </summary>
    public static class InfoElement
    {
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(InfoElement), new PropertyMetadata(string.Empty, OnPlaceholderChanged));

        public static string GetPlaceholder(DependencyObject element) => (string)element.GetValue(PlaceholderProperty);

        public static void SetPlaceholder(DependencyObject element, string value) => element.SetValue(PlaceholderProperty, value);

        /// <summary>
        /// The placeholder shows as the input's tooltip.
        /// </summary>
        private static void OnPlaceholderChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (element is FrameworkElement frameworkElement)
            {
                frameworkElement.ToolTip = e.NewValue;
            }
        }
    }
}
