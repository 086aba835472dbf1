using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// This class defines a workflowLockable that is used when trying to lock given queue or work items for performing actions while 
	/// in that locked with that object defined by LockKeyID. There is information right now about who has put the lock and what it does.
	/// </summary>
	public class WorkflowLockable : IWFLockable
	{
		#region Constructors

		/// <summary>
		/// Lock on a work item. Only queue config, queue filter and step instance modification
		/// locks are accepted; any other type throws.
		/// </summary>
		public WorkflowLockable( string dataSourceName, IWorkItem workItem, LockType lockType )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			// workItem is not checked here. A null work item fails later, when the lock key
			// properties are read.
			Guard.DoNotVerify( workItem );

			if( lockType != LockType.QueueConfigModify
				&& lockType != LockType.QueueFilterModify
				&& lockType != LockType.WorkItemStepInstanceModify )
			{ throw new Exception( "Invalid lock type" ); }

			this._workItem = workItem;
			this._lockType = lockType;
			this._dataSourceName = dataSourceName;
		}

		#endregion //Constructors

		#region IWFLockable implementation

		///<inheritdoc cref="Meldanix.Core.ILockable.LockKeyClassID"/>
		public long LockKeyClassID { get { return this._workItem.ClassID; } }

		///<inheritdoc cref="Meldanix.Core.IWFLockable.WFLockContentType"/>
		public WorkItemType WFLockContentType { get { return this._workItem.WorkItemType; } }

		///<inheritdoc cref="Meldanix.Core.ILockable.LockKeyID"/>
		public long LockKeyID { get { return this._workItem.ID; } }

		///<inheritdoc cref="Meldanix.Core.ILockable.LockType"/>
		public LockType LockType { get { return this._lockType; } }

		///<inheritdoc cref="Meldanix.Core.ILockable.LockTime"/>
		public DateTime LockTime { get { return DataSource.GetDataSourceTime( this._dataSourceName ); } }

		#endregion //IWFLockable implementation

		#region Member Variables

		/// <summary>
		/// The workItem that when referenced give information about the type and the info about that object.
		/// </summary>
		private IWorkItem _workItem;

		/// <summary>
		/// The type of lock.
		/// </summary>
		private LockType _lockType;

		/// <summary>
		/// Datasource name
		/// </summary>
		private string _dataSourceName;

		#endregion //Member Variables
	}
}
