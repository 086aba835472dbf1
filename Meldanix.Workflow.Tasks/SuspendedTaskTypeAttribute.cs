using System;

using Meldanix.Workflow;

namespace Meldanix.Workflow.Tasks
{
	/// <summary>
	/// Attribute that is used to denote that a task type class can be associated with suspended task types
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple=true, Inherited=true )]
	public class SuspendedTaskTypeAttribute : Attribute
	{
		#region Fields
		private readonly SuspendedTaskType _suspendedTaskType;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Default constructor for the task suspended task attribute
		/// </summary>
		public SuspendedTaskTypeAttribute( SuspendedTaskType suspendedTaskType )
		{
			_suspendedTaskType = suspendedTaskType;
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Returns the task type that the decorated task can be a part of
		/// </summary>
		public SuspendedTaskType SuspendedTaskType {
			get {
				return _suspendedTaskType;
			}
		}
		#endregion
	}
}
