/*
 * Turns a class's composite key components into one length-prefixed key string (the mash), parses
 * it back into parts, and maps mashes to object IDs through the class's
 * dranerel.rmobjectinstance{classID}_keys table. CreateCompositeKeyMash and
 * GetCompositeKeyMashParts are the two halves of that format. Every query builder here reads
 * parsed parts by the position of each component in CompositeKeyComponents, so component order
 * must match the order used when the mash was built. The keys table holds positive object IDs
 * while callers get the negated value, so lookups, inserts and joins flip the sign.
 * FixGDOListForCompositeKeyIDs and GetOrCreateExternalObjectIDs run lookup-then-create over many
 * rows.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Meldanix.WorkView.Core.Services
{
	/// <inheritdoc/>
	/// <exclude/>
	public class CompositeKeyService : Meldanix.WorkView.Services.ICompositeKeyService
	{
		/// <summary>
		/// The legacy view supplies per-session diagnostics helpers, the data access reads stored
		/// key components, and the class provider resolves classes by ID for
		/// GetOrCreateExternalObjectIDs.
		/// </summary>
		readonly Meldanix.WorkView.ILegacyWorkView _legacyWorkView;
		readonly ICompositeKeyDataAccess _compositeKeyDataAccess;
		readonly Meldanix.WorkView.Providers.IClassProvider _classProvider;

		public CompositeKeyService(ICompositeKeyDataAccess compositeKeyDataAccess, IClassProvider classProvider, Meldanix.WorkView.ILegacyWorkView legacyWorkView)
		{
			// All three dependencies are required; a null argument fails here rather than on first
			// use.
			Meldanix.Common.Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
			Meldanix.Common.Guard.VerifyArgumentNotNull(compositeKeyDataAccess, nameof(compositeKeyDataAccess));
			Meldanix.Common.Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
			_legacyWorkView = legacyWorkView;
			_compositeKeyDataAccess = compositeKeyDataAccess;
			_classProvider = classProvider;
		}

		/// <inheritdoc/>
		public string CreateCompositeKeyMash(Meldanix.WorkView.IClass wvClass, object source)
		{
			// The order of these components fixes the order of parts in the mash, so it must stay
			// the same wherever a mash is parsed against this class.
			Meldanix.ICoreObjectList<Meldanix.WorkView.IAttribute> keyComponents = wvClass.CompositeKeyComponents;
			System.Text.StringBuilder result = new System.Text.StringBuilder(100);
			// DbDataReader is tested before IDataReader; both reader branches find each component
			// by its Alias column name.
			if (source is System.Data.Common.DbDataReader)
			{
				System.Data.Common.DbDataReader rdr = source as System.Data.Common.DbDataReader;
				int ordinal = 0;
				foreach (Meldanix.WorkView.IAttribute attribute in keyComponents)
				{
					ordinal = rdr.GetOrdinal(attribute.Alias);
					string value = FixKeyValueForDataType(attribute.Type, rdr.GetValue(ordinal));
					// Each part is written as its length, a comma and the raw text, so values may
					// themselves contain commas or digits; parts "AB" and "7" give "2,AB1,7".
					result.Append(value.Length.ToString() + ",");
					result.Append(value);
				}
			}
			else if (source is System.Data.IDataReader)
			{
				System.Data.IDataReader rdr = source as System.Data.IDataReader;
				int ordinal = 0;
				foreach (Meldanix.WorkView.IAttribute attribute in keyComponents)
				{
					ordinal = rdr.GetOrdinal(attribute.Alias);
					string value = FixKeyValueForDataType(attribute.Type, rdr.GetValue(ordinal));
					result.Append(value.Length.ToString() + ",");
					result.Append(value);
				}
			}
			else if (source is Meldanix.Data.Legacy.GenericDataObject)
			{
				Meldanix.Data.Legacy.GenericDataObject gdo = source as Meldanix.Data.Legacy.GenericDataObject;
				foreach (Meldanix.WorkView.IAttribute attribute in keyComponents)
				{
					// Row objects and dictionaries name component columns "_" plus the attribute
					// ID; a missing column adds the empty part "0," instead of failing.
					string col = "_" + attribute.ID.ToString();
					string value = (gdo.ContainsColumn(col) ? FixKeyValueForDataType(attribute.Type, gdo[col]) : "");
					result.Append(value.Length.ToString() + ",");
					result.Append(value);
				}
			}
			else if (source is System.Collections.Generic.Dictionary<string, object>)
			{
				System.Collections.Generic.Dictionary<string, object> dictionary = source as System.Collections.Generic.Dictionary<string, object>;
				foreach (Meldanix.WorkView.IAttribute attribute in keyComponents)
				{
					string col = "_" + attribute.ID.ToString();
					string value = (dictionary.ContainsKey(col) ? FixKeyValueForDataType(attribute.Type, dictionary[col]) : "");
					result.Append(value.Length.ToString() + ",");
					result.Append(value);
				}
			}
			else if (source is Meldanix.WorkView.IObject)
			{
				Meldanix.WorkView.IObject obj = source as Meldanix.WorkView.IObject;
				foreach (Meldanix.WorkView.IAttribute attribute in keyComponents)
				{
					// Values from an IObject are used as returned, without the trimming and date
					// handling applied to the other sources.
					string value = obj.GetAttributeValueBy(attribute.ID, false);
					result.Append(value.Length.ToString() + ",");
					result.Append(value);
				}
			}
			else
			{
				throw new System.Exception("CreateCompositeKeyMash failed - unknown source type: " + source.GetType().Name);
			}
			// The body gets a "*", its own length and a comma in front; continuing the example,
			// "2,AB1,7" has length 7, giving "*7,2,AB1,7".
			return string.Format("*{0},{1}", result.Length, result.ToString());
		}

		/// <inheritdoc/>
		public bool AllCompositeKeyComponentsExist(Meldanix.WorkView.IClass wvClass, Meldanix.Data.Legacy.GenericDataObject gdo)
		{
			// Returns false at the first component whose "_"+ID column is absent; a class with no
			// components yields true.
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				string col = "_" + attribute.ID.ToString();
				if (!gdo.ContainsColumn(col))
					return false;
			}
			return true;
		}

		/// <inheritdoc/>
		public void SetCompositeKeyValue(Meldanix.Data.Legacy.GenericDataObject rdo, Meldanix.WorkView.IClass wvClass)
		{
			// Only external classes with a composite key and all component columns get a mash; any
			// other row gets an empty _compositeKey, so later reads of that column find a value.
			if (wvClass.IsExternal && wvClass.HasCompositeKey && AllCompositeKeyComponentsExist(wvClass, rdo))
				rdo["_compositeKey"] = CreateCompositeKeyMash(wvClass, rdo);
			else
			{
				rdo["_compositeKey"] = "";
			}
		}

		/// <inheritdoc/>
		public long GetExternalObjectID(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, string objectComponentKeys, bool returnNegative = false)
		{
			// find the ID for this combination in the keys table
			long retId = 0;
			var logHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, Meldanix.WorkView.Fake.SessionLoggingType.ClassQuerying);
			logHelper.WriteToLog(1, () => $"Getting external object id by composite key: class {wvClass.Name} (#{wvClass.ID}), keys: {objectComponentKeys}");
			System.Text.StringBuilder query = new System.Text.StringBuilder(100);
			query.AppendFormat("Select objectid from dranerel.rmobjectinstance{0}_keys where ", wvClass.ID);
			// Parameters are requested, but on SQLite AppendWhereClauseFromKeyMash writes literal
			// values and returns no parameters.
			var parameters = AppendWhereClauseFromKeyMash(session.DataSourceName, query, wvClass, objectComponentKeys, false, true);
			if (logHelper.LoggingLevel >= 1)
			{
				System.Text.StringBuilder sblog = new System.Text.StringBuilder("Composite key query: " + query.ToString() + " (");
				foreach (var param in parameters)
				{
					sblog.Append(param.Value.ToString() + ",");
				}
				// Drops the comma added after the last parameter value.
				sblog.Length--;
				logHelper.WriteToLog(1, () => sblog.ToString());
			}
			Meldanix.Data.Legacy.CompiledOperation command = new Meldanix.Data.Legacy.CompiledOperation(query.ToString(), parameters);
			var gda = new Meldanix.WorkView.Core.Data.GenericDataAccess(session.DataSourceName);
			var dbAccess = gda.NewDataOperation();
			object value = null;
			using (System.Data.IDataReader rdr = dbAccess.ExecuteReader(command))
			{
				// Only the first matching row is read; no row, or a NULL objectid, leaves the
				// result at 0, which callers treat as not found.
				if (rdr.Read())
				{
					value = rdr.GetValue(0);
					if (value != null && (!(value is System.DBNull)))
					{
						retId = System.Convert.ToInt64(value);
					}
				}
			}
			// The keys table stores positive IDs; returnNegative gives the negative form used for
			// external objects, and 0 stays 0.
			if (returnNegative)
				retId *= -1;
			return retId;
		}
				
		/// <inheritdoc/>
		[Obsolete("This method has potential risk of SQL injection. All references of this method should be replaced by ICompositeKeyService.PrepareWhereClauseParamsFromKeyMash()")]
		public Meldanix.Data.ParameterInfo[] AppendWhereClauseFromKeyMash(string dataSourceName, System.Text.StringBuilder sb, Meldanix.WorkView.IClass wvClass, string objectCompositeKeyMash, bool useExternalColumnNames = false, bool useParameters = false)
		{
			// Parts are read by position, so the mash needs at least one part per composite key
			// component or the list indexer below throws.
			List<string> keyComponentParts = GetCompositeKeyMashParts(objectCompositeKeyMash);
			string unicodePrefix = (wvClass.ExternalClassIsUnicode ? "N" : "");
			// SQLite doesn't support N'' prefixing so don't place N'' in the query which will cause an error
			if (Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(dataSourceName) == Meldanix.Data.DatabaseProvider.SQLite)
			{
				// On SQLite values are always written as literals, so the returned parameter array
				// is empty even when useParameters was true.
				useParameters = false;
			}
			// For ODBC external classes queried on keys-table columns, the N prefix follows
			// Unicode support of the class's own data source instead of the class flag.
			if (wvClass.IsODBCExternal && !useExternalColumnNames)
				unicodePrefix = (Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(wvClass.DataSourceName).SupportsUnicode ? "N" : "");
			
			var parameters = new List<Meldanix.Data.ParameterInfo>();
			int ordinal = 0;
			// Conditions are wrapped in parentheses and joined with AND; with literals, a Unicode
			// class and components 12 (Char) and 13 with parts "AB" and "", the result is (attr12
			// = N'AB' AND attr13 IS NULL).
			sb.Append('(');
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				if (ordinal > 0)
				{
					sb.Append(" AND ");
				}
				string value = keyComponentParts[ordinal];
				string column;
				if (useExternalColumnNames)
					column = attribute.ExtColumnName;
				else
					column = "attr" + attribute.ID.ToString();
				// Parameter mode passes every part as a string behind a ? placeholder in component
				// order, so the returned array lines up with the placeholders.
				if (useParameters)
				{ // Only string in Keys table is allowed as of 2016
					parameters.Add(new Meldanix.Data.ParameterInfo(Meldanix.Data.DataType.String, 0L, value));
					sb.AppendFormat("{0} = ?", column);
				}
				else
				{
					// Single quotes are doubled before embedding; an empty part becomes IS NULL
					// instead of a comparison, and only Char components get the Unicode prefix.
					value = CheckAndEscapeDBStringValueForQuotes(value);
					if (value.Length == 0)
					{
						sb.AppendFormat("{0} IS NULL", column);
					}
					else if (attribute.Type == Meldanix.WorkView.AttributeType.Char)
					{
						sb.AppendFormat("{0} = {2}'{1}'", column, value, unicodePrefix);
					}
					else
					{
						sb.AppendFormat("{0} = '{1}'", column, value);
					}
				}
				ordinal++;
			}
			sb.Append(')');
			return parameters.ToArray();
		}

		/// <inheritdoc/>
		public void PrepareWhereClauseParamsFromKeyMash(out IDictionary<string, (object, Meldanix.Data.DataType)> whereParams, string dataSourceName, Meldanix.WorkView.IClass wvClass, string objectCompositeKeyMash, bool useExternalColumnNames = false)
		{
			// Returns column-to-value pairs for the caller to bind instead of building SQL text;
			// each value carries the attribute's DBType.
			var keyComponentParts = GetCompositeKeyMashParts(objectCompositeKeyMash);

			var whereClauseParams = new Dictionary<string, (object, Meldanix.Data.DataType)>();
			var ordinal = 0;
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				string value = keyComponentParts[ordinal];
				string column;

				if (useExternalColumnNames)
					column = attribute.ExtColumnName;
				else
					column = "attr" + attribute.ID.ToString();

				// An empty part maps to DBNull; Dictionary.Add throws if two components resolve to
				// the same column name.
				if (value.Length == 0)
				{
					whereClauseParams.Add(column, (System.DBNull.Value, attribute.DBType));
				}
				else
				{
					whereClauseParams.Add(column, (value, attribute.DBType));
				}
				ordinal++;
			}
			whereParams = whereClauseParams;
		}


		/// <inheritdoc/>
		public List<string> GetCompositeKeyMashParts(string source)
		{
			// Parses the format written by CreateCompositeKeyMash; null or empty input yields an
			// empty list.
			List<string> parts = new List<string>();
			if (Meldanix.StringUtils.IsNotNullOrEmpty(source))
			{
				int pos = 0;
				// The optional "*total," header is skipped by jumping past the first comma; the
				// total itself is not checked.
				if (source[pos] == '*')
				{
					pos = source.IndexOf(',') + 1;
				}
				while (pos < source.Length)
				{
					int length = 0;
					// Digits up to the next comma build the part length, then that many characters
					// after the comma are taken; "*7,2,AB1,7" starts at index 3, reads 2 and takes
					// "AB", then reads 1 and takes "7", and "0," yields an empty part.
					while (pos < source.Length && source[pos] != ',')
					{
						length = length * 10 + (int)source[pos++] - (int)'0';
					}
					pos++;
					parts.Add(source.Substring(pos, length));
					pos += length;
				}
			}
			return parts;
		}

		/// <inheritdoc/>
		public long GenerateBulkIDsForCompositeKeyClass(string dataSourceName, Meldanix.WorkView.IClass wvClass, long count)
		{
			// The count is narrowed to int; FixGDOListForCompositeKeyIDs treats the returned value
			// as the first of count consecutive IDs.
			return FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, "rmkey_" + wvClass.ID.ToString(), (int)count);
		}

		/// <inheritdoc/>
		public long GetOrCreateExternalObjectBaseID(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, string objectComponentKeys)
		{
			var logHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session,
					Meldanix.WorkView.Fake.SessionLoggingType.ClassQuerying);
			// Looks up the negative ID first; only when the mash is absent is a keys row inserted
			// with a newly generated ID, whose negated value is returned.
			long objectID = GetExternalObjectID(session, wvClass, objectComponentKeys, true);
			if (objectID == 0L)
			{
				// This is a new key entry
				objectID = CreateNewCompositeKeyReference(session.DataSourceName, wvClass, objectComponentKeys, 0L, true);
				logHelper.WriteToLog(3, () => $"Composite key not found, created new key entry: class {wvClass.Name} (#{wvClass.ID}), ObjectID {objectID}");
			}

			return objectID;
		}

		/// <inheritdoc/>
		public long CreateNewCompositeKeyReference(string dataSourceName, Meldanix.WorkView.IClass wvClass, string objectComponentKeys, long objectID = 0, bool useParameters = false)
		{
			// The column list and the values both follow CompositeKeyComponents order, matching
			// the positions of the parsed parts.
			List<string> parts = GetCompositeKeyMashParts(objectComponentKeys);
			List<Meldanix.Data.ParameterInfo> parameters = new List<Meldanix.Data.ParameterInfo>();
			System.Text.StringBuilder sqlque = new System.Text.StringBuilder(100);
			sqlque.AppendFormat("INSERT INTO dranerel.rmobjectinstance{0}_keys (objectid", wvClass.ID);
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				sqlque.AppendFormat(",attr{0}", attribute.ID);
			}

			// An objectID of 0 asks the class's key generator for one new ID; the bulk path passes
			// IDs it generated beforehand.
			if (objectID == 0)
			{
				objectID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, "rmkey_" + wvClass.ID.ToString());
			}
			
			if (useParameters)
			{
				// With parameters, class 45, components 12 and 13, parts "AB" and "7" and ID 100
				// this builds INSERT INTO dranerel.rmobjectinstance45_keys
				// (objectid,attr12,attr13) VALUES (?,?,?) with parameters 100, "AB" and "7".
				sqlque.Append(") VALUES (?");
				parameters.Add(new Meldanix.Data.ParameterInfo(Meldanix.Data.DataType.Int, 0L, objectID));
			}
			else
			{
				sqlque.AppendFormat(") VALUES ({0}", objectID);
			}

			string unicodePrefix = (wvClass.ExternalClassIsUnicode ? "N" : "");
			var ordinal = 0;
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				var thePart = parts[ordinal++];
				if (useParameters) // Keys are stored as strings; empty components are stored as empty strings.
				{
					// Only the placeholder goes into the SQL; the value travels as a string
					// parameter.
					sqlque.AppendFormat(",?", thePart, unicodePrefix);
					parameters.Add(new Meldanix.Data.ParameterInfo(Meldanix.Data.DataType.String, 0L, thePart));
				}
				else
				{
					// In literal mode quotes are doubled, the Unicode prefix is applied to every
					// part, and an empty part is stored as ''.
					thePart = CheckAndEscapeDBStringValueForQuotes(thePart);
					sqlque.AppendFormat(",{1}'{0}'", thePart, unicodePrefix);
				}
			}
			sqlque.Append(")");
			Meldanix.Data.Legacy.CompiledOperation command = new Meldanix.Data.Legacy.CompiledOperation(sqlque.ToString(), parameters.ToArray());
			var gda = new Meldanix.WorkView.Core.Data.GenericDataAccess(dataSourceName);
			var dbAccess = gda.NewDataOperation();
			dbAccess.ExecuteNonQuery(command);
			// The stored ID is positive and callers receive it negated, so 100 is returned as
			// -100.
			if (objectID > 0)
				return objectID * -1;
			else
				return objectID;
		}

		/// <inheritdoc/>
		public void FixGDOListForCompositeKeyIDs(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, Meldanix.Data.Legacy.GenericDataObjectList gdoList)
		{
			// Nothing is done for classes without a composite key or for an empty list.
			if (wvClass.HasCompositeKey == false || gdoList.IsEmpty)
				return;

			// Now, let's make sure that we're dealing with pulling by composite key in this method
			bool foundComponents = true;
			// Only the first object is checked for the "_"+ID component columns, so the whole list
			// is taken to share one column layout.
			foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
			{
				if (gdoList[0].ContainsColumn("_" + attribute.ID.ToString()) == false)
				{
					foundComponents = false;
					break;
				}
			}
			// Just base this on the column "_" + ID of the attribute; at this point, we're not interested in fixing
			//  _compositeKey or any other incidental columns
			if (foundComponents == false)
				return;

			// GDOs whose keys do not exist in the keys table yet are collected in indexKey
			// so that their keys can be generated in bulk
			Meldanix.Data.Legacy.GenericDataObjectList indexKey = new Meldanix.Data.Legacy.GenericDataObjectList();

			// Loop through the objects, set the composite key value on each GDO and look up its ID.
			// Once they have all been prepared, we can bulk generate the keyIDs and apply them to the keys table
			for (int index = 0; index < gdoList.Count; index++)
			{
				Meldanix.Data.Legacy.GenericDataObject gdo = gdoList[index];
				// Fills _compositeKey, which is read below when the ID is still unknown.
				SetCompositeKeyValue(gdo, wvClass);
				long objID = 0;
				// Column "_1" holds the object ID; text that does not parse as a long leaves 0,
				// meaning not yet resolved.
				long.TryParse(gdo["_1"].ToString(), out objID);
				// Generally we won't need anything to change if the _ID is already set; if it's not set, then it wasn't already found
				//  in the _compositeKey context and needs to be set
				if (objID == 0)
				{
					string objKeys = gdo["_compositeKey"].ToString();
					// GetExternalObjectID returns a negative ID when the key was found in the keys table
					if (!wvClass.IsLinkedExternal)
					{
						objID = GetExternalObjectID(session, wvClass, objKeys, true);
                    }
					// A found ID is already negative and is written straight back; unfound objects
					// are deferred so their IDs come from one generated block.
					if (objID == 0)
					{
						// Keys that do not exist yet need to be created; must be done in bulk
						indexKey.Add(gdo);
					}
					else
						gdo["_1"] = objID;
				}
			}

			// Generate and associate objIDs for the objects whose keys were not found, in bulk.
			if (indexKey.Count > 0)
			{
				// Bulk generating composite key IDs as a block
				long increasableObjID = GenerateBulkIDsForCompositeKeyClass(session.DataSourceName, wvClass, indexKey.Count);
				// IDs are handed out from the block in list order: a block starting at 100 with
				// three objects gives 100, 101 and 102, stored back as -100, -101 and -102.
				foreach (Meldanix.Data.Legacy.GenericDataObject gdo in indexKey)
				{
					string objKeys = gdo["_compositeKey"].ToString();
					long objID = CreateNewCompositeKeyReference(session.DataSourceName, wvClass, objKeys, increasableObjID++, true);
					gdo["_1"] = objID;
				}
			}
		}

		/// <summary>
		/// Normalizes a raw value for a mash: null and DBNull become empty, text is trimmed, and
		/// for Date components everything from the first space on is dropped, keeping only the date
		/// portion.
		/// </summary>
		private static string FixKeyValueForDataType(Meldanix.WorkView.AttributeType type, object objSource)
		{
			if (objSource == null)
			{
				return "";
			}
			if (objSource is System.DBNull)
			{
				return "";
			}
			string value = objSource.ToString().Trim();
			if (type == Meldanix.WorkView.AttributeType.Date)
			{
				int pos = value.IndexOf(' ');
				if (pos != -1)
					return value.Substring(0, pos);
			}
			return value;
		}

		/// <summary>
		/// When we build out our SQL queries for the composite keys, we have the issue of single quotes being
		///  contained in the strings.  We need to convert the ' to '' so that it doesn't look like we have ended
		///  our string.
		/// </summary>
		public static string CheckAndEscapeDBStringValueForQuotes(string value)
		{
			// For example it's becomes it''s; strings without a quote are returned unchanged.
			if (value.IndexOf('\'') != -1)
			{
				return value.Replace("'", "''");
			}
			return value;
		}

		/// <inheritdoc/>
		public IDictionary<long, string> GetKeyComponentsForExternalObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectId)
		{
			return _compositeKeyDataAccess.GetKeyComponentsForExternalObject(session, wvClass, objectId);
		}

		/// <inheritdoc/>
		public string BuildJoinWithKeysWhereClause(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectID, bool useInstPrefix = true)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(200);
			// When the class cannot join on the keys table, the stored mash is read back by ID and
			// turned into literal conditions on external column names; this branch yields only the
			// parenthesized condition, with no JOIN or WHERE keyword.
			if (wvClass.IsAnyFlagSet(Meldanix.WorkView.ClassFlags.Query_CompositeKeyNotSupported)) //We need to explictly use CK values.
			{
				string instKeyId = GetKeyMashFromExternalObjectID(session.DataSourceName, wvClass, objectID);
				this.AppendWhereClauseFromKeyMash(session.DataSourceName, sb, wvClass, instKeyId, true);
			}
			else
			{
				// Otherwise the keys row is joined by the positive ID, so objectID -100 gives
				// keys.objectid = 100, and each external column is matched to its keys.attrN
				// column, e.g. (inst.COL = keys.attr12).
				sb.AppendFormat(" INNER JOIN dranerel.rmobjectinstance{0}_keys keys on keys.objectid = {1}", wvClass.ID, 0 - objectID);
				sb.AppendFormat(" WHERE ");
				string instPrefix = useInstPrefix ? "inst." : "";
				int ordinal = 0;
				sb.Append('(');
				foreach (Meldanix.WorkView.IAttribute attribute in wvClass.CompositeKeyComponents)
				{
					if (ordinal > 0)
					{
						sb.Append(" AND ");
					}
					sb.Append(instPrefix + attribute.ExtColumnName + " = keys.attr" + attribute.ID.ToString());
					ordinal++;
				}
				sb.Append(')');
			}
			return sb.ToString();
		}

		/// <inheritdoc/>
		public void GetOrCreateExternalObjectIDs(Meldanix.ISession session, List<Meldanix.WorkView.Shared.Models.CompositeKeyModel> compositeKeyModels)
		{
			var logHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session,
				Meldanix.WorkView.Fake.SessionLoggingType.ClassQuerying);
			logHelper.WriteToLog(1, () => $"Getting/creating external object IDs by composite key: #keys: {compositeKeyModels.Count}");

			Meldanix.WorkView.IClass wvClass = null;
			foreach(var compKeyModel in compositeKeyModels)
			{
				// A class is reused only while consecutive models share a ClassId; after an
				// extended class is swapped in, its ID differs, so the next model loads the class
				// again.
				if(wvClass is null || wvClass.ID != compKeyModel.ClassId)
				{
					// Fetch and cache composite key object, there may be multiple CompositeKeyModel for the same CK
					wvClass = _classProvider.FromID(session, compKeyModel.ClassId);
				}

				// A non-external class is replaced by the external class it extends, when one
				// exists, so key lookup and creation run against that external class.
				if (!wvClass.IsExternal)
				{
					// If the class the session has access to doesn't have a composite key, check to see if it extends an external class
					Meldanix.WorkView.IClass extendedClass = wvClass.GetExternalClassThatThisExtends(session.DataSourceName);
					if (extendedClass != null)
						wvClass = extendedClass;
				}

				// Models that already have an ObjectId are left as they are; the rest get the
				// negative ID from lookup or creation.
				if(compKeyModel.ObjectId == 0)
				{
					compKeyModel.ObjectId = GetOrCreateExternalObjectBaseID(session, wvClass, compKeyModel.CompositeKey);
				}
			}
		}

		private string GetKeyMashFromExternalObjectID(string dataSourceName, Meldanix.WorkView.IClass wvClass, long objectId)
		{
			string key = "";
			var gda = new Meldanix.WorkView.Core.Data.GenericDataAccess(dataSourceName);
			// Reads the stored component values for the ID and rebuilds the mash through the
			// reader branch of CreateCompositeKeyMash; with no row the result stays an empty
			// string.
			using (System.Data.IDataReader rdr = Meldanix.WorkView.Core.DatabaseProfileHelper.ExecuteReader(gda.NewDataOperation(), GetKeyComponentQuery(wvClass, objectId)))
			{
				if (rdr.Read())
				{
					key = CreateCompositeKeyMash(wvClass, rdr);
				}
			}
			return key;
		}

		private string GetKeyComponentQuery(Meldanix.WorkView.IClass wvClass, long objectId)
		{
			var attributes = wvClass.CompositeKeyComponents;
			System.Text.StringBuilder query = new System.Text.StringBuilder(200);
			query.Append("SELECT objectid,");
			foreach (Meldanix.WorkView.IAttribute attribute in attributes)
			{
				// Each column is aliased with the attribute's Alias, the name
				// CreateCompositeKeyMash looks up with GetOrdinal.
				query.AppendFormat("{0} \"{1}\",", attribute.ColumnName, attribute.Alias);
			}
			query.Length--; // remove the trailing comma
			query.AppendFormat(" FROM dranerel.rmobjectinstance{0}_keys", wvClass.ID);
			// Negative IDs are turned into the positive value stored in the keys table, so -100
			// and 100 both query objectid = 100.
			long id = objectId < 0 ? 0 - objectId : objectId;
			query.Append(" WHERE objectid = " + id.ToString());
			return query.ToString();
		}
	}
}
