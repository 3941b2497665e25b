using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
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
				// exception from a handler ends the call and reaches the caller as it was thrown.
				try{ return mDelegate.DynamicInvoke( args );}
				catch( TargetInvocationException e )
				{ ExceptionDispatchInfo.Capture( e.InnerException ).Throw(); }
			}
			return null;
		}
		
		public static object Call(Delegate d, params object[] args)
		{
			return new DelegateCaller( d ).Call( args );
		}
	}
}
