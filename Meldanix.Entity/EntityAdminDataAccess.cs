using System;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Entity.Common;


namespace Meldanix.Entity
{
	/// <summary>
	/// Specialized Entity Data Access methods which perform database and schema modifications.
	/// </summary>
	/// <remarks>
	/// This class exists as a separate class because we do not wish these special "admin" methods
	/// to be exposed into the runtime end-user Entity DataAccess.
	/// </remarks>
	public class EntityAdminDataAccess : EntityDataAccess
	{
		#region fields

		private bool? _is64BitDB;

		#endregion

		#region constructors

		/// <summary>
		/// Initialize new instance of the <see cref="EntityAdminDataAccess" />
        /// class using the specified data source to find the database.
		/// </summary>
		/// <param name="datasource">Name of the data source.</param>
		public EntityAdminDataAccess(string datasource)
			: base(datasource)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityAdminDataAccess" />
		/// class using the specified data source to find the database.
		/// </summary>
		/// <param name="datasource">Name of the data source.</param>
		/// <param name="dbusername">The dbusername.</param>
		/// <param name="dbpassword">The dbpassword.</param>
		public EntityAdminDataAccess(string datasource, string dbusername, string dbpassword)
			: base(datasource, dbusername, dbpassword)
		{
		}

		#endregion

		#region methods

		#region from Builder.Tables

		/// <summary>
		/// Create a datasource instance bound to this Entity and Admin Access Layer instances
		/// </summary>
		/// <returns></returns>
		private Meldanix.Data.Legacy.DataOperation NewDataOperation()
		{
			return base.NewDataOperation();
		}

		/// <summary>
		/// Grants rights associated with Runtime groups to the table
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		public void GrantDefaultAccessRights(string tableName)
		{
			DataOperation dataOp = this.NewDataOperation();
			string script = string.Format("GRANT all on dranerel.{0} to configgp", tableName);
			dataOp.ExecuteNonQuery(script);

			script = string.Format("GRANT delete, insert, select, update on dranerel.{0} to clientgp", tableName);
			dataOp.ExecuteNonQuery(script);

			script = string.Format("GRANT select on dranerel.{0} to viewgp", tableName);
			dataOp.ExecuteNonQuery(script);
		}

		/// <summary>
		/// Create a new database table.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="keyFieldName">Name of the primary key field.</param>
		public void CreateDatabaseTable(string tableName, string keyFieldName)
		{
			// A null or empty key name is rejected before any SQL runs, since the key column and
			// constraint both need it.
			if (null == keyFieldName || keyFieldName.Length == 0)
			{
				throw new System.Exception("primary key must be specified when calling createtable");
			}
			Meldanix.Data.Legacy.DataOperation dataOp = NewDataOperation();

			string indexType = "int";
			// The key column widens with Is64BitDB: int, or bigint, or numeric(38,0) on Oracle.
			if (this.Is64BitDB)
			{
				if (DatabaseProvider == DatabaseProvider.Oracle)
				{
					indexType = "numeric(38,0)"; //oracle uses 38-digit precision for it's NUMBER data type
				}
				else
				{
					indexType = "bigint";
				}
			}

			// Table and column names are formatted straight into the DDL, so they must already be
			// valid identifiers.
			string script = string.Format("Create table dranerel.{0} ({1} {2} not null)", tableName,
				keyFieldName, indexType);
			dataOp.ExecuteNonQuery(script);

			GrantDefaultAccessRights(tableName);

			// The primary key is added by a separate statement after the grants, so the grants are
			// applied even if this statement fails.
			script = string.Format("Alter table dranerel.{0} ADD CONSTRAINT {0}_pk PRIMARY KEY ({1})", tableName, keyFieldName);
			dataOp.ExecuteNonQuery(script);

			//If the type was not found above then it's another kettle of fish! don't fail everything now if this bit breaks
			//as well. We'd have an empty table already!
			try
			{
				EntityType type = Meldanix.Entity.TypeRepository.GetRepository(DataSourceName).GetTypeFromTableName(tableName);
				insertAnEntityKeyRowIfRequired(type);
			}
			catch (System.Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}
		}

