/*
 * Shows an enum value in a combo box of display strings and keeps the combo's SelectedValue
 * two-way bound to SelectedEnum through an EnumConverter. EnumValueList, when set, supplies the
 * strings. Otherwise they are read back from the converter after it has been given this control's
 * resources. Changes to SelectedEnum or EnumValueList run ArrangeComboContents, which binds only
 * once both a value and a string list exist. Any change to Items also rebuilds the binding on its
 * own.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CSharpUtilities;
using CSharpUtilities.Converters;

namespace CoreManagedUiControls.MaxControls
{
   /// <summary>
   /// Interaction logic for EnumSelector.xaml
   /// </summary>
   public partial class EnumSelector
                     : UserControl
   {
      #region constructor

      public EnumSelector()
      {
         // InitializeComponent runs first so RootGrid and mComboBox exist, and the converter is
         // created here so the property handlers that later use it find it in place.
         this.InitializeComponent();
         Converter = new EnumConverter();
         this.RootGrid.DataContext = this;
      }

      #endregion

      #region Dependancy properties & property change handling

      private ReadOnlyCollection<string> Items
      {
         get { return (ReadOnlyCollection<string>)GetValue(ItemsProperty); }
         set { SetValue(ItemsProperty, value); }
      }
      private static DependencyProperty ItemsProperty = DependencyProperty.Register("Items",
            typeof(ReadOnlyCollection<string>), typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, OnItemsChanged));

      public static void OnItemsChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as EnumSelector).OnItemsChanged(args);
      }
      public event DependencyPropertyChangedEventHandler ItemsChanged;
      /// <summary>
      /// Every replacement of Items renews the SelectedValue binding, whether or not SelectedEnum
      /// is set yet.
      /// </summary>
      protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs args)
      {
         DelegateCaller.Call(ItemsChanged, this, args);

         this.SetupSelectedValueBinding();
      }

      public Enum SelectedEnum
      {
         get { return (Enum)GetValue(SelectedEnumProperty); }
         set { SetValue(SelectedEnumProperty, value); }
      }
      public static DependencyProperty SelectedEnumProperty =
         DependencyProperty.Register("SelectedEnum", typeof(Enum), typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, OnSelectedEnumrChanged));

      public static void OnSelectedEnumrChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as EnumSelector).OnSelectedEnumChanged(args);
      }
      public event DependencyPropertyChangedEventHandler SelectedEnumChanged;
      /// <summary>
      /// A new SelectedEnum may be of a different enum type, so ArrangeComboContents refreshes the
      /// converter's EnumType before the binding is set up again.
      /// </summary>
      protected virtual void OnSelectedEnumChanged(DependencyPropertyChangedEventArgs args)
      {
         DelegateCaller.Call(SelectedEnumChanged, this, args);

         this.ArrangeComboContents();
      }

      #region EnumValueList
      public string EnumValueList
      {
         get { return (string)GetValue(EnumValueListProperty); }
         set { SetValue(EnumValueListProperty, value); }
      }
      public static DependencyProperty EnumValueListProperty =
         DependencyProperty.Register("EnumValueList", typeof(string), typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, OnEnumValueListChanged));

      public static void OnEnumValueListChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as EnumSelector).OnEnumValueListChanged(args);
      }
      public event DependencyPropertyChangedEventHandler EnumValueListChanged;
      protected virtual void OnEnumValueListChanged(DependencyPropertyChangedEventArgs args)
      {
         DelegateCaller.Call(EnumValueListChanged, this, args);

         this.SetComboContents();
      }

      #endregion EnumValueList

      #endregion

      #region Private methods

      private void SetComboContents()
      {
         if (this.EnumValueList != null)
         {
            // Split(',') keeps surrounding spaces, so "Red, Green" yields "Red" and " Green".
            this.Converter.AvailableValues = this.EnumValueList.Split(',');
            this.Items = new ReadOnlyCollection<string>(this.Converter.AvailableValues);
         }

         this.ArrangeComboContents();
      }
      private void ArrangeComboContents()
      {
         if (this.SelectedEnum != null)
         {
            this.Converter.EnumType = this.SelectedEnum.GetType();
         }

         // With no string list yet, the converter is handed this control's Resources and its
         // AvailableValues is read back. If that is still null, Items stays null and the binding
         // waits.
         if (null == this.Items)
         {
            this.Converter.ReferenceDictionary = this.Resources;
            string[] values = this.Converter.AvailableValues;

            if (null != values)
               this.Items = new ReadOnlyCollection<string>(values);
         }

         // On this path the binding is made only when both the strings and the value exist.
         if ((null != this.Items) && (null != this.SelectedEnum))
         {
            this.SetupSelectedValueBinding();
         }
      }

      private void SetupSelectedValueBinding()
      {
         // SetBinding replaces any earlier binding on SelectedValue, so repeated calls leave a
         // single binding. TwoWay lets a pick in the combo write back into SelectedEnum through
         // the converter.
         Binding selectedValueBinding = new Binding("SelectedEnum");
         selectedValueBinding.Source = this;
         selectedValueBinding.Converter = this.Converter;
         selectedValueBinding.Mode = BindingMode.TwoWay;

         this.mComboBox.SetBinding(ComboBox.SelectedValueProperty, selectedValueBinding);
      }

      /// <summary>
      /// Shared by the binding and by both setup paths, which fill in its AvailableValues, EnumType
      /// and ReferenceDictionary.
      /// </summary>
      private EnumConverter Converter { set; get; }
      #endregion
   }
}
