/*
 * A marker attribute for classes only, carrying no data.
 */
using System;

namespace CSharpUtilities
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DisableAcceleratorOnFocusAttribute : Attribute
	{
	}
}