		private bool insertAnEntityKeyRowIfRequired(EntityType type)
		{
			/* Query the Entity KeyTable to see if there is a row in there for the Entity Type
				 * that's just being created. This bit only applies if the Type does NOT have a
				 * Legacy Key ID (and indeed, if it has multiple key fields such things are
				 * completely irrelevant!). If no such row exists then we need to create one to
				 * ensure the key generation actually works and is compatible with both Legacy
				 * AND Entity. Otherwise there will be a duplicate key exception.
				 */

			//Determine whether the scenario we are dealing with is a single key field
			//not Legacy key ID entity type not in the keytable. If so, we will need
			//to continue with logic to create a row in the keytable for this type
			//if it doesn't already exist.
			string tableName = string.Empty;
			string keyName = string.Empty;
			// Only types without a legacy key id and with at most one key count and no key field
			// objects qualify; every other type returns false without touching the key table.
			if (type.LegacyKeyID == 0 && type.KeyCount <= 1 && type.KeyFields.Count <= 0)
			{
				//if the type has no key field but does specify a key table name and key name, then use those values
				//to make the entry in the key table.
				if (string.IsNullOrEmpty(type.KeyTableName) || string.IsNullOrEmpty(type.KeyName))
				{
					//If the type has a LegacyKeyID or no single or multiple primary keys and no
					//key table entry has been specified in the schema it may be a well-known
					//Common Core Type. In that case no action is required and so we simply return.
					//All that's required is that the Type is in the entitytype table, which must be
					//provided during customer site updates.

					if (type.KeyCount == 0)
					{
						// With no key at all, only a warning is logged and tableName stays empty,
						// so nothing is inserted.
						ErrorViewerWriter.Write(0, string.Format("Warning: Type {0} has no key fields defined", type.Name));
					}
					else
					{
						// A type with a key but no key table or key name gets a row in entitykey,
						// named after the type.
						ErrorViewerWriter.Write(0, string.Format("Warning: Type {0} is not registered with a legacy maxnumkey value but a primary key is defined - generating Entity-based key value",
							type.Name));
						tableName = "entitykey";
						keyName = type.Name;
					}
				}
				else
				{
					tableName = type.KeyTableName;
					keyName = type.KeyName;
				}
			}
			// An empty table name means no key-table row is needed for this type.
			if (StringUtils.IsNotNullOrEmpty(tableName))
			{
				tableName = Compiler.PrependTableOwner(tableName);
				string escapedKeyName = (keyName ?? string.Empty).Replace("'", "''");
				DataOperation dataOp = NewDataOperation();
				// The key name is inlined as a literal, so single quotes were doubled above; the
				// table name comes from the type definition and is not escaped.
				CompiledOperation compiledOp =
					 new CompiledOperation(string.Format("Select count(*) from {0} where etkeyname = '{1}'", tableName, escapedKeyName), new ParameterInfo[] { });
				double countVal = 0;
				object result = dataOp.ExecuteScalar(compiledOp, new object[] { });
				// A null or DBNull scalar is treated as zero rows, which leads to inserting a key
				// row.
				if (result != null && result != System.DBNull.Value)
				{
					countVal = Convert.ToDouble(result);
				}
				if (countVal == 0)
				{
					//We're going to make a row in the key table, so let's do that now
					string script = string.Format("insert into {0} values ('{1}',1000)", tableName, escapedKeyName);
					dataOp.ExecuteNonQuery(script);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Drop a database table.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		public void DropDatabaseTable(string tableName)
		{
			DataOperation dataOp = this.NewDataOperation();
			string script = "Drop table dranerel." + tableName;
			dataOp.ExecuteNonQuery(script);
		}

		/// <summary>
		/// adjust the database table so its fields match this entitytype
		/// </summary>
		/// <returns>return true if changes were made to the database</returns>
		public bool SynchronizeDatabaseTable(EntityType entityType)
		{
			return SynchronizeDatabaseTable(entityType.TableName, entityType.Fields);
		}

		#endregion

		/// <summary>
		/// Determines whether the 64 bit Entity data types flag is enabled.
		/// </summary>
		/// <remarks>
		/// Checking the configuration system each time is expensive, so only check it once per.
		/// object
		/// </remarks>
		/// <returns>
		/// <c>True</c> if the 64 bit Entity data types flag is true; otherwise <c>False</c>.
		/// </returns>
		public bool Is64BitDB
		{
			get
			{
				// The flag is read from Database.Properties on first access only and cached for
				// the life of this instance.
				if ((!this._is64BitDB.HasValue))
				{
					this._is64BitDB = Database.Properties.Supports64BitNumbers;
				}

				return this._is64BitDB.Value;
			}
		}

		#endregion

		/// <summary>
		/// adjust the database table so its fields match the definitive list as closely as is possible while preserving contemporary values.
		/// </summary>
		/// <remarks>
		/// We add, alter, and drop columns, but primary key field changes are not supported
		/// </remarks>
		/// <param name="tableName">Name of the table being synchronized.</param>
		/// <param name="definitiveColumnList">List of definitive column names and data types.</param>
		/// <returns>True if changes were made to the database.</returns>
		public bool SynchronizeDatabaseTable(string tableName, Meldanix.Entity.EntityFieldList definitiveColumnList)
		{
			bool dbWasChanged = false;

			//if an empty field list is specified, then remove the table if it exists -> we have an object without attributes which serves no purpose
			if (definitiveColumnList == null || definitiveColumnList.Count == 0)
			{
				if (DatabaseTableExists(tableName, null))
				{
					dbWasChanged = true;
					DropDatabaseTable(tableName);
				}
				return dbWasChanged;
			}

			if (!DatabaseTableExists(tableName, null))
			{
				//The table does not exist, so create it
				string keyFieldName = null;

				// The first Identity field becomes the key; if there is none, keyFieldName stays
				// null and CreateDatabaseTable throws.
				foreach (EntityField field in definitiveColumnList)
				{
					if (field.UsageType == EntityFieldUsageType.Identity)
					{
						keyFieldName = field.ColumnName;
						break;
					}
				}

				CreateDatabaseTable(tableName, keyFieldName);
				dbWasChanged = true;
			}

			//fetch list of existing fields in the database
			EntityFieldList fieldsInDatabase = GetEntityFieldsFromDatabaseTable(tableName);

			//Assuming no errors, this list contains the differences between the current database schema and the type definition
			//so we now need to make changes to the database
			EntityFieldList fieldBeingWorkedOn = definitiveColumnList.CreateDifferencesList(fieldsInDatabase);

			if (fieldBeingWorkedOn.Count > 0)
			{
				DataOperation dataOp = NewDataOperation();

				// Both arrays are indexed by the numeric FieldMaintenanceMode value, so their
				// order must match that enum.
				string[] actionLits;
				if (DatabaseProvider == DatabaseProvider.Oracle)
				{
					actionLits = _oracleActionLits;
				}
				else
				{
					actionLits = _defaultActionLits;
				}

				StringBuilder script = new StringBuilder(fieldBeingWorkedOn.Count * 32);
				script.AppendFormat("alter table dranerel.{0} ", tableName);
				// The length of the "alter table" prefix is recorded so the builder can be cut
				// back to it after each column.
				int originalScriptLength = script.Length;
				foreach (EntityField field in fieldBeingWorkedOn)
				{
					// Each changed column is sent as its own ALTER statement, not batched, so a
					// failure stops the rest while earlier changes remain.
					script.AppendFormat("{0} {1} ", actionLits[(int)field.MaintenanceMode], field.ColumnName);
					if (field.MaintenanceMode != EntityField.FieldMaintenanceMode.Drop)
					{
						string fieldTypeLit = dataTypeToDBTypeLit(field.DataType);

						if (DatabaseProvider == DatabaseProvider.Oracle)
						{
							//Oracle uses CLOB rather than TEXT for large text-based fields
							//and uses TIMESTAMP when adding a ROWVERSION (TIMESTAMP) column
							switch (field.DataType)
							{
								case EntityFieldType.Text:
								{
									fieldTypeLit = "clob";
									break;
								}
								case EntityFieldType.Binary:
								{
									// On Oracle, Binary is mapped to timestamp, the replacement
									// for a ROWVERSION column.
									fieldTypeLit = "timestamp";
									break;
								}
							}
						}

						// The 64-bit check runs after the Oracle text mapping and overrides it
						// only for Integer fields.
						if (this.Is64BitDB && field.DataType == EntityFieldType.Integer)
						{
							if (DatabaseProvider == DatabaseProvider.Oracle)
							{
								//oracle uses 38-digit precision for it's NUMBER data type
								fieldTypeLit = "numeric(38,0)";
							}
							else
							{
								fieldTypeLit = "bigint";
							}
						}
						if (IsUnicode)
						{
							if (field.DataType == EntityFieldType.String || field.DataType == EntityFieldType.Text)
							{
								// For Unicode, the n prefix turns e.g. varchar into nvarchar and
								// clob into nclob.
								fieldTypeLit = "n" + fieldTypeLit.ToLowerInvariant();
							}
						}
						script.Append(fieldTypeLit);
						if (field.DataType == EntityFieldType.String)
						{
							// Only String columns get a length, e.g. "(50)" for a length of 50.
							script.AppendFormat("({0})", field.Length);
						}
					}
					try
					{
						// The statement is kept in LastSQLStatement so the failing SQL can be
						// logged before the exception is rethrown.
						EntityDataAccess.LastSQLStatement = script.ToString();
						dataOp.ExecuteNonQuery(script.ToString());
					}
					catch (System.Exception)
					{
						ErrorViewerWriter.Write(-1, EntityDataAccess.LastSQLStatement);
						throw;
					}
					// Cutting the builder back to the prefix gets it ready for the next column's
					// ALTER.
					script.Length = originalScriptLength;
				}
				dbWasChanged = true;
			}
			return dbWasChanged;
		}

		/// <summary>
		/// Index 0 is empty; only modes 1 to 3 (add, alter, drop) produce SQL.
		/// </summary>
		private static string[] _defaultActionLits = new string[] { "", "ADD ", "ALTER COLUMN ", "DROP COLUMN " };
		private static string[] _oracleActionLits = new string[] { "", "ADD ", "MODIFY ", "DROP COLUMN " };
	}
}
