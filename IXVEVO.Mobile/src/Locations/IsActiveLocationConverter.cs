/*
 * Acts as a one-way binding converter that yields true only when the value is a string and the
 * location manager's active location compares equal to it by name; a null active location or a
 * non-string value gives false.
 */
using IXVEVO.Mobile;
using System;
using System.Windows;
using System.Windows.Data;

namespace IXVEVO.Mobile.Locations
{
	public class IsActiveLocationConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			bool result = false;
			if ( LocationManager.Instance.ActiveLocation != null && value is string &&
				LocationManager.Instance.ActiveLocation.CompareNameTo( (string)value ) == 0 )
			{
				result = true;
			}
			return result;
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
