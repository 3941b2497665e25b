/*
 * NUnit tests for ArrayProducer. ToArray must copy lists in order, and Slice with only a start
 * index must return the tail. Slice with a length pads past the source end with default values,
 * and both overloads throw for a negative start.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class ArrayProducerTest
	{
		[Test]
		public void TestToArrayEmpty()
		{
			int[] result = ArrayProducer.ToArray<int>( new List<int>() );
			Assert.AreEqual( new int[]{}, result );
		}
		
		[Test]
		public void TestToArrayWithItems()
		{
			int[] items = new int[]{ 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			int[] result = ArrayProducer.ToArray<int>( new List<int>(items) );
			
			Assert.AreEqual( items, result );
		}
		
		[Test]
		public void TestSliceFromIndex()
		{
			int[] source = new int[] { 0, 1, 2, 3, 4, 5 };
			int[] last3 = ArrayProducer.Slice( source, 3 );
			
			Assert.AreEqual( (new int[]{ 3, 4, 5 }), last3 );
			
			// Starting at the length gives 6 - 6 = 0 elements, so an empty array.
			int[] last0 = ArrayProducer.Slice( source, 6 );
			Assert.AreEqual( (new int[]{ }), last0 );
			
			try
			{
				// With -1 the length becomes 6 - (-1) = 7, and the first read is source[-1], which
				// throws.
				ArrayProducer.Slice(source, -1);
				Assert.Fail("Slice expected to throw for -1 index.");
			} catch (Exception)
			{
				//expected behaviour
			}
			
			int[][] jaggedSource = new int[][]
			{
				new int[]{ 0,1 },
				new int[]{ 2,3 },
				new int[]{ 4,5 },
				new int[]{ 6,7 }
			};
			
			// Slice copies references to the inner arrays; it does not clone them.
			int[][] last2OfJagged = ArrayProducer.Slice<int[]>( jaggedSource, 2 );
			
			Assert.AreEqual(
				new int[][]
				{
					new int[]{ 4, 5 },
					new int[]{ 6, 7 }
				}, last2OfJagged );
		}
		
		[Test]
		public void TestSliceWithLength()
		{
			int[] source = new int[] { 0, 1, 2, 3, 4, 5 };
			int[] middleOfSlice = ArrayProducer.Slice( source, 3, 2 );
			
			Assert.AreEqual( (new int[]{ 3, 4 }), middleOfSlice );
			// Start 6 is past the end, so nothing is copied and all three slots keep int's default
			// 0.
			int[] lastElement = ArrayProducer.Slice( source, 6, 3 );
			
			Assert.AreEqual( (new int[]{ 0, 0, 0}), lastElement );
			
			// Only indexes 3, 4 and 5 exist, so the three remaining slots stay 0.
			int[] justRandomSlice = ArrayProducer.Slice( source, 3, 6 );
			
			Assert.AreEqual( (new int[]{ 3, 4, 5, 0, 0, 0 }), justRandomSlice );
			
			try
			{
				ArrayProducer.Slice(source, -1);
				Assert.Fail("Slice expected to throw for negative index.");
			} catch( Exception )
			{
				//expected behaviour
			}
			
			
			object mixedObjectsSource = 2;
			object floatSource = 3.14;
			string stringSource = string.Empty;
			
			object[] mixedSlice = ArrayProducer.Slice<object>( new object[]{ mixedObjectsSource, floatSource, stringSource }, 1, 3 );
			
			// For a reference element type the unfilled slot is null.
			Assert.AreEqual( new object[]{ floatSource, stringSource, null }, mixedSlice );
			
			int[][] jaggedSource = new int[][]
			{
				new int[]{ 0,1 },
				new int[]{ 2,3 },
				new int[]{ 4,5 },
				new int[]{ 6,7 }
			};
			
			int[][] subsetOfJaggedSource = ArrayProducer.Slice<int[]>( jaggedSource, 1, 2 );
			
			Assert.AreEqual(
				new int[][]
				{
					new int[]{ 2, 3 },
					new int[]{ 4, 5 }
				},
				subsetOfJaggedSource
				);
		}
	}
}
