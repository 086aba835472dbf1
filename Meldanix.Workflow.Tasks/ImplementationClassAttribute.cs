using System;

namespace Meldanix.Workflow.Tasks
{
	/// <summary>
	/// Names the interface that the marked class is the implementation of.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ImplementationClassAttribute : Attribute
	{
		/// <summary>
		/// The interface type the marked class implements.
		/// </summary>
		public Type type;
	}
}
