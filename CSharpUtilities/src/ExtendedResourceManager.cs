using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace CSharpUtilities
{
	public class ExtendedResourceManager : ComponentResourceManager
	{
		public ExtendedResourceManager() 
			: base() 
		{
		}
		
		public ExtendedResourceManager( Type type)
			: base( type )
		{
		}
		
		public MultiIcon GetMultiIcon( string key )
		{
			try
			{
                // A MaxScript only build wont reference System.Runtime.Serialization.Formatters,
                // but jitting occurs only when the method scope is entered. So GetObject() based
                // on the .Compiled version of a missing .ResX will throw if deserialize of a
                // binary stream is atempted.
				object asset = null;
				try
				{
					// A failure here is not passed on; asset stays null and the method returns
					// null.
					asset = this.GetObject( key );
				}
				catch ( MissingMethodException )
				{
                    // The cause is written out; the method then returns null.
                    Console.WriteLine(string.Format("Unable to load MultiIcon with key '{0}' from resource!\n" +
						"Potential cause: .NET Core 8 cannot de-serialize MemoryStreams that got stored as serialized streams by the ResourceEditor.\n" +
						"Consider changing the resource type from System.IO.MemoryStream to System.Byte[].", key));
				}
				catch ( Exception )
				{
				}

				// The type checks run in order, stopping at the first match: a MultiIcon, a
				// stream, a byte array, then a single Icon.
				MultiIcon multiIcon = asset as CSharpUtilities.MultiIcon;
				if ( multiIcon != null )
				{
					return multiIcon;
				}

				MemoryStream memStream = asset as MemoryStream;
				if ( memStream != null )
				{
					return new MultiIcon( memStream );
				}

				byte[] bytes = asset as byte[];
				if (bytes != null)
				{
					return new MultiIcon( new MemoryStream( bytes ) );
				}

				Icon icon = asset as Icon;
				if (icon != null)
				{
					return new MultiIcon( icon );
				}
			}
			catch( Exception )
			{
			}
			
			// Null both when the key is missing and when the asset is of no known type.
			return null;
		}
		
		public Icon GetIcon( string key )
		{
			Icon icon = null;
			try
			{
				// Assets that are not an Icon, and lookups that throw, both give null.
				icon = this.GetObject( key ) as Icon;
			}
			catch( Exception )
			{ }
			
			return icon;
		}
		
		public Image GetImage( string key )
		{
			Icon icon = GetIcon( key );
			if( icon != null )
				return icon.ToBitmap();
			
			return null;
		}
	}
}
