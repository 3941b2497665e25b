/*
 * NUnit tests for ExtendedResourceManager. They cover null and unknown keys on a manager with no
 * resource type, and string lookup. They also cover icon lookups, which return null for missing
 * keys instead of throwing. Resources are read through the manager built over the
 * ExtendedResourceManagerTestResources type.
 */
using System;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class ExtendedResourceManagerTest
	{
		[Test]
		public void TestGetNull()
		{
			bool encounteredArgumentException = false;
			
			try
			{
				// ResourceManager.GetObject throws ArgumentNullException for a null key.
				mEmptyManager.GetObject( null );
			}catch(ArgumentNullException )
			{
				encounteredArgumentException = true;
			}
			Assert.IsTrue( encounteredArgumentException );
		}
		
		[Test]
		public void TestGetInvalidKey()
		{
			bool encounteredArgumentException = false;
			
			try
			{
				mEmptyManager.GetObject( "TestString");
			}catch( ArgumentNullException )
			{
				encounteredArgumentException = true;
			}
			
			Assert.IsTrue( encounteredArgumentException );
		}
		
		[Test]
		public void TestGetString()
		{
			Assert.AreEqual( "Test test test", mResourceManager.GetString( "TestString" ) );
		}
		
		[Test]
		public void TestGetMultiIcon()
		{
			Assert.IsNotNull( mResourceManager.GetMultiIcon( "TestMultiIcon" ) );
			// A key that holds a single icon still yields a MultiIcon.
			Assert.IsNotNull( mResourceManager.GetMultiIcon( "TestSingleIcon" ) );
			
			// An unknown key gives null, not an exception.
			Assert.IsNull( mResourceManager.GetMultiIcon( "InvalidKey" ) );
		}
		
		[Test]
		public void TestGetIcon()
		{
			Assert.IsNotNull( mResourceManager.GetIcon( "TestSingleIcon" ) );
			Assert.IsNull( mResourceManager.GetIcon( "InvalidKey" ) );
		}
		
		[Test]
		public void TestGetImage()
		{
			Assert.IsNotNull( mResourceManager.GetImage( "TestSingleIcon" ) );
			Assert.IsNull( mResourceManager.GetImage( "InvalidKey" ) );
		}
		
		private ExtendedResourceManager mEmptyManager = new ExtendedResourceManager();
		private ExtendedResourceManager mResourceManager = new ExtendedResourceManager( typeof( ExtendedResourceManagerTestResources ) );
	}

	/// <summary>
	/// An empty type whose full name tells the second manager which resources to read.
	/// </summary>
	internal class ExtendedResourceManagerTestResources
	{
	}
}
