using System;
using NUnit.Framework;

namespace CSharpUtilities
{
	public class DelegateCaller
	{
		private readonly Delegate mDelegate;
		
		public DelegateCaller(Delegate d) { mDelegate = d; }
		
		public bool Callable
		{
			// A null delegate, such as an event with no handlers, is not callable.
			get { return ( mDelegate != null ) && ( mDelegate.GetInvocationList().Length > 0 ); }
		}
		
		public object Call(object[] args)
		{
			if( Callable )
			{
				// Handlers are called in order, and the value of the last one comes back; an
				// exception from any handler is swallowed, so null can mean either a failure or a
				// null result.
				try{ return mDelegate.DynamicInvoke( args );}
				catch( Exception )
				{ }
			}
			return null;
		}
		
		public static object Call(Delegate d, params object[] args)
		{
			return new DelegateCaller( d ).Call( args );
		}
	}
}
