/*
 * Builds class-based enumerations. Each subclass declares its members as static readonly
 * instances, and each constructor call appends the instance to a per-type list and gives it the
 * next id from a per-type counter starting at 0. ExtendedEnum<T> compares members by id.
 * ExtendedEnum<T,U> also wraps an underlying value and compares by that value. ExtendedEnumBase
 * holds the id and fetches a type's members by reflection through its static Values property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CSharpUtilities
{
	/// <summary>
	/// T must be the subclass itself or a base of it; the constructor checks this at run time.
	/// </summary>
	public abstract class ExtendedEnum<T> : ExtendedEnumBase, IEquatable<ExtendedEnum<T>>, IComparable<ExtendedEnum<T>>
		where T : ExtendedEnum<T>
	{
		#region statics
		
		/// <summary>
		/// The members are created by T's static initializer, not here, so without this call Values
		/// or IsDefined could see an empty list if reached first.
		/// </summary>
		static ExtendedEnum() { ExtendedEnumBase.CallStaticConstructor( typeof( T ) ); }
		
		/// <summary>
		/// Static fields are per closed generic type, so each enumeration numbers its members from
		/// 0 in field declaration order.
		/// </summary>
		private static int sCounter = 0;
		
		private static readonly List<ExtendedEnum<T>> sValues = new List<ExtendedEnum<T>>();
		
		public static System.Type UnderlyingType
		{
			get { return typeof( T ); }
		}
		
		public static ExtendedEnum<T>[] Values
		{
			// Returns a copy, so callers cannot change the registry.
			get { return sValues.ToArray(); }
		}
		
		public static ExtendedEnum<T> GetExtendedEnum( T value )
		{
			foreach( var item in sValues )
			{
				// Linear search through Equals(T), which compares ids; a null value matches
				// nothing and null is returned.
				if( item.Equals( value ) )
					return item;
			}
			
			return null;
		}
		
		public static bool IsDefined( ExtendedEnum<T> value )
		{
			// List.Contains goes through Equals, so any instance whose id matches a registered one
			// counts.
			return sValues.Contains( value );
		}

		public static bool IsDefined( T value )
		{
			return GetExtendedEnum( value ) != null;
		}
		
		#endregion
		
		protected ExtendedEnum() : base( sCounter )
		{
			// Throws ArgumentException for a subclass that names a T it is not assignable to, such
			// as class B : ExtendedEnum<A>.
			CheckCuriouslyRecursiveTemplatePattern( typeof( T ), this.GetType() );

			// base(sCounter) already read the old value, so the first member gets id 0 and leaves
			// the counter at 1.
			++sCounter;
			sValues.Add( this );
		}
		
		#region Equality
		
		public virtual bool Equals( ExtendedEnum<T> other )
		{
			return ( other != null ) && ( this.Id == other.Id );
		}
		
		public virtual bool Equals( T other )
		{
			return Equals( other as ExtendedEnum<T> );
		}
		
		public override bool Equals( object other )
		{
			if (other == null)
			{
				return false;
			}
			
			if( ReferenceEquals( this, other ) )
			{
				return true;
			}
			
			var otherExt = other as ExtendedEnum<T>;
			if( otherExt != null )
			{
				return this.Equals( otherExt );
			}
			
			return false;
		}
		
		public override int GetHashCode()
		{
			// Built from the closed type and the id, which keeps it consistent with Equals
			// comparing ids.
			return typeof( ExtendedEnum<T> ).GetHashCode() ^ this.Id.GetHashCode();
		}
		
		public virtual int CompareTo( ExtendedEnum<T> other )
		{
			// Orders by id, that is, declaration order; other must not be null.
			return this.Id.CompareTo( other.Id );
		}
		
		public T UnderlyingValue
		{
			// The constructor check ensures this instance is assignable to T, so the cast
			// succeeds.
			get { return (T)(object)this; }
		}
		#endregion
	}	//end of class ExtendedEnum
}

namespace CSharpUtilities
{
	/// <summary>
	/// Like ExtendedEnum&lt;T&gt;, but each member wraps a non-null value of type U. Equality and
	/// hashing go by that value, while ordering still goes by id.
	/// </summary>
	public abstract class ExtendedEnum<T,U> : ExtendedEnumBase, IEquatable<ExtendedEnum<T,U>>, IEquatable<U>, IComparable<ExtendedEnum<T,U>>
		where T : ExtendedEnum<T,U>
	{
		#region statics
		
		static ExtendedEnum(){ ExtendedEnumBase.CallStaticConstructor( typeof( T ) ); }
		
		private static int sCounter = 0;
		
		private static readonly List<ExtendedEnum<T,U>> sValues = new List<ExtendedEnum<T,U>>();
		
		public static System.Type UnderlyingType
		{
			get{ return typeof( U ); }
		}
		
		public static ExtendedEnum<T,U>[] Values
		{
			get{ return sValues.ToArray(); }
		}
		
		public static ExtendedEnum<T,U> GetExtendedEnum( U value )
		{
			foreach( var item in sValues )
			{
				// Equality is by value, so if two members wrap equal values the first registered
				// one is returned.
				if( item.Equals( value ) )
					return item;
			}
			
			return null;
		}
		
		public static bool IsDefined( ExtendedEnum<T,U> value )
		{
			return sValues.Contains( value );
		}
		
		public static bool IsDefined( U value )
		{
			return GetExtendedEnum( value ) != null;
		}
		#endregion
		
		private readonly U mUnderlyingValue;
		
		protected ExtendedEnum( U underlyingValue ) : base( sCounter )
		{
			CheckCuriouslyRecursiveTemplatePattern( typeof( T ), this.GetType() );
			
			// For a non-nullable value type U this comparison is always false and nothing is
			// thrown.
			if( underlyingValue == null )
				throw new System.ArgumentNullException();
			
			mUnderlyingValue = underlyingValue;

			++sCounter;
			sValues.Add( this );
		}
		
		/// <summary>
		/// (U)member yields the wrapped value, for example (Enum)TestDoubleEnum.Test1 gives Friday.
		/// </summary>
		public static explicit operator U ( ExtendedEnum<T,U> value )
		{
			return value.UnderlyingValue;
		}
		
		#region eq
		
		public virtual bool Equals( ExtendedEnum<T,U> other )
		{
			// Equality compares underlying values, and so does GetHashCode.
			if( other != null )
				return mUnderlyingValue.Equals( other.mUnderlyingValue );
			
			return false;
		}

		public virtual bool Equals( U other )
		{
			if( other != null )
				return mUnderlyingValue.Equals( other );
			
			return false;
		}

		public override bool Equals( object other )
		{
			if (other == null)
			{
				return false;
			}
			
			if( ReferenceEquals( this, other ) )
			{
				return true;
			}
			
			var otherExt = other as ExtendedEnum<T,U>;
			if( otherExt != null )
			{
				return this.Equals( otherExt );
			}
			
			// Lets a member equal a raw U: member.Equals((object)v) is true when v equals the
			// wrapped value.
			return ( other is U ) && this.Equals( (U)other );
		}
		
		public override int GetHashCode()
		{
			return mUnderlyingValue.GetHashCode();
		}
		
		public virtual int CompareTo( ExtendedEnum<T,U> other )
		{
			return this.Id.CompareTo( other.Id );
		}
		#endregion eq
		
		public U UnderlyingValue
		{
			get { return mUnderlyingValue; }
		}
		
		public override string ToString()
		{
			return mUnderlyingValue != null ? mUnderlyingValue.ToString() : null;
		}
	}	//end of class ExtendedEnum2
}

namespace CSharpUtilities
{
	public abstract class ExtendedEnumBase
	{
		#region statics
		
		public static System.Array GetValues( System.Type enumType )
		{
			if( null != enumType )
			{
				// FlattenHierarchy finds the public static Values declared on the generic base
				// when given a subclass type. Reading it runs the base's static constructor, which
				// registers the members.
				System.Reflection.PropertyInfo prop = enumType.GetProperty( "Values", BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.Public );

				if( prop != null )
					return (System.Array)prop.GetValue( null, null );
			}
			
			// Reached for a null type and for any type without a public static Values property.
			throw new System.ArgumentException( "The provided type is null or not an ExtendedEnum" );
		}
		
		internal static void CallStaticConstructor( System.Type type )
		{
			if( null != type )
			{
				// The runtime runs a type's static constructor at most once, so repeated calls do
				// nothing further.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( type.TypeHandle );
			}
		}
		#endregion statics
		
		protected ExtendedEnumBase( int id )
		{
			mId = id;
		}
		
		internal void CheckCuriouslyRecursiveTemplatePattern( System.Type enumeratedType, System.Type implementingType )
		{
			// Passes when the implementing type is T or derives from it.
			if( enumeratedType.IsAssignableFrom( implementingType ) )
				return;
			
			throw new ArgumentException( string.Format( "Enumerated Type {0} is not assignable from the implementing type {1}. The implementing type must be equal to ExtendedEnum<T>’s generic parameter T or derive from T",
			             enumeratedType.ToString(),
			             implementingType.ToString()
			           ) );
		}

		public virtual int Id
		{
			get { return mId; }
		}
		
		private readonly int mId;
	}
}
