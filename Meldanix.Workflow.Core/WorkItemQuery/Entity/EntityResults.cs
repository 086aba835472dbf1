/*
 * Wraps a workitem query's data reader so its entity rows can be walked with foreach as
 * RoutableEntityItem values. All row reading is done by one EntityResultsEnumerator built in the
 * constructor. Disposing the results disposes that enumerator, which in turn disposes the reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Meldanix.Core;
using Session = Meldanix.ISession;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
	/// <summary>
	/// Provides a simple IEnumerable mechanism to enumerate over 
	/// <see cref="IDataReader"/> objects returned from a workitem query,
	/// where the data reader represents entities.
	/// </summary>
	internal class EntityResults : IEnumerable<RoutableEntityItem>, IDisposable
	{

		private readonly IDataReader _reader;
		private EntityResultsEnumerator _enumerator;
		private bool _isDisposed = false;

		public EntityResults( Session session, IQueueQueryStrategyInternal strategy, 
			IDataReader reader, System.Collections.Generic.List<QueryDisplayItem> queryDisplayItems )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( reader, "reader" );
			Guard.DoNotVerify( strategy );
			Guard.DoNotVerify( queryDisplayItems );

			this._reader = reader;
			// A single enumerator is created here and shared by both GetEnumerator overloads, so
			// the rows can be walked only once.
			this._enumerator = new EntityResultsEnumerator( session, strategy, reader, queryDisplayItems );
		}

		~EntityResults()
		{
			Dispose( false );
		}

		public IDataReader DataReader
		{
			get { return this._reader; }
		}

		#region IEnumerable<RoutableEntityItem> Members

		public IEnumerator<RoutableEntityItem> GetEnumerator()
		{
			return this._enumerator;
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._enumerator;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only the disposing path releases the enumerator; a call from the finalizer leaves
		/// everything as it is. The flag turns repeated Dispose calls into no-ops.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( !this._isDisposed )
			{
				if ( disposing )
				{
					this._isDisposed = true;
					this._enumerator?.Dispose();
					this._enumerator = null;
				}
			}
		}

		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}

		#endregion
	}
}
