/*
 * Extension helpers for healthcare queries, settings and keywords. They map sort choices and coded
 * entry types to query sort attributes and cache keys, map chart metadata types to CLR types
 * through a static table, cut item sequences into IN clause lists, and read optional numeric
 * system settings. To turn a raw value into keyword records, GetKeywordRecordList checks the
 * keyword type, createAlphaNumericKeyword builds a typed keyword, and
 * MedicalKeysetExpansion.FillKeywordRecordsWithKeyword spreads it over the document type's record
 * types. The only shared state is the type table, which the code here only reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
	public static class ExtensionMethods
	{
		#region Private Fields
		/// <summary>
		/// Lookup table behind GetDataType, giving each chart metadata type the CLR type its values
		/// are read as: string, long, DateTime, bool or decimal. A type that has no entry here is
		/// logged and treated as string by GetDataType.
		/// </summary>
		private static Dictionary<ChartMetaDataType, Type> _typesByChartMetaDataType = new() {
            { (ChartMetaDataType)10, typeof( string ) },
            { (ChartMetaDataType)2, typeof( string ) },
            { (ChartMetaDataType)3, typeof( string ) },
            { (ChartMetaDataType)8, typeof( string ) },
            { (ChartMetaDataType)12, typeof( string ) },
            { (ChartMetaDataType)6, typeof( long ) },
            { (ChartMetaDataType)19, typeof( DateTime ) },
            { (ChartMetaDataType)131, typeof( DateTime ) },
            { (ChartMetaDataType)132, typeof( string ) },
            { (ChartMetaDataType)104, typeof( string ) },
            { (ChartMetaDataType)20, typeof( DateTime ) },
            { (ChartMetaDataType)7, typeof( string ) },
            { (ChartMetaDataType)1, typeof( string ) },
            { (ChartMetaDataType)53, typeof( string ) },
            { (ChartMetaDataType)4, typeof( DateTime ) },
            { (ChartMetaDataType)5, typeof( string ) },
            { (ChartMetaDataType)136, typeof( string ) },
            { (ChartMetaDataType)137, typeof( string ) },
            { (ChartMetaDataType)138, typeof( DateTime ) },
            { (ChartMetaDataType)139, typeof( string ) },
            { (ChartMetaDataType)140, typeof( DateTime ) },
            { (ChartMetaDataType)141, typeof( string ) },
            { (ChartMetaDataType)142, typeof( DateTime ) },
            { (ChartMetaDataType)143, typeof( string ) },
            { (ChartMetaDataType)144, typeof( string ) },
            { (ChartMetaDataType)145, typeof( string ) },
            { (ChartMetaDataType)146, typeof( DateTime ) },
            { (ChartMetaDataType)147, typeof( string ) },
            { (ChartMetaDataType)148, typeof( string ) },
            { (ChartMetaDataType)149, typeof( string ) },
            { (ChartMetaDataType)150, typeof( string ) },
            { (ChartMetaDataType)151, typeof( string ) },
            { (ChartMetaDataType)152, typeof( string ) },
            { (ChartMetaDataType)153, typeof( string ) },
            { (ChartMetaDataType)154, typeof( string ) },
            { (ChartMetaDataType)155, typeof( DateTime ) },
            { (ChartMetaDataType)156, typeof( DateTime ) },
            { (ChartMetaDataType)157, typeof( string ) },
            { (ChartMetaDataType)158, typeof( string ) },
            { (ChartMetaDataType)159, typeof( DateTime ) },
            { (ChartMetaDataType)160, typeof( string ) },
            { (ChartMetaDataType)161, typeof( string ) },
            { (ChartMetaDataType)135, typeof( DateTime ) },
            { (ChartMetaDataType)101, typeof( DateTime ) },
            { (ChartMetaDataType)17, typeof( string ) },
            { (ChartMetaDataType)13, typeof( string ) },
            { (ChartMetaDataType)100, typeof( string ) },
            { (ChartMetaDataType)99, typeof( string ) },
            { (ChartMetaDataType)90, typeof( string ) },
            { (ChartMetaDataType)102, typeof( string ) },
            { (ChartMetaDataType)103, typeof( long ) },
            { (ChartMetaDataType)98, typeof( string ) },
            { (ChartMetaDataType)108, typeof( bool ) },
            { (ChartMetaDataType)21, typeof( string ) },
            { (ChartMetaDataType)73, typeof( decimal ) },
            { (ChartMetaDataType)76, typeof( string ) },
            { (ChartMetaDataType)31, typeof( string ) },
            { (ChartMetaDataType)77, typeof( string ) },
            { (ChartMetaDataType)71, typeof( string ) },
            { (ChartMetaDataType)75, typeof( string ) }
        };
		#endregion

		public static void AddDocumentListSortTypeSortAttribute( this DocumentQuery documentQuery, DocumentListSortType documentListSortType )
		{
			// Each of the four sort choices adds exactly one sort attribute, either the document
			// date or the item number, in the matching direction.
			switch ( documentListSortType )
			{
			case DocumentListSortType.DocumentDateAscending:
				documentQuery.AddSortAttribute( DisplayItemAttribute.AID_DOCUMENT_DATE, DisplayItemOrder.ASCENDING );
				break;
			case DocumentListSortType.DocumentDateDescending:
				documentQuery.AddSortAttribute( DisplayItemAttribute.AID_DOCUMENT_DATE, DisplayItemOrder.DESCENDING );
				break;
			case DocumentListSortType.ItemNumAscending:
				documentQuery.AddSortAttribute( DisplayItemAttribute.AID_ITEM_NUM, DisplayItemOrder.ASCENDING );
				break;
			case DocumentListSortType.ItemNumDescending:
				documentQuery.AddSortAttribute( DisplayItemAttribute.AID_ITEM_NUM, DisplayItemOrder.DESCENDING );
				break;
			default:
				// Any other enum value, including one cast from an unlisted number, throws rather
				// than leaving the query unsorted.
				throw new InvalidOperationException( "Unrecognized DocumentListSortType" );
			}
		}

		/// <summary>
		/// Takes the output of Slice and wraps each slice in its own InClauseList, so a call like
		/// items.Slice().AsInClauseList() gives one IN clause per slice.
		/// </summary>
		public static IEnumerable<InClauseList> AsInClauseList<T>( this IEnumerable<IEnumerable<T>> slices )
		{
			if ( slices == null )
			{
				// A null input gives an empty sequence rather than an exception, so callers can
				// loop over the result directly.
				return Enumerable.Empty<InClauseList>();
			}
			return EnumerableUtils.Convert( slices, delegate(IEnumerable<T> slice)
			{
				return new InClauseList( slice );
			} );
		}

		/// <summary>
		/// Cuts the items into slices of InClauseList.DEFAULT_COLLECTION_SIZE, the most an IN clause
		/// list takes without a warning, for AsInClauseList.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> Slice<T>( this IEnumerable<T> items )
		{
			return EnumerableUtils.Slice( items, InClauseList.DEFAULT_COLLECTION_SIZE );
		}

		public static string DisplayName( this ChartMetaDataType chartMetaDataType, string dataSourceName )
		{
			// Looks up the chart metadata configured for this data source and type, and returns
			// its display name.
			return Meldanix.Core.Healthcare.ChartMetaData.GetChartMetaData( dataSourceName, chartMetaDataType ).DisplayName;
		}

		public static CacheKey GetCacheKey( this CodedEntryType type )
		{
			CacheKey result;
			// Only the encounter type, encounter class and user clinical view visibility entries
			// have their own cache keys.
			switch ( type )
			{
			case CodedEntryType.EncounterType:
				result = CacheKey.UserObjectsEncounterType;
				break;

			case CodedEntryType.EncounterClass:
				result = CacheKey.UserObjectsEncounterClass;
				break;
			case CodedEntryType.UserClinicalViewVisibility:
				result = CacheKey.UserObjectsUserVisibility;
				break;
			default:
				// Every other coded entry type shares the display group cache key.
				result = CacheKey.UserObjectsDisplayGroup;
				break;
			}
			return result;
		}

		public static Type GetDataType( this ChartMetaDataType chartMetaDataType )
		{
			Type result;

			try
			{
				// The indexer throws KeyNotFoundException for a type that is missing from the
				// table, which is caught below.
				result = _typesByChartMetaDataType[ chartMetaDataType ];
			}
			catch ( KeyNotFoundException )
			{
				string message = string.Format( "Unable to determine datatype of ChartMetaDataType {0}", chartMetaDataType );
				ErrorViewerWriter.Write( -1, message, Microsoft.Extensions.Logging.LogLevel.Error );
				// The fallback to string lets callers go on treating the value as text instead of
				// failing.
				result = typeof( string );
			}

			return result;
		}

		public static IEnumerable<T> GetFields<T>( this IEnumerable<QueryFieldBase> queryFields, ChartMetaDataType metaDataType ) where T : QueryFieldBase
		{
			// Keeps only the fields for the given metadata type and casts each one to T through
			// object; the cast throws InvalidCastException when a matching field is not a T.
			return EnumerableUtils.Convert( queryFields.Where( ( searchField ) => searchField.ChartMetaDataType == metaDataType ), ( filter ) => (T)(object)filter );
		}

		public static long GetVVIPConfidentialityCodeID( this SystemSettingsList systemSettings )
		{
			// Returns 0 when the setting is null or empty.
			long result = 0L;
			string confidentialityID = systemSettings[ SystemSetting.CONFIDENTIALITY_CODE_VVIP_ID ];
			if ( StringUtils.IsNotNullOrEmpty( confidentialityID ) )
			{
				// Convert.ToInt64 throws FormatException on non-numeric text and OverflowException
				// on values outside the long range.
				result = Convert.ToInt64( confidentialityID );
			}
			return result;
		}

		public static long? GetGlobalClinicallyRelevantDateFilterDuration( this SystemSettingsList systemSettings )
		{
			string clinicallyRelevantDateDuration = systemSettings[SystemSetting.GLOBAL_ACTIVE_FILTER_DURATION];
			if ( StringUtils.IsNotNullOrEmpty( clinicallyRelevantDateDuration ) )
			{
				return Convert.ToInt64( clinicallyRelevantDateDuration );
			}
			// Null here means that no global duration is configured.
			return null;
		}

		public static long? GetOPWReferenceTabCustomQueryID( this SystemSettingsList systemSettings )
		{
			string opwReferenceTabCustomQueryID = systemSettings[ SystemSetting.OPW_REFERENCE_TAB_CUSTOM_QUERY_ID ];
			if ( StringUtils.IsNotNullOrEmpty( opwReferenceTabCustomQueryID ) )
			{
				return Convert.ToInt64( opwReferenceTabCustomQueryID );
			}
			// Null means no custom query is configured; non-numeric text throws, as in the
			// settings readers above.
			return null;
		}

		public static bool HasPatientClinicalContainer( this DocumentType documentType, string dataSourceName )
		{
			// True when any container link for this document type ID has the Patient container
			// type.
			return DocumentTypeXContainer.GetDocumentTypeXContainers( dataSourceName, documentType.ID ).FirstOrDefault(
				( documentTypeXContainer ) => documentTypeXContainer.ClinicalContainerType == ClinicalContainerType.Patient ) != null;
		}

		public static KeywordRecordList GetKeywordRecordList( this DocumentType documentType, Session session, KeywordType keywordType, string keywordValue )
		{
			KeywordRecordList keywordRecordList = new KeywordRecordList();

			// A null keyword type is logged and then thrown as InvalidOperationException before
			// any keyword is built.
			if ( keywordType == null )
			{
				string exceptionMessage = string.Format( "{0} is not a configured keyword type for document type: {1} ({2}).",
								 keywordType?.NameLocalized,
								 documentType.NameLocalized,
								 documentType.ID );
				ErrorViewerWriter.Write( 0, exceptionMessage, Microsoft.Extensions.Logging.LogLevel.Error );
				throw new InvalidOperationException( exceptionMessage );
			}

			// The returned list holds one record for each record type that includes the keyword's
			// type, so it is empty when no record type includes it.
			MedicalKeysetExpansion.FillKeywordRecordsWithKeyword( session, documentType, keywordRecordList, createAlphaNumericKeyword( session, keywordType, keywordValue ) );

			return keywordRecordList;
		}

		private static Keyword createAlphaNumericKeyword( Session session, KeywordType keywordType, string keywordValue )
		{
			Keyword keyword = KeywordType.CreateKeyword( session, keywordType );
			// The keyword's data type decides how the raw text is stored.
			switch ( keywordType.DataType )
			{
			case KeywordDataType.AlphaNumeric:
			case KeywordDataType.AlphaNumericLong:
			case KeywordDataType.CurrencyUSD:
			case KeywordDataType.SocialSecurity:
				//all keyword types that should be set as a string
				keyword.SetValue<string>( keywordValue );
				break;
			case KeywordDataType.Numeric:
			case KeywordDataType.NumericLong:
				try
				{
					// Parsing uses the current culture, so under an en-US culture "1,234.5"
					// becomes 1234.5, while "abc" fails.
					keyword.SetValue<decimal>( Decimal.Parse( keywordValue, CultureInfo.CurrentCulture ) );
				}
				catch ( Exception innerEx )
				{
					// A parse failure is rethrown as ApplicationException naming the keyword type
					// and the value.
					throw new ApplicationException( "Failed to parse " + keywordType.NameLocalized + " " + keywordValue + 
							" to a numeric keyword type. The " + keywordType.NameLocalized + " mapped KeywordType is configured as a large numeric data type." );
				}
				
				break;
			default:
				// Any other data type, such as a date, is rejected.
				throw new ApplicationException( string.Format( "{0} mapped KeywordType ({1}) is an unsupported data type", keywordType.NameLocalized, keywordType.ID ) );
			}
			return keyword;
		}
    }
}
