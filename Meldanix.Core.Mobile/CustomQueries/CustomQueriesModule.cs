/*
 * Lists mobile-ready custom queries and turns a chosen one into a document or folder query. The
 * query is built either from explicit keywords and a date range or from HTML form post data. Each
 * build also works out a warning prompt and returns it through an out parameter: first from the
 * query warning level of the query's document types, then from the system's wildcard restrictions.
 * The built query is not run; it is cached in the session under a fresh GUID key, and that key is
 * returned. ExecuteCustomQuery must be called later with that key to run the cached query and read
 * its first batch of documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Mobile;
using Meldanix.Common.Core.Keywords.Exceptions;
using Meldanix.Common.Forms;
using Meldanix.Core.HTML;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;

// ReSharper disable once CheckNamespace
namespace Meldanix.Core.Mobile.CustomQueries
{
	/// <summary>
	/// Defines client side methods for working with custom queries on mobile.
	/// </summary>
	public class CustomQueriesModule
	{
		/// <summary>
		/// Accessor to the session associated with this instance of this class.
		/// </summary>
		protected readonly Session Session;

		/// <summary>
		/// A constructor that accepts a valid authenticated Session
		/// to a database and sets the module's session accessor to it.
		/// </summary>
		/// <param name="session">The client session.</param>
		public CustomQueriesModule( Session session )
		{
			Session = session;
		}

		/// <summary>
		/// Retrieves all custom queries that are equal to the mobile flag.
		/// </summary>
		/// <returns>The list of custom queries.</returns>
		public CustomQueryList GetCustomQueries()
		{
			// The predicate keeps only queries flagged MobileReady, so a query not marked for
			// mobile never appears in this list.
			return CustomQuery.GetCustomQueries( Session, x => x.MobileReady );
		}

		/// <summary>
		/// Retrieves the custom query with the passed in ID.
		/// </summary>
		/// <param name="customQueryID">The custom query ID.</param>
		/// <returns>The custom query specified by the passed ID.</returns>
		public CustomQuery GetCustomQuery( long customQueryID )
		{
			// Filters on MobileReady as well as ID, so an existing query that is not mobile-ready
			// gives null, just like an unknown ID, through FirstOrDefault.
			return CustomQuery.GetCustomQueries( Session,
				x => x.MobileReady && x.ID == customQueryID ).FirstOrDefault();
		}

		/// <summary>
		/// Validates a PostData and returns whether it is or not.
		/// </summary>
		/// <param name="session">The valid session to the Database.</param>
		/// <param name="postData">A set of post data to validate</param>
		/// <returns>if the postData is valid</returns>
		public static bool TryGetValidFormPostData( Session session, ref PostData postData )
		{
			// All keyword types for the data source are loaded once and used to resolve each
			// posted field name to its keyword control.
			KeywordTypeList targetTypes = KeywordType.GetKeywordTypes( session.DataSourceName );

			bool isValid = true;

			// Validation is by trial: each value of each field is pushed through a new keyword of
			// the matching type, and any exception marks the whole post data invalid.
			foreach( string field in postData.FieldNames )
			{
				foreach( string value in postData.GetValues( field ) )
				{
					try
					{
						KeywordControl kc = HTMLUtil.GetKeyControl( targetTypes, field );
						// Only number and text-area controls that report IsValid are parsed;
						// values for every other control pass without a check.
						if( ( kc.ElementType == ElementType.Number || kc.ElementType == ElementType.TextArea ) && kc.IsValid )
						{
							kc.KeywordType.CreateKeyword( session ).SetLocalizedString( value.Trim() );
						}
					}
					catch( Exception e )
					{
						// The failing field is removed from the caller's post data. The loop
						// carries on, so every failing value writes its own message to the error
						// viewer.
						postData.RemoveField( field );
						isValid = false;
						ErrorViewerWriter.WriteMessage( e.Message );
					}
				}
			}
			return isValid;
		}

		/// <summary>
		/// Executes a standard custom query as per the information given.
		/// </summary>
		/// <param name="customQueryId">The custom query id</param>
		/// <param name="searchKeywords">The search keywords associated with the query.</param>
		/// <param name="fromDate">The lower date in a range to search.</param>
		/// <param name="toDate">The upper date in a range to search.</param>
		/// <param name="warnPrompt">If the execution results in a warning, this will inspect it.</param>
		/// <returns>The key used to get back the results of the custom query.</returns>
		public string ProcessStandardCustomQuery(
			long customQueryId, List<SearchKeyword> searchKeywords,
			DateTime fromDate, DateTime toDate, out SearchWarningPrompt warnPrompt )
		{
			// Only the two unrestricted-items query types build a folder query; every other custom
			// query type builds a document query.
			CustomQuery cq = GetCustomQuery( customQueryId );
			bool isDocumentQuery = ( cq.Type != Meldanix.CustomQueryType.ItemsOnUnrestrictedDocumentTypes &&
									cq.Type != Meldanix.CustomQueryType.ItemsOnUnrestrictedDocumentTypeGroups );

			IQueryWithConstraints query = createItemQueryObject( isDocumentQuery );

			query.AddCustomQuery( cq );

			//Date
			bool hasDate = false;
			// MinValue and MaxValue mean "no bound". A range is added when either bound differs,
			// so a set fromDate with toDate left at MaxValue still adds a range and counts as
			// having a date.
			if( !fromDate.Equals( DateTime.MinValue ) || !toDate.Equals( DateTime.MaxValue ) )
			{
				query.AddDateRange( fromDate, toDate );
				hasDate = true;
			}

			//Keywords
			bool hasKeyword = false;
			// Every search keyword is added and any single one sets hasKeyword; an empty list
			// leaves it false.
			foreach( SearchKeyword sk in searchKeywords)
			{
				query.AddKeyword( sk.Keyword, sk.KeywordOperator, sk.KeywordRelation );
				hasKeyword = true; 
			}

			// A single-keyword-value query with no keyword gets an Allow prompt at once and skips
			// both the document-type and the wildcard checks.
			if (!hasKeyword && cq.Type == CustomQueryType.SingleKeywordValue)
			{
				warnPrompt = new SearchWarningPrompt(WarningType.Allow,
					Strings.GetString( "STR_RC_KEYWORDCUSTOMQUERYNOVALUE" ) );
			}
			else
			{
				// Document-type rules run first. Wildcard checks run only when those rules raised
				// nothing or a Prevent prompt, so an Allow prompt from them is final.
				warnPrompt = SetupPromptIfUnrestrictedQueryOptions( cq, hasDate, hasKeyword );

				if( warnPrompt == null || warnPrompt.WarnType == WarningType.Prevent )
				{
					SearchWarningPrompt keywordQueryPrompt = performWildcardChecks( searchKeywords );
					// The wildcard result replaces the current prompt when there was none or when
					// it is Allow, so Allow wins over Prevent. Example: Prevent for a missing date
					// plus Allow for a leading wildcard ends as Allow; Prevent plus Prevent keeps
					// the date prompt; null plus null stays null.
					if( ( warnPrompt == null ) || ( keywordQueryPrompt != null && keywordQueryPrompt.WarnType == WarningType.Allow ) )
					{
						warnPrompt = keywordQueryPrompt;
					}
				}
			}

			// The query object itself, not its results, is cached, and the GUID key is the only
			// handle the caller gets for ExecuteCustomQuery.
			object token = query;
			string key = Guid.NewGuid().ToString();
			CacheMap customQueries;
			// All pending queries of a session share one map under CustomQueryProgress, and the
			// map is created and registered on first use. Because the key is a new GUID,
			// AddOrUpdate adds a new entry, and its update delegate would store the same token
			// anyway.
			if (Session.Cache.TryGetItem(CacheKey.CustomQueryProgress, out customQueries))
			{
				customQueries.AddOrUpdate(key, token, ( k, v ) => token);
			}
			else
			{
				customQueries = new CacheMap();
				customQueries.TryAdd(key, token);
				Session.Cache.AddItem(CacheKey.CustomQueryProgress, customQueries);
			}
			
			return key;
		}

		/// <summary>
		/// Processes an HTML Query.
		/// </summary>
		/// <param name="postData">The PostData of the generated HTML form for use on the mobile device.</param>
		/// <param name="customQueryID">The custom query ID.</param>
		/// <param name="warnPrompt">If the execution results in a warning, this will inspect it.</param>
		/// <param name="errorMessage">Passes out an error message generated while attempting to create the HTML query.</param>
		/// <returns>The query key to use for retrieving results.</returns>
		public string ProcessHTMLQuery( PostData postData, long customQueryID,
			out SearchWarningPrompt warnPrompt, out string errorMessage )
		{
			// Parsing the post data can throw InvalidKeywordValueException. The handler below
			// turns it into an error message and returns null, with no key and nothing cached.
			CustomQuery cq = GetCustomQuery( customQueryID );

			HTMLServices.PostDataInfo pdi = null;
			errorMessage = null;
			warnPrompt = null;
			try
			{
				pdi = HTMLServices.GetPostDataInfoForHTMLCustomQuery( Session, postData, cq );
			}
			catch( InvalidKeywordValueException e )
			{
				// When the bad value has a '*' that the keyword type refuses, a specific wildcard
				// message naming the value and the type is used; otherwise the exception's own
				// message is used.
				if( !isWildcardPermittedForKeyword( e.KeywordType, e.Value ) )
				{
					errorMessage = Strings.GetString( "STR_RC_WILDCARD_ERRMSG", e.Value, e.KeywordType.Name );
				}
				else
				{
					errorMessage = e.Message;
				}

				return null;
			}

			// Unlike the standard path, a single-keyword-value query without a valid keyword is an
			// error here and returns null, rather than an Allow prompt.
			if( !pdi.HasValidKeyword && cq.Type == CustomQueryType.SingleKeywordValue )
			{
				errorMessage = Strings.GetString( "STR_RC_KEYWORDCUSTOMQUERYNOVALUE" );
				return null;
			}

			bool isDocumentQuery = ( cq.Type != CustomQueryType.ItemsOnUnrestrictedDocumentTypes
										&& cq.Type != CustomQueryType.ItemsOnUnrestrictedDocumentTypeGroups );

			IQueryWithConstraints query = createItemQueryObject( isDocumentQuery );
			// This path adds the custom query by ID, while the standard path passes the
			// CustomQuery object.
			query.AddCustomQuery( cq.ID );

			HTMLServices.AddPostDataKeywordsToQuery(
				Session, postData, query, cq.UseOrForDuplicates, /*hasValidDate*/false, false, cq );
			// The keywords are read from the post data again as a KeywordList so they can be
			// wrapped as SearchKeyword for the wildcard check, which takes that type.
			KeywordList kl = HTMLUtil.GetKeywordsFromPostData( Session, postData );

			// The date and keyword flags come from the parsed post data, not from what was added
			// to the query object.
			warnPrompt = SetupPromptIfUnrestrictedQueryOptions(
				cq, pdi.HasValidDate, pdi.HasValidKeyword );

			// Same prompt precedence as the standard path: wildcard checks run only after no
			// prompt or a Prevent prompt, and an Allow result takes over.
			if( warnPrompt == null || warnPrompt.WarnType == WarningType.Prevent )
			{
				List<SearchKeyword> keywords = new List<SearchKeyword>();
				foreach( Keyword keyword in kl)
				{
					keywords.Add(new SearchKeyword(keyword));
				}

				SearchWarningPrompt keywordQueryPrompt = performWildcardChecks( keywords );
				if( ( warnPrompt == null ) || ( keywordQueryPrompt != null && keywordQueryPrompt.WarnType == WarningType.Allow ) )
				{
					warnPrompt = keywordQueryPrompt;
				}
			}

			// Caching repeats the standard path, so keys from both Process methods are resolved
			// the same way by ExecuteCustomQuery.
			object token = query;
			string key = Guid.NewGuid().ToString();
			CacheMap customQueries;
			if( Session.Cache.TryGetItem( CacheKey.CustomQueryProgress, out customQueries ) )
			{
				customQueries.AddOrUpdate(key, token, (k, v) => token );
			}
			else
			{
				customQueries = new CacheMap();
				customQueries.TryAdd( key, token );
				Session.Cache.AddItem( CacheKey.CustomQueryProgress, customQueries );
			}
			return key;
		}

		/// <summary>
		/// Executes the custom query.
		/// </summary>
		/// <param name="key">The key used to reference the custom query instance.</param>
		/// <param name="maxDocumentResults">The maximum number of documents to retrieve.</param>
		/// <param name="docs">The docs that are returned.</param>
		/// <param name="hasMoreDocuments">Whether or not more documents remain in the query results.</param>
		public void ExecuteCustomQuery( string key, long maxDocumentResults, out DocumentList docs,
			out bool hasMoreDocuments )
		{
			// An unknown key, or a session with no cached queries, returns quietly with docs null
			// and hasMoreDocuments false, so callers must test docs for null.
			CacheMap customQueries = null;
			DocumentQuery query = null;
			hasMoreDocuments = false;
			docs = null;
			if( Session.Cache.TryGetItem( CacheKey.CustomQueryProgress, out customQueries ) )
			{
				customQueries.TryGetValue( key, out query );
			}
			if( query == null )
			{
				return;
			}
			// The flag is set on the cached object itself, and the entry is not removed afterward,
			// so running the same key again reuses this query.
			query.AddToHistory = true;
			// The results are disposed after two reads: up to maxDocumentResults documents, then
			// one more MoveNext that only reports whether anything remains. Example: a max of 50
			// with 51 hits gives 50 docs and hasMoreDocuments true.
			using (DocumentResults results = query.Execute())
			{
				docs = results.MoveNext( maxDocumentResults );
				hasMoreDocuments = results.MoveNext();
			}
		}


		/// <summary>
		/// Chooses a document query for document custom queries and a folder query otherwise; both
		/// take the same constraint calls from the Process methods.
		/// </summary>
		private IQueryWithConstraints createItemQueryObject( bool bDocumentCQ )
		{
			if( bDocumentCQ )
			{
				return new DocumentQuery( Session );
			}
			
			return new FolderQuery( Session );
		}

		private bool ShouldQueryBeCheckedForWildCardErrors()
		{
			// Each local holds the matching Prevent… setting, so true means that wildcard position
			// is restricted; keyword checks are needed when either position is.
			SystemProperties systemSettings = SystemProperties.GetSystemProperties( Session.DataSourceName );

			bool ableToUseTrailingWildcard = systemSettings.PreventTrailingWildcardsInKeywordQueries;
			bool ableToUseLeadingWildcard  = systemSettings.PreventLeadingWildcardsInKeywordQueries;

			return ( ableToUseLeadingWildcard || ableToUseTrailingWildcard );
		}

		private bool ShouldKeywordBeCheckedForWildCardErrors( SearchKeyword searchKeyword )
		{
			// A keyword is skipped when its type is information-only, its data type is outside the
			// set IsAlphaNumeric accepts, or it has no operator.
			if( searchKeyword.Keyword.KeywordType.InformationOnly ||
				!IsAlphaNumeric( searchKeyword.Keyword ) ||
				searchKeyword.KeywordOperator == KeywordOperator.None )
			{
				return false;
			}

			return true;
		}

		private bool isWildcardPermittedForKeyword( KeywordType keywordType, string value )
		{
			bool isValid = true;
			// Only '*' is judged here; '?' is not looked at. A '*' is refused on any data type
			// other than alphanumeric, char, list or date, and on any masked type. Example: '12*'
			// on a masked alphanumeric type returns false.
			if( value.Contains( "*" ) )
			{
				KeywordDataType dataType = keywordType.DataType;
				if( dataType != KeywordDataType.AlphaNumeric && dataType != KeywordDataType.Char &&
					dataType != KeywordDataType.List && dataType != KeywordDataType.Date )
				{
					isValid = false;
				}
				if( keywordType.Masked )
				{
					isValid = false;
				}
			}

			return isValid;
		}

		private SearchWarningPrompt checkIfKeywordContainsWildCardErrors(SearchKeyword searchKeyword)
		{
			SearchWarningPrompt warnPrompt = null;
			string stringValue = searchKeyword.Keyword.Value.ToString();

			// Leading and trailing checks treat '*' and '?' alike. They run before the Trim below,
			// so a value with a space before a leading '*' is not flagged as leading, though it
			// still counts as containing a wildcard.
			bool hasLeadingWildcard  = stringValue.StartsWith( "*" ) || stringValue.StartsWith( "?" );
			bool hasTrailingWildcard = stringValue.EndsWith( "*" ) || stringValue.EndsWith( "?" );
			bool containsWildCard    = stringValue.Contains( "*" ) || stringValue.Contains( "?" );

			if( !containsWildCard )
			{
				return warnPrompt;
			}

			// The first matching branch wins. Both positions restricted flags a wildcard anywhere;
			// otherwise leading, then trailing, is checked. Users with the override privilege get
			// Prevent prompts and all others get Allow prompts. Example: with only leading
			// restricted and no override, '*abc' gets the Allow leading-wildcard prompt and 'abc*'
			// gets none.
			if( ShouldKeywordBeCheckedForWildCardErrors( searchKeyword ) )
			{
				stringValue = stringValue.Trim();
				SystemProperties systemSettings = SystemProperties.GetSystemProperties( Session.DataSourceName );

				bool ableToUseTrailingWildcard = systemSettings.PreventTrailingWildcardsInKeywordQueries;
				bool ableToUseLeadingWildcard  = systemSettings.PreventLeadingWildcardsInKeywordQueries;
				bool hasOverridePermission     = User.AccessPermissions( Session, ClientPrivilege.OverrideQueryWarnings );

				if( ableToUseLeadingWildcard && ableToUseTrailingWildcard && hasOverridePermission && containsWildCard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
						Strings.GetString( "STR_RC_RUNQUERYWILDCARDSNOTPERMITTED" ) );
				}
				else if( ( ableToUseLeadingWildcard && ableToUseTrailingWildcard && !hasOverridePermission ) && containsWildCard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Allow,
						Strings.GetString( "STR_RC_CANCELQUERYWILDCARDSNOTPERMITTED" ) );
				}
				else if( ableToUseLeadingWildcard && hasOverridePermission && hasLeadingWildcard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
						Strings.GetString( "STR_RC_RUNQUERYVALCANTHAVELEADINGWILDCARDS" ) );
				}
				else if( ( ableToUseLeadingWildcard && !hasOverridePermission ) && hasLeadingWildcard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Allow,
						Strings.GetString( "STR_RC_CANCELQUERYVALCANTHAVELEADINGWILDCARDS" ) );
				}
				else if( ableToUseTrailingWildcard && hasOverridePermission && hasTrailingWildcard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
						Strings.GetString( "STR_RC_RUNQUERYVALCANTHAVETRAILINGWILDCARDS" ) );
				}
				else if( ( ableToUseTrailingWildcard && !hasOverridePermission ) && hasTrailingWildcard )
				{
					warnPrompt = new SearchWarningPrompt( WarningType.Allow,
						Strings.GetString( "STR_RC_CANCELQUERYVALCANTHAVETRAILINGWILDCARDS" ) );
				}
			}

			return warnPrompt;
		}

		private bool IsAlphaNumeric( Keyword keyword )
		{
			return keyword.DataType == KeywordDataType.AlphaNumeric ||
				   keyword.DataType == KeywordDataType.List ||
				   keyword.DataType == KeywordDataType.Char ||
				   keyword.DataType == KeywordDataType.Date;
		}

		/// <summary>
		/// Keywords are checked in list order and the first non-null prompt is returned, so later
		/// keywords are never examined. With no restriction configured, or no offending keyword,
		/// the result is null.
		/// </summary>
		private SearchWarningPrompt performWildcardChecks( List<SearchKeyword> keywords )
		{
			SearchWarningPrompt warnObject = null;
			if( ShouldQueryBeCheckedForWildCardErrors() )
			{
				foreach (SearchKeyword keyword in keywords)
				{
					warnObject = checkIfKeywordContainsWildCardErrors( keyword );
					if( warnObject != null )
					{
						return warnObject;
					}
				}
			}

			return warnObject;
		}



		private SearchWarningPrompt SetupPromptIfUnrestrictedQueryOptions( CustomQuery query, bool hasDateBeenAdded, bool hasKeywordBeenAdded )
		{
			SearchWarningPrompt warnPrompt = null;
			DocumentTypeList docTypes = new DocumentTypeList();

			// Collects the document types behind the query so a single combined warning level can
			// be read from the list; query types outside these four cases leave the list empty.
			switch( query.Type )
			{
				case CustomQueryType.ItemsOnSpecificDocumentTypes:
				case CustomQueryType.SingleKeywordValue:
					docTypes = query.GetDocumentTypes( Session );
					break;
				case CustomQueryType.ItemsOnSpecificDocumentTypeGroups:
				case CustomQueryType.ItemsOnSpecificFolderTypeGroups:
					foreach( DocumentTypeGroup group in query.GetDocumentTypeGroups() )
					{
						foreach( DocumentType type in group.GetDocumentTypes( Session ) )
						{
							docTypes.Add( type );
						}
					}
					break;
			}

			DocumentType.QueryWarningLevel queryWarningLevel = docTypes.QueryWarningLevel;

			bool canOverrideQueryWarnings = User.AccessPermissions( Session,
				ClientPrivilege.OverrideQueryWarnings );

			// The four plain levels give Prevent whenever their condition is unmet; the four
			// …Warning levels give Prevent with the override privilege and Allow without it.
			// Either needs at least one of date or keyword, and Both needs each. Example:
			// BothDateAndKeywordRequiredWarning with a date but no keyword, for a user without
			// override, gives the Allow cancel prompt. Any other level returns null.
			switch( queryWarningLevel )
			{
				case DocumentType.QueryWarningLevel.DateRequired:
					if( !hasDateBeenAdded )
					{
						warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
							Strings.GetString( "STR_RC_RUN_QUERY_DATE_REQUIRED" ) );
					}
					break;

				case DocumentType.QueryWarningLevel.KeywordRequired:
					if( !hasKeywordBeenAdded )
					{
						warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
							Strings.GetString( "STR_RC_RUN_QUERY_KEYWORD_REQUIRED" ) );
					}
					break;

				case DocumentType.QueryWarningLevel.EitherDateOrKeywordRequired:
					if( !hasDateBeenAdded && !hasKeywordBeenAdded )
					{
						warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
							Strings.GetString( "STR_RC_RUN_QUERY_EITHER_DATE_OR_KEYWORD_REQUIRED" ) );
					}
					break;

				case DocumentType.QueryWarningLevel.BothDateAndKeywordRequired:
					if( !hasDateBeenAdded || !hasKeywordBeenAdded )
					{
						warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
							Strings.GetString( "STR_RC_RUN_QUERY_BOTH_DATE_AND_KEYWORD_REQUIRED" ) );
					}
					break;

				case DocumentType.QueryWarningLevel.DateRequiredWarning:
					if( !hasDateBeenAdded )
					{
						if( canOverrideQueryWarnings )
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
								Strings.GetString( "STR_RC_RUN_QUERY_DATE_REQUIRED" ) );
						}
						else
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Allow,
								Strings.GetString( "STR_RC_CANCEL_QUERY_DATE_REQUIRED" ) );
						}
					}
					break;

				case DocumentType.QueryWarningLevel.KeywordRequiredWarning:
					if( !hasKeywordBeenAdded )
					{
						if( canOverrideQueryWarnings )
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
								Strings.GetString( "STR_RC_RUN_QUERY_KEYWORD_REQUIRED" ) );
						}
						else
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Allow,
								Strings.GetString( "STR_RC_CANCEL_QUERY_KEYWORD_REQUIRED" ) );
						}
					}
					break;

				case DocumentType.QueryWarningLevel.EitherDateOrKeywordRequiredWarning:
					if( !hasDateBeenAdded && !hasKeywordBeenAdded )
					{
						if( canOverrideQueryWarnings )
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
								Strings.GetString( "STR_RC_RUN_QUERY_EITHER_DATE_OR_KEYWORD_REQUIRED" ) );
						}
						else
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Allow,
								Strings.GetString( "STR_RC_CANCEL_QUERY_EITHER_DATE_OR_KEYWORD_REQUIRED" ) );
						}
					}
					break;

				case DocumentType.QueryWarningLevel.BothDateAndKeywordRequiredWarning:
					if( !hasDateBeenAdded || !hasKeywordBeenAdded )
					{
						if( canOverrideQueryWarnings )
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Prevent,
								Strings.GetString( "STR_RC_RUN_QUERY_BOTH_DATE_AND_KEYWORD_REQUIRED" ) );
						}
						else
						{
							warnPrompt = new SearchWarningPrompt( WarningType.Allow,
								Strings.GetString( "STR_RC_CANCEL_QUERY_BOTH_DATE_OR_KEYWORD_REQUIRED" ) );
						}
					}
					break;
			}
			return warnPrompt;
		}
	}
}
