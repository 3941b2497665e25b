using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    /// <summary>
    ///     Converts true to Horizontal and false to Vertical. Any other value gives Horizontal.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Orientation))]
    public class BooleanToOrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            if (value is bool && !(bool)value)
            {
                return Orientation.Vertical;
            }

            return Orientation.Horizontal;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
