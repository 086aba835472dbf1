/*
 * Turns each row of a forward-only data reader into a RoutableEntityItem. The constructor resolves
 * the queue provider, the entity type, its name field and the id and name column names once.
 * MoveNext advances the reader, and every read of Current builds a fresh item from the current
 * row: its id and name, copies of the displayed query items, the queue found from the row's state
 * number, and display values filled from the row. Outside a combined view, the type's indexed
 * values are added as well. Disposing closes the reader.
 */
using System;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Entity;
using FenteLor;

using Session = Meldanix.ISession;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
	internal class EntityResultsEnumerator : IEnumerator<RoutableEntityItem>
	{

		#region Private Variables

		private readonly Meldanix.Workflow.Providers.IQueueProvider _queueProvider;
		private readonly Session _session;
		private readonly long _entityTypeId;
		private readonly string _idColumnName;
		private readonly string _nameColumnName;
		private readonly IDataReader _reader;
		/// <summary>
		/// Stays false when the entity type has no name field, so GetCurrentItem then reads the
		/// name column directly.
		/// </summary>
		private readonly bool _isNameTransient;
		private readonly EntityField _nameField;
		private readonly EntityType _type;
		private readonly IEnumerable<QueryDisplayItem> _displayItems;
		private readonly bool _retrieveAssignments;
		/// <summary>
		/// Taken from the strategy's CombinedView setting; when true, the proxy step that copies
		/// indexed values is skipped.
		/// </summary>
		private readonly bool _basicItemValuesOnly;
		private bool _isDisposed = false;

		#endregion

		#region Constructor

		public EntityResultsEnumerator( Session session, IQueueQueryStrategyInternal strategy,
			IDataReader reader, IEnumerable<QueryDisplayItem> queryDisplayItems )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( strategy );
			Guard.DoNotVerify( reader );
			Guard.DoNotVerify( queryDisplayItems );

			this._queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
			var workItemMetaService = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkItemMetaService>();

			this._session = session;
			this._entityTypeId = strategy.ClassID;
			this._reader = reader;
			this._retrieveAssignments = strategy.Settings.RetrieveAssignments;
			this._basicItemValuesOnly = strategy.Settings.CombinedView;
			this._idColumnName = strategy.MainTableInfo.ItemIdColumnName;
			this._nameColumnName = workItemMetaService.GetWorkItemTypeTableInfo(
				this._session.DataSourceName,
				WorkItemType.Entity,
				this._entityTypeId ).ItemNameColumnName;

			TypeRepository repository = TypeRepository.GetRepository( this._session.DataSourceName );

			this._type = repository.GetType( this._entityTypeId );
			this._nameField = this._type.NameField;
			if ( this._nameField != null )
			{
				this._isNameTransient = this._nameField.IsTransient;
			}
			this._displayItems = queryDisplayItems;
		}

		~EntityResultsEnumerator()
		{
			Dispose( false );
		}

		#endregion

		#region IEnumerator<RoutableEntityItem> Members

		public RoutableEntityItem Current
		{
			get { return GetCurrentItem(); }
		}

		/// <summary>
		/// Reads only the row the reader is positioned on, so MoveNext must have returned true
		/// first. Reading Current twice for the same row builds two separate items.
		/// </summary>
		protected RoutableEntityItem GetCurrentItem()
		{
			long id = Convert.ToInt64( this._reader[this._idColumnName] );
			string name;
			if ( this._isNameTransient )
			{
				// A transient name has no stored column, so a temporary item is built from the row
				// and the name is generated from it.
				name = EntityItem.GenerateTransientValue( this._type.CreateItem( this._session, this._reader ), this._nameField ).ToString();
			}
			else
			{
				name = Convert.ToString( this._reader[this._nameColumnName] );
			}

			DocumentDisplayItemList itemOutputs = null;

			// We need to create a new DOI and set its value
			if ( this._displayItems != null )
			{
				// Only items marked for display are copied, each into a new DocumentDisplayItem,
				// so the values set below never touch the shared query items.
				List<DocumentDisplayItem> items = new List<DocumentDisplayItem>();
				foreach ( QueryDisplayItem di in this._displayItems )
				{
					if ( di.Display )
					{
						items.Add( new DocumentDisplayItem( di ) );
					}
				}

				itemOutputs = new DocumentDisplayItemList( items );
			}

			RoutableEntityItem retval = RoutableEntityItem.FromTypeIdAndIdAndDisplayItems( this._session, this._entityTypeId,
				id, itemOutputs, name );


			long stateId = Convert.ToInt64( this._reader[workitemlc.Columns.STATENUM] );

			// Items whose state number maps to no queue skip the post-load step and keep a null
			// queue.
			retval.Queue = this._queueProvider.GetQueue( this._session.DataSourceName, stateId );
			if ( retval.Queue != null )
			{
				WorkItemResultsUtils.PostLoad( this._session, retval,
					new DataReaderAdapter( this._reader ), retval.Queue, this._retrieveAssignments );
			}

			if ( itemOutputs != null && itemOutputs.HasItems() )
			{
				foreach ( DocumentDisplayItem item in itemOutputs )
				{
					if ( item.TokenValue == DisplayItemAttribute.Index )
					{
						// The bounds check skips an index outside the row, e.g. index 7 when the
						// reader has 5 fields, leaving that display item uninitialized.
						if ( item.Index >= 0 && item.Index < this._reader.FieldCount )
						{
							object value = this._reader.GetValue( OnBaseUtility.ConvertToInt32( item.Index ) );
							item.InitializeFromValue( (Meldanix.Core.Session)this._session, value );
						}
					}
					else if ( item.TokenValue == DisplayItemAttribute.UserValue )
					{
						// Receives the same name resolved above, with surrounding whitespace
						// removed.
						item.InitializeFromValue( (Meldanix.Core.Session)this._session, name.Trim() );
					}
					else if ( item.TokenValue == DisplayItemAttribute.Revised )
					{
						DateTime transdate = Convert.ToDateTime( this._reader[workitemlc.Columns.TRANSDATE] );
						item.InitializeFromValue( (Meldanix.Core.Session)this._session, transdate );
					}
				}
			}

			if ( !this._basicItemValuesOnly )
			{
				IProxyManager proxy = Registrar.Instance[this._entityTypeId];
				if ( proxy != null )
				{
					// This is analagous to "EntityHelper.PopulateValues", fetch values from the index fields
					proxy.PopulateValues( retval, this._reader );
				}
			}


			return retval;
		}

		object IEnumerator.Current
		{
			get { return GetCurrentItem(); }
		}

		public bool MoveNext()
		{
			// Returns false once the rows are exhausted; there is no way back because the reader
			// moves forward only.
			return this._reader.Read();
		}

		public void Reset()
		{
			throw new NotSupportedException( "This enumerator relies on IDataReader, which is forward-only" );
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}

		/// <summary>
		/// The flag keeps the reader from being disposed twice.
		/// </summary>
		protected void Dispose( bool disposing )
		{
			if ( this._isDisposed )
			{
				return;
			}

			this._reader.Dispose();

			this._isDisposed = true;
		}

		#endregion
	}
}
