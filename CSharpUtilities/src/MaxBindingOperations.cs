/*
 * Creates a WPF data binding from a named property of a source object to a dependency property of
 * a target in one call. The shorter overloads fill each missing argument with null or
 * BindingMode.Default and forward to the seven-argument form, which is the only one that builds
 * the Binding.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CSharpUtilities
{
    public abstract class MaxBindingOperations
    {
        public static BindingExpressionBase CreateBinding(object source, string sourcePropertyName, DependencyObject target, DependencyProperty targetProperty)
        {
            return CreateBinding(source, sourcePropertyName, target, targetProperty, null, null, BindingMode.Default);
        }

        public static BindingExpressionBase CreateBinding(object source, string sourcePropertyName, DependencyObject target, DependencyProperty targetProperty, IValueConverter converter)
        {
            return CreateBinding(source, sourcePropertyName, target, targetProperty, converter, null, BindingMode.Default);
        }

        public static BindingExpressionBase CreateBinding(object source, string sourcePropertyName, DependencyObject target, DependencyProperty targetProperty, BindingMode mode)
        {
            return CreateBinding(source, sourcePropertyName, target, targetProperty, null, null, mode);
        }

        public static BindingExpressionBase CreateBinding(object source, string sourcePropertyName, DependencyObject target, DependencyProperty targetProperty, IValueConverter converter, BindingMode mode)
        {
            return CreateBinding(source, sourcePropertyName, target, targetProperty, converter, null, mode);
        }

        /// <summary>
        /// The name becomes the binding path, resolved against the explicit Source rather than the
        /// target's DataContext. SetBinding attaches the binding to the target property, replacing
        /// any binding already there, and the returned expression can be used to push updates
        /// later.
        /// </summary>
        public static BindingExpressionBase CreateBinding(object source, string sourcePropertyName, DependencyObject target, DependencyProperty targetProperty, IValueConverter converter, object converterParameter, BindingMode mode)
        {
            Binding binding = new Binding(sourcePropertyName)
            {
                Source = source,
                Mode = mode,
                Converter = converter,
                ConverterParameter = converterParameter
            };

            return BindingOperations.SetBinding(target, targetProperty, binding);
        }
    }
}
