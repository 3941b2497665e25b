// Stand-in for the host application's UiViewModels assembly, namespace UiViewModels.Actions
// (not available here): the action and dockable-window contracts.
// Only the members that the project's code calls or implements.
using System;

namespace UiViewModels.Actions
{
	public interface ICuiAction
	{
		bool IsEnabled { get; }
	}

	public static class DockStates
	{
		[Flags]
		public enum Dock
		{
			Left = 1,
			Top = 2,
			Right = 4,
			Bottom = 8,
			Floating = 16,
		}
	}

	/// <summary>A window that the host can dock at the sides it names or let float.</summary>
	public interface ICuiDockableWindow
	{
		DockStates.Dock DockingModes { get; }
		Type ContentType { get; }
		string WindowTitle { get; }
		string ObjectName { get; }
		object CreateDockableContent();
		void SetContentDockMode( object dockableContent, DockStates.Dock dockMode );
	}
}
