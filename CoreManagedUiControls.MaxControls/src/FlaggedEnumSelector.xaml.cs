/*
 * Edits a flags enum value through a combo box of checkable entries, one per member except the
 * default one. The first non-null Value fixes EnumType, which the lazy AvailableValues getter
 * needs in order to pair display texts with member names. ArrangeComboContents then checks the
 * entries named in Value and subscribes EnumChanged to each. Ticking an entry rebuilds Value from
 * all checked names. The resulting Value change re-syncs the entries and refreshes ComboTitle,
 * which lists the checked texts, or the default text when none is checked. The entry array is
 * built once and cached.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CSharpUtilities;

namespace CoreManagedUiControls.MaxControls
{
   /// <summary>
   /// Interaction logic for FlaggedEnumSelector.xaml
   /// </summary>
   public partial class FlaggedEnumSelector
                     : UserControl
   {
      #region constructor

      public FlaggedEnumSelector()
      {
         this.InitializeComponent();
         // Any change of the combo's selection recomputes the title from the current check states.
         this.mComboBox.SelectionChanged += this.HandleSelectionChanged;
         this.RootGrid.DataContext = this;
      }

      #endregion

      #region Dependency properties & property changedhandling

      public static readonly DependencyProperty ValueProperty =
         DependencyProperty.Register("Value", typeof(Enum), typeof(FlaggedEnumSelector),
         new FrameworkPropertyMetadata(null, OnValueChanged));
      private static void OnValueChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as FlaggedEnumSelector).OnValueChanged(args);
      }

      public static readonly DependencyProperty EnumValueListProperty =
         DependencyProperty.Register("EnumValueList", typeof(string), typeof(FlaggedEnumSelector),
            new FrameworkPropertyMetadata(null, OnEnumValueListChanged));
      private static void OnEnumValueListChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as FlaggedEnumSelector).OnEnumValueListChanged(args);
      }

      public static readonly DependencyProperty ItemsProperty =
         DependencyProperty.Register("Items", typeof(ReadOnlyCollection<EnumSelectionEntry>), typeof(FlaggedEnumSelector),
         new FrameworkPropertyMetadata(null, OnItemsChanged));
      private static void OnItemsChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         (sender as FlaggedEnumSelector).OnItemsChanged(args);
      }

      public static readonly DependencyProperty ComboTitleProperty =
         DependencyProperty.Register("ComboTitle", typeof(string), typeof(FlaggedEnumSelector),
         new FrameworkPropertyMetadata(String.Empty));



      private ReadOnlyCollection<EnumSelectionEntry> Items
      {
         get { return (ReadOnlyCollection<EnumSelectionEntry>)this.GetValue(ItemsProperty); }
         set { this.SetValue(ItemsProperty, value); }
      }

      /// <summary>
      /// Matches the separator Enum.ToString puts between member names of a combined flags value,
      /// e.g. "Read, Write".
      /// </summary>
      private static readonly String[] CommaSeparatorForEnumValues = { ", " };

      public event DependencyPropertyChangedEventHandler ItemsChanged;
      protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs args)
      {
         DelegateCaller.Call(ItemsChanged, this, args);
      }

      public Enum Value
      {
         get { return (Enum)this.GetValue(ValueProperty); }
         set { this.SetValue(ValueProperty, value); }
      }
      public string ComboTitle
      {
         get { return (string)this.GetValue(ComboTitleProperty); }
         set { this.SetValue(ComboTitleProperty, value); }
      }
      public event DependencyPropertyChangedEventHandler SelectedEnumChanged;
      /// <summary>
      /// Runs for outside sets and for those made by EnumChanged alike. The title is recomputed
      /// after the entries are synced, so it reflects the new checks.
      /// </summary>
      protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs args)
      {
         DelegateCaller.Call(SelectedEnumChanged, this, args);

         this.ArrangeComboContents();
         this.AdjustComboTitle();
      }

      private void HandleMouseUpOnComboItem(Object sender, MouseEventArgs args)
      {
         // The clicked element's DataContext must be an EnumSelectionEntry, or the cast throws.
         // Flipping IsChecked raises IsCheckedChanged, which runs EnumChanged and updates Value.
         EnumSelectionEntry entry = (EnumSelectionEntry)((FrameworkElement)sender).DataContext;
         entry.IsChecked = !entry.IsChecked;
      }


      private void HandleSelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         this.AdjustComboTitle();
      }


      #region EnumValueList
      public string EnumValueList
      {
         get { return (string)GetValue(EnumValueListProperty); }
         set { SetValue(EnumValueListProperty, value); }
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
         // The entries need the enum type, so they are built (from EnumValueList, see
         // GenerateAvailableValues) and set up by ArrangeComboContents once Value is known.
         if (this.Value != null)
            this.ArrangeComboContents();
      }
      private void ArrangeComboContents()
      {
         if (this.Value != null)
         {
            this.EnumType = this.Value.GetType();
         }

         if (this.Items == null)
         {
            // Reading AvailableValues generates the entries on first use, which needs the EnumType
            // set just above.
            EnumSelectionEntry[] values = this.AvailableValues;
            if (null != values)
            {
               SetupValues(values);
               this.Items = new ReadOnlyCollection<EnumSelectionEntry>(values);
            }
         }
         else if (this.Value != null)
         {
            // Value set from outside: the entries follow it. The handlers are taken off while the
            // check states change, so those changes do not write back to Value.
            foreach (EnumSelectionEntry entry in this.Items)
               entry.IsCheckedChanged -= EnumChanged;
            // AvailableValues returns the cached array that Items wraps, so the same entry objects
            // are re-checked and then subscribed again.
            SetupValues(this.AvailableValues);
         }
      }

      private void SetupValues(EnumSelectionEntry[] values)
      {
         // Callers need a non-null Value. Example: Value Read|Execute gives "Read, Execute", so
         // the entries whose EnumRootValue is "Read" or "Execute" are checked and every other
         // entry is cleared.
         String[] enumMembers = Value.ToString().Split(CommaSeparatorForEnumValues, StringSplitOptions.RemoveEmptyEntries);
         foreach (EnumSelectionEntry entry in values)
         {
            entry.IsChecked = enumMembers.Contains(entry.EnumRootValue);
            entry.IsCheckedChanged += EnumChanged;
         }
      }

      private Enum DefaultValue { get; set; }
      private string DefaultValueText { get; set; }

      /// <summary>
      /// Rebuilds the value from scratch: the checked names are joined with ", " in array order and
      /// parsed, so "Read, Write" becomes Read|Write. With nothing checked, Value falls back to the
      /// default member whose entry was removed. Setting Value re-enters OnValueChanged, which
      /// re-syncs all entries. Their states already match, so no further IsCheckedChanged is
      /// raised.
      /// </summary>
      private void EnumChanged(Object sender, EventArgs args)
      {
         string newValue = string.Empty;
         foreach (EnumSelectionEntry entry in this.AvailableValues)
         {
            if (entry.IsChecked && String.Empty != newValue)
            {
               newValue += ", ";
               newValue += entry.EnumRootValue;
            }
            else if (entry.IsChecked && String.Empty == newValue)
            {
               newValue += entry.EnumRootValue;
            }
         }
         if (!String.IsNullOrEmpty(newValue))
         {
            this.Value = (Enum)Enum.Parse(this.EnumType, newValue);
         }
         else
         {
            this.Value = this.DefaultValue;
         }
      }

      /// <summary>
      /// Same walk as EnumChanged, but over the display texts joined with " | ", e.g. "Reading |
      /// Writing". With nothing checked, DefaultValueText is shown instead.
      /// </summary>
      private void AdjustComboTitle()
      {
         string newValue = string.Empty;
         foreach (EnumSelectionEntry entry in this.AvailableValues)
         {
            if (entry.IsChecked && String.Empty != newValue)
            {
               newValue += " | ";
               newValue += entry.EnumText;
            }
            else if (entry.IsChecked && String.Empty == newValue)
            {
               newValue += entry.EnumText;
            }
         }
         this.ComboTitle = (string.Empty != newValue) ? newValue : this.DefaultValueText;
      }

      #region Available values set backing field

      /// <summary>
      /// Generated on first read and then kept in mAvailableValues. Generation reads EnumType, so a
      /// Value must have been set first.
      /// </summary>
      private EnumSelectionEntry[] AvailableValues
      {
         get
         {
            if (mAvailableValues == null)
            {
               this.GenerateAvailableValues();
            }

            return mAvailableValues;
         }
         set { mAvailableValues = value; }
      }
      private EnumSelectionEntry[] mAvailableValues = null;

      private void GenerateAvailableValues()
      {
         // The texts are EnumValueList, if set, or else the resource keyed by the enum's full name:
         // one comma-separated string of display texts. FindResource throws when the key is not found.
         string allValues = this.EnumValueList ?? (string)this.FindResource(this.GetLookupKey());
         string[] values = allValues.Split(',');
         this.GenerateAvailableValues(values);

      }
      private void GenerateAvailableValues(string[] values)
      {
         List<EnumSelectionEntry> entries = new List<EnumSelectionEntry>(values.Length);
         // Texts pair with names by index, and Enum.GetNames lists members in ascending value
         // order, so the text list has to follow that order. More texts than names make
         // enumNames[i] throw.
         String[] enumNames = Enum.GetNames(this.EnumType);

         for (int i = 0; i < values.Length; i++)
         {
            entries.Add(new EnumSelectionEntry
            {
               IsChecked = false,
               EnumText = values[i],
               EnumRootValue = enumNames[i]
            });
         }

         //remove the default entry
         this.EstablishDefaultValue(entries);

         this.AvailableValues = entries.ToArray();
      }

      private void EstablishDefaultValue(List<EnumSelectionEntry> values)
      {
         IList listOfValues = Enum.GetValues(EnumType);
         // Searches the value list for the boxed int 0 with IList.IndexOf. When that returns -1,
         // index 0, the first member in value order, is used.
         int defaultValueIndex = listOfValues.IndexOf(0);
         if (-1 == defaultValueIndex)
            defaultValueIndex = 0;
         DefaultValue = (Enum)listOfValues[defaultValueIndex];
         // The default's text is the text at the same index. Its entry is then removed, so it gets
         // no checkbox and appears only as the title when nothing is checked.
         DefaultValueText = values[defaultValueIndex].EnumText;

         values.RemoveAt(defaultValueIndex);
      }

      private string GetLookupKey()
      {
         // Serves as the resource key and stays null until a Value has supplied the enum type.
         return (null != this.EnumType) ? this.EnumType.FullName : null;
      }
      private Type EnumType { get; set; }
      #endregion

      /// <summary>
      /// One checkable member. EnumRootValue is the member name used for parsing, and EnumText is
      /// the shown text. Because IsChecked is a dependency property, its change callback runs only
      /// when the value actually changes, and it relays that change as the plain IsCheckedChanged
      /// event.
      /// </summary>
      internal class EnumSelectionEntry : DependencyObject
      {
         internal EnumSelectionEntry()
         {
            // False equals the registered default, so this raises no IsCheckedChanged.
            this.IsChecked = false;
         }

         public String EnumRootValue { get; set; }
         public String EnumText { get; set; }
         public Boolean IsChecked
         {
            get { return (Boolean)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
         }
         internal static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked",
                                                                                  typeof(bool), typeof(EnumSelectionEntry),
                                                                                    new FrameworkPropertyMetadata(false, OnIsCheckedPropertyChanged));

         public event EventHandler<EventArgs> IsCheckedChanged;
         protected void OnIsCheckedChanged(EventArgs args)
         {
            DelegateCaller.Call(IsCheckedChanged, this, args);
         }

         private static void OnIsCheckedPropertyChanged(Object sender, DependencyPropertyChangedEventArgs args)
         {
            ((EnumSelectionEntry)sender).OnIsCheckedChanged(EventArgs.Empty);
         }

      }

      #endregion
   }
}
