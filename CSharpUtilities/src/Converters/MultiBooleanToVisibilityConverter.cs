using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CSharpUtilities.Converters
{
   
    /// <summary>
    ///     An IMultiValueConverter that returns Visibility based on underlying boolean types. 
    ///     Typical use case is controlling visibility of elements based on certain boolean conditions. 
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class MultiBooleanToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiBooleanToVisibilityConverter" /> class.
        /// </summary>
        public MultiBooleanToVisibilityConverter()
        {
            // The default is And, so every input must be true for the element to be visible.
            LogicalAnd = true;
        }

        #region IMultiValueConverter Members

        /// <summary>
        ///     Gets or sets a value indicating whether to to logical And or logical Or operations on bool inputs. 
        /// </summary>
        /// <value>
        ///     <c>true</c> if logical And, <c>false</c> if logical Or.
        /// </value>
        public bool LogicalAnd { get; set; }
        private Visibility ConvertBooleanToVisibility(bool aValue)
        {
            // false maps to Collapsed, not Hidden, so the element takes no layout space.
            if (!aValue)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }
        public object Convert(object[] values, Type targetType, object parameter,
                                       System.Globalization.CultureInfo culture)
        {
            // The accumulator starts at the identity for the chosen operation: true for And, false
            // for Or.
            bool retval = LogicalAnd;

            // With no elements the loop never runs. The result is then Visible for And and
            // Collapsed for Or.
            for (int i = 0; i < values.Length; i++)
            {
                // This will be called with zero elements during DesignMode
                if (!(values[i] is bool))
                {
                    return ConvertBooleanToVisibility(false);
                }

                bool value = (bool) values[i];

                if (LogicalAnd)
                {
                    // The loop returns early on the first false. Later elements, including
                    // non-booleans, are then not checked.
                    retval &= value;
                    if (!retval)
                    {
                        return ConvertBooleanToVisibility(false);
                    }
                }
                else
                {
                    // The loop returns early on the first true, mirroring the And branch.
                    retval |= value;
                    if (retval)
                    {
                        return ConvertBooleanToVisibility(true);
                    }
                }
            }

            return ConvertBooleanToVisibility(retval);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                             System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
