/*
 * Extends a text box with keyboard editing for a bound Text value: Enter or Return pushes the text
 * to its binding source and drops focus, Escape reloads it from the source, and Shift+Return
 * inserts a newline at the caret. Focusing the box or double-clicking it selects all of its text
 * while ClickSelectsAll is true. The routed commands, key bindings and command bindings are static
 * fields, so every instance adds the same objects in its constructor. The Enter and Return
 * bindings are added later, in the Initialized handler, and only if BindEnterToUpdateSourceCommand
 * is true at that moment.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using CSharpUtilities;

namespace CoreManagedUiControls.MaxControls
{

    [DisableAcceleratorOnFocus]
    public class MaxTextBox : TextBox
    {
        public MaxTextBox()
        {
            // By the time Initialized fires, property values set in markup have been applied, so
            // HandleInitialized sees the configured BindEnterToUpdateSourceCommand value. Changing
            // that property after initialization adds or removes nothing.
            this.Initialized += HandleInitialized;

            this.InputBindings.Add(EscapeBinding);
            this.InputBindings.Add(ShiftEnterBinding);
            this.InputBindings.Add(ShiftReturnBinding);
            this.CommandBindings.Add(UpdateBinding);
            this.CommandBindings.Add(RevertBinding);
            this.CommandBindings.Add(NewLineBinding);

            // The final true registers these handlers with handledEventsToo, so they still run
            // when another handler has already marked the event handled.
            AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText), true);
            AddHandler(MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText), true);

        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the enclosing MaxTextBox. If that
        /// box lacks keyboard focus, the click only focuses it. Marking the click handled stops the
        /// default caret placement from replacing the selection that SelectAllText makes on focus.
        /// If OriginalSource is not a UIElement, parent starts as null and the click passes through
        /// unchanged.
        /// </summary>
        private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            
            DependencyObject parent = e.OriginalSource as UIElement;        
            while (parent != null && !(parent is MaxTextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                MaxTextBox textBox = parent as MaxTextBox;
                if (textBox != null && !textBox.IsKeyboardFocusWithin)
                {
                    // If the text box is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shared by the keyboard-focus and double-click handlers. It does nothing unless the
        /// event's OriginalSource is itself a MaxTextBox.
        /// </summary>
        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            MaxTextBox textBox = e.OriginalSource as MaxTextBox;
            if (textBox != null)
            {
                if (textBox.ClickSelectsAll)
                {
                    textBox.SelectAll();
                }
            }
        }

        /// <summary>
        /// Matches the true default in the property metadata below.
        /// </summary>
        [DefaultValue(true)]
        public bool ClickSelectsAll
        {
            get { return (bool)GetValue(ClickSelectsAllProperty); }
            set { SetValue(ClickSelectsAllProperty, value); }
        }

        public static readonly DependencyProperty ClickSelectsAllProperty =
            DependencyProperty.Register("ClickSelectsAll", typeof(bool), typeof(MaxTextBox),
            new PropertyMetadata(true));

        #region ENTER

        /// <summary>
        /// Read only once, in HandleInitialized, so it must be set in markup or before
        /// initialization to take effect.
        /// </summary>
        public bool BindEnterToUpdateSourceCommand
        {
            get { return (bool)GetValue(BindEnterToUpdateSourceCommandProperty); }
            set { SetValue(BindEnterToUpdateSourceCommandProperty, value); }
        }

        public static readonly DependencyProperty BindEnterToUpdateSourceCommandProperty =
            DependencyProperty.Register("BindEnterToUpdateSourceCommand", typeof(bool), typeof(MaxTextBox),
            new PropertyMetadata(true));

        private static readonly RoutedCommand UpdateSourceCommand = new RoutedCommand();
        private static readonly RoutedCommand UpdateSourceAndContinueCommand = new RoutedCommand();

        /// <summary>
        /// One static binding object is added to the InputBindings of every instance whose
        /// BindEnterToUpdateSourceCommand is true.
        /// </summary>
        private static readonly KeyBinding EnterBinding = new KeyBinding(UpdateSourceCommand,
            Key.Enter, ModifierKeys.None);

        private static readonly KeyBinding ReturnBinding = new KeyBinding(UpdateSourceCommand,
            Key.Return, ModifierKeys.None);

        private static readonly CommandBinding UpdateBinding = new CommandBinding(UpdateSourceCommand,
            HandleUpdateSourceCommandExecuted);
        #endregion


        private void HandleInitialized(object sender, EventArgs e)
        {
            if (this.BindEnterToUpdateSourceCommand)
            {
                this.InputBindings.Add(EnterBinding);
                this.InputBindings.Add(ReturnBinding);
            }
        }

        #region CTRL-ENTER
 

        /// <summary>
        /// When true, OnKeyUp pushes the text to the source after every key release. The default is
        /// false, which leaves updates to Enter or to the binding's own trigger.
        /// </summary>
        public bool BindKeystrokeToUpdateSourceCommand
        {
            get { return (bool)GetValue(BindKeystrokeToUpdateSourceCommandProperty); }
            set { SetValue(BindKeystrokeToUpdateSourceCommandProperty, value); }
        }

        public static readonly DependencyProperty BindKeystrokeToUpdateSourceCommandProperty =
            DependencyProperty.Register("BindKeystrokeToUpdateSourceCommand", typeof(bool), typeof(MaxTextBox),
            new PropertyMetadata(false));
        #endregion
        #region text updating

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The base handling runs first, so the text already reflects the key before it is
            // pushed.
            base.OnKeyUp(e);
            if (BindKeystrokeToUpdateSourceCommand)
                this.UpdateSourceOnTextBinding();
        }
        #endregion

        private static readonly RoutedCommand RevertTargetCommand = new RoutedCommand();

        /// <summary>
        /// Escape discards unsaved edits by running RevertTargetCommand.
        /// </summary>
        private static readonly KeyBinding EscapeBinding = new KeyBinding(RevertTargetCommand,
            Key.Escape, ModifierKeys.None);

        private static readonly CommandBinding RevertBinding = new CommandBinding(RevertTargetCommand,
            HandleRevertTargetCommandExecuted);

        /// <summary>
        /// Marking the command handled stops it from routing further. The text is pushed to the
        /// source, and then focus is cleared both in the box's focus scope and at the keyboard,
        /// which ends the edit. Clearing only keyboard focus could let the scope give focus back to
        /// the box later.
        /// </summary>
        private static void HandleUpdateSourceCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // The command bindings live on this control, so the source is the MaxTextBox that
            // executed the command.
            MaxTextBox tb = (MaxTextBox)e.Source;
            tb.UpdateSourceOnTextBinding();

            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(tb), null);
            Keyboard.PrimaryDevice.Focus(null);
        }

        /// <summary>
        /// If Text has no binding, this does nothing, so Enter in an unbound box only clears focus.
        /// </summary>
        private void UpdateSourceOnTextBinding()
        {
            BindingExpression bindingExpr = BindingOperations.GetBindingExpression(this, TextProperty);
            if (bindingExpr != null)
            {
                bindingExpr.UpdateSource();
            }
        }

        /// <summary>
        /// UpdateTarget reloads Text from the binding source, which throws away whatever the user
        /// typed since the last update. Selecting all then lets the user type a replacement at
        /// once. The selection happens even when Text is unbound.
        /// </summary>
        private static void HandleRevertTargetCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            
            MaxTextBox textBox = (MaxTextBox)e.Source;
            BindingExpression target = BindingOperations.GetBindingExpression(textBox, TextProperty);
            if (target != null)
            {
                target.UpdateTarget();
            }
            textBox.SelectAll();
        }        
        

        private static readonly RoutedCommand NewLineCommand = new RoutedCommand();
    
        private static readonly KeyBinding ShiftEnterBinding = new KeyBinding(NewLineCommand,
            Key.Return, ModifierKeys.Shift);

        private static readonly KeyBinding ShiftReturnBinding = new KeyBinding(NewLineCommand,
            Key.Return, ModifierKeys.Shift);
        
        private static readonly CommandBinding NewLineBinding = new CommandBinding(NewLineCommand,
            HandleNewLineCommandExecuted);

        /// <summary>
        /// The command is marked handled before the read-only check, so Shift+Return in a read-only
        /// box does nothing at all. Otherwise the text is rebuilt as the part before the selection,
        /// a newline and the part after it. For example, "abcdef" with SelectionStart 2 and
        /// SelectionLength 2 becomes "ab\nef", and the caret lands at index 3.
        /// </summary>
        private static void HandleNewLineCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            MaxTextBox textBox = (MaxTextBox)e.Source;
            if (textBox.IsReadOnly)
            {
                return;
            }
            // The clear and the three appends run inside one change block, so they count as a
            // single change rather than four.
            using (textBox.DeclareChangeBlock())
            {
                int selStart = textBox.SelectionStart;
                int selLength = textBox.SelectionLength;
                string text = textBox.Text;

                textBox.Clear();
                textBox.AppendText(text.Substring(0, selStart));
                textBox.AppendText("\n");
                textBox.AppendText(text.Substring(selStart + selLength));
                // The caret goes just past the inserted newline with nothing selected, so any
                // selected text has been replaced.
                textBox.Select(selStart + 1, 0);                
            }
        }

    }
}
