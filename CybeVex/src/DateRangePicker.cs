using System.Windows.Controls;

namespace CybeVex
{
    /// <summary>
    /// The place of the date range above the usage history list; nothing reads a range from it.
    /// </summary>
    public class DateRangePicker : StackPanel
    {
    }
}
