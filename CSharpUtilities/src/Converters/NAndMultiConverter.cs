using System;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    /// <summary>
    ///     The negated AndMultiValueConverter: same null and UnsetValue rules, an UnsetValue result is passed on unchanged.
    /// </summary>
    public class NAndMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            object result = AndConverter.Convert(values, targetType, parameter, culture);
            if (result is bool)
            {
                return !(bool)result;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static readonly AndMultiValueConverter AndConverter = new AndMultiValueConverter();
    }
}
