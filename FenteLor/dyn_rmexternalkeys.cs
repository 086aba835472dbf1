using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using ClassFlags = Meldanix.WorkView.ClassFlags;

namespace FenteLor
{
	/// <summary>
	/// Defines a Document or Component table schema used for dynamic indexing queries.
	/// </summary>
	public sealed class dyn_rmexternalkeys : DynamicDataObject
	{
		private static class Columns
		{
			public const string OBJECTID = "objectid";
		}

		private Meldanix.Data.TableDefinition _tableDef = null;
		private Int64 _instanceID = 0;
		private Boolean _isLinkedExternal = false;
		private string _dataSourceName;

		/// <summary>
		/// Initializes a new instance of the dyn_rmexternalkeys class.
		/// </summary>
		/// <param name="dataSourceName">
		/// The name of the persistent data source.
		/// </param>
		/// <param name="rmClass">
		/// The rmclass object for the component class.
		/// </param>
		/// <param name="componentKeys">
		/// An array of rmattribute records that describe all the component attributes
        /// to appear on the dynamic query table.
        /// </param>
		public dyn_rmexternalkeys(
			string dataSourceName,
			rmclass rmClass,
			rmattribute[] componentKeys)
		{
            Guard.VerifyArgumentNotNull(rmClass);
            Guard.VerifyArgumentNotNull(componentKeys);
            this._dataSourceName = dataSourceName;
            this._instanceID = rmClass.classid;
            this._tableDef = initTableDef(rmClass, componentKeys);
        }
		/// <summary>
		/// The ObjectInstance ID of the table defined by this factory.
		/// </summary>
		public Int64 InstanceID
		{
			get
			{
				return this._instanceID;
			}
		}

		/// <summary>
		/// The TableDefinition for the class defined by this object.
		/// </summary>
		public override Meldanix.Data.TableDefinition TableDefinition
		{
			get
			{
				return this._tableDef;
			}
		}

		internal Boolean IsLinkedExternal
		{
			get { return this._isLinkedExternal; }
		}

		/// <summary>
		/// Every table has an objectid column first and then the mapped attribute columns; no
		/// indexes are ever added, so the no-index constructor is always used.
		/// </summary>
		private TableDefinition initTableDef(rmclass wvClass, rmattribute[] attributes)
		{
			List<IndexDefinition> indexes = new List<IndexDefinition>();
			String classID = wvClass.classid.ToString(CultureInfo.InvariantCulture);
			TableDefinition tableDef = null;
			List<ColumnDefinition> columns = new List<ColumnDefinition>();
			String tableName;
			Boolean isExternalLink = FlagsHelper.IsFlagSet(wvClass.flags, (long)ClassFlags.FLAGS_EXTERNALLY_LINKED);
			Boolean isLinkedRDB = FlagsHelper.IsFlagSet(wvClass.flags, (long)ClassFlags.FLAGS_USE_EXTERNAL_SERVER_TABLE);
			// Set here for the internal property even though the table name does not depend on it.
			this._isLinkedExternal = isLinkedRDB;
			// Example: class 15 gives "rmobjectinstance15_keys".
			tableName = "rmobjectinstance" + wvClass.classid + "_keys";

			columns.Add(new ColumnDefinition(dyn_rmexternalkeys.Columns.OBJECTID, DataType.Integer));

			for (int i = 0; i < attributes.Length; i++)
			{
				rmattribute attribute = attributes[i];
				bool isMapped = attribute.transienttype == 0 || ((attribute.transienttype & (long)TransientAttributeFlags.Mapped) > 0);

				if (!isMapped)
					continue;

				if (String.IsNullOrEmpty(attribute.extcolumnname) && isLinkedRDB)
				{
					// Linked RDB table classes will always use $IDTEMPLATE to lookup their attributes.
					// This means that $IDTEMPLATE will always be attrXX and possibly may contain an override
					// database attribute name for the XX attribute id.  In this situation,
					// the extcolumnname for the attribute is actually that database override value. 
					throw new Exception(String.Format("Extension Column Name for the attribute ID {0} can not be empty",
						attribute.attributeid));
				}

				// Every key column uses the "attr" prefix whatever the type, unlike the linked
				// mapping in dyn_rmobjectinstance.
				String columnPrefix = "attr" + attribute.attributeid;

				DataType dataType;
				switch ((AttributeType)attribute.datatype)
				{
					case AttributeType.Char:
						// Char maps to VarChar here but to Char in the object instance tables.
						dataType = DataType.VarChar;
						break;
					case AttributeType.Date:
					case AttributeType.DateTime:
						dataType = DataType.DateTime;
						break;
					case AttributeType.Currency:
						dataType = DataType.Currency;
						break;
					case AttributeType.Float:
						dataType = DataType.Float;
						break;
					case AttributeType.Decimal:
						dataType = DataType.Currency;
						break;
					default:
						dataType = DataType.Integer;
						break;
				}

				// extcolumnname is only checked and is never used as the column name here.
				ColumnDefinition cd = new ColumnDefinition(columnPrefix, dataType, attribute.datalength, "_" + classID);
				if (attribute.datatype == (long)AttributeType.Decimal)
				{
					cd.SetPrecisionAndScale(20, 2);
				}
				else if (attribute.datatype == (long)AttributeType.EncryptedAlphanumeric)
				{
					cd.SetPrecisionAndScale(20, (int)attribute.datalength);
				}

				columns.Add(cd);
			}

			if (indexes.Count > 0)
			{
				tableDef = new TableDefinition(tableName, columns.ToArray(), indexes.ToArray(), Meldanix.Data.DbSpace.Table, null, "dranerel");
			}
			else
			{
				tableDef = new TableDefinition(tableName, columns.ToArray());
			}

			return tableDef;
		}
	}
}
