using System;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    /// <summary>
    ///     Returns true unless the value is null or an empty string. A non-string object counts as not empty.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringNotNullOrEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            return !(value == null || value as string == string.Empty);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
