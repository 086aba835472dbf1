/*
 * Synchronization action that deletes all key set values for one key set with a direct
 * parameterized SQL command. It then records the current time as that key set's last sync date,
 * creating the sync record if none exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Meldanix.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public sealed class ClearKeySetValuesAction : SynchronizationAction
	{
		public ClearKeySetValuesAction()
			: base("ClearKeySetValuesAction")
		{
		}

		public long KeySetID
		{
			get { return GetValue<long>("KeySetID"); }
			set { SetValue("KeySetID", value); }
		}

		internal override ReadOnlyCollection<string> PropertyNames
		{
			get { return new ReadOnlyCollection<string>(new[] { "KeySetID" }); }
		}

		protected override void ExecuteCore(OnBaseDataContext context)
		{
			DbConnection connection = context.Connection;
			// Tracks whether this method opened the connection, so the finally block closes only
			// what it opened and leaves a caller's open connection as it found it.
			bool openedConnection = false;
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
				openedConnection = true;
			}

			try
			{
				DbCommand cmd = connection.CreateCommand();
				// KeySetID is bound as an Int64 parameter @1 rather than written into the SQL
				// text.
				cmd.CommandText = "delete from KeySetValue where KeySetID = @1";
				DbParameter paramOwner = cmd.CreateParameter();
				paramOwner.DbType = DbType.Int64;
				paramOwner.Direction = ParameterDirection.Input;
				paramOwner.ParameterName = "@1";
				paramOwner.Value = KeySetID;
				cmd.Parameters.Add(paramOwner);

				cmd.ExecuteNonQuery();
			}
			finally
			{
				// Only close the connection if we opened.
				if (openedConnection)
				{
					connection.Close();
				}
			}

			// When a sync record is present it is updated in place; otherwise a new one is created
			// and handed to Persist with RecordStatus.Unchanged.
			var sync = context.KeySetSync
				.Where(ks => ks.KeySetID == KeySetID)
				.FirstOrDefault();
			if (sync != null)
			{
				sync.LastSyncDate = DateTime.Now;
			}
			else
			{
				sync = new KeySetSync();
				sync.KeySetID = KeySetID;
				sync.LastSyncDate = DateTime.Now;
				context.Persist(sync, RecordStatus.Unchanged);
			}
		}

		public override string GetHashString()
		{
			return (GetType()?.ToString() + "|" + KeySetID);
		}

		internal static readonly ElementDeserializer<ClearKeySetValuesAction> Deserializer =
			ElementSerializerFactory
				.BuildDeserializer<ClearKeySetValuesAction>()
				.SetProperty(nameof(KeySetID))
				.CreateDeserializer();
	}
}
