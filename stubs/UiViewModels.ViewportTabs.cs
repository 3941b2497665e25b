// Stand-in for the host application's UiViewModels assembly, namespace UiViewModels.ViewportTabs
// (not available here): the viewport tab and layout preset view models.
// Only the members that the project's code calls or its views bind; settable properties raise
// PropertyChanged.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UiViewModels.ViewportTabs
{
	/// <summary>Raises PropertyChanged for every property set through SetProperty.</summary>
	public abstract class NotifyingViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetProperty<T>( ref T field, T value, [CallerMemberName] string propertyName = null )
		{
			if( EqualityComparer<T>.Default.Equals( field, value ) )
			{
				return;
			}

			field = value;
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}

	public class ViewportTab : NotifyingViewModel
	{
		public enum ViewportTabStatus
		{
			Unloaded,
			Loaded,
			LoadedButModified,
		}

		public enum ViewportType
		{
			Perspective,
			Camera,
		}

		public enum ViewportLayout
		{
			SingleViewport,
			DualHorizontalViewport,
			DualHorizontalViewportWithSmallerLeft,
			DualHorizontalViewportWithSmallerRight,
			DualVerticalViewport,
			TripleViewport,
			Quad,
			QuadWithWAllLeft,
			QuadWithWAllRight,
			QuadWithWAllTop,
			QuadWithWAllBottom,
			WAll,
			StackedFullWithLeftRigthSplit,
			StackedFullWithTopBottomSplit,
			LayoutPerspSingle,
			Layout1C,
			Layout3Right,
		}

		private string mName;
		private int mViewIndex;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }

		/// <summary>Zero-based position of the view.</summary>
		public int ViewIndex { get { return mViewIndex; } set { SetProperty( ref mViewIndex, value ); } }
	}

	public class ViewportPreset : NotifyingViewModel
	{
		private string mName;
		private ViewportTab.ViewportLayout mLayout;
		private ObservableCollection<ViewportTab.ViewportType> mTypesInLayout;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }
		public ViewportTab.ViewportLayout Layout { get { return mLayout; } set { SetProperty( ref mLayout, value ); } }

		/// <summary>The type of each viewport in the layout, in viewport order.</summary>
		public ObservableCollection<ViewportTab.ViewportType> TypesInLayout { get { return mTypesInLayout; } set { SetProperty( ref mTypesInLayout, value ); } }
	}
}
