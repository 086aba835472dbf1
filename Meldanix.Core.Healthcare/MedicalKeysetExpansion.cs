/*
 * Links keyword records to keysets and builds keyword records from a single keyword.
 * GetExpandedKeyset chooses a keyset ID with tryGetKeysetIDForChartMetaDataType, searches that
 * keyset with the record list's keywords, and returns the values only when exactly one row
 * matches. FillKeywordRecordsWithKeyword is the step ExtensionMethods.GetKeywordRecordList uses to
 * turn one keyword into records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Healthcare
{
	public class MedicalKeysetExpansion
	{
		public static IEnumerable<KeysetValue> GetExpandedKeyset( Session session, KeywordRecordList keywordRecordList, ChartMetaData chartMetaData, DocumentType documentType )
		{
			Guard.VerifyArgumentNotNull( session );
			Guard.VerifyArgumentNotNull( keywordRecordList );
			Guard.VerifyArgumentNotNull( chartMetaData );
			Guard.VerifyArgumentNotNull( documentType );

			// An ID of 0 or less means no keyset applies, so the result is empty.
			long keysetId = tryGetKeysetIDForChartMetaDataType( chartMetaData, documentType, keywordRecordList );
			if ( keysetId <= 0 )
			{
				return Enumerable.Empty<KeysetValue>();
			}
			Keyset keyset = Keyset.GetKeysets( session.DataSourceName ).Find( keysetId );

			using ( KeysetDataResults keysetDataResults = keyset.FindData( session, keywordRecordList.Keywords, false ) )
			{
				if ( keysetDataResults == null || !keysetDataResults.MoveNext() )
				{
					return Enumerable.Empty<KeysetValue>();
				}
				KeysetData keysetData = keysetDataResults.Current;
				// A second successful MoveNext means the match is ambiguous, so it is logged and
				// treated as no result.
				if ( keysetData == null || keysetDataResults.MoveNext() )
				{
					ErrorViewerWriter.WriteMessage( $"Multiple results found in keyset [{keyset.Name}({keyset.ID})]" );
					return Enumerable.Empty<KeysetValue>();
				}
				return keysetData.KeysetValues;
			}
		}

		public static void FillKeywordRecordsWithKeyword( Session session, DocumentType documentType,
			KeywordRecordList keywordRecords, Keyword keyword )
		{
			Guard.VerifyArgumentNotNull( session );
			Guard.VerifyArgumentNotNull( documentType );
			Guard.VerifyArgumentNotNull( keywordRecords );
			Guard.VerifyArgumentNotNull( keyword );

			// Add the keyword to every keyword record whose type includes the keyword's type
			foreach ( KeywordRecordType keywordRecordType in documentType.KeywordRecordTypes )
			{
				// A record is created for every record type, but it is added to the list only when
				// the type includes the keyword's type.
				KeywordRecord keywordRecord = keywordRecordType.CreateKeywordRecord( session );
				if ( keywordRecordType.KeywordTypes.Contains( keyword.KeywordType ) )
				{
					// Record types with any other storage type add nothing.
					switch ( keywordRecordType.Type )
					{
						case KeywordStorageType.Compound:
							{
								// Add the keyword for compound keyword records
								keywordRecord.AddKeyword( keyword );
								keywordRecords.Add( keywordRecord );
								break;
							}
						case KeywordStorageType.Field:
						case KeywordStorageType.Folder:
							{
								// Set the keyword value on the record.
								keywordRecord.SetKeyword( keyword );
								keywordRecords.Add( keywordRecord );
								break;
							}
					}
				}
			}
		}



		private static long tryGetKeysetIDForChartMetaDataType( ChartMetaData chartMetaData, DocumentType documentType, KeywordRecordList keywordRecordList )
		{
			long keysetId = 0;

			// A keyset on the document type takes precedence over any keyword type keyset.
			if ( documentType.KeysetID > 0 )
			{
				keysetId = documentType.KeysetID;
			}
			else
			{
				// Only the first keyword whose type matches the chart metadata's keyword type
				// counts; if none matches, the ID stays 0.
				foreach ( Keyword keyword in keywordRecordList.Keywords )
				{
					if ( keyword.KeywordType.ID == chartMetaData.KeywordTypeID )
					{
						keysetId = keyword.KeywordType.KeysetID;
						break;
					}
				}
			}
			return keysetId;
		}
	}
}
