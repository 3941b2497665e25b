using System;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    /// <summary>
    ///     Logical Or of boolean inputs. A null values array or any null element gives
    ///     DependencyProperty.UnsetValue. Otherwise evaluation stops at the first true; a non-boolean
    ///     element reached before that gives DependencyProperty.UnsetValue too.
    /// </summary>
    public class OrMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            return AndMultiValueConverter.Combine(values, true);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
