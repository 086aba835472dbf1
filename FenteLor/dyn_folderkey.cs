using System;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;

namespace FenteLor
{
	/// <summary>
	/// Dynamic Folder Key Table Object
	/// </summary>
	public sealed class dyn_folderkey : DynamicDataObject
	{
		private TableDefinition _tableDef;
		private long _instanceID;

		/// <summary>
		/// Constructs the dynamic folder key object
		/// </summary>
		/// <param name="ktTable">Keytype cabinet for the dynamic folder key object</param>
		public dyn_folderkey(IDataObjectContainer<keytypetable> ktTable)
		{
			Guard.VerifyArgumentNotNull(ktTable);
			setMembers(ktTable.DataObject);
		}

		/// <summary>
		/// Takes the row itself for callers that have no container. Both constructors end in
		/// setMembers.
		/// </summary>
		internal dyn_folderkey(keytypetable keytypetable)
		{
			Guard.VerifyArgumentNotNull(keytypetable);
			setMembers(keytypetable);
		}

		private void setMembers(keytypetable keytypetable)
		{
			Guard.VerifyArgumentNotNull(keytypetable);

			// The instance ID must be set first because initTableDef passes it to the factory.
			_instanceID = keytypetable.keytypenum;

			_tableDef = initTableDef(keytypetable);
		}

		/// <summary>
		/// Returns the table definition for this dynamic schema object.
		/// This allows the object to be loaded and saved properly to
		/// the database.
		/// </summary>
		public override TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}

		/// <summary>
		/// Returns the dynamic keygroup instance ID.
		/// </summary>
		public long InstanceID
		{
			get
			{
				return _instanceID;
			}
		}

		/// <summary>
		/// Initializes the folder key table
		/// </summary>
		/// <param name="ktTable">Keytype cabinet for the dynamic folder key object</param>
		/// <returns>Returns a table definition for the dynamic folder key object</returns>
		private TableDefinition initTableDef(keytypetable ktTable)
		{
			// The layout comes entirely from the factory, keyed by keytypenum.
			return DynFolderKeyTableDefinitionFactory.Create(ktTable, _instanceID);
		}
	}
}
