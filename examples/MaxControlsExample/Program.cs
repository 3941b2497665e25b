using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CoreManagedUiControls.MaxControls;
using CoreManagedUiControls.MaxControls.Toolbar;
using UiViewModels.ActionContainer;

namespace MaxControlsExample
{
    // The host application's part: it builds the menu bar view models (the stand-in Toolbar with one
    // tab, one panel and a few items) and shows the real controls in a window. WPF runs on Windows only.
    public static class Program
    {
        public enum ViewportShading { Wireframe, Shaded, Realistic }

        // An action that prints its name when run from the menu. Public, so that the toolbar's dynamic
        // RaiseCanExecuteChanged call can reach it.
        public class PrintNameAction : ICuiActionCommand
        {
            public PrintNameAction(string name)
            {
                MenuText = name;
                ActionText = name;
            }

            public bool IsEnabled { get { return true; } }
            public string TooltipKey { get { return null; } }
            public string MenuText { get; private set; }
            public string ActionText { get; private set; }

            public event EventHandler CanExecuteChanged;
            public bool CanExecute(object parameter) { return IsEnabled; }
            public void Execute(object parameter) { Console.WriteLine("Action: " + ActionText); }
            public void RaiseCanExecuteChanged() { CanExecuteChanged?.Invoke(this, EventArgs.Empty); }
        }

        [STAThread]
        public static void Main()
        {
            Toolbar toolbarViewModel = new Toolbar();
            ToolbarTab tab = new ToolbarTab { Name = "&Scene", Toolbar = toolbarViewModel };
            ToolbarPanel panel = new ToolbarPanel { Name = "Objects" };
            foreach (string name in new[] { "Create Box", "Create Sphere", "Delete Selected" })
            {
                panel.Items.Add(new ToolbarItem { Title = name, Action = new PrintNameAction(name), Owner = panel });
            }
            tab.Panels.Add(panel);
            toolbarViewModel.Tabs.Add(tab);

            // MaxToolbar takes its tabs from its DataContext, the Toolbar view model.
            MaxToolbar menuBar = new MaxToolbar { DataContext = toolbarViewModel };

            // The display texts come from EnumValueList, which is set before the value.
            EnumSelector shadingSelector = new EnumSelector { EnumValueList = "Wireframe,Shaded,Realistic" };
            shadingSelector.SelectedEnum = ViewportShading.Shaded;
            shadingSelector.SelectedEnumChanged += (sender, args) => Console.WriteLine("Shading: " + args.NewValue);

            StackPanel content = new StackPanel();
            content.Children.Add(menuBar);
            content.Children.Add(shadingSelector);
            Window window = new Window { Title = "MaxControls example", Width = 480, Height = 320, Content = content };

            // The host's setup of a panel's window when it is torn off the menu.
            menuBar.CreateFloatingPanelEvent += (sender, args) =>
            {
                args.FloatingPanelWindow.Owner = window;
                args.FloatingPanelWindow.DataContext = toolbarViewModel;
            };

            // The host's theme brushes that the menus read.
            Application application = new Application();
            application.Resources["MenuBackColor"] = SystemColors.MenuBrush;
            application.Resources["MenuBorderColor"] = SystemColors.ActiveBorderBrush;
            application.Run(window);
        }
    }
}
