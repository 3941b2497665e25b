/*
 * Extends a toggle button with dependency properties for an icon, a sub-text and several display
 * switches. This class adds no logic to them except for one property. Changing
 * IsHighlightedForSelection raises the bubbling IsHighlightedChanged routed event from the button,
 * so an ancestor can follow the highlight changes of many buttons with one handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
namespace CoreManagedUiControls.MaxControls
{
   public class IconTextButton : ToggleButton
   {
      #region Dependency properties

      public bool LoadIconsAsynchronously
      {
         get { return (bool)GetValue(LoadIconsAsynchronouslyProperty); }
         set { SetValue(LoadIconsAsynchronouslyProperty, value); }
      }
      public static readonly DependencyProperty LoadIconsAsynchronouslyProperty =
          DependencyProperty.Register("LoadIconsAsynchronously", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(false));

      public bool ShowIcon
      {
         get { return (bool)GetValue(ShowIconProperty); }
         set { SetValue(ShowIconProperty, value); }
      }
      /// <summary>
      /// ShowIcon and ShowText default to true, unlike the other flags here, which default to
      /// false.
      /// </summary>
      public static readonly DependencyProperty ShowIconProperty =
          DependencyProperty.Register("ShowIcon", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(true));

      public bool ShowText
      {
         get { return (bool)GetValue(ShowTextProperty); }
         set { SetValue(ShowTextProperty, value); }
      }
      public static readonly DependencyProperty ShowTextProperty =
          DependencyProperty.Register("ShowText", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(true));

      public ImageSource Icon
      {
         get { return (ImageSource)GetValue(IconProperty); }
         set { SetValue(IconProperty, value); }
      }
      /// <summary>
      /// Registered without metadata, so Icon defaults to null and has no change callback.
      /// </summary>
      public static readonly DependencyProperty IconProperty =
          DependencyProperty.Register("Icon", typeof(ImageSource), typeof(IconTextButton));

      public string SubText
      {
         get { return (string)GetValue(SubTextProperty); }
         set { SetValue(SubTextProperty, value); }
      }
      public static readonly DependencyProperty SubTextProperty =
          DependencyProperty.Register("SubText", typeof(string), typeof(IconTextButton),
          new PropertyMetadata(null));

      public bool IsHighlightedForSelection
      {
         get { return (bool)GetValue(IsHighlightedForSelectionProperty); }
         set { SetValue(IsHighlightedForSelectionProperty, value); }
      }
      public static readonly DependencyProperty IsHighlightedForSelectionProperty =
          DependencyProperty.Register("IsHighlightedForSelection", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(false, IsHighlightedForSelectionChanged));

      /// <summary>
      /// The property system calls this only when the value really changes, in either direction. An
      /// owner that is not an IconTextButton is ignored.
      /// </summary>
      private static void IsHighlightedForSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
      {
         if (!(obj is IconTextButton button))
         {
            return;
         }
         // The args carry no old or new value, so handlers read IsHighlightedForSelection from
         // Source, which is set to this button so it names the originator while the event bubbles.
         var triggeringArgs = new RoutedEventArgs();
         triggeringArgs.RoutedEvent = IconTextButton.IsHighlightedChangedEvent;
         triggeringArgs.Source = button;
         button.RaiseEvent(triggeringArgs);
      }

      /// <summary>
      /// With the Bubble strategy the event travels from the button up through its ancestors, which
      /// can subscribe with AddHandler and this field.
      /// </summary>
      public static readonly RoutedEvent IsHighlightedChangedEvent = EventManager.RegisterRoutedEvent("IsHighlightedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IconTextButton));
      /// <summary>
      /// This CLR event only wraps AddHandler and RemoveHandler on this element, so subscribing
      /// here is the same as calling AddHandler with IsHighlightedChangedEvent.
      /// </summary>
      public event RoutedEventHandler IsHighlightedChanged
      {
         add { this.AddHandler(IconTextButton.IsHighlightedChangedEvent, value); }
         remove { this.RemoveHandler(IconTextButton.IsHighlightedChangedEvent, value); }
      }

      public bool ShowUnderlinedShortcutKey
      {
         get { return (bool)GetValue(ShowUnderlinedShortcutKeyProperty); }
         set { SetValue(ShowUnderlinedShortcutKeyProperty, value); }
      }
      public static readonly DependencyProperty ShowUnderlinedShortcutKeyProperty =
          DependencyProperty.Register("ShowUnderlinedShortcutKey", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(false));

      public bool CollapseToTextSize
      {
         get { return (bool)GetValue(CollapseToTextSizeProperty); }
         set { SetValue(CollapseToTextSizeProperty, value); }
      }
      public static readonly DependencyProperty CollapseToTextSizeProperty =
          DependencyProperty.Register("CollapseToTextSize", typeof(bool), typeof(IconTextButton),
          new PropertyMetadata(false));

      #endregion
   }
}
