using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Data.Legacy;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using System.Linq;
using Meldanix.Core.ReportServices.Data;
using Schema = FenteLor;
using SharedSqlQueryEngine = Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	/// <summary>
	/// Expands to a parenthesized UNION ALL subquery with columns keytypenum, itemnum and keyvalue.
	/// The first argument is a KeywordType ID; any further arguments are document type IDs.
	/// </summary>
	internal class KeywordValue_Table : SqlReplacementMacro
	{
		#region Constants

		/// <summary>
		/// This macro's name
		/// </summary>
		public const string MACRO_NAME = "KEYWORDVALUE_TABLE";
		#endregion

		#region Constructors

		public KeywordValue_Table() : base(MACRO_NAME)
		{
		}
		#endregion

		#region Protected Constructors

		/// <summary>
		/// Lets derived macros register under their own name while reusing the SQL generation.
		/// </summary>
		protected KeywordValue_Table(string macroName) : base(macroName)
		{
		}
		#endregion

		#region Overriden Properties

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_KEYWORDVALUE_TABLE_DESCR"); }
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// Extract args into an ID list
			List<long> ids = new List<long>(getIDsFromArgs(context, args));

			if (ids.Count < 1)
			{
				// This shouldn't happen, since the macro requires at least the KeywordType ID and each macro
				// evaluator assumes the first value is a KeywordType ID
				throw new ArgumentException(
					Strings.GetString("STR_RS_MACRO_KEYWORDVALUE_TABLE_UNEXPECTED_NUM_ARGS"));
			}

			// First value will always be the KeywordType ID
			KeywordType kwt = KeywordType.FromID(context.ReportingDataSource, ids[0]);

			if (null == kwt)
			{
				// I don't expect this to happen, since the search control has a fixed list
				// of KeywordTypes.  However, it's possible someone built a custom report
				// data document that uses invalid KeywordType IDs.
				throw new ArgumentException(
					Strings.GetString("STR_RS_MACRO_KEYWORD_TYPE_ID_DOES_NOT_EXIST", ids[0], context.ReportingDataSource));
			}

			// Remaining IDs are DocTypeIDs
			HashSet<long> docTypeIds = new HashSet<long>(ids.Skip(1));

			//<select keytypenum, itemnum, ..., keyvalue> [UNION ALL SELECT keytypenum, itemnum, ....]>
			//StringBuilder to store MACRO data, start with enough length to hold the whole MACRO
			StringBuilder mySql = new StringBuilder(200);

			// Create keyword SQL for keywords stored in the keybigyada, keyitemyada, and keybigyada2 tables
			appendNormalKeywordSql(mySql, null, context.ReportingDataSource, kwt, docTypeIds);

			// Create keyword SQL for keywords stored in the keygroupdataXXX and keyrecorddataXXX tables
			appendKeywordRecordSql(mySql, null, context.ReportingDataSource, kwt, docTypeIds);

			// Wrap the SQL in parens.
			if (mySql.Length > 0)
			{
				// The parentheses are added only when SQL exists, so the subquery can be used
				// directly as a derived table or IN list.
				mySql.Insert(0, "(");
				mySql.Append(")");
			}

			return mySql.ToString();
		}

		/// <summary>
		/// Handles generating SQL for keywords that are stored in keybigyada, keyitemyada, and keybigyada2.
		/// </summary>
		/// <param name="sb">Where to write the SQL</param>
		/// <param name="skl">Keyword security</param>
		/// <param name="reportingDataSource">Reporting Data Source</param>
		/// <param name="kwt">What keyword we're retrieving</param>
		/// <param name="docTypeIds">Limit retrieved values to just these doctypes, leave empty to retrieve all</param>
		protected void appendNormalKeywordSql(StringBuilder sb, SecurityKeywordList skl, string reportingDataSource, KeywordType kwt, IEnumerable<long> docTypeIds)
		{
			// Every SELECT after the first must be joined with UNION ALL. Both append helpers
			// check the builder length, so they can be called in either order.
			if (sb.Length > 0)
			{
				sb.Append(" UNION ALL "); // Have text before, so we need to add UNION
			}

			string keyItemTableName, keyTableName;

			// Dual-table keywords keep their values in a separate keytable joined on keywordnum.
			// All other data types store the value directly in the keyitem table.
			switch (kwt.DataType)
			{
				case KeywordDataType.AlphaNumericDualTable:
				case KeywordDataType.MixedCaseAlphaNumericDualTable:
					{
						keyItemTableName = "dranerel.keyxitem" + kwt.ID;
						keyTableName = "dranerel.keytable" + kwt.ID;

						sb.Append("SELECT ");
						sb.Append(kwt.ID);
						sb.Append(" AS ");
						sb.Append("keytypenum");
						sb.Append(", ");

						sb.Append(keyItemTableName);
						sb.Append(".");
						sb.Append("itemnum");
						sb.Append(", ");

						sb.Append("keyvaluechar");
						sb.Append(" AS ");
						sb.Append("keyvalue");

						sb.Append(" FROM ");
						sb.Append(keyItemTableName);
						sb.Append(" INNER JOIN ");
						sb.Append(keyTableName);
						sb.Append(" ON ");
						sb.Append(keyItemTableName);
						sb.Append(".");
						sb.Append("keywordnum");
						sb.Append(" = ");
						sb.Append(keyTableName);
						sb.Append(".");
						sb.Append("keywordnum");

						// If we're given docTypeIds, further filter the results
						if (docTypeIds.Any())
						{
							// Added only when document types were given, because an empty IN ()
							// list is invalid SQL. An empty set therefore means no document type
							// filter.
							sb.Append(" INNER JOIN dranerel.itemdata ON ((");
								sb.Append(keyItemTableName);
								sb.Append(".itemnum = dranerel.itemdata.itemnum) AND (dranerel.itemdata.itemtypenum IN (");
								// The IDs are longs that were parsed from the arguments, so
								// joining them with commas gives only numeric literals.
								sb.Append(string.Join(",", docTypeIds));
								sb.Append(")))");
						}
						// The base class returns an empty string; derived macros add a WHERE
						// clause here, after any join, so the clause filters the joined rows.
						sb.Append(generateWhereClause(skl, reportingDataSource, kwt, docTypeIds, keyItemTableName));
						break;
					}
				default:
					{
						keyItemTableName = "dranerel.keyitem" + kwt.ID;

						sb.Append("SELECT ");
						sb.Append(kwt.ID);
						sb.Append(" AS ");
						sb.Append("keytypenum");
						sb.Append(", ");

						sb.Append(keyItemTableName);
						sb.Append(".");
						sb.Append("itemnum");
						sb.Append(", ");

						// standard key type - we use the same columns that the KeywordTypeDescriptor
						sb.Append(getDbColumnName(kwt.DataType));
						sb.Append(" AS ");
						sb.Append("keyvalue");

						sb.Append(" FROM ");
						sb.Append(keyItemTableName);

						// If we're given docTypeIds, further filter the results
						if (docTypeIds.Any())
						{
							sb.Append(" INNER JOIN dranerel.itemdata ON ((");
								sb.Append(keyItemTableName);
								sb.Append(".itemnum = dranerel.itemdata.itemnum) AND (dranerel.itemdata.itemtypenum IN (");
								sb.Append(string.Join(",", docTypeIds));
								sb.Append(")))");
						}

						sb.Append(generateWhereClause(skl, reportingDataSource, kwt, docTypeIds, keyItemTableName));
						break;
					}
			}
		}

		/// <summary>
		/// Handles generating SQL for keywords that are stored in keygroupdataXXX and keyrecorddataXXX
		/// </summary>
		/// <param name="sb">Where to write the SQL</param>
		/// <param name="skl">Keyword security</param>
		/// <param name="reportingDataSource">Reporting Data Source</param>
		/// <param name="kwt">What keyword we're retrieving</param>
		/// <param name="docTypeIds">Limit retrieved values to just these doctypes, leave empty to retrieve all</param>
		protected void appendKeywordRecordSql(StringBuilder sb, SecurityKeywordList skl, string reportingDataSource, KeywordType kwt, IEnumerable<long> docTypeIds)
		{
			/// This function needs to ensure we don't include keyrecords that are not associated with doctypes
			/// in docTypeIds.
			///
			/// Note, this SQL is the equivalent of the Document Retrieval SQL that is built in the Capture and Validation
			/// Keyword Lookups.  That SQL retrieves all the keyword records associated with a document type and the requested keyword.
			///
			/// Example:
			///
			/// SELECT dranerel.itemdata.itemnum, kg1543 AS keyvalue, doctype
			///  FROM dranerel.keygroupdata156
			///  INNER JOIN dranerel.itemdata ON dranerel.keygroupdata156.itemnum = dranerel.itemdata.itemnum
			///  WHERE kg193 = 1
			///  UNION SELECT dranerel.itemdata.itemnum, kr1542 AS keyvalue, doctype
			///  FROM dranerel.keyrecorddata167
			///  INNER JOIN dranerel.itemdata ON dranerel.keyrecorddata167.itemnum = dranerel.itemdata.itemnum
			///  WHERE kr1541 AND (doctype = 1)
			///
			/// This Function doesn't generate the query exactly like the one above, but it does
			/// yield the identical result set.  However, the genertated SQL tries to ensure that each
			/// select statement in the UNION cannot cross join to a docuemnt type that is not in the
			/// requested list.

			// ------------------------------------------------------------------------------------------------------
			// Step 1 - Determine the Keyword Records (Tables) to process

			// No key records to get data from
			IEnumerable<KeywordRecordType> tables = Enumerable.Empty<KeywordRecordType> ();

			// All KeywordRecordTypes associated with this KeywordType
			IEnumerable<KeywordRecordType> validKeyRecList = Enumerable.Empty<KeywordRecordType> ();
			// The lookup is built once per reporting data source and cached, because it reads the
			// full record type configuration.
			var keywordType2RecordType = SqlQueryEngine.Cache_GetValue<ILookup<long, KeywordRecordType>>(
				reportingDataSource, SqlEngineCacheType.MACRO_KEYWORDS_KEYTYPE2RECORDTYPE_LOOKUP,
				() => Create_KeywordType2RecordTypeLookUp(reportingDataSource));
			// A KeywordType with no record tables leaves the list empty, and no record SQL is
			// generated for it.
			if (keywordType2RecordType.Contains(kwt.ID))
			{
				validKeyRecList = keywordType2RecordType[kwt.ID];
			}

			// With no document types, every record table that holds the keyword is used.
			if (false == docTypeIds.Any())
			{
				tables = validKeyRecList;
			}
			else
			{
				// All KeywordRecordTypes associated with the DocTypeIDs
				var docType2RecordType = SqlQueryEngine.Cache_GetValue<ILookup<long, KeywordRecordType>>(
					reportingDataSource, SqlEngineCacheType.MACRO_KEYWORDS_DOCTYPE2RECORDTYPE_LOOKUP,
					() => Create_DocType2RecordTypeLookUp(reportingDataSource));

				var docTypeKrList = new List<KeywordRecordType>();
				foreach (long docTypeNum in docTypeIds)
				{
					if (docType2RecordType.Contains(docTypeNum))
					{
						// One record type can be linked to several document types, so this list
						// may contain duplicates. It is only used for membership tests.
						docTypeKrList.AddRange(docType2RecordType[docTypeNum]);
					}
				}

				// Only keep the tables that link to the KeywordType and DocTypes
				tables = validKeyRecList.Where(kwrt => docTypeKrList.Contains(kwrt));
			}

			// ------------------------------------------------------------------------------------------------------
			// Step 2 - Go through the tables to create the SQL

			// No tables, stop
			if (!tables.Any())
			{
				// Returning before the UNION is appended keeps a dangling UNION ALL out of the SQL
				// when no tables qualify.
				return;
			}

			if (sb.Length > 0)
			{
				sb.Append(" UNION ALL "); // Have text before, so we need to add UNION
			}

			// First through the vlaues...
			bool isFirst = true;
			// Each record table contributes one SELECT; isFirst prevents a UNION ALL before the
			// first SELECT in this loop.
			foreach (var tblValue in tables)
			{
				if (!isFirst)
				{
					sb.Append(" UNION ALL ");
				}

				string tableName = getTableName(tblValue);

				sb.Append("SELECT ");
				sb.Append(kwt.ID);
				sb.Append(" AS ");
				sb.Append("keytypenum");   //loop over select columns
				sb.Append(", ");

				sb.Append(tableName);
				sb.Append(".");
				sb.Append("itemnum");
				sb.Append(", ");

				// In record tables the keyword's column is named kg followed by the KeywordType
				// ID, for example kg42 for type 42.
				sb.Append("kg");
				sb.Append(kwt.ID.ToString());
				sb.Append(" AS ");
				sb.Append("keyvalue");

				sb.Append(" FROM ");
				sb.Append(tableName);

				// If we're given docTypeIds, further filter the results
				if (docTypeIds.Any())
				{
					sb.Append(" INNER JOIN dranerel.itemdata ON ((");
						sb.Append(tableName);
						sb.Append(".itemnum = dranerel.itemdata.itemnum) AND (dranerel.itemdata.itemtypenum IN (");
						sb.Append(string.Join(",", docTypeIds));
						sb.Append(")))");
				}

				sb.Append(generateWhereClause(skl, reportingDataSource, kwt, docTypeIds, tableName));

				isFirst = false;
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Creates and returns an ILookup for KeywordTypeNum to KeywordRecordType
		///
		/// This look-up is static since KeywordTypes and KeywordRecordTypes admit more to static (config from an administration perspective),
		/// for a given RDS.
		///
		/// Security is handled in the SQL generation.
		/// </summary>
		protected static ILookup<long, KeywordRecordType> Create_KeywordType2RecordTypeLookUp(string reportingDataSource)
		{
			// Only Table and Record storage types are kept, because getTableName can map only
			// those two. Each pair of keyword type and record type becomes one lookup entry.
			return (from krt in KeywordRecordType.GetKeywordRecordTypes(reportingDataSource).ToArray()
					where (krt.Type == KeywordStorageType.Table || krt.Type == KeywordStorageType.Record)
					select new { krt, ktList = krt.KeywordTypes }
					into a
					from kt in a.ktList.ToArray()
					select new Tuple<long, KeywordRecordType>(kt.ID, a.krt))
					.ToLookup(tup => tup.Item1, tup => tup.Item2);
		}

		/// <summary>
		/// Creates and returns an ILookup for DocTypeNum to KeywordRecordType
		///
		/// This look-up is static since configuration from an administration perspective, for a given RDS.
		///
		/// Security is handled in the SQL generation.
		/// </summary>
		protected static ILookup<long, KeywordRecordType> Create_DocType2RecordTypeLookUp(string reportingDataSource)
		{
			// Map storage
			ConfigDataAccess da = new ConfigDataAccess(reportingDataSource);
			IEnumerable<Schema.doctypekeyset> dtksLst = da.GetDocumentKeyRecordMap();
			KeywordRecordTypeList krList = KeywordRecordType.GetKeywordRecordTypes(reportingDataSource);
			// Find is expected to return null for an unknown keysettablenum, and such a null would
			// be stored in the lookup.
			return (from dtks in dtksLst
					select new { dtks, krt = krList.Find(dtks.keysettablenum) }
					into a
					select new Tuple<long, KeywordRecordType>(a.dtks.itemtypenum, a.krt))
					.ToLookup(tup => tup.Item1, tup => tup.Item2);
		}

		/// <summary>
		/// Returns DB table column name for a KeywordType mask.
		///
		/// This is a slightly modified version of Meldanix.Keywords.KeywordTypeDescriptor.RetrieveColumnName.  So if that ever changes, update this.
		/// </summary>
		protected static string getDbColumnName(KeywordDataType datatype)
		{
			switch (datatype)
			{
				case KeywordDataType.AlphaNumericDualTable:
				case KeywordDataType.AlphaNumeric:
				case KeywordDataType.MixedCaseAlphaNumericDualTable:
				case KeywordDataType.MixedCaseAlphaNumeric:
					return "keyvaluechar";
				case KeywordDataType.Currency:
				case KeywordDataType.SpecificCurrency:
					return "keyvaluecurr";
				case KeywordDataType.Date:
					return "keyvaluedate";
				case KeywordDataType.DateTime:
					return "keyvaluetod";
				case KeywordDataType.FloatingPoint:
					return "keyvaluefloat";
				case KeywordDataType.Numeric9:
					return "keyvaluesmall";
				case KeywordDataType.Numeric20:
					return "keyvaluebig";
			}
			// Any data type not listed above throws here, so adding a new KeywordDataType requires
			// adding it to this switch.
			throw new Exception(string.Format("Unhandled fall through case for Keytype '{0}'", datatype.ToString()));
		}

		/// <summary>
		/// Returns the table name for KeywordRecordTypes.  The table is expected to have the fields:
		/// 	itemnum		(Long)
		/// 	kr1		(Long)
		/// 	krX		(kr1.FieldType) optional sequence of values
		///
		/// This is a slightly modified version of helper functions in Meldanix.Core.ReportServices.wv.CaptureLookupHandler.  So if that ever changes, update this.
		/// </summary>
		protected static string getTableName(KeywordRecordType krt)
		{
			switch (krt.Type)
			{
				case KeywordStorageType.Table:
					return "dranerel.keygroupdata" + krt.ID.ToString();
				case KeywordStorageType.Record:
					return "dranerel.keyrecorddata" + krt.ID.ToString();
			}
			// Only the two storage types filtered in Create_KeywordType2RecordTypeLookUp reach
			// this method; any other type throws.
			throw new Exception(string.Format("Unhandled case for storage type '{0}'", krt.Type));
		}

		/// <summary>
		/// Parses the incoming arguments and tries to return a list of IDs that were passed.
		/// </summary>
		protected static IEnumerable<long> getIDsFromArgs(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			foreach (KeyValuePair<MacroArgumentType, string> arg in args)
			{
				if (MacroArgumentType.FromControlID == arg.Key) // Parse value from control and retrieve GUID from parameter values list
				{
					// Parse out the query parameter name from the value
					Match paramMatch =
						SharedSqlQueryEngine.ParseRegex.InputParameter.Match(arg.Value);
					// If the pattern does not match, the group value is an empty string, and the
					// parameter lookup uses that empty name.
					string paramName = paramMatch.Groups["paramSymbol"].Value;

					// Now retrieve the parameter and convert the value to a long
					object val = context.GetParameterValues(paramName).FirstOrDefault();
					// Only the first value of a multi-valued parameter is used.
					yield return GuardConvertToLong(val);
				}
				else // Just assume the value is a GUID and return it as such
				{
					yield return GuardConvertToLong(arg.Value);
				}
			}
			// The method is lazy: arguments are parsed only while the caller enumerates the
			// result, so parsing errors surface during that enumeration.
			yield break;
		}

		private static long GuardConvertToLong(object value)
		{
			// Should already be a long, but let's convert it during parsing to make sure that we return what
			// the caller is expecting without having to convert later.
			long macroArg = 0;
			// Convert.ToString turns null into an empty string, which fails TryParse and throws
			// the same ArgumentException as non-numeric text.
			if (false == long.TryParse(Convert.ToString(value), out macroArg))
			{
				throw new ArgumentException(
					Strings.GetString("STR_RS_ARGUMENT_CANNOT_BE_CONVERTED_TO_NUMERIC", value));
			}
			return macroArg;
		}

		/// <summary>
		/// Generates the WHERE clause for any additonal filtering that should happen during the retrieval.
		/// </summary>
		/// <param name="skl">Keyword security</param>
		/// <param name="reportingDataSource">Reporting Data Source</param>
		/// <param name="kwt">What keyword we're retrieving</param>
		/// <param name="docTypeIds">Limit retrieved values to just these doctypes, leave empty to retrieve all</param>
		/// <param name="tableName">Table name to generate reference</param>
		protected virtual string generateWhereClause(SecurityKeywordList skl, string reportingDataSource, KeywordType kwt, IEnumerable<long> docTypeIds, string tableName)
		{
			// An empty result leaves the SELECT unfiltered.
			return string.Empty;
		}
		#endregion
	}
}
