/*
 * Implements the grip bar of a view window. It shows ViewTitle and IsActive through markup
 * bindings to the control itself, and it turns mouse clicks on two labels into the
 * ViewLabelClicked and ViewportConfigLabelClicked events. The label click handlers are wired from
 * the markup.
 */
namespace CoreManagedUiControls.MaxControls 
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CSharpUtilities;

    /// <summary>
    /// Interaction logic for StdViewWindowGrip.xaml
    /// </summary>
    public partial class StdViewWindowGrip : UserControl
    {
        public static readonly string LabelHighlightColorResourceKey = "LabelHighlightColor";

        public string ViewTitle
        {
            get { return (string)GetValue(ViewTitleProperty); }
            set { SetValue(ViewTitleProperty, value); }
        }


        public static readonly DependencyProperty ViewTitleProperty =
            DependencyProperty.Register("ViewTitle", typeof(string), typeof(StdViewWindowGrip),
            new PropertyMetadata());

        public event EventHandler<EventArgs> ViewLabelClicked;

        /// <summary>
        /// This is protected virtual, so a subclass can intercept the event. The event is raised
        /// through DelegateCaller.Call with this control as the sender.
        /// </summary>
        protected virtual void OnViewLabelClicked(EventArgs args)
        {
            DelegateCaller.Call(ViewLabelClicked, this, args);
        }

        public event EventHandler<EventArgs> ViewportConfigLabelClicked;

        protected virtual void OnViewportConfigLabelClicked(EventArgs args)
        {
            DelegateCaller.Call(ViewportConfigLabelClicked, this, args);
        }

        public StdViewWindowGrip()
        {
            InitializeComponent();
            // Binding RootElement to this control lets the markup read ViewTitle and IsActive. It
            // also leaves the DataContext that the host gives the control itself untouched.
            RootElement.DataContext = this;
            WpfUtilities.TurnOnSharpTextRendering(this);
        }

        /// <summary>
        /// Subscribers receive EventArgs.Empty instead of the mouse arguments.
        /// </summary>
        private void HandleViewLabelClick(object sender, MouseButtonEventArgs e)
        {
            OnViewLabelClicked(EventArgs.Empty);
        }

        private void HandleViewportConfigLabelClick(object sender, MouseButtonEventArgs e)
        {
            OnViewportConfigLabelClicked(EventArgs.Empty);
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// A grip is inactive until the host sets IsActive to true.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(StdViewWindowGrip),
            new PropertyMetadata(false));


    }
}
