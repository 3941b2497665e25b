/*
 * Static helpers that copy a non-generic collection into a typed array and cut a sub-array out of
 * an array; a slice past the source end is padded with default values.
 */
using System;
using System.Collections;
using NUnit.Framework;

namespace CSharpUtilities
{
	public abstract class ArrayProducer
	{
		public static T[] ToArray<T>( ICollection collection )
		{
			var result = new T[ collection.Count ];
			collection.CopyTo( result, 0 );
			
			return result;
		}
		
		public static T[] ToArray<T>( Set<T> set )
		{
			return ToArray<T>( (ICollection)set );
		}
		
		public static T[] Slice<T>( T[] source, int fromIndex ) 
		{ 
			return Slice( source, fromIndex, source.Length - fromIndex ); 
		} 
		
		public static T[] Slice<T>( T[] source, int fromIndex, int length ) 
		{ 
			if( length < 0 ) 
				length = 0; 
			
			T[] result = new T[ length ];
			// Copying stops at the source end, so Slice({0..5}, 6, 3) gives {0,0,0}; a negative
			// fromIndex makes the first read source[-1], which throws.
			for ( int i = 0; i < length && i + fromIndex < source.Length; ++i )
				result [ i ] = source[i + fromIndex];
			
			return result; 
		}
	}
}
