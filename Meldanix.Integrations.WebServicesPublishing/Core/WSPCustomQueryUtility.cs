using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Keywords;
using System;
using System.Text;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	/// <summary>
	/// Provides custom query related methods.
	/// </summary>
	public static class WSPCustomQueryUtility
	{
		/// <summary>
		/// Returns custom query results
		/// </summary>
		/// <param name="session"></param>
		/// <param name="customQuery"></param>
		/// <param name="fromDate"></param>
		/// <param name="toDate"></param>
		/// <param name="keywords"></param>
		/// <returns></returns>
		public static DocumentResults GetCustomQueryResults(Session session, CustomQuery customQuery, DateTime fromDate, DateTime toDate, KeywordList keywords)
		{
			// Only OnKeywords queries reject a null list; an empty non-null list passes this check
			// and adds no keyword criteria.
			if (keywords == null && customQuery.Type == CustomQueryType.OnKeywords)
			{
				throw new System.Exception(string.Format("The Keyword Type Custom Query with Id {0} requires at least one keyword value. "
					+ "Please provide a value for a keyword and re-execute the query.", customQuery.ID));
			}
			
			DocumentQuery da = new DocumentQuery(session);
			da.AddCustomQuery(customQuery);

			bool isDateCheckRequired = false;
			bool isKeywordCheckRequired = false;
			//We are working with one keyword at a time instead of a complete keyword record list at a time 
			//because we want to make an wild card entry error assertion based on which keyword has errors.
			string wildCardWarningMessage = string.Empty;

			if (keywords != null)
			{
				foreach (Keyword keyword in keywords)
				{
					da.AddKeyword(keyword);
					// Set per added keyword, so an empty list leaves it false and the query counts
					// as having no keyword.
					isKeywordCheckRequired = true;
				}

				// Wildcard checks only produce a warning that is logged; the query is still run
				// with the offending values.
				if (ShouldQueryBeCheckedForWildCardErrors(session.DataSourceName))
				{
					wildCardWarningMessage = CheckForWilCardErrors(keywords, session);
				}
			}

			// MinValue and MaxValue mark "no date"; changing just one end still adds a range with
			// the other end left at its extreme.
			if (fromDate != DateTime.MinValue || toDate != DateTime.MaxValue)
			{
				da.AddDateRange(fromDate, toDate);
				isDateCheckRequired = true;
			}
			//If neither keywords nor date are defined we return all queries of the type passed in.

			string warningMessage = getWarningMessage(session, customQuery, isDateCheckRequired, isKeywordCheckRequired);
			//LOG ERRORS
			if (!string.IsNullOrEmpty(warningMessage) || !string.IsNullOrEmpty(wildCardWarningMessage))
			{
				// Warnings are logged at Error level with event id 0 and are not returned to the
				// caller.
				Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("The query ran with some warnings. {0}{1}{0}{2}",
																																Environment.NewLine, 
																																warningMessage,
																																wildCardWarningMessage),
																																Microsoft.Extensions.Logging.LogLevel.Error);
			}
			
			return da.Execute();
		}

		/// <summary>
		/// Iterates through the KeywordList and returns a warning message if one or more keywords has wildcard errors
		/// </summary>
		/// <param name="keywordList"></param>
		/// <returns></returns>
		private static string CheckForWilCardErrors(KeywordList keywordList, Session session)
		{
			// Each warning is added with a trailing newline; with no warnings the result is an
			// empty string.
			StringBuilder sbTarget = new StringBuilder(keywordList.Count * 16); // 16 covers all the whitespace and characters added during the loop
			foreach (Keyword keyword in keywordList)
			{
				string warning = checkIfKeywordContainsWildCardErrors(keyword, session);
				if (!string.IsNullOrEmpty(warning))
				{
					sbTarget.AppendLine(warning);
				}
			}

			return sbTarget.ToString();
		}

		/// <summary>
		/// Determines whether or not a query should be checked for Wild Card errors.
		/// </summary>
		/// <remarks>
		/// Search functionality throws an exception when a query has Wild Card errors. 
		/// Catching the exception on the integration services side of things would not be pretty. Hence this method exists.
		/// </remarks>
		/// <param name="dataSourceName">The data source that contains the system properties</param>
		/// <returns>true/false. true indicates that the datasource has been configured to prevent leading or trailing wildcards.
		/// false indicates that no wildcard checks are required (for the server, let the server handle this).</returns>
		private static bool ShouldQueryBeCheckedForWildCardErrors(string dataSourceName)
		{
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(dataSourceName);
			bool preventTrailingWildcardInKeywordQueries = systemProperties.PreventTrailingWildcardsInKeywordQueries;
			bool preventLeadingWildcardInKeywordQueries = systemProperties.PreventLeadingWildcardsInKeywordQueries;

			// Non-short-circuit OR of two bools; the result is the same as ||.
			return preventTrailingWildcardInKeywordQueries | preventLeadingWildcardInKeywordQueries;

		}

		/// <summary>
		/// Determines whether or not a keyword should be checked for Leading or Trailing Wild Card errors,
		/// as per instance system properties.
		/// </summary>
		/// <param name="keywordType"></param>
		/// <param name="keyword"></param>
		/// <returns></returns>
		private static bool ShouldKeywordBeCheckedForWildCardErrors(KeywordType keywordType, Keyword keyword)
		{
			// Keyword Types that are IProcessedText are read-only Keyword Types that still generate Keyword Records that are stored with the document.
			// For example: Date_19, Year_19, Month_19, Day_19, OCRText. These Keyword Types accept invalid Leading and Trailing Wildcards in Keyword Queries on the server.
			if (keywordType.InformationOnly || !IsAlphaNumeric(keyword))
				return false;

			return true;
		}

		/// <summary>
		/// Returns a warning message or empty string depending on what features are required to make a
		/// valid query.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="query"></param>
		/// <param name="hasDateBeenAdded"></param>
		/// <param name="hasKeywordBeenAdded"></param>
		/// <returns></returns>
		private static string getWarningMessage(Session session, CustomQuery query, bool hasDateBeenAdded, bool hasKeywordBeenAdded)
		{
			// Query types other than document type and document type group leave this list empty,
			// and its warning level then decides the result.
			DocumentTypeList docTypes = new DocumentTypeList();
			switch (query.Type)
			{
				case CustomQueryType.OnDocumentTypes:
					docTypes = query.GetDocumentTypes(session);
					break;

				case CustomQueryType.OnDocumentTypeGroups:
					foreach (DocumentTypeGroup group in query.GetDocumentTypeGroups())
					{
						foreach (DocumentType docType in group.GetDocumentTypes(session))
						{
							// A document type in more than one group is added once per group.
							docTypes.Add(docType);
						}
					}
					break;
				default:
					break;
			}

			DocumentType.QueryWarningLevel checkSettings = docTypes.QueryWarningLevel;
			string defaultMessage = "The document type query restrictions for this query have not been met.";
			string warningMessage = string.Empty;

			switch (checkSettings)
			{
				case DocumentType.QueryWarningLevel.None:
					// Null here but an empty string when no case matches; callers test with
					// IsNullOrEmpty, so both mean no warning.
					return null;
				case DocumentType.QueryWarningLevel.DateRequired:
				case DocumentType.QueryWarningLevel.DateRequiredOneRequired:
					if (hasDateBeenAdded)
						return null;
					warningMessage = string.Format("{0} Please include date.", defaultMessage);
					break;
				case DocumentType.QueryWarningLevel.KeywordRequired:
				case DocumentType.QueryWarningLevel.KeywordRequiredOneRequired:
					if (hasKeywordBeenAdded)
						return null;
					warningMessage = string.Format("{0} Please include a keyword.", defaultMessage);
					break;
				case DocumentType.QueryWarningLevel.DateOrKeywordRequired:
				case DocumentType.QueryWarningLevel.OneOfTwoRequired:
					if (hasDateBeenAdded || hasKeywordBeenAdded)
						return null;
					warningMessage = string.Format("{0} Please include date or a keyword.", defaultMessage);
					break;
				case DocumentType.QueryWarningLevel.DateAndKeywordRequired:
				case DocumentType.QueryWarningLevel.BothRequired:
					if (hasDateBeenAdded && hasKeywordBeenAdded)
						return null;
					warningMessage = string.Format("{0} Please include date and a keyword.", defaultMessage);
					break;
			}

			return warningMessage;
		}

		private static bool IsAlphaNumeric(Keyword keyword)
		{
			return (keyword.DataType == KeywordDataType.AlphaNumeric) ||
				(keyword.DataType == KeywordDataType.UFormAlphaNumeric) ||
				(keyword.DataType == KeywordDataType.UFormPassword) ||
				(keyword.DataType == KeywordDataType.UFormClobText);
		}

		/// <summary>
		/// Checks to see is the passed in keyword value has wild card errors
		/// </summary>
		/// <param name="value"></param>
		/// <returns>true if error exists; false if validation passes</returns>
		private static bool DoesKeywordValueHaveWildCardErrors(Session session, string value, out string wildCardQueryRestrictionType)
		{
			// Trimmed first so " abc*" and "abc* " are judged as "abc*".
			value = value.Trim(); //Keywords.ValidateQuery does not consider leading/trail whitespace as an error
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
			bool preventTrailingWildcardInKeywordQueries = systemProperties.PreventTrailingWildcardsInKeywordQueries;
			bool preventLeadingWildcardInKeywordQueries = systemProperties.PreventLeadingWildcardsInKeywordQueries;

			wildCardQueryRestrictionType = string.Empty;

			if (preventLeadingWildcardInKeywordQueries & preventTrailingWildcardInKeywordQueries)
			{
				// When both ends are restricted any wildcard anywhere counts, including a middle
				// one, and the restriction type stays empty.
				return (value.Contains("*") || value.Contains("?"));
			}
			else if (preventLeadingWildcardInKeywordQueries)
			{
				wildCardQueryRestrictionType = "Leading ";
				return (value.StartsWith("*") || value.StartsWith("?"));
			}
			else if (preventTrailingWildcardInKeywordQueries)
			{
				wildCardQueryRestrictionType = "Trailing ";
				//Allow single wildcard queries : We were unnecessarily throwing exceptions over here.
				if (string.Compare(value, "*") == 0 || string.Compare(value, "?") == 0)
					return false;

				return (value.EndsWith("*") || value.EndsWith("?"));
			}

			//If Leading and Trailing wildcards are allowed in Keyword Queries
			return false;

		}

		private static string checkIfKeywordContainsWildCardErrors(Keyword keyword, Session session)
		{
			string warning = string.Empty;
			// Assumes Value is never null; an empty string value skips all checks.
			if (!string.IsNullOrEmpty(keyword.Value.ToString()) && ShouldKeywordBeCheckedForWildCardErrors(keyword.KeywordType, keyword))
			{
				string type = string.Empty;
				if (DoesKeywordValueHaveWildCardErrors(session, keyword.GetNormalizedString(), out type)) //Normalized string protects in cases of CLOB Keyword Types
				{
					// The restriction type carries its own trailing space, so the message reads
					// "Leading Wildcards..." or "Wildcards..." when both are restricted.
					warning = string.Format("{0}Wildcards in {1} for Keyword Type {2} are not permitted.", type, keyword.GetNormalizedString(), keyword.KeywordType.GetLocalizedName());
				}
			}

			return warning;
		}
	}
}
