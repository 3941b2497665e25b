/*
 * Checks that Enumerable hands back the wrapped enumerator unchanged. It walks a fixed enumerator
 * over 0 to 6 and compares each value with its position.
 */
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class EnumerableTest
	{
		private class CustomEnumerator : IEnumerator<int>
		{
			/// <summary>
			/// Starts before the first item, so the first MoveNext lands on index 0.
			/// </summary>
			private int mCurrentIndex = -1;
			
			private int[] mItems = new int[]{ 0, 1, 2, 3, 4, 5, 6 };
			
			public void Dispose() { }
			
			public int Current
			{
				get { return mItems[ mCurrentIndex ]; }
			}
			
			object IEnumerator.Current
			{
				get { return this.Current; }
			}

			public bool MoveNext()
			{
				++mCurrentIndex;
				// After item 6 the index reaches 7, which equals the length, and the loop ends.
				return mCurrentIndex < mItems.Length;
			}
			
			public void Reset()
			{
				mCurrentIndex = -1;
			}
		}
		
		[Test]
		public void TestEnumerable()
		{
			bool encounteredStop = false;
			
			int count = 0;
			using( var enumerator = new Enumerable<int>( new CustomEnumerator() ).GetEnumerator() )
			{
				while( enumerator.MoveNext() )
				{
					
					int item = enumerator.Current;
					Assert.AreEqual( count, item );
					
					count += 1;
					
					if( item == 6 )
						encounteredStop = true;
				}
			}
			
			Assert.IsTrue( encounteredStop );
		}
	}
}
