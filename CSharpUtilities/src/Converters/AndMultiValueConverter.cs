using System;
using System.Windows;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    /// <summary>
    ///     Logical And of boolean inputs. A null values array or any null element gives
    ///     DependencyProperty.UnsetValue. Otherwise evaluation stops at the first false; a non-boolean
    ///     element reached before that gives DependencyProperty.UnsetValue too.
    /// </summary>
    public class AndMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            return Combine(values, false);
        }

        /// <summary>
        ///     Shared with OrMultiValueConverter: the first element equal to decidingValue gives
        ///     decidingValue, and with none the result is its opposite; the null and non-boolean rules
        ///     are those above.
        /// </summary>
        internal static object Combine(object[] values, bool decidingValue)
        {
            if (values == null || Array.IndexOf(values, null) >= 0)
            {
                return DependencyProperty.UnsetValue;
            }

            for (int i = 0; i < values.Length; i++)
            {
                if (!(values[i] is bool))
                {
                    return DependencyProperty.UnsetValue;
                }

                if ((bool)values[i] == decidingValue)
                {
                    return decidingValue;
                }
            }

            return !decidingValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
