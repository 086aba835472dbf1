/*
 * Reads and writes entity rows for an EntityItem by building insert, update and delete SQL from
 * its EntityType, with Compiler supplying field lists and key where clauses, and running it
 * through DataOperation with positional parameters. The constructors pick either the session's
 * database or an external one opened with its own username and password, and the external one is
 * cached per credential set. Key generation goes through KeyGenerator and seeds a key-table row
 * when a key yields nothing. Static helpers query a separate ODBC source, named in app settings,
 * for published type and field IDs. Instance helpers read table and column metadata from
 * INFORMATION_SCHEMA or Oracle's catalog views.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	public class EntityDataAccess : DataAccessBase
	{
		/// <summary>
		/// Serves as the dictionary key for _cachedExternalDatabases. Two instances holding the
		/// same data source name, username and password resolve to the same cached database.
		/// </summary>
		protected class OverrideCredentials
		{
			private readonly string _username;
			private readonly string _password;
			private readonly string _dataSourceName;
			
			public OverrideCredentials(string dataSourceName, string username, string password)
			{
				this._username = username;
				this._password = password;
				this._dataSourceName = dataSourceName;
			}

			/// <summary>
			/// XORs the hash of each non-null field, scaled by a multiplier of 1, then 29, then
			/// 841. The multiplier only advances past non-null fields, so with a null username the
			/// password gets factor 1 and the data source gets 29. The products wrap rather than
			/// throw in the default unchecked context.
			/// </summary>
			public override int GetHashCode()
			{
				int retVal = 0;
				int mulFactor = 1;

				if (_username != null)
				{
					retVal = retVal ^ _username.GetHashCode() * mulFactor;
					mulFactor *= 29;
				}
				if (_password != null)
				{
					retVal = retVal ^ _password.GetHashCode() * mulFactor;
					mulFactor *= 29;
				}
				if (_dataSourceName != null)
				{
					retVal = retVal ^ _dataSourceName.GetHashCode() * mulFactor;
				}
				return retVal;
			}

			/// <summary>
			/// Returns false for null or for any other type. Otherwise the result rests on the
			/// three ordinal string comparisons, where two nulls count as equal.
			/// </summary>
			public override bool Equals(object obj)
			{
				bool retVal = true;
				var other = obj as OverrideCredentials;
				if (other == null)
				{
					return false;
				}
				
				return retVal && string.Equals(this._username, other._username) && string.Equals(this._password, other._password) && string.Equals(this._dataSourceName, other._dataSourceName);
			}
		}
		/// <summary>
		/// Static, so the seeding block in GenerateKey(string, string) is serialised across every
		/// instance in the process, not just per accessor.
		/// </summary>
		private static object _insertSync = new object();

		private readonly DatabaseProvider _databaseProvider;
		private readonly string _userName;
		private readonly string _password;
		/// <summary>
		/// True only when one of the username/password constructors was used, even if both values
		/// are null. It decides whether Database reads the base database or the credential cache.
		/// </summary>
		private readonly bool _isExternalDatabase;
		private ISession _session;
		/// <summary>
		/// Stays null until IsUnicode first reads the database properties.
		/// </summary>
		private bool? _isUnicode;
		private readonly ConcurrentDictionary<OverrideCredentials, OnBaseDatabase> _cachedExternalDatabases = new ConcurrentDictionary<OverrideCredentials, OnBaseDatabase>();


        /// <summary>
        /// Uses the session's accessor unless the session is null or a non-empty dataSourceName
        /// differs from the session's. For example, a session on "A" with dataSourceName "B" yields
        /// a session-less accessor on "B", while an empty dataSourceName keeps the session.
        /// </summary>
        public static EntityDataAccess CreateEntityDataAccess(EntityType type, ISession session, string dataSourceName)
        {
            if (session == null || (StringUtils.IsNotNullOrEmpty(dataSourceName) && session.DataSourceName != dataSourceName))
            {
                return new EntityDataAccess(dataSourceName);
            }
            return new EntityDataAccess(session);
        }

        /// <summary>
        /// In external mode a fresh credential key is built on each read, and GetOrAdd returns the
        /// database already stored for equal credentials. The first read for a credential set
        /// stores the database created in that call.
        /// </summary>
        protected internal override OnBaseDatabase Database
        {
            get
            {
                OnBaseDatabase dbInst;
                if (_isExternalDatabase)
                {
                    OverrideCredentials credential = new OverrideCredentials(DataSourceName, _userName, _password);
                    dbInst = _cachedExternalDatabases.GetOrAdd(credential, DatabaseFactory.CreateExternalDatabase(DataSourceName, _userName, _password));
                }
                else
                {
                    dbInst = base.Database;
                }
                return dbInst;
            }
        }

        /// <summary>
        /// Dereferences session before the body runs, so a null session throws
        /// NullReferenceException. The accessor is non-external and uses the session's data source.
        /// </summary>
        public EntityDataAccess (ISession session) : this(session.DataSourceName)
        {
			this._session = session;
        }

		public EntityDataAccess (string datasource) : this (datasource, null, null, false)
		{
		}
		
		/// <summary>
		/// Creates DataAccessor for the specific datasource and session - optionally supplying it's own username and password.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="dbusername">The username to use for this connection.</param>
		/// <param name="dbpassword">The password to use for this connection.</param>
		public EntityDataAccess(Session session, string dbusername, string dbpassword) : this(session.DataSourceName, dbusername, dbpassword)
		{
			this._session = session;
		}

		/// <summary>
		/// Forces external mode, so Database goes through the credential cache even when both
		/// credentials are null.
		/// </summary>
		public EntityDataAccess (string datasource, string dbusername, string dbpassword) : this(datasource, dbusername, dbpassword, true)
		{
		}
		
		/// <summary>
		/// The fields are assigned before Database is read, because the overridden Database getter
		/// needs _isExternalDatabase, _userName and _password to pick the right database during
		/// construction.
		/// </summary>
		private EntityDataAccess (string datasource, string dbusername, string dbpassword, bool isExternalDatabase) : base (datasource)
		{
			this._isExternalDatabase = isExternalDatabase;
			this._userName = dbusername;
			this._password = dbpassword;
			this._databaseProvider = Database.Properties.DatabaseProvider;
		}

		public static string LastSQLStatement
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the session.
		/// </summary>
		/// <value>The session.</value>
		public ISession Session
		{
			get => _session;
		    private set => _session = value;
		}

		protected internal string DataSourceName => base.DataSourceName;

        /// <summary>
        /// Creates a <see cref="Meldanix.Data.Legacy.DataOperation"/> for the database associated with the session.
        /// </summary>
        /// <returns>The created <see cref="Meldanix.Data.Legacy.DataOperation"/>.</returns>
        /// <remarks>This method is considered advanced functionality.</remarks>
        public DataOperation NewDataOperation ()
        {
			return base.NewDataOperation();
        }

		internal DatabaseProvider DatabaseProvider => _databaseProvider;

		/// <summary>
		/// Deletes by the single primary-key column matched against item.ID when the type has one,
		/// and otherwise by every key value of the item. Unlike the ID-based overload, it issues no
		/// delete against an extension table.
		/// </summary>
		internal long Delete (EntityItem item)
		{
			EntityType et = item.Type;
			string tableName = et.TableName;
			if (et.PrimaryKey != null)
			{
				string keyField = et.PrimaryKey.ColumnName;
				return delete (tableName, keyField, item.ID);
			}
			else
                return DeleteByKeyValues (item);
    	}

		/// <summary>
		/// Resolves the type through the repository and requires a primary key, since et.PrimaryKey
		/// is dereferenced without a check. The returned count covers the main table only. The
		/// extension delete reuses the main key column name.
		/// </summary>
		internal long Delete (long entityTypeID, long itemID)
		{
			EntityType et = TypeRepository.GetRepository(this.DataSourceName, null).GetType (entityTypeID);
			string tableName = et.TableName;
			string keyField = et.PrimaryKey.ColumnName;
			long retVal = delete (tableName, keyField, itemID);
			if (et.IsUserExtended)
			{
				delete(et.ExtensionType.TableName, keyField, itemID);
			}
			return retVal;
		}

        /// <summary>
        /// Takes both the where-clause text and its parameters from
        /// Compiler.GenerateKeysWhereClause. The ParameterInfo array is passed to CompiledOperation
        /// and again as the single element of the argument array, which is the pattern every
        /// parameterised call here follows.
        /// </summary>
        internal long DeleteByKeyValues(EntityItem item)
        {
            string tableName = item.Type.TableName;
            SQLExecutionInfo kwComp = Compiler.GenerateKeysWhereClause(item);
            string sql = string.Format("Delete from {0} where {1}", Compiler.PrependTableOwner(tableName), kwComp.SQL);
            ParameterInfo [] args = kwComp.ParameterArray;

            CompiledOperation compiledOperation = new CompiledOperation(sql, args);
            long retVal = NewDataOperation().ExecuteNonQuery(compiledOperation, new object[] { args });

            return retVal;
        }

        /// <summary>
        /// Deletes items one at a time through Delete(EntityItem) and returns 0 whatever the
        /// per-item counts were.
        /// </summary>
        internal long Delete (EntityItemList items)
        {
			foreach (EntityItem item in items)
			{
				Delete (item);
			}
			return 0;
		}

		/// <summary>
		/// Builds a one-parameter statement, for example table "x", keyField "id" and keyValue 42
		/// give "Delete from &lt;owner-prefixed x&gt; where id = ?" with 42 bound as an Integer. It
		/// returns the affected-row count from ExecuteNonQuery.
		/// </summary>
		private long delete (string tableName, string keyField, long keyValue)
		{
			string sql = string.Format ("Delete from {0} where {1} = ?", Compiler.PrependTableOwner (tableName), keyField);
		    ParameterInfo[] pia = new List<ParameterInfo>
		    {
		        new ParameterInfo(DataType.Integer,0,keyValue)
		    }.ToArray();

            CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
            return NewDataOperation().ExecuteNonQuery(compiledOperation, new object[] { pia });
		}

		internal long Insert (EntityItem item)
		{
			return Insert(item, 0);
		}

		/// <summary>
		/// Inserts into the main table and then, if the type has one, into its extension table. It
		/// returns the key that was used or generated and also stores it in item.ID.
		/// </summary>
		internal long Insert (EntityItem item, long txid)
		{
			DataOperation op = NewDataOperation();
			EntityType et = item.Type;
			string tableName = et.TableName;

			// The lock field is stamped before GenerateFieldsForInsert runs, so the new
			// transaction ID goes into the inserted row.
			if (txid != 0 && et.OptLockField != null)
			{
				item.SetValueInternal(et.OptLockField.Name, txid);
			}

			long retVal = item.ID;

			// A LegacyKeyID of -1 marks a database-generated identity key. Any other value means
			// the key comes from et.GenerateKey when item.ID is 0 and the type has a primary key.
			bool keysgen = et.LegacyKeyID == -1;
			string keyfield = "n/s";
			if (!keysgen && et.PrimaryKey != null)
			{
				keyfield = et.PrimaryKey.ColumnName;
				if (retVal == 0)
				{
					retVal = et.GenerateKey();
				}

				// The key is written back only when nonzero, so a failed generation leaves the
				// item's key field as it was.
				if (retVal != 0)
				{
					item.SetValue(keyfield, retVal);
				}
			}
			string sql;

			// The third argument is false for the main table and true for the extension-table
			// insert further down.
			SQLExecutionInfo sei = Compiler.GenerateFieldsForInsert(item, true, false);
			ParameterInfo[] pia = sei.ParameterArray;
			sql = string.Format ("insert into {0} {1}", Compiler.PrependTableOwner (tableName), sei.SQL);

            // Appends SCOPE_IDENTITY so the same batch returns the new identity value through
            // ExecuteScalar. If that scalar is DBNull, Convert.ToInt64 throws.
            if (keysgen)
            {
                sql += "; SELECT SCOPE_IDENTITY()";

                CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
                retVal = Convert.ToInt64(op.ExecuteScalar(compiledOperation, new object[] { pia }));

                if (retVal != 0 && et.PrimaryKey != null)
                {
                    item[et.PrimaryKey.ColumnName] = retVal;
                }
            }
            else
            {
                CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
                op.ExecuteNonQuery(compiledOperation, new object[] { pia });
            }
			

			// Runs after the main insert so the extension row is generated from an item whose key
			// is already set.
			if (et.ExtensionType != null)
			{
				sei = Compiler.GenerateFieldsForInsert(item, true, true);
				pia = sei.ParameterArray;
				sql = string.Format ("insert into {0} {1}", Compiler.PrependTableOwner (et.ExtensionType.TableName), sei.SQL);

			    CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
				op.ExecuteNonQuery(compiledOperation, new object[] { pia });
			}
			// With no primary key and no identity, retVal is still the item's original ID.
			item.ID = retVal;
			return retVal;
		}

		internal void Update (EntityItem item)
		{
			Update(item, null, 0);
		}

		/// <summary>
		/// Updates the main row, optionally guarded by an optimistic-lock column, and then updates
		/// or inserts the extension row. Passing changedOriginals lets the compiler limit the
		/// setters, and txid overrides the lock value that gets written.
		/// </summary>
		internal void Update (EntityItem item, Dictionary<string, ChangedItem> changedOriginals, long txid)
		{
			DataOperation op = NewDataOperation();
			EntityType et = item.Type;
			string tableName = et.TableName;

			string whereClause = "";
	        List<ParameterInfo> whereArgs = new List<ParameterInfo>();
			if (et.PrimaryKey != null)
			{
				whereClause = et.PrimaryKey.ColumnName + " = ?";
				whereArgs.Add (new ParameterInfo (DataType.Integer, 0, item.ID));
			}
			else
			{
				// generate the "where" portion of the update: "A = '123' AND B = '321'"
				// as well as the bind values "123" and "321"
				SQLExecutionInfo kwComp = Compiler.GenerateKeysWhereClause(item);
				whereArgs = kwComp.Parameters;
				whereClause = kwComp.SQL;
			}

			// For example, with a stored lock value of 7 and txid 0, the where clause checks 7 and
			// writes 8. With txid 120, it checks 7 and writes 120.
			long txidToCompare = 0;
			long txidToWrite = 0;

			string optLockColumn = et.OptLockField != null ? et.OptLockField.Name : null;
			String txidEvalString = "";
			if (optLockColumn != null)
			{
				txidToCompare = item.GetLongValue (et.OptLockField.Name);
				txidToWrite = txid == 0 ? txidToCompare + 1 : txid;
				// The new lock value is set on the item before GenerateFieldSetters runs, so it is
				// in place when the setter list is built.
				item.SetValueInternal(optLockColumn, txidToWrite);
				txidEvalString = " AND " + optLockColumn + " = ?";
				whereArgs.Add (new ParameterInfo (DataType.Integer, 0, txidToCompare));
			}

			SQLExecutionInfo fieldParamPair = Compiler.GenerateFieldSetters(item, false, false, changedOriginals);
			// The where parameters are appended after the setter parameters to match the order of
			// the ? markers: set values, then key values, then the lock value last.
			fieldParamPair.Parameters.AddRange(whereArgs);
            
			string sql = string.Format ("Update {0} set {1} where {2}{3}", Compiler.PrependTableOwner (tableName), fieldParamPair.SQL, whereClause, txidEvalString);
			ParameterInfo[] pia = fieldParamPair.ParameterArray;
			// An empty setter list skips the main update entirely, including the conflict check.
			if (fieldParamPair.SQL.Length > 0)
            {
                CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
                long rowcount = op.ExecuteNonQuery(compiledOperation, new object[] { pia });

                // Zero affected rows means no row matched the key and lock value. The conflict is
                // recorded on the item, and the update is then rerun without the lock condition.
                if (rowcount == 0)
                {
                    item.RecordUpdateConflict(changedOriginals, txidToCompare, txidToWrite);
                    sql = string.Format ("Update {0} set {1} where {2}", Compiler.PrependTableOwner (tableName), fieldParamPair.SQL, whereClause);
                    // Remove the txid value from the statement parameters
                    if (optLockColumn != null)
                    {
                        // The lock value was the last parameter added, so dropping the final entry
                        // leaves exactly the parameters the lock-free statement needs.
                        fieldParamPair.Parameters.RemoveAt (fieldParamPair.Parameters.Count - 1);
                    }

                    // The parameter array is rebuilt from fieldParamPair, whose list no longer
                    // holds the trailing lock value.
                    pia = fieldParamPair.ParameterArray;
                    compiledOperation = new CompiledOperation (sql, pia);
                    op.ExecuteNonQuery (compiledOperation, new object[] { pia });
                }
            }

			// The extension row is located through a value named "<pk>.<pk>", for example "id.id"
			// for key name "id". Zero means no extension row exists yet, so one is inserted. Any
			// other value means the existing row is updated.
			if (et.IsUserExtended)
			{
				// Update the extension table
				string hasPrimaryKeyName = string.Format ("{0}.{1}", et.PrimaryKey.Name, et.PrimaryKey.Name);
				long et_en_id = item.GetLongValue (hasPrimaryKeyName);
				if (et_en_id == 0)
				{
					// Insert into the extended table
					fieldParamPair = Compiler.GenerateFieldsForInsert(item, true, true);
					sql = string.Format ("insert into {0} {1}", Compiler.PrependTableOwner (et.ExtensionType.TableName), fieldParamPair.SQL);
					pia = fieldParamPair.ParameterArray;
				}
                else
                {
                    // Update the extended table
                    fieldParamPair = Compiler.GenerateFieldSetters(item, false, true, changedOriginals);
                    string fields = fieldParamPair.SQL;
                    if (fields.Length > 0)
                    {
                        // Binds item.ID to the "pk = ?" where clause built for the main update.
                        // That clause has one marker here because this branch has already
                        // dereferenced et.PrimaryKey.
                        fieldParamPair.Parameters.Add(new ParameterInfo(DataType.Integer, 0, item.ID));
                        sql = string.Format("Update {0} set {1} where {2}", Compiler.PrependTableOwner(et.ExtensionType.TableName), fields, whereClause);
                        pia = fieldParamPair.ParameterArray;
                    }
                    else
                    {
                        // An empty statement marks "nothing changed" and is skipped by the length
                        // check below.
                        sql = string.Empty;
                    }
                }

                if (sql.Length > 0)
                {
                    CompiledOperation compiledOperation = new CompiledOperation(sql, pia);
                    op.ExecuteNonQuery(compiledOperation, new object[] { pia });
                }
			}
		}

		/// <summary>
		/// The number is cast directly to the LegacyKeys enum and passed to KeyGenerator.
		/// </summary>
		public long GenerateKey (long maxkeynum)
		{
			return KeyGenerator.GenerateLegacyKey(DataSourceName, (LegacyKeys) maxkeynum);
		}
		
		/// <summary>
		/// The count is narrowed to int before being passed on.
		/// </summary>
		internal long GenerateKeys (long maxkeynum, long count)
		{
			return KeyGenerator.GenerateLegacyKey(DataSourceName, (LegacyKeys) maxkeynum, (int)count);
		}

		/// <summary>
		/// Tries KeyGenerator without the lock first. If it returns 0, it takes the static lock and
		/// retries, so only one thread seeds the key. If the retry still returns 0, it inserts a
		/// row holding keyName and 1000 into the key table and generates again, throwing when that
		/// also returns 0. Single quotes in keyName are doubled before being embedded.
		/// </summary>
		public long GenerateKey (string tableName, string keyName)
		{
			long ret = 0;
			ret = KeyGenerator.GenerateKey<entitykey>(DataSourceName, keyName);
            if (ret == 0)
            {
                lock (_insertSync)
                {
                    ret = KeyGenerator.GenerateKey<entitykey>(DataSourceName, keyName);
                    if (ret == 0)
                    {
                        string sql = string.Format("insert into {0} values ('{1}',1000)",
                                                   Compiler.PrependTableOwner(tableName), escapeLiteral(keyName));
                        NewDataOperation().ExecuteNonQuery(sql);
                        ret = KeyGenerator.GenerateKey<entitykey>(DataSourceName, keyName); // previous increment gives us our key to use
                        if (ret == 0)
                        {
                            throw new Exception(
                                string.Format("Failed to generate entity key value from key table/key: {0}/{1}",
                                              tableName, keyName));
                        }
                    }
                }
            }

	        return ret;
		}
		

		/// <summary>
		/// Uses the type's name as the key name and returns whatever KeyGenerator gives, including
		/// 0, with no seeding step.
		/// </summary>
		public long GenerateKey (EntityType forType)
		{
            return KeyGenerator.GenerateKey<entitykey>(DataSourceName, forType.Name);
		}

		/// <summary>
		/// Deletes the sort, constraint and column rows before the entityquery row itself. The ID
		/// is formatted into the SQL as a number.
		/// </summary>
		internal void DeleteQueryDefinition (long id)
		{
            const string deleteFmt = "delete from dranerel.{0} where entityquerynum = {1}";
			DataOperation op = NewDataOperation();

            op.ExecuteNonQuery(string.Format(deleteFmt, "entityquerysort", id));
            op.ExecuteNonQuery(string.Format(deleteFmt, "entityqueryconstraint", id));
            op.ExecuteNonQuery(string.Format(deleteFmt, "entityquerycolumn", id));
            op.ExecuteNonQuery(string.Format(deleteFmt, "entityquery", id));
		}

		/// <summary>
		/// Deletes the value rows before the dataset row they belong to.
		/// </summary>
		internal void DeleteDataSet (long id)
		{
			const string deleteFmt = "delete from dranerel.{0} where etdatasetnum = {1}";
			DataOperation op = NewDataOperation();

			op.ExecuteNonQuery(string.Format(deleteFmt, "entitydsvalue", id));
			op.ExecuteNonQuery(string.Format(deleteFmt, "entitydataset", id));
		}

		public TransactionScope ObtainTransactionScope ()
		{
			return base.ObtainTransactionScope();
		}

		/// <summary>
		/// For example, NumericOld gives "numeric(20, 2)" and Identifier gives "Integer". Every
		/// other value returns its enum name.
		/// </summary>
		protected static string dataTypeToDBTypeLit(EntityFieldType dataType)
		{
			string retVal = dataType.ToString();
			switch (dataType)
			{
				case EntityFieldType.NumericOld:
					retVal = "numeric(20, 2)";
					break;
				case EntityFieldType.Identifier:
                    retVal = "Integer";
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Gets the list of DBCHANGES tables along with ID and schema rel name. If "includeColumns" is true then each table will also have Field definitions
		/// </summary>
		/// <param name="matchName">Partial name to match - SQL LIKE syntax</param>
		/// <param name="includeColumns">If true we include columns</param>
		/// <returns>TableList element list</returns>
		internal static ElementList GetDBChangesList(string matchName, bool includeColumns)
		{
			// Opens a separate ODBC connection using the DBChangesConnectionString app setting
			// rather than the accessor's database.
			string connString = getConnectionString();
			var retVal = new ElementList("TableList");
			// Appends % so names starting with matchName match, and any wildcards inside matchName
			// stay active. A null matchName formats as empty, which gives LIKE '%'.
			string sql = string.Format ("select objectid, attr2452 from dranerel.rmObjectInstance1138 where attr2452 LIKE '{0}%'", escapeLiteral(matchName));
			using (OdbcConnection conn = EntityDataAccess.getRunwayConnection (connString))
			{
				using (OdbcCommand cmd = new OdbcCommand(sql, conn))
				{
					using (IDataReader reader = cmd.ExecuteReader ())
					{
						while (reader.Read ())
						{
							string tableName = reader.IsDBNull (1) ? string.Empty : Convert.ToString(reader.GetValue (1), CultureInfo.InvariantCulture);
							var entityType = new Element ("Table");
							entityType["name"] = tableName;
							entityType["ID"] = reader.IsDBNull (0) ? 0 : Convert.ToInt64(reader.GetValue (0), CultureInfo.InvariantCulture); // stores entitytypenum
							retVal.Add(entityType);
						}
					}

					// The first reader is disposed before these queries run on the same open
					// connection. Each Table element gets a "columns" list built from its stored
					// ID.
					if (includeColumns)
					{
						foreach (Element tbl in retVal)
						{
							long entityTypeNum = Convert.ToInt64 (tbl["ID"]);
							sql = "select objectid, attr2461 from dranerel.rmObjectInstance1139 where fk2465 = " + entityTypeNum.ToString();

							using (OdbcCommand fieldCmd = new OdbcCommand(sql, conn))
							{
								var fieldListElement = new ElementList("Columns");
								using (IDataReader fieldreader = fieldCmd.ExecuteReader ())
								{
									while (fieldreader.Read ())
									{
										long entityFieldNum = fieldreader.IsDBNull (0) ? 0 : Convert.ToInt64(fieldreader.GetValue (0));
										string fieldName = fieldreader.IsDBNull (1) ? "" : Convert.ToString (fieldreader.GetValue(1),
										                                                                     CultureInfo.InvariantCulture);

										var field = new Element ("column");
										field["ID"] = entityFieldNum;
										field["name"] = fieldName;
										
										fieldListElement.Add(field);
									}

									tbl["columns"] = fieldListElement;
								}
							}
						}
					}
					conn.Close();
				}
			}
			
			return retVal;
		}

		internal string GetRelatedValue(ISession session, string tableName, long id, string columnName, string idColumnName)
		{
			if (id == 0)
			{
				return "";
			}

			// Builds an inline query definition such as "@t:c" for table "t" and column "c", turns
			// off the secure-query flag, and constrains idColumnName to id. The first result's
			// column value is returned, or "" when no row matches.
			Query q = TypeRepository.GetRepository(this.DataSourceName).CreateQueryFromInlineDefinition(session, string.Format("@{0}:{1}", tableName, columnName));
			q.UseParameters = true;
			q.UserSecureQuery = false;
			q.AddConstraint(idColumnName, id);
			EntityItem item = q.ExecuteForSingleResult ();
			if (item != null)
			{
				return item.GetStringValue (columnName);
			}
			else
			{
				return "";
			}
		}

		internal string GetRelatedText(ISession session, string tableName, long textid, string keyName)
		{
			if (textid == 0)
			{
				return "";
			}
			// Reads the fixed "entitytext" column. A textid of 0 returns "" without querying.
			return GetRelatedValue(session, tableName, textid, "entitytext", keyName);
		}

		internal static OdbcConnection getRunwayConnectionX()
		{
			throw new NotImplementedException("Runway access removed.");
		}

		/// <summary>
		/// Returns an already opened connection, and the caller owns and disposes it.
		/// </summary>
		internal static OdbcConnection getRunwayConnection(string runwayConnectionString)
		{
			var retVal = new OdbcConnection(runwayConnectionString);
			retVal.Open();
			return retVal;
		}

		/// <summary>
		/// Given a table name that has been published (if no published table returns 0) this method returns the numeric ID of that published
		/// entity type and will fetch the field descriptions that were published for each field on the DBCHANGES system.
		/// If the "RUNWAY" ODBC data source is not defined then this will return 0, which means the actual entitytypenum and entityfieldnums/
		/// entityxmlnums will have to be used for the entity definition.
		/// 
		/// </summary>
		/// <param name="tableName">Case sensitive table name such as "mosuppr"</param>
		/// <param name="fieldMap">The returned map of field descriptions (the db "entityxmlnum") using the key of ID/entityfieldnum in the DBCHANGES/runway system.</param>
		/// <returns>ID of entity type in DBCHANGES system (objectid) - or 0</returns>
		internal static long GetPublishedTypeID(string tableName, ref Dictionary<long, string> fieldMap)
		{
			// Returns 0, after logging an error, when no ODBC data source named "Runway" exists.
			// Otherwise it looks up the type by exact name.
			long retVal = 0;
			string connString = getConnectionString();

			if (!Utility.ODBCDataSourceExists ("Runway"))
			{
				ErrorViewerWriter.Write(0, "No ODBC Datasource to RUNWAY system found - cannot obtain final/published IDs - ZEROs will be used", Microsoft.Extensions.Logging.LogLevel.Error);
				return retVal;
			}

			string sql = string.Format ("select objectid from dranerel.rmObjectInstance1138 where attr2452 = '{0}'", escapeLiteral(tableName));
			using (OdbcConnection conn = EntityDataAccess.getRunwayConnection (connString))
			{
				using (OdbcCommand cmd = new OdbcCommand(sql, conn))
				{
			
					using (IDataReader reader = cmd.ExecuteReader ())
					{
						if (reader.Read ())
						{
							retVal = reader.IsDBNull (0) ? 0 : Convert.ToInt64(reader.GetValue (0));
						}
					}

					if (retVal > 0)
					{
						sql = "select objectid, attr2461 from dranerel.rmObjectInstance1139 where fk2465 = " + retVal.ToString();

						using (OdbcCommand cmd2 = new OdbcCommand(sql, conn))
						{

							using (IDataReader reader2 = cmd2.ExecuteReader ())
							{
								while (reader2.Read ())
								{
									long fieldID = reader2.IsDBNull (0) ? 0 : Convert.ToInt64(reader2.GetValue (0));
									string fieldName = reader2.IsDBNull (1) ? "" : Convert.ToString (reader2.GetValue(1),
									                                                                 CultureInfo.InvariantCulture);
									// Field names are trimmed before storing. fieldMap must be
									// non-null and must not already hold a returned ID, or Add
									// throws.
									fieldMap.Add(fieldID, fieldName.Trim());
								}
							}
						}
					}

                    conn.Close();
				}
			}
			return retVal;
		}

		internal static ElementList GetPublishedTypeInfo(string tableName)
		{
			string connString = getConnectionString();
			var retVal = new ElementList("TypeInfo");
			long typeID = 0;
			
			// Only active instances are matched, and only the first row read becomes the Type
			// element. Its keys are the quoted column aliases.
			const string sql = "select inst.objectid \"entitytypenum\", inst.attr2452 \"etname\", schemarel.attr2441 \"etschemaname\" " +
			             "from dranerel.rmObjectInstance1138 inst " +
			             "left outer join dranerel.rmObjectInstance1137 schemarel on schemarel.objectid = inst.fk2451 " +
			             "where attr2452 = '{0}' and inst.activeStatus = 0";

			using (OdbcConnection conn = EntityDataAccess.getRunwayConnection (connString))
			{
				using (OdbcCommand cmd = new OdbcCommand(string.Format(sql, escapeLiteral(tableName)), conn))
				{
			
					using (IDataReader reader = cmd.ExecuteReader ())
					{
						if (reader.Read ())
						{
							typeID = reader.IsDBNull (0) ? 0 : Convert.ToInt64(reader.GetValue (0));

							var entityType = new Element ("Type");
							for (int i = 0; i < reader.FieldCount; i++)
							{
								entityType[reader.GetName(i)] = reader.IsDBNull (i) ? "" : fix (reader.GetValue (i));
							}

							retVal.Add(entityType);
						}
                        reader.Close();
					}

					// Field rows are read only when a type ID was found. The result is a single
					// Type element followed by its Field elements, or an empty list.
					if (typeID > 0)
					{
						const string sql2 = "select objectid \"entityfieldnum\", attr2461 \"etcolumnname\", attr2462 \"dtlit\", attr2463 \"etlength\", " +
						                    "attr2491 \"usagelit\", attr2492 \"etmaxnumkey\" from dranerel.rmObjectInstance1139 where fk2465 = {0} " +
						                    "and activeStatus = 0" +
						                    "order by attr2493";

						using (OdbcCommand fieldCmd = new OdbcCommand(string.Format(sql2, typeID), conn))
						{
							using (IDataReader fieldreader = fieldCmd.ExecuteReader ())
							{
								while (fieldreader.Read ())
								{
									var field = new Element ("Field");
									for (int i = 0; i < fieldreader.FieldCount; i++)
									{
										field[fieldreader.GetName(i)] = fieldreader.IsDBNull (i) ? "" : fix (fieldreader.GetValue (i));
									}

									retVal.Add(field);
								}
							}
						}
					}

                    conn.Close();
				}
			}

			return retVal;
		}

		/// <summary>
		/// Trims string values and passes every other value through unchanged. This is why
		/// published names come back without padding.
		/// </summary>
		private static object fix (object source)
		{
			if (source is string)
			{
				return Convert.ToString(source, CultureInfo.InvariantCulture).Trim();
			}
			else
			{
				return source;
			}
		}

		private static string escapeLiteral (string value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal. A null
			// input stays null.
			return value?.Replace("'", "''");
		}

		public ElementList GetDBTableList (string matchName, bool includeColumns)
		{
			// Uses the schema "dranerel" and returns tables only.
			return this.GetDBTableList(matchName, includeColumns, "dranerel");
		}

		/// <summary>
		/// Gets a list of database tables with an optional ability to provide columns.
		/// </summary>
		/// <param name="matchName">Optional match name (start or end with "%")</param>
		/// <param name="includeColumns">Indicates if the table will include it's columns</param>
        /// <param name="dbSchema">The database schema</param>
        /// <param name="includeTables">Determines if tables are included in the result</param>
        /// <param name="includeViews">Determines if views are included in the result</param>
		/// <returns>ElementList of matching tables</returns>
		public ElementList GetDBTableList(string matchName, bool includeColumns, string dbSchema, bool includeTables = true, bool includeViews = false)
		{
			string tableTypeConstraint = null;
			// Both flags give tables and views, and views alone gives views. Every other
			// combination, including both false, falls to base tables.
			if(includeTables & includeViews)
			{
				tableTypeConstraint = "(TABLE_TYPE = 'BASE TABLE' or TABLE_TYPE = 'VIEW')";
			}
			else if(includeViews)
			{
				tableTypeConstraint = "TABLE_TYPE = 'VIEW'";
			}
			else
			{
				tableTypeConstraint = "TABLE_TYPE = 'BASE TABLE'";
			}
			var retVal = new ElementList("TableList");
			string sql = string.Format("select TABLE_NAME from INFORMATION_SCHEMA.TABLES where {1} and TABLE_SCHEMA = '{0}' ", escapeLiteral(dbSchema), tableTypeConstraint);
			// matchName must be non-null. A value containing % is compared with LIKE, for example
			// "ab%", and any other value is compared with =, for example "abc".
			if (matchName.Length > 0)
			{
				int ix = matchName.IndexOf ('%');
				sql = string.Format ("{0} and table_name {2} '{1}' ", sql, escapeLiteral(matchName), ix == -1 ? "=" : "like");
			}
			// Each fragment above ends with a space, so "order by" stays separated from the
			// preceding condition.
			sql += "order by table_name";


			using (IDataReader reader = this.NewDataOperation().ExecuteReader (new CompiledOperation (sql, new ParameterInfo [0]), new object [0]))
			{
				while (reader.Read ())
				{
					Element entityType = new Element ("Table");
					entityType["name"] = reader.IsDBNull (0) ? "" : Convert.ToString(reader.GetValue (0), CultureInfo.InvariantCulture);
					retVal.Add(entityType);
				}

				// Each table's columns are looked up by name through GetColumnListForTable, one
				// query per table.
				if (includeColumns)
				{
					foreach (Element tbl in retVal)
					{
						tbl["columns"] = GetColumnListForTable (tbl["name"].ToString());
					}
				}
			}
			
			return retVal;
		}

		/// <summary>
		/// Gets the list of columns in a table.
		/// </summary>
		/// <param name="tablename">Case sensitive table name.</param>
		/// <returns>ElementList of columns.</returns>
		public ElementList GetColumnListForTable(string tablename)
		{
            var retVal = new ElementList("Columns");

            string sql = "";
            // On Oracle the name is upper-cased and looked up in the current user's tables. Other
            // providers filter INFORMATION_SCHEMA.COLUMNS by name only, so a name present in
            // several schemas returns the columns of all of them.
            if (DatabaseProvider == DatabaseProvider.Oracle)
            {
                sql = string.Format("select column_name,data_type,data_length, DATA_PRECISION, data_scale from user_tab_columns where table_name='{0}'", escapeLiteral(tablename.ToUpper()));
            }
            else
            {
                sql = string.Format("select COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,NUMERIC_PRECISION,NUMERIC_SCALE from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME='{0}'", escapeLiteral(tablename));
            }
            
			using (IDataReader reader = this.NewDataOperation().ExecuteReader (new CompiledOperation (sql, new ParameterInfo [0]), new object [0]))
			{
				while (reader.Read ())
				{
					Element entityType = new Element ("Column");
					entityType ["name"] = reader.IsDBNull (0) ? "" : Convert.ToString (reader.GetValue (0), CultureInfo.InvariantCulture).TrimEnd ();
					entityType ["datatype"] = reader.IsDBNull (1) ? "" : Convert.ToString (reader.GetValue (1), CultureInfo.InvariantCulture);
					// Null length, precision and scale become "0". etlength mirrors length for
					// consumers that expect that key.
					entityType ["length"] = reader.IsDBNull (2) ? "0" : Convert.ToString (reader.GetValue (2), CultureInfo.InvariantCulture);
					entityType ["etlength"] = entityType ["length"];
					entityType ["precision"] = reader.IsDBNull (3) ? "0" : Convert.ToString (reader.GetValue (3), CultureInfo.InvariantCulture);
					entityType ["scale"] = reader.IsDBNull (4) ? "0" : Convert.ToString (reader.GetValue (4), CultureInfo.InvariantCulture);
					retVal.Add (entityType);
				}

				return retVal;
			}
		}

		/// <summary>
		/// Creates an entity field list from the database table provided through runtime
		/// code inspection of the columns on the table.
		/// </summary>
		/// <param name="tableName"> </param>
		/// <returns>A new EntityFieldList of entity fields read from databae columns</returns>
		public EntityFieldList GetEntityFieldsFromDatabaseTable(string tableName)
		{
			var retVal = new EntityFieldList();
			
			// Field IDs are assigned from 1 in the order the columns were returned.
			var idx = 1;
			ElementList colList = this.GetColumnListForTable(tableName);
			foreach (Element el in colList)
			{
				string fieldName = el ["name"].ToString();
				EntityFieldType fldType = EntityField.FieldTypeFromLit(el ["datatype"].ToString());
				long length = 0;
				// Only single-line strings carry a length taken from the column list. Every other
				// type gets 0.
				if (fldType == EntityFieldType.SingleLineString)
				{
					length = Convert.ToInt64 (el ["length"]);
				}

				var fld = new EntityField(idx++, fieldName, fldType, length);
				retVal.Add (fld);
			}
			return retVal;
		}
		
		/// <summary>
		/// Checks if a database table exists given the table name
		/// </summary>
		/// <param name="tableName">Case sensitive table name</param>
		/// <param name="schema">Schema, optional</param>
		/// <returns>True if table exists</returns>
		public bool DatabaseTableExists(string tableName, string schema = null)
		{
			bool retVal = false;
			
			DataOperation dataOp = this.NewDataOperation();

			string fromTable = "INFORMATION_SCHEMA.TABLES";
			// Oracle is searched in ALL_TABLES, with the name upper-cased and the schema matched
			// against owner instead of table_schema.
			if (DatabaseProvider == DatabaseProvider.Oracle)
			{
				fromTable = "ALL_TABLES";
				tableName = tableName.ToUpper();
			}
			string sql = string.Format ("select count(*) from {0} where table_name = '{1}'", fromTable, escapeLiteral(tableName));

			if(StringUtils.IsNotNullOrEmpty(schema))
			{
				sql += string.Format(" and {1} = '{0}'", escapeLiteral(schema), DatabaseProvider == DatabaseProvider.Oracle ? "owner" : "table_schema");
			}

			object val = dataOp.ExecuteScalar (new CompiledOperation (sql, new ParameterInfo [0]), new object [0]);
			long count = 0;
			// Only a count of exactly 1 returns true. For example, a name found in two schemas
			// with no schema given counts 2 and returns false.
			if (long.TryParse (val.ToString (), out count) && count == 1)
			{
				retVal = true;
			}
			
			return retVal;
		}

		public bool IsUnicode
		{
			get 
			{
				// The database's Unicode flag is read once and cached for the lifetime of this
				// accessor.
				if( !this._isUnicode.HasValue )
                    _isUnicode = Database.Properties.SupportsUnicode;
				return this._isUnicode.Value;
			}
		}

        /// <summary>
        /// Copies this accessor's session into the attached state only when one was supplied, so a
        /// session-less accessor leaves the state's SessionObject untouched.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        private static string getConnectionString()
        {
            // Returns null when the app setting is missing.
            return ConfigurationManager.AppSettings["DBChangesConnectionString"];
        }
	}
}
