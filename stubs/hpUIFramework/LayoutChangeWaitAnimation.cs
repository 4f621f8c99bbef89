// Stand-in for the UI framework's LayoutChangeWaitAnimation (hpUIFramework): a wait indicator
// that shows while AutoShow is true and hides while it is false.
using System.Windows;
using System.Windows.Controls;

namespace hpUIFramework
{
    public class LayoutChangeWaitAnimation : ProgressBar
    {
        public static readonly DependencyProperty AutoShowProperty = DependencyProperty.Register(
            "AutoShow", typeof(bool), typeof(LayoutChangeWaitAnimation),
            new PropertyMetadata(false, (d, e) => ((UIElement)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public LayoutChangeWaitAnimation()
        {
            IsIndeterminate = true;
            Visibility = Visibility.Collapsed;
        }

        public bool AutoShow
        {
            get { return (bool)GetValue(AutoShowProperty); }
            set { SetValue(AutoShowProperty, value); }
        }
    }
}
