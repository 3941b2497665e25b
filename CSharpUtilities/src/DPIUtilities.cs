/*
 * Reads the host's UI scale factors and scales pixel sizes by them, rounding up so a scaled size
 * is never below the exact product.
 */
using System;
using System.Drawing;
using Autodesk.Max.MaxPlus;

namespace CSharpUtilities
{
	public class DPIUtilities
	{
		public static float GetUIScaleFactor()
		{
			return GetUIScaleFactor( -1 );
		}

		public static float GetUIScaleFactor(int monitorID)
		{
			return UISettings.GetUIScaleFactor (monitorID);
		}

		public static float GetUIUserScaleFactor()
		{
			return UISettings.GetUIUserScaleFactor ();
		}

		public static int DPIScaleDimension( int measureToScale )
		{
			// Rounds up: 15 at a factor of 1.25 gives 18.75, which is returned as 19.
			return Convert.ToInt32( Math.Ceiling( ( measureToScale * GetUIScaleFactor() ) ) );
		}
		
		public static Size DPIScaleSize( Size sizeToScale )
		{
			return new Size( DPIScaleDimension( sizeToScale.Width ),
			                 DPIScaleDimension( sizeToScale.Height ) );
		}
		
		public static Size DPIScaleSize( int width, int height )
		{
			return new Size( DPIScaleDimension( width ), DPIScaleDimension( height ) );
		}
	}
}
