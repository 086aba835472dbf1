/*
 * Reads objects of a class whose rows live in an external table reached over ODBC, and writes
 * changed attribute values back to that table. Classes with a single unique key column are fetched
 * with SELECT text built directly, and each object ID is the negated key value. Composite-key
 * classes first read their stored key columns from a per-class key table in the session's own data
 * source, then use those values to query the external table. Every external call opens its own
 * connection from the external data manager. Updates are refused for unique attributes and, on
 * Oracle or SQL Server, for catalog-listed schema tables and views.
 */
using static Meldanix.Scanning.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Unity;
using Meldanix.WorkView.Core.Data.Utils;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Data
{
	/// <summary>
	/// Data access for reading from an ODBC external class
	/// </summary>
	internal class ExternalODBCObjectDataAccess : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
	{
		/// <summary>
		/// Upper limit on values per batch in the composite-key list path. It is divided by the
		/// number of key components, so each batch binds roughly this many key values in total.
		/// </summary>
		private const int BatchSize = 500;

		/// <summary>
		/// Constructor for external ODBC object data access
		/// </summary>
		/// <param name="wvClass"></param>
		/// <param name="classProvider"></param>
		/// <param name="attributeProvider"></param>
		/// <param name="objectFacade"></param>
		/// <param name="serviceAccess"></param>
		/// <param name="objectProvider"></param>
		/// <param name="legacyWorkView"></param>
		internal ExternalODBCObjectDataAccess(
			IClass wvClass,
			IClassProvider classProvider,
			IAttributeProvider attributeProvider,
			IObjectFacade objectFacade,
			IServiceAccessPrivate serviceAccess,
			IObjectProvider objectProvider,
			ILegacyWorkView legacyWorkView)
			: base(wvClass,
					classProvider,
					attributeProvider,
					objectFacade,
					serviceAccess,
					objectProvider,
					legacyWorkView)
		{ }

		/// <summary>
		/// Resolved through ServiceAccess on each use; every ODBC connection in this class is
		/// created through it.
		/// </summary>
		private IExternalDataManagerService ExternalDataManager
		{
			get
			{
				return ServiceAccess.ExternalDataManagerService;
			}
		}

		/// <summary>
		/// Returns an object for an external ODBC class
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id"></param>
		/// <param name="getMode"></param>
		/// <returns></returns>
		public IObject GetObject(ISession session, long id, GetObjectFlags getMode)
		{
			// Auto-extend permission is decided from the flags before the fetch, and is applied
			// afterwards to whatever the fetch produced, which is null when no row matched.
			var autoExtend = CheckAllowAutoExtend(session, getMode);
			LogGetExternalObjectEntry(session, "ODBC", WVClass, id);
			IObject wvObject = null;
			// Composite-key classes resolve their key values through the local key table. Other
			// classes query the external table directly by the negated ID.
			if (WVClass.HasCompositeKey)
			{
				wvObject = getODBCExternalObjectWithCompositeKeys(session, WVClass, id);
			}
			else
			{
				wvObject = getODBCExternalObjectWithNumericID(session, id);
			}

			if (autoExtend)
			{
				this.AutoExtendExternalObject(session, wvObject);
			}
			return wvObject;
		}

		private IObject getODBCExternalObjectWithNumericID(ISession session, long id)
		{
			IObject wvObject = null;

			// The key value is written into the SQL text itself, so no parameters are added to the
			// command below.
			var externalSqlQuery = createODBCObjectQuerySQL(WVClass, id);
			// Populate the list of attributes...
			var classAttributes = WVClass.Attributes;

			using (var conn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(WVClass))
			{
				conn.Open();
				using (var dbCommand = conn.CreateCommand())
				{
					dbCommand.CommandType = CommandType.Text;
					dbCommand.CommandText = externalSqlQuery;
					using (DatabaseProfileHelper profileHelper = new DatabaseProfileHelper(externalSqlQuery))
					{
						using (DbDataReader reader = dbCommand.ExecuteReader())
						{
							// The profiling helper is disposed as soon as the reader exists, so
							// its timing covers running the query, not reading the rows.
							profileHelper.Dispose();

							// Only the first row is used. If the key matched nothing, null is
							// returned.
							if (reader.Read())
							{
								wvObject = createObjectFromReader(session, reader, classAttributes);
							}
						}
					}
				}
			}

			return wvObject;
		}

		/// <summary>
		/// Builds one object from the reader's current row. Each non-transient attribute is read by
		/// its alias, which the generated SELECT uses as the column label, so a missing alias makes
		/// GetOrdinal throw.
		/// </summary>
		private IObject createObjectFromReader(ISession session, DbDataReader reader, ICoreObjectList<IAttribute> classAttributes)
		{
			long result = 0;
			AttributeValueList wvAttributes = new AttributeValueList();
			foreach (var attr in classAttributes)
			{
				if (!attr.IsTransient)
				{
					int index = reader.GetOrdinal(attr.Alias);
					object dbValue = null;
					if (!reader.IsDBNull(index))
					{
						dbValue = reader.GetValue(index);
					}

					// Values rejected by ShouldCreateAttributeValue are left out, so the object
					// simply has no value for that attribute.
					if (ShouldCreateAttributeValue(dbValue))
					{
						wvAttributes.Add(AttributeValue.CreateAttributeValue(session, attr, dbValue, null));
						if (attr.IndexType == (long)IndexTypeValue.ODBC_EXTERNAL_UNIQUE)
						{
							// The object ID is the negated external key: key 42 gives ID -42. If
							// no unique attribute yields a value, the ID stays 0.
							result = 0 - Convert.ToInt64(dbValue);
						}
					}
				}
			}

			// The instance and the object both use the negated key as their ID, with the session
			// user and the current clock as creator and time.
			var defaultObjectInstance = ObjectFactory.CreateObjectInstance(session, result, result, (long)ObjectProxyFlags.Empty, session.User.Name, DateTime.Now, ObjectStatus.Active, wvAttributes);
			var wvObject = ObjectService.Initialize(session, result, String.Empty, 0, WVClass.ID, session.User.Name, DateTime.Now, 0, 0, ObjectStatus.Active, defaultObjectInstance);

			return wvObject;
		}

		/// <summary>
		/// Builds the SELECT for the unique-key path. For id -42 this gives "... WHERE inst.KEYCOL
		/// = 42". When objectIDs is given, id is ignored and the IDs go into an IN list exactly as
		/// supplied. Column "_1" is the negated key, and one aliased column follows for each
		/// non-transient attribute.
		/// </summary>
		private static string createODBCObjectQuerySQL(IClass wvClass, long id, IEnumerable<long> objectIDs = null)
		{
			// The external database object is used here only to learn the provider type for the
			// select clause.
			var queryBuilderDB = Meldanix.Data.Database.DatabaseFactory.CreateExternalDatabase(wvClass.ODBCSourceName, wvClass.ODBCUserName, wvClass.NormalizedODBCPassword);
			var providerType = queryBuilderDB.Properties.DatabaseProvider;

			ICoreObjectList<IAttribute> classAttributes = wvClass.Attributes;
			string indexAttrColumn = String.Empty;

			string selectClause = buildSelectClauseForExternalClass(wvClass, providerType, ref indexAttrColumn);

			// Throws only when the class has neither a unique index column nor any composite key
			// components.
			if (indexAttrColumn.Length == 0 && wvClass.CompositeKeyComponents.Count == 0)
			{
				throw new Exception("External table PRIMARY KEY not configured");
			}

			StringBuilder externalSqlQueryBuilder = new StringBuilder(200);

			// The select clause from buildSelectClauseForExternalClass starts with a comma, so it
			// can be appended straight after this first column.
			externalSqlQueryBuilder.AppendFormat("SELECT 0-inst.{0} as \"_1\"", indexAttrColumn);
			externalSqlQueryBuilder.Append(selectClause);
			externalSqlQueryBuilder.AppendFormat(" FROM {0} inst", wvClass.ExtTableName);
			externalSqlQueryBuilder.AppendFormat(" WHERE inst.{0}", indexAttrColumn);

			if (objectIDs == null)
			{
				externalSqlQueryBuilder.AppendFormat(" = {0}", 0 - id);
			}
			else
			{
				externalSqlQueryBuilder.AppendFormat(
					" IN ({0})",
					WorkViewUtility.ToIDListString(objectIDs, ','));
			}

			return externalSqlQueryBuilder.ToString();
		}

		/// <summary>
		/// Lookups by composite key string go through the base class's shared external-object
		/// handling.
		/// </summary>
		public IObject GetObject(ISession session, string objectCompositeKey, GetObjectFlags getFlags)
		{
			return GetExternalObjectFromCompositeKey(session, objectCompositeKey, getFlags);
		}

		/// <summary>
		/// Returns a list of external objects for an ODBC class
		/// </summary>
		/// <param name="session"></param>
		/// <param name="wvClass"></param>
		/// <param name="objectIDs"></param>
		/// <returns></returns>
		internal ICoreObjectList<IObject> GetODBCObjectList(ISession session, IClass wvClass, IEnumerable<long> objectIDs)
		{
			CoreObjectList<IObject> objects = new CoreObjectList<IObject>();

			// Composite-key classes use the batched path. Converting to a HashSet collapses
			// duplicate IDs.
			if (WVClass.HasCompositeKey)
			{
				return getODBCCompositeKeyObjectList(session, wvClass, objectIDs.ToHashSet());
			}

			string externalSqlQuery = createODBCObjectQuerySQL(wvClass, 0, objectIDs);

			var classAttributes = WVClass.Attributes;

			using (var conn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(WVClass))
			{
				conn.Open();
				using (var dbCommand = conn.CreateCommand())
				{
					dbCommand.CommandType = CommandType.Text;
					dbCommand.CommandText = externalSqlQuery;
					using (DatabaseProfileHelper profileHelper = new DatabaseProfileHelper(externalSqlQuery))
					{
						using (DbDataReader reader = dbCommand.ExecuteReader())
						{							
							profileHelper.Dispose();

							// One object is made per returned row. IDs with no matching row are
							// simply absent, and the order is whatever the external database
							// returns.
							while (reader.Read())
							{
								IObject wvObject = createObjectFromReader(session, reader, classAttributes);

								objects.Add(wvObject);
							}
						}
					}
				}
			}
			return objects;
		}

		public bool CanCreateObjectType()
		{
			// External ODBC classes cannot create objects
			return false;
		}

		/// <summary>
		/// Updates can be switched on per class, but creating and deleting objects are never
		/// offered.
		/// </summary>
		public bool CanUpdateObjectType()
		{
			// See if external ODBC class is configured for updates
			return WVClass.AllowUpdateForExternalClass;
		}

		public bool CanDeleteObjectType()
		{
			// External ODBC classes cannot delete objects
			return false;
		}

		/// <summary>
		/// Writes modified attributes back to the external row. Nothing happens when no attribute
		/// changed or the class disallows updates. Otherwise the steps run in this order: reject
		/// catalog tables and views, convert each value, build the key condition, then run a single
		/// UPDATE that must touch at least one row.
		/// </summary>
		public void UpdateObject(ISession session, IClass wvClass, IObject wvObject, IAttributeValueList modifiedAttributes)
		{
			string dataSource = session.DataSourceName;

			// See if any attributes were updated
			if (modifiedAttributes.Count > 0 && wvClass.AllowUpdateForExternalClass)
			{
				var queryBuilderDB = Meldanix.Data.Database.DatabaseFactory.CreateExternalDatabase(wvClass.ODBCSourceName, wvClass.ODBCUserName, wvClass.NormalizedODBCPassword);
				var dbProperties = queryBuilderDB.Properties;
				var providerType = dbProperties.DatabaseProvider;

				// Add condition to query to make sure that the query is run on to a table and not a view
				int index = wvClass.ExtTableName.LastIndexOf('.');
				// Only the part after the last dot is compared, uppercased, so "sales.orders"
				// gives "ORDERS". A dot at position 0 or a trailing dot keeps the whole name. Each
				// catalog query checks both the short name and the full name.
				string tableName = (index > 0 && !wvClass.ExtTableName.EndsWith(".")) ? wvClass.ExtTableName.Substring(index + 1).ToUpper() : wvClass.ExtTableName.ToUpper();
				string queryToExecute = string.Empty;

				// Only Oracle and SQL Server are checked. Other providers go straight on to the
				// update.
				if (providerType == DatabaseProvider.ORACLE)
				{
					// A match among tables owned by the schema named in the query blocks the
					// update. Each check opens a separate connection through getCountFromSQL.
					queryToExecute = $"SELECT COUNT(TABLE_NAME) FROM ALL_TABLES WHERE (TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, tableName)} or TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, wvClass.ExtTableName.ToUpper())}) and OWNER = 'DRANEREL'";
					if (getCountFromSQL(queryToExecute, wvClass, dataSource) > 0)
					{
						throw new Exception("OnBase tables cannot be updated using ODBC external classes");
					}
					queryToExecute = $"SELECT COUNT(VIEW_NAME) FROM ALL_VIEWS WHERE (VIEW_NAME = {DBUtils.GetSQLValue(dbProperties, tableName)} or VIEW_NAME = {DBUtils.GetSQLValue(dbProperties, wvClass.ExtTableName.ToUpper())})";
					if (getCountFromSQL(queryToExecute, wvClass, dataSource) > 0)
					{
						throw new Exception("Views cannot be updated using ODBC external classes");
					}
				}
				else if (providerType == DatabaseProvider.SQLSERVER)
				{
					queryToExecute = $"SELECT COUNT(TABLE_NAME) FROM INFORMATION_SCHEMA.TABLES WHERE (TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, tableName)} or TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, wvClass.ExtTableName.ToUpper())}) and TABLE_SCHEMA = 'dranerel'";
					if (getCountFromSQL(queryToExecute, wvClass, dataSource) > 0)
					{
						throw new Exception("OnBase tables cannot be updated using ODBC external classes");
					}
					queryToExecute = $"SELECT COUNT(TABLE_NAME) FROM INFORMATION_SCHEMA.VIEWS WHERE (TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, tableName)} or TABLE_NAME = {DBUtils.GetSQLValue(dbProperties, wvClass.ExtTableName.ToUpper())})";
					if (getCountFromSQL(queryToExecute, wvClass, dataSource) > 0)
					{
						throw new Exception("Views cannot be updated using ODBC external classes");
					}
				}

				// Keyed by column name, so two modified values for the same column make Add throw.
				IDictionary<string, (object, DataType)> attributesToUpdate = new Dictionary<string, (object, DataType)>();
				// Create list of all updated attributes
				foreach (var attrValue in modifiedAttributes)
				{
					// Any attribute not marked as non-unique is rejected before anything is
					// written. Object IDs and key mashes are derived from the unique values.
					if (attrValue.Attribute.IndexType != (long)IndexTypeValue.INDEX_ATTR_NOT_UNIQUE)
					{
						throw new Exception("ODBC external class object unique values cannot be modified.");
					}
					var tempatt = (IAttribute)attrValue.Attribute;

					string columnName = tempatt.ExtColumnName;
					// The column name is escaped under the same rule the SELECT builder uses.
					if (WorkViewUtilities.DBIdentifierShouldBeEscaped(columnName))
					{
						columnName = WorkViewUtilities.EscapeDBNameParts(columnName);
					}
					// Text that cannot be parsed becomes null and is written as DBNull. A failed
					// conversion therefore clears the column instead of raising an error.
					var value = getProperValue(attrValue.DBValue, tempatt.DBType);
					
					if (value == null)
					{
						attributesToUpdate.Add(columnName, (DBNull.Value, tempatt.DBType));
					}
					else
					{
						attributesToUpdate.Add(columnName, (value, attrValue.Attribute.DBType));
					}
				}

				IDictionary<string, (object, DataType)> whereParams;

				// For composite keys, the key mash is rebuilt from the object and turned into
				// WHERE parameters. For a single key, the unique column is matched against the
				// negated object ID, so object -42 updates the row whose key is 42.
				if (wvClass.HasCompositeKey)
				{
					string keyMash = CompositeKeyService.CreateCompositeKeyMash(wvClass, wvObject);
					CompositeKeyService.PrepareWhereClauseParamsFromKeyMash(out whereParams, session.DataSourceName, wvClass, keyMash, true);
				}
				else
				{
					if (wvClass.UniqueIndexAttribute == null || wvClass.UniqueIndexAttribute.ExtColumnName.Length == 0)
					{
						throw new Exception("External table PRIMARY KEY not configured");
					}

					// Build the external column name that needs a value
					// specifically for the unique attribute (by this stage the
					// postfix on the alias should have been stripped).
					string uniqueIndexColName = wvClass.UniqueIndexAttribute.ExtColumnName;

					// Entry 0: ext column name
					whereParams = new Dictionary<string, (object, DataType)>();
					// Entry 1: negated external key value
					whereParams.Add(uniqueIndexColName, (0 - wvObject.ID, DataType.INTEGER));
				}

				// Update the external objects
				using (var dbConn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(wvClass))
				{
					dbConn.Open();
					using (var dbCommand = dbConn.CreateCommand())
					{
						dbCommand.CommandType = CommandType.Text;
						// The command is passed in together with the SET and WHERE dictionaries,
						// the table name and the provider type to produce the statement text.
						dbCommand.CommandText = WorkViewDBUtils.CreateSafeSQLForUpdate(dbCommand, attributesToUpdate, whereParams, wvClass.ExtTableName, providerType);

						// Zero affected rows means the key matched no row. This is raised as an
						// error rather than ignored.
						if (dbCommand.ExecuteNonQuery() == 0)
						{
							throw new Exception("No external table rows were updated");
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts the stored string to a typed value for the column's data type. The parsers use
		/// the current culture. Text that fails to parse yields null; for example, "12.5" for an
		/// INTEGER column fails long.TryParse. Any other type returns the string unchanged.
		/// </summary>
		private static object getProperValue(string dbValue, DataType dataType)
		{
			object result = null;
			switch (dataType)
			{
				case DataType.DATE:
					if (DateTime.TryParse(dbValue, out DateTime dateValue))
					{
						result = dateValue;
					}
					break;
				case DataType.DBNUMERIC:
				case DataType.MONEY:
				case DataType.ULONG:
					if(decimal.TryParse(dbValue, out decimal decimalValue))
					{
						result = decimalValue;
					}
					break;
				case DataType.FLOAT_DOUBLE:
					if (double.TryParse(dbValue, out double doubleValue))
					{
						result = doubleValue;
					}
					break;
				case DataType.INTEGER:
					if (long.TryParse(dbValue, out long longValue))
					{
						result = longValue;
					}
					break;
				default:
					result = dbValue;
					break;
			}
			return result;
		}

		/// <summary>
		/// Runs a scalar COUNT query on a fresh ODBC connection. The result's text must parse as an
		/// int, or "Query is invalid" is thrown.
		/// </summary>
		private int getCountFromSQL(string queryToExecute, IClass wvClass, string dataSourceName)
		{
			int count = 0;

			using (var conn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(wvClass))
			{
				conn.Open();
				using (var dbCommand = conn.CreateCommand())
				{
					dbCommand.CommandType = CommandType.Text;
					dbCommand.CommandText = queryToExecute;
					if (!int.TryParse(dbCommand.ExecuteScalar().ToString(), out count))
					{
						throw new Exception("Query is invalid");
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Works in two steps. It reads the stored key components from the local key table by
		/// positive ID, then queries the external table using those values. It returns null when
		/// either step finds no row.
		/// </summary>
		private IObject getODBCExternalObjectWithCompositeKeys(ISession session, IClass wvClass, long objectId)
		{
			var queryBuilderDB = Meldanix.Data.Database.DatabaseFactory.CreateExternalDatabase(wvClass.ODBCSourceName, wvClass.ODBCUserName, wvClass.NormalizedODBCPassword);
			var dbProperties = queryBuilderDB.Properties;
			var providerType = dbProperties.DatabaseProvider;

			IObject wvObject = null;

			var attributeList = wvClass.CompositeKeyComponents;

			if (attributeList.Count == 0)
			{
				throw new Exception($"Expected composite keys in configuration of class \"{wvClass.Name}\", found none.");
			}

			var selectQueryBuilder = new StringBuilder(200);
			var whereClauseBuilder = new StringBuilder(100);

			// Select composite key columns from key table then build other query
			// using that for WHERE clause...
			selectQueryBuilder.Append("SELECT objectid,");
			// Each key column is labeled with its component alias, so the reader's columns carry
			// those names.
			foreach (var att in attributeList)
			{
				// NOTE: Relies on attribute Alias having no invalid chars for query
				selectQueryBuilder.AppendFormat(
					"{0} \"{1}\",",
					WorkViewUtilities.EscapeDBNamePartsIfNecessary(att.ColumnName),
					att.Alias);
			}
			// Drops the trailing comma left by the loop.
			selectQueryBuilder.Length = selectQueryBuilder.Length - 1;

			selectQueryBuilder.AppendFormat(
				" FROM dranerel.rmobjectinstance{0}_keys",
				wvClass.ID);

			// objectId here is actually external object ID (i.e. negative value)
			long extObjId = 0 - objectId;
			selectQueryBuilder.Append(" WHERE objectid = ?");

			// This query runs against the session's own data source, not the ODBC source, with the
			// ID bound as a parameter.
			using (var reader = DatabaseProfileHelper.ExecuteReader(
				NewUnscopedDataOperation(session.DataSourceName),
				selectQueryBuilder.ToString(),
				new ParameterInfo(DataType.INTEGER, 0, extObjId)
					.AsEnumerable()))
			{
				if (reader.Read())
				{
					string keyMash = CompositeKeyService.CreateCompositeKeyMash(
						wvClass,
						reader);

					// The WHERE text uses placeholders, and the returned parameters are added
					// below in the same order. ODBC binds "?" markers by position, which is why
					// each parameter gets an empty name.
					var keyMashParams = CompositeKeyService.AppendWhereClauseFromKeyMash(
						session.DataSourceName,
						whereClauseBuilder,
						wvClass,
						keyMash,
						true,
						true);

					string indexedColumnName = null;
					selectQueryBuilder.Length = 0;
					// The first column is the requested negative ID itself, not a value computed
					// from external data.
					selectQueryBuilder.AppendFormat(
						"SELECT {0} as \"_1\"",
						objectId);
					selectQueryBuilder.Append(
						buildSelectClauseForExternalClass(
							wvClass, providerType,
							ref indexedColumnName));
					selectQueryBuilder.AppendFormat(
						" FROM {0} inst",
						wvClass.ExtTableName);
					selectQueryBuilder.AppendFormat(
						" WHERE " + whereClauseBuilder.ToString(),
						Array.Empty<object>());

					string sql = selectQueryBuilder.ToString();

					// Execute SQL and build resultant object...
					using (var conn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(wvClass))
					{
						conn.Open();

						using (var dbCommand = conn.CreateCommand())
						{
							dbCommand.CommandType = CommandType.Text;
							dbCommand.CommandText = sql;
							foreach(var p in keyMashParams)
							{
								dbCommand.Parameters.Add(
									new System.Data.Odbc.OdbcParameter(
										string.Empty,
										p.Value));
							}

							using (DatabaseProfileHelper profileHelper = new DatabaseProfileHelper(sql))
							using (var externalReader = dbCommand.ExecuteReader())
							{
								profileHelper.Dispose();

								if (externalReader.Read())
								{
									AttributeValueList attrValues = new AttributeValueList();

									// Conversion works as in createObjectFromReader, but no ID is
									// derived from the row; the object keeps the requested ID.
									foreach (IAttribute att in wvClass.Attributes)
									{
										if (!att.IsTransient)
										{
											int ordinal = externalReader.GetOrdinal(att.Alias);

											object dbValue = null;
											if (!externalReader.IsDBNull(ordinal))
											{
												dbValue = externalReader.GetValue(ordinal);
											}

											if (ShouldCreateAttributeValue(dbValue))
											{
												attrValues.Add(AttributeValue.CreateAttributeValue(
													session, att, dbValue, null));
											}
										}
									}

									var defaultObjectInstance = ObjectFactory.CreateObjectInstance(
										session, objectId, objectId, (long)ObjectProxyFlags.Empty,
										session.User.Name, DateTime.Now,
										ObjectStatus.Active, attrValues);
									wvObject = ObjectService.Initialize(
										session, objectId, String.Empty, 0,
										wvClass.ID, session.User.Name, DateTime.Now,
										0, 0,
										ObjectStatus.Active, defaultObjectInstance);
								}
							}
						}
					}
				}
			}
			return wvObject;
		}

		/// <summary>
		/// Splits the IDs into batches. For each batch it reads the key rows from the local key
		/// table and builds one OR-joined WHERE from their key mashes. It runs that against the
		/// external table, then maps each returned row back to its ID by recomputing the row's key
		/// mash.
		/// </summary>
		private ICoreObjectList<IObject> getODBCCompositeKeyObjectList(
			ISession session, IClass wvClass, HashSet<long> objectIds)
		{
			var attributeList = wvClass.CompositeKeyComponents;

			if (attributeList.Count == 0)
			{
				throw new Exception($"Expected composite keys in configuration of class \"{wvClass.Name}\", found none.");
			}

			ObjectQueryBuilder queryBuilder = new ObjectQueryBuilder();
			var odbcObjectList = new CoreObjectList<IObject>();

			// OnBase caps things like query param counts... Eh, it doesn't even
			// really make sense for an SQL Server IN CLAUSE, but it'll stay for
			// now for consistency.
			long batchSize = BatchSize / (long)attributeList.Count;

			IEnumerator<long> enumerator = objectIds.GetEnumerator();
			var batch = new HashSet<long>();

			int currInBatch = 0;
			// avoid repeated allocation of var in loop
			string nextKeyMash = "";

			// Do-while avoids needing to double up on the callout for additional
			// processing below the loop.
			bool isMoreToMove;
			// After MoveNext returns false, the loop body still checks the flush condition once
			// more, so a final partial batch is processed without duplicated code after the loop.
			do
			{
				isMoreToMove = enumerator.MoveNext();

				if (isMoreToMove)
				{
					batch.Add(enumerator.Current);
					currInBatch++;
				}

				// Flushes when the batch is full, or when input is exhausted with IDs still
				// pending. An empty input never flushes.
				if (currInBatch == batchSize || !isMoreToMove && currInBatch != 0)
				{
					// Use primary key data to populate other attr values...

					// Lightly adapted version of what query builder for external
					// class uses in ObjectQueryBuilder, also used for ODBC case
					// from comp key mashes below...
					string query = queryBuilder.GetSelectOdbcExternalObjects(
						wvClass, batch, true);

					// Keeps the generated query up to and including " where " (7 characters). The
					// key-mash conditions below replace what followed.
					int whereIndex = query.IndexOf(" where ");
					StringBuilder sb = new StringBuilder(BatchSize);
					sb.Append(query.Substring(0, whereIndex + 7));
					query.Substring(whereIndex);

					// first row here looks like:
					//   @TABLE_objectid = :objectid OR @TABLE_far_large1 = :far_large1 OR ...
					bool firstWhereClause = true;

					long sqlResultRows = 0;

					// Mash name alias is *always* based on Schema alias, not DB
					// name or anything else, apparently...
					Dictionary<string, long> mashAliasToId = new Dictionary<string, long>();

					// The key table is read from the session's data source, not through ODBC.
					var db = new DatabaseContext(session.DataSourceName);

					var externalObjectQuery = getQueryForExternalObjects(
						wvClass, batch, session);
					using (var dt = db.ExecuteDataTable(externalObjectQuery.Compile()))
					{
						var dataReader = dt.CreateDataReader();
						while (dataReader.Read())
						{
							sqlResultRows++;

							// Finally pull the appropriate key data out for the
							// ODBC query where clause...
							nextKeyMash = CompositeKeyService.CreateCompositeKeyMash(
								wvClass, dataReader);
							// called "objectid" here in external key table schema
							// nonetheless...
							long currObjectId = Convert.ToInt64(dataReader.GetValue(dataReader.GetOrdinal("objectid")));
							// Maps each key mash to the key table's positive objectid. A duplicate
							// mash within one batch makes Add throw.
							mashAliasToId.Add(nextKeyMash, currObjectId);

							// Append parenthetical query based on key mash...
							if (!firstWhereClause)
							{
								sb.Append(" OR ");
							}
							else
							{
								firstWhereClause = false;
							}
							// The return value of this overload is ignored, and the ODBC command
							// below is run without any parameters.
							CompositeKeyService.AppendWhereClauseFromKeyMash(
								session.DataSourceName, sb, wvClass, nextKeyMash,
								true);
						}
					}

					// Clear out current binned IDs...
					batch.Clear();
					currInBatch = 0;

					// Run first query to find object data, and then second
					// for remaining object data...
					if (sqlResultRows > 0)
					{
						string odbcSql = sb.ToString();

						// Execute SQL and build resultant object...
						using (var conn = ExternalDataManager.CreateOdbcConnectionForExternalDataSource(wvClass))
						{
							conn.Open();

							using (var dbCommand = conn.CreateCommand())
							{
								dbCommand.CommandType = CommandType.Text;
								dbCommand.CommandText = odbcSql;

								DbDataReader reader = null;
								// Only the ExecuteReader call falls inside the profiling scope.
								using (new DatabaseProfileHelper(dbCommand.CommandText))
								{
									reader = dbCommand.ExecuteReader();
								}

								while (reader.Read())
								{
									AttributeValueList attrValues = new AttributeValueList();

									// Unlike the single-object path, every attribute is read,
									// transient ones included, and null values are kept as
									// attribute values.
									foreach (Attribute att in wvClass.Attributes)
									{
										object dbValue = null;
										int ordinal = reader.GetOrdinal(att.Alias);
										if (!reader.IsDBNull(ordinal))
										{
											dbValue = reader.GetValue(ordinal);
										}

										attrValues.Add(AttributeValue.CreateAttributeValue(
											session, att, dbValue, null));
									}

									// The ID is recovered by recomputing the mash from the
									// external row. A mash missing from the map leaves currId at
									// 0, which gives object ID 0.
									nextKeyMash = CompositeKeyService.CreateCompositeKeyMash(
										wvClass, reader);
									long currId = 0;
									mashAliasToId.TryGetValue(nextKeyMash, out currId);

									// Negating the stored objectid restores the requested ID: key
									// row 7 gives object -7.
									var defaultObjectInstance = ObjectFactory.CreateObjectInstance(
										session, 0 - currId, 0 - currId, (long)ObjectProxyFlags.Empty,
										session.User.Name, DateTime.Now, ObjectStatus.Active, attrValues);
									var wvObject = ObjectService.Initialize(
										session, 0 - currId, String.Empty, 0,
										wvClass.ID, session.User.Name, DateTime.Now, 0, 0,
										ObjectStatus.Active, defaultObjectInstance);

									odbcObjectList.Add(wvObject);
								}
							}
						}
					}
				}
			}
			while (isMoreToMove);

			// Yikes, this shouldn't be happening as ODBC integrity needs to be
			// maintained - this external key table exists to provide one way
			// to work around that...
			logForNoExternalObject(objectIds, odbcObjectList, nextKeyMash, session);

			return odbcObjectList;
		}

		/// <summary>
		/// Warns only when exactly one ID was requested and nothing came back. The key mash is
		/// whatever was computed last, or "" if no key row existed. Its parts are joined with " + "
		/// (parts A and B give "A + B"), and no parts gives "(empty)".
		/// </summary>
		private void logForNoExternalObject(HashSet<long> objectIds, CoreObjectList<IObject> wvObjects, string keyMash, ISession session)
		{
			// If total matched items is 0 AND input count is 1, log indicating
			// that *no* external object was found for the disappearing key.
			if(objectIds.Count == 1 && wvObjects.Count == 0)
			{
				long badObj = 0;
				objectIds.TryGetFirstItem(out badObj);
				
				var keySplit = CompositeKeyService.GetCompositeKeyMashParts(keyMash);
				keyMash = "";
				foreach(string key in keySplit)
				{
					if(keyMash.Length > 0)
					{
						keyMash += " + ";
					}
					keyMash += key;
				}

				if (keyMash.IsNullOrEmpty())
				{
					keyMash = "(empty)";
				}

				string message = $"External object not found for recorded composite key [ {keyMash} ] (objectID = {badObj.ToString()})";
				GetLoggingHelper(session).WriteToLog(
					Meldanix.WorkView.Fake.SessionLoggingLevel.Warning,
					() => message);
			}
		}

		/// <summary>
		/// Builds the key-table query. It selects objectid first, then each composite component,
		/// filtered to the negated requested IDs; -7 becomes 7 in the IN list.
		/// </summary>
		private DynamicQuery getQueryForExternalObjects(IClass wvClass, HashSet<long> ids, ISession session)
		{
			var dataObject = new dyn_rmexternalkeys(
				session.DataSourceName,
				wvClass.DataObject,
				// Query *all* composite key columns separate of the object ID...
				wvClass.CompositeKeyComponents.Select(o => o.DataObject).ToArray());
			
			var tableDefinition = dataObject.TableDefinition;

			List<DatabaseColumn> columnSelects = new List<DatabaseColumn>();

			// objectid always comes first...
			var objIdCol = DatabaseColumn.Create(
				"objectid",
				tableDefinition);
			columnSelects.Add(objIdCol);

			// Query columns in order of component, but use table behind composite
			// key column (naming not set in stone).
			foreach (var comp in wvClass.CompositeKeyComponents)
			{
				var schemaCol = DatabaseColumn.Create(comp.ColumnName, tableDefinition);
				// Each column is labeled with the component's alias, just as the single-object key
				// query does.
				columnSelects.Add(DatabaseColumn.Create(schemaCol, comp.Alias));
			}

			var query = new DynamicQuery();
			// Hard aliasing of column names to avoid a GROUPBY
			var selectClause =  Select.Columns(columnSelects.ToArray()).From(dataObject).End;
			// Selecting negative ids: code pattern is to keep these numbers
			// as positive elsewhere.
			var whereClause = Where.Column(objIdCol).In.Values.End;
			whereClause.AddParameters(
				new InClauseList(ids.Select(i => 0 - i)));

			query.Add(selectClause);
			query.Add(whereClause);

			return query;
		}

		/// <summary>
		/// Builds the attribute column list for external SELECTs. Each non-transient attribute adds
		/// ",inst.COLUMN as \"alias\"", and the leading comma lets the list follow the "_1" column
		/// directly. The unique column name is passed back through the ref parameter.
		/// </summary>
		private static string buildSelectClauseForExternalClass(IClass wvClass, DatabaseProvider provider, ref string indexedColumnName)
		{
			StringBuilder selectClauseBuilder = new StringBuilder(200);

			foreach (IAttribute curAttr in wvClass.Attributes)
			{
				if (!curAttr.IsTransient)
				{
					string colName = curAttr.ExtColumnName;
					if (WorkViewUtilities.DBIdentifierShouldBeEscaped(curAttr.ExtColumnName))
					{
						colName = WorkViewUtilities.EscapeDBNameParts(colName);
					}

					// For pass-through how attribute is indexed is likely applicable
					// for OdbcExternal class types of "This is a pass through"
					if (curAttr.IndexType > (long)IndexTypeValue.INDEX_ATTR_NOT_UNIQUE)
					{
						indexedColumnName = colName;
					}
					selectClauseBuilder.AppendFormat(
						",inst.{0} as \"{1}\"",
						colName,
						curAttr.Alias);
				}
			}
			return selectClauseBuilder.ToString();
		}
	}
}
