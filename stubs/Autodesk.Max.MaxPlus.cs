// Stand-in for the host application's Autodesk.Max.MaxPlus assembly (not available here).
// Only the members that the project's code calls, with plain behaviour: the UI scale is 1.0
// unless a test sets it, and QtHelpers loads the image file with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Max.MaxPlus
{
	public static class UISettings
	{
		/// <summary>The scale that both getters answer; only a test's own call changes it.</summary>
		public static float ScaleFactor { get; set; } = 1.0f;

		public static float GetUIScaleFactor( int monitorId )
		{
			return ScaleFactor;
		}

		public static float GetUIUserScaleFactor()
		{
			return ScaleFactor;
		}
	}

	public class HICONWrapper
	{
		private readonly IntPtr mHIcon;

		public HICONWrapper( IntPtr hicon )
		{
			mHIcon = hicon;
		}

		public IntPtr GetHICON()
		{
			return mHIcon;
		}
	}

	public class HICONWrapperList
	{
		internal readonly List<HICONWrapper> Items = new List<HICONWrapper>();

		public int GetCount()
		{
			return Items.Count;
		}

		public HICONWrapper GetItem( int index )
		{
			return Items[ index ];
		}
	}

	public static class QtHelpers
	{
		/// <summary>
		/// Loads the image file and adds one icon handle for it to the list. The caller owns
		/// the handle.
		/// </summary>
		public static void CreateHIconsFromMultiResIcon( HICONWrapperList list, string fileName )
		{
			using( var bitmap = new Bitmap( fileName ) )
			{
				list.Items.Add( new HICONWrapper( bitmap.GetHicon() ) );
			}
		}
	}
}
