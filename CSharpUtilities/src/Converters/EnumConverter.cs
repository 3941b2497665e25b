using System;
using System.Windows;
using System.Windows.Data;

namespace CSharpUtilities.Converters
{
    #region EnumConversion documentation

    /// <summary>
    ///     Converter to convert enum values to and from strings by using a resource dictionary look-up.
    /// </summary>
    /// <example>
    ///     The received 'value' must be a string. The returned value will be either a property of an enum type or 'null'.
    /// </example>
    /// <remarks>
    ///     <para>
    ///         During instantiation you must specify the IN/OUT enum type (object). We suggest to use the <Type/> tag within an
    ///         <object.resources /> of an <UserControl/>. E.g.:
    ///         <code>&lt;Type="{x:Type YourNamespace:YourEnum}" x:Key="YourKey"/&gt;</code>
    ///     </para>
    ///     <para>
    ///         Place a resource dictionary containing a definition for the enum type in
    ///         your project's resources folder. Set the Build Action to Resource. The Key
    ///         must be the fully qualified name of the enum type (e.g. in C#: typeof(YourEnum).FullName, in XAML the Key must
    ///         be
    ///         set manually). The Value is a comma separated string of all possible enum values (e.g. "Value1,Value2,Value3").
    ///     </para>
    ///     <para>
    ///         If an enum is applied to more than one class (e.g. in more than one namespace), use a converter for each class
    ///         to prevent destroying the translation.
    ///     </para>
    /// </remarks>
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumConverter : IValueConverter
    {
        /// <summary>
        /// The cache is filled lazily from the dictionary on first read of AvailableValues. It can
        /// also be set directly.
        /// </summary>
        private string[] mAvailableValues;

        /// <summary>
        ///     Gets or sets the enum type for conversion.
        /// </summary>
        public Type EnumType { get; set; }

        /// <summary>
        ///     Gets or sets the resource dictionary to load the string representations from.
        /// </summary>
        public ResourceDictionary ReferenceDictionary
        {
            get => mReferenceDictionary;
            set
            {
                if (value == mReferenceDictionary)
                {
                    return;
                }

                // The strings are loaded again from the new dictionary.
                mReferenceDictionary = value;
                mAvailableValues = null;
            }
        }

        #region IValueConverter Members

        /// <summary>
        ///     Converts the given enum value to a string by using the reference dictionary.
        /// </summary>
        /// <param name="value">The enum value that should be converted.</param>
        /// <param name="targetType">Not used. Set always to typeof(string).</param>
        /// <param name="parameter">Not used. Set always to null.</param>
        /// <param name="culture">See <see cref="IValueConverter.Convert" />.</param>
        /// <returns>
        ///     In case of an error the return value will be DependencyProperty.UnsetValue. In all cases where the 'value'-input
        ///     variable wasn't null, you should check for this.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This returns UnsetValue while the type or the values are not known yet. The values are
            // either set directly or loaded from the dictionary, which throws if the key is absent.
            if (null == EnumType || null == AvailableValues)
            {
                return DependencyProperty.UnsetValue;
            }

            Array enumValues = Enum.GetValues(EnumType);
            // Strings are matched to enum values by position. The n-th comma-separated entry
            // belongs to the n-th value from Enum.GetValues, which are in ascending numeric order.
            CheckArrayLength(enumValues);

            // Example: for values A, B, C and the resource "x,y,z", B maps to "y".
            int index = Array.IndexOf(enumValues, value);
            return index < 0 ? DependencyProperty.UnsetValue : AvailableValues[index];
        }

        /// <summary>
        ///     Converts the given string to an enum property by using the reference dictionary.
        /// </summary>
        /// <param name="value">
        ///     The XAML control/element property that should be can be set after the conversion, e.g. HorizontalAlignment. Must be
        ///     a string.
        /// </param>
        /// <param name="targetType">Not used. Set always to typeof(EnumType).</param>
        /// <param name="parameter">Not used. Set always to null.</param>
        /// <param name="culture">See <see cref="IValueConverter.Convert" />.</param>
        /// <returns>
        ///     In case of an error the return value will be DependencyProperty.UnsetValue. In all cases where the 'value'-input
        ///     variable wasn't null, you should check for this.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            if (null == EnumType || null == AvailableValues)
            {
                return DependencyProperty.UnsetValue;
            }

            Array enumValues = Enum.GetValues(EnumType);
            CheckArrayLength(enumValues);

            // This is the reverse positional lookup. The string's index in AvailableValues selects
            // the enum value at the same index.
            int index = Array.IndexOf(AvailableValues, value);
            return index < 0 ? DependencyProperty.UnsetValue : enumValues.GetValue(index);
        }

        #endregion

        #region Helper functions

        private void CheckArrayLength(Array enumValues)
        {
            // The counts must match exactly. A missing or extra comma entry would shift every
            // mapping after it, so the mismatch is reported instead.
            if (AvailableValues.Length != enumValues.Length)
            {
                throw new Exception("The number of values does not match the enum length for class " + EnumType.Name);
            }
        }

        /// <summary>
        ///     Return the strings from the resource object
        /// </summary>
        public string[] AvailableValues
        {
            get
            {
                // Generation is skipped when the preconditions fail, so this can still return
                // null.
                if (mAvailableValues == null)
                {
                    GenerateAvailableValues();
                }

                return mAvailableValues;
            }
            set => mAvailableValues = value;
        }

        private void GenerateAvailableValues()
        {
            if (!CheckPreconditions())
            {
                return;
            }

            string lookup = (string)ReferenceDictionary[GetLookupKey()];
            // The split is on commas only. Surrounding whitespace stays part of each string, and
            // an empty resource yields one empty entry.
            mAvailableValues = lookup.Split(',');
        }

        private bool CheckPreconditions()
        {
            // A missing configuration is a soft failure. A configured dictionary that lacks the
            // key is a hard failure below.
            if (ReferenceDictionary == null || null == EnumType)
            {
                return false;
            }

            if (!ReferenceDictionary.Contains(GetLookupKey()))
            {
                throw new Exception("The reference dictionary does not contain a value with the key " +
                                    GetLookupKey());
            }

            return true;
        }

        private string GetLookupKey()
        {
            // The lookup key is the enum's full name, namespace included, so enums sharing a short
            // name do not collide.
            return null != EnumType ? EnumType.FullName : null;
        }

        #endregion

        private ResourceDictionary mReferenceDictionary;
    }

    #endregion
}
