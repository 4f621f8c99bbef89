using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;

namespace IXVEVO.Mobile.Converters
{
    /// <summary>
    /// XAML converter that shows a resource string named in the markup by its full path
    /// ("Namespace.Class.Property", a static string property), formatted with the bound values
    /// ({0}, {1}, ...). A path that names no such property shows its last part.
    /// </summary>
    public class EncodedString : MarkupExtension, IMultiValueConverter
    {
        private readonly string _path;

        public EncodedString(string path)
        {
            _path = path.Trim();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int dot = _path.LastIndexOf('.');
            string text = _path.Substring(dot + 1);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = dot > 0 ? assembly.GetType(_path.Substring(0, dot)) : null;
                PropertyInfo property = type == null ? null : type.GetProperty(text, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (property != null && property.PropertyType == typeof(string))
                {
                    return String.Format(culture, (string)property.GetValue(null, null) ?? String.Empty, values);
                }
            }
            return text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
