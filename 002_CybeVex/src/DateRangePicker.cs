using System.Windows.Controls;

namespace CybeVex
{
    /// <summary>
    /// The date range above the usage history list: a from and a to date.
    /// </summary>
    public class DateRangePicker : StackPanel
    {
        public DateRangePicker()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(new DatePicker());
            Children.Add(new DatePicker());
        }
    }
}
