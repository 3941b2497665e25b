/*
 * Picks the largest of several bound double values for a multi-binding. It returns
 * DependencyProperty.UnsetValue when any input is not a double or when there are no inputs. As a
 * MarkupExtension, ProvideValue returns one shared static instance, so XAML can use the converter
 * inline without declaring a resource.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CSharpUtilities.Converters
{
 
    public class SelectMaxDoubleConverter: MarkupExtension, IMultiValueConverter

    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType,
                                       object parameter,
                                       System.Globalization.CultureInfo culture)
        {
            // Checking the types first means a null or non-double entry gives UnsetValue instead
            // of reaching the sort.
            for(int i = 0; i < values.Length; i++)
            {
                if (!(values[i] is double))
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            var sorted = values.OrderByDescending(s => s);
            // An empty array passes the type check, and this line catches it. For example, {2.0,
            // 5.0, 3.0} sorts with 5.0 first.
            if(sorted.Count() == 0)
            {
                return DependencyProperty.UnsetValue;
            }
            if(!(sorted.ElementAt(0) is double))
            {
                return DependencyProperty.UnsetValue;
            }
            return (double)sorted.ElementAt(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                             object parameter,
                                             System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter;
        }

        private static readonly SelectMaxDoubleConverter Converter = new SelectMaxDoubleConverter();
    }
}
