// Stand-in for Java.Interop of Mono.Android: the attribute that exposes a managed method to Java by name.
using System;

namespace Java.Interop
{
	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
