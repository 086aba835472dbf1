/*
 * Synchronization action that removes all document type privilege rows for one document type ID
 * from the local store and submits the change immediately.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public sealed class ClearDocumentTypePermissionsAction : SynchronizationAction
	{
		public ClearDocumentTypePermissionsAction()
			: base("ClearDocumentTypePermissionsAction")
		{
		}

		public long DocumentTypeID
		{
			get { return GetValue<long>("DocumentTypeID"); }
			set { SetValue("DocumentTypeID", value); }
		}

		/// <summary>
		/// Lists the single persisted property; the string must equal the nameof(DocumentTypeID)
		/// used by Deserializer.
		/// </summary>
		internal override ReadOnlyCollection<string> PropertyNames
		{
			get { return EnumerableUtils.AsEnumerable("DocumentTypeID").ToReadOnlyCollection(); }
		}

		/// <summary>
		/// Type name plus "|" plus ID, e.g. ID 7 ends in "|7", so repeated clears of the same
		/// document type produce the same hash string.
		/// </summary>
		public override string GetHashString()
		{
			return (GetType()?.ToString() + "|" + DocumentTypeID);
		}

		protected override void ExecuteCore(OnBaseDataContext context)
		{
			var documentTypePrivileges = context.DocumentTypePrivileges
				.Where(dtp => dtp.DocumentTypeId == DocumentTypeID);
			context.DeleteAll(documentTypePrivileges);
			context.SubmitChanges();
		}

		internal static readonly ElementDeserializer<ClearDocumentTypePermissionsAction> Deserializer =
			ElementSerializerFactory
				.BuildDeserializer<ClearDocumentTypePermissionsAction>()
				.SetProperty(nameof(DocumentTypeID))
				.CreateDeserializer();
	}
}
