using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Data.Legacy;
using System.Collections;
using System.Text;
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using System.Linq;

using CoreAbsSession = Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	/// <summary>
	/// Works like KeywordValue_Table, but restricts the results to items that match the user's
	/// filter security keywords for the requested KeywordType.
	/// </summary>
	internal class SecurityKeywordValue_Table : KeywordValue_Table
	{
		#region Constants

		/// <summary>
		/// This macro's name
		/// </summary>
		public const string MACRO_NAME_2 = "SECURITYKEYWORDVALUE_TABLE";
		#endregion

		#region Constructors

		public SecurityKeywordValue_Table() : base(MACRO_NAME_2)
		{
		}
		#endregion

		#region Overriden Properties

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_SECURITYKEYWORDVALUE_TABLE_DESCR"); }
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// See the base class for an explanation of how the SQL generated works

			Session session = CoreAbsSession.SafelyCastToSession(context.Session);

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

			// Security keywords that have to do with tables are not supported.
			if (KeywordDataType.AlphaNumericDualTable == kwt.DataType ||
				KeywordDataType.MixedCaseAlphaNumericDualTable == kwt.DataType)
			{
				// The inner security select reads only the keyitem table, so dual-table keywords
				// are rejected instead of being filtered incorrectly.
				throw new NotSupportedException(
					Strings.GetString("STR_RS_MACRO_SECURITYKEYWORDVALUE_TABLE_DUALTABLE"));
			}

			// Filter by security keyword
			SecurityKeywordList securityKeywords = User.GetSecurityKeywords(session, SecurityKeywordType.Filter);
			// Only the security keywords for this KeywordType matter; keywords for other types
			// would not apply to these columns.
			SecurityKeywordList filtered = new SecurityKeywordList();
			filtered.AddRange(
				securityKeywords.Where<SecurityKeyword>(sk => sk.KeywordTypeID == kwt.ID));

			// With no applicable security keywords, the SQL is the same as the unfiltered base
			// macro.
			if (filtered.Count == 0) return base.Evaluate(context, args);

			// Remaining IDs are DocTypeIDs
			HashSet<long> docTypeIds = new HashSet<long>(ids.Skip(1));

			//<select keytypenum, itemnum, ..., keyvalue> [UNION ALL SELECT keytypenum, itemnum, ....]>
			//StringBuilder to store MACRO data, start with enough length to hold the whole MACRO
			StringBuilder mySql = new StringBuilder(200);

			// Create keyword SQL for keywords stored in the keybigyada, keyitemyada, and keybigyada2 tables
			appendNormalKeywordSql(mySql, filtered, context.ReportingDataSource, kwt, docTypeIds);

			// Create keyword SQL for keywords stored in the keygroupdataXXX and keyrecorddataXXX tables
			appendKeywordRecordSql(mySql, filtered, context.ReportingDataSource, kwt, docTypeIds);

			// Wrap the SQL in parens.
			if (mySql.Length > 0)
			{
				mySql.Insert(0, "(");
				mySql.Append(")");
			}

			return mySql.ToString();
		}

		/// <summary>
		/// Generates the WHERE clause for any additonal filtering that should happen during the retrieval.
		/// </summary>
		/// <param name="skl">Keyword security</param>
		/// <param name="reportingDataSource">Reporting Data Source</param>
		/// <param name="kwt">What keyword we're retrieving</param>
		/// <param name="docTypeIds">Limit retrieved values to just these doctypes, leave empty to retrieve all</param>
		/// <param name="tableName">Table name to generate reference</param>
		protected override string generateWhereClause(SecurityKeywordList skl, string reportingDataSource, KeywordType kwt, IEnumerable<long> docTypeIds, string tableName)
		{
			// The base Evaluate passes null, so this override adds no filter when it is reached
			// that way.
			if (null == skl)
			{
				return string.Empty;
			}

			//StringBuilder to store MACRO data, start with enough length to hold the whole MACRO
			StringBuilder sb = new StringBuilder(200);

			// Due to performance, we have to do this manually, verses calling the SecurityKeyword.GetSQLRetrievalSql

			// Start AND for the contents
			string clause = " WHERE ";

			var positiveKs = skl.Where(sk => sk.OperatorFlags == SecurityKeywordOperator.EqualTo).ToList();
			var negativeKs = skl.Where(sk => sk.OperatorFlags == SecurityKeywordOperator.NotEqualTo).ToList();
			// Any operator other than EqualTo or NotEqualTo is rejected, so no security keyword is
			// silently dropped from the filter.
			if (positiveKs.Count + negativeKs.Count != skl.Count())
			{
				throw new ArgumentException(
					Strings.GetString("STR_RS_MACRO_SECURITYKEYWORDVALUE_TABLE_SECOP"));
			}

			// The security lookup always uses the single-table keyitem table, which matches the
			// rejection of dual-table types in Evaluate.
			string keyItemTableName = "dranerel.keyitem" + kwt.ID.ToString();

			// Retrieve the KeywordRecordTypes for this KeywordType
			var keywordType2RecordType = SqlQueryEngine.Cache_GetValue<ILookup<long, KeywordRecordType>>(
				reportingDataSource, SqlEngineCacheType.MACRO_KEYWORDS_KEYTYPE2RECORDTYPE_LOOKUP,
					() => KeywordValue_Table.Create_KeywordType2RecordTypeLookUp(reportingDataSource));

			var krLst = default(IEnumerable<KeywordRecordType>);
			if (keywordType2RecordType.Contains(kwt.ID))
			{
				krLst = keywordType2RecordType[kwt.ID];
			}
			else
			{
				krLst = Enumerable.Empty<KeywordRecordType> ();
			}

			if (positiveKs.Any())
			{
				sb.Append(clause);
				// Once one condition is written, every later condition is joined with AND. A mix
				// of both operators therefore requires IN the allowed set AND NOT IN the denied
				// set.
				clause = " AND ";

				sb.Append("(");
					sb.Append(tableName);
					sb.Append(".itemnum IN (");
						appendInnerSelect(sb, kwt, keyItemTableName, positiveKs, krLst);
					sb.Append(")) ");
			}

			if (negativeKs.Any())
			{
				sb.Append(clause);
				clause = " AND ";

				sb.Append("(");
					sb.Append(tableName);
					sb.Append(".itemnum NOT IN (");
						appendInnerSelect(sb, kwt, keyItemTableName, negativeKs, krLst);
					sb.Append(")) ");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Appends an inner select that filters by security keywords
		/// </summary>
		/// <param name="whereClause">Where to write the SQL to</param>
		/// <param name="kwt">KeywordType</param>
		/// <param name="keyItemTableName">Name of the KeywordItem table for the given KeywordType</param>
		/// <param name="securityKeywords">List of SecurityKeywords</param>
		/// <param name="krLst">List of KeywordRecords</param>
		private static void appendInnerSelect(StringBuilder whereClause, KeywordType kwt, string keyItemTableName, IList<SecurityKeyword> securityKeywords, IEnumerable<KeywordRecordType> krLst)
		{
			// Retrieve ItemNums from the KeywordItem table that match the Security Keyword criteria
			whereClause.Append("SELECT ");
			whereClause.Append(keyItemTableName);
			whereClause.Append(".");
			whereClause.Append("itemnum");
			whereClause.Append(" FROM ");
			whereClause.Append(keyItemTableName);
			whereClause.Append(" WHERE ");
			whereClause.Append(keyItemTableName);
			whereClause.Append(".");
			// Uses the same column mapping as the outer SELECT, so values are compared in their
			// stored type.
			whereClause.Append(getDbColumnName(kwt.DataType));  // Note: this code will not generate SQL for tables
			whereClause.Append(" IN (");
			whereClause.Append(string.Join(",", securityKeywords.Select(wrapKeywordValue)));
			whereClause.Append(")");

			// Handle any key tables

			foreach (var kwrt in krLst)
			{
				// Items whose keyword is stored in a record table also count, so each record table
				// adds its matching item numbers to the subquery.
				whereClause.Append(" UNION ALL ");

				string tableName = getTableName(kwrt);

				whereClause.Append("SELECT ");
				whereClause.Append(tableName);
				whereClause.Append(".");
				whereClause.Append("itemnum");
				whereClause.Append(" FROM ");
				whereClause.Append(tableName);
				whereClause.Append(" WHERE ");
				whereClause.Append(tableName);
				whereClause.Append(".");
				whereClause.Append("kg");
				whereClause.Append(kwt.ID.ToString());
				whereClause.Append(" IN (");
				whereClause.Append(string.Join(",", securityKeywords.Select(wrapKeywordValue)));
				whereClause.Append(")");
			}
		}

		/// <summary>
		/// Keyword values stored as strings need to be quoted.
		/// </summary>
		private static string wrapKeywordValue(SecurityKeyword securityKeyword)
		{
			// Keyword values stored as strings need to be quoted.
			switch (securityKeyword.Keyword.DataType)
			{
				case KeywordDataType.AlphaNumericDualTable:
				case KeywordDataType.AlphaNumeric:
				case KeywordDataType.MixedCaseAlphaNumericDualTable:
				case KeywordDataType.MixedCaseAlphaNumeric:
					// String values get doubled quotes and are wrapped in single quotes; a value
					// of O'Neil becomes 'O''Neil'.
					return "'" + securityKeyword.Value.ToString().Replace("'", "''") + "'";
			}
			// The rest are number or bool, so they don't need to be quoted
			return securityKeyword.Value.ToString();
		}
		#endregion
	}
}
