/*
 * Stores, for each scheduler task number, the operation number it runs, in the unityschedulertask
 * table. A factory hands out instances by data source name. Task and operation IDs must be
 * positive both when written and when read back. Setting a configuration first deletes any row for
 * the task and then inserts the new row in a transaction, so repeating the call replaces the row
 * instead of adding another. GetConfiguration returns null when the task has no row.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Unity;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Unity.Data
{
	internal class SchedulerDataAccess : ISchedulerDataAccess
	{
		private readonly DatabaseContext _databaseContext;

		public SchedulerDataAccess( DatabaseContext dbContext )
		{
			_databaseContext = dbContext ?? throw new ArgumentNullException( nameof( dbContext ) );
		}

		public SchedulerDataAccess( string datasource )
		{
			if( datasource == null )
				throw new ArgumentNullException( nameof( datasource ) );

			_databaseContext = new DatabaseContext( datasource );
		}

		#region ISchedulerDataAccess Methods

		public bool DeleteConfiguration( long taskID )
		{
			validateTaskID( taskID );

			IModifierQuery query = Delete<unityschedulertask>.Where
				.Column( unityschedulertask.Columns.SCHEDTASKNUM ).Equals.Value
				.EndQuery;

			// Returns true when at least one row was removed and false when the task had no row.
			return _databaseContext.Execute( query, taskID ) > 0;
		}

		public ExecuteScriptTaskConfiguration GetConfiguration( long taskID )
		{
			validateTaskID( taskID );

			IQuery query = Select.From<unityschedulertask>()
				.Where.Column( unityschedulertask.Columns.SCHEDTASKNUM ).Equals.Value
				.EndQuery;

			// SingleOrDefault throws if several rows share the task number.
			unityschedulertask dbTask = _databaseContext.Execute( query, taskID )?.SingleOrDefault()?.GetDataObject<unityschedulertask>();

			if( dbTask == null )
			{
				return null;
			}

			// Stored values are checked as well, so a row holding zero or a negative number throws
			// instead of becoming a configuration.
			validateTaskID( dbTask.schedtasknum );
			validateOperationID( dbTask.unityopernum );

			return new ExecuteScriptTaskConfiguration( dbTask.schedtasknum, dbTask.unityopernum );
		}

		public void SetTaskConfiguration( ExecuteScriptTaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );
			validateTaskID( configuration.TaskID );
			validateOperationID( configuration.OperationID );

			// The deletion result is ignored, so this works whether or not a row already existed.
			// It runs before the transaction begins.
			DeleteConfiguration( configuration.TaskID );

			var dbTask = new unityschedulertask()
			{
				schedtasknum = configuration.TaskID,
				unityopernum = configuration.OperationID
			};

			using( DatabaseTransaction transaction = _databaseContext.BeginTransaction() )
			{
				_databaseContext.Insert( dbTask, false );
				transaction.Commit();
			}
		}
		#endregion

		/// <summary>
		/// Zero and negative values are rejected; for example, 0 throws with the message "Invalid
		/// Task ID: 0.".
		/// </summary>
		private static void validateTaskID( long taskID )
		{
			if( taskID <= 0 )
				throw new ArgumentOutOfRangeException( nameof( taskID ), string.Format( "Invalid Task ID: {0}.", taskID ) );
		}

		private static void validateOperationID( long operationID )
		{
			if( operationID <= 0 )
				throw new ArgumentOutOfRangeException( nameof( operationID ), string.Format( "Invalid Operation ID: {0}.", operationID ) );
		}
	}

	/// <summary>
	/// Subclasses can create other ISchedulerDataAccess implementations, and Default supplies the
	/// built-in one.
	/// </summary>
	public abstract class SchedulerDataAccessFactory
	{
		/// <summary>
		/// Creates a new instance of <see cref="ISchedulerDataAccess" />.
		/// </summary>
		public abstract ISchedulerDataAccess Create( string datasourceName );

		/// <summary>
		/// Gets the default factory instance.
		/// </summary>
		public static SchedulerDataAccessFactory Default
		{
			// The same instance is returned on every call, created when the class is initialized.
			get { return _default; }
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SchedulerDataAccessFactory"/>.
		/// </summary>
		protected SchedulerDataAccessFactory()
		{
		}

		/// <summary>
		/// Contains an instance of the default factory.
		/// </summary>
		private static readonly DefaultSchedulerDataAccessFactory _default = new DefaultSchedulerDataAccessFactory();

		/// <summary>
		/// This class provides a factory for creating instances of <see cref="SchedulerDataAccess"/>.
		/// </summary>
		private class DefaultSchedulerDataAccessFactory : SchedulerDataAccessFactory
		{
			/// <summary>
			/// Creates a new instance of <see cref="ISchedulerDataAccess" />.
			/// </summary>
			public override ISchedulerDataAccess Create( string datasourceName )
			{
				// A new SchedulerDataAccess is created on each call, and a null name throws
				// ArgumentNullException from its constructor.
				return new SchedulerDataAccess( datasourceName );
			}
		}
	}
}
