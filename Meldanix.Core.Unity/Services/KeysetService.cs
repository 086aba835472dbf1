/*
 * Provides request/response service methods to look up, expand, create, update and delete keyset
 * data rows keyed by a primary keyword. Each method requires a session, finds the keyset by the
 * requested ID and stops with a permission exception if it is not found. Keywords arrive as
 * elements and are turned into keyword objects by UnitySerializer; results go back through
 * SoaResponse. Create and update share checkKeywordList, which requires that every keyword belongs
 * to the keyset, that each keyword type has one distinct value, and that the primary value is
 * present and not empty.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Keysets;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Services;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Unity.Services {
	[ServiceClass( typeof( UnityProvider ), "Keyset" )]
	internal class KeysetService : ServiceClassBase
	{
		/// <summary>
		/// Always throws, so each caller's null-keyset check ends the request at that point.
		/// </summary>
		private void throwKeysetPermissionException( long keysetID )
		{
			throw new InvalidOperationException(
				string.Format( "User '{0}' ({1}) does not have access to Keyset# {2}",
				               Session.User.Name,
				               Session.User.ID,
				               keysetID ) );
		}

		private void checkKeywordList( Keyset keyset, KeywordList keywordList )
		{
			// Holds one entry per keyword type of the keyset, null until a keyword of that type is
			// seen and then its normalized value.
			var keywordTypesValues = new Dictionary<long, string>( keyset.KeywordTypes.Count );

			// Get all keyword types for the keyset
			foreach( KeywordType ksKwType in keyset.KeywordTypes )
				keywordTypesValues.Add( ksKwType.ID, null );

			// Example with keyset types 10 (primary) and 11: [10:"US", 11:"United States",
			// 10:"US"] passes; [10:"US", 10:"CA"] throws for multiple values; a keyword of type 12
			// throws as not part of the keyset; [11:"X"] alone throws because the primary value is
			// missing.
			foreach( Keyword kw in keywordList )
			{
				string curValue = null;
				string newValue = kw.GetNormalizedString();

				if( keywordTypesValues.ContainsKey( kw.KeywordType.ID ) )
				{
					// Do not allow duplicate keyword types in list unless the values are the same
					keywordTypesValues.TryGetValue( kw.KeywordType.ID, out curValue );

					// A repeated type is accepted only when its normalized value is equal,
					// compared case-sensitively by string.Equals.
					if( curValue == null || curValue.Equals( newValue ) )
					{
						keywordTypesValues[kw.KeywordType.ID] = newValue;
					}
					else
					{
						throw new InvalidOperationException(
							string.Format( "Failed to create KeysetData row for Keyset '{0}' ({1}).\n" +
										   "Multiple values exist in Keyword collection for Keyword Type '{2}' ({3})",
										   keyset.Name,
										   keyset.ID.ToString(),
										   kw.KeywordType.Name,
										   kw.KeywordType.ID.ToString() ) );
					}
				}
				else
				{
					throw new InvalidOperationException(
						string.Format( "Keyword Type '{0}' ({1}) is not part of Keyset '{2}' ({3})",
						               kw.KeywordType.Name,
						               kw.KeywordType.ID.ToString(),
						               keyset.Name,
						               keyset.ID.ToString() ) );
				}
			}

			// The indexer expects the primary type ID among the keyset's keyword types; a missing
			// key would throw KeyNotFoundException rather than this message.
			if( keywordTypesValues[keyset.PrimaryKeywordTypeID] == null ||
				keywordTypesValues[keyset.PrimaryKeywordTypeID] == String.Empty )
			{
				throw new InvalidOperationException(
					string.Format( "Failed to create KeysetData row for Keyset '{0}' ({1}).\n" +
								   "A primary value must exist in the Keyword collection for Keyword Type #{2}",
								   keyset.Name,
								   keyset.ID.ToString(),
								   keyset.PrimaryKeywordTypeID.ToString() ) );
			}
		}

		#region SOA Services
		[ServiceMethod( "GetKeysetData" )]
		[ServiceParameter( "KeysetID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "primary", false, ServiceParameterDirection.IN )]
		[ServiceParameter( "primaryList", false, ServiceParameterDirection.IN )]
		[ServiceParameter( "keysetData", true, ServiceParameterDirection.OUT )]
		private void GetKeysetData()
		{
			ServiceUtility.RequireSession( Session );

			// A missing KeysetID defaults to 0 and is looked up like any other ID.
			long reqKeysetID = GetRequestProperty( "KeysetID", 0L );

			Keyset keyset = Keyset.GetKeysets( Session.DataSourceName ).Find( reqKeysetID );

			if( keyset == null )
				throwKeysetPermissionException( reqKeysetID );

			Element primaryKwElement               = GetRequestElement( "primary"     );
			KeywordList           primaryKwList    = new KeywordList();
			var                   keysetDataElement = new ElementList( "KSData" );

			Keyword primaryKw = null;

			// A single "primary" element takes precedence; "primaryList" is read only when
			// "primary" is absent.
			if( primaryKwElement != null )
			{
				primaryKw = UnitySerializer.DeserializeKeywordInner( primaryKwElement, Session );

				primaryKwList.Add( primaryKw );
			}
			else
			{
				var kwColElement = GetRequestElementList( "primaryList" );

				primaryKwList = UnitySerializer.DeserializeKeywordList( kwColElement, Session );
			}

			foreach( Keyword curKw in primaryKwList )
			{
				// Confirm Keyword is of correct Keyword Type
				if( curKw.KeywordType.ID != keyset.PrimaryKeywordTypeID )
				{
					throw new ArgumentException(
						string.Format( "Primary Keyword Type '{0}' ({1}) does not match the primary Keyword Type of this Keyset '{2}' ({3})",
						               curKw.KeywordType.Name,
						               curKw.KeywordType.ID.ToString(),
						               keyset.Name,
						               keyset.ID.ToString() ) );
				}

				if( keyset != null )
				{
					// Searches by the upper-cased normalized value; the results are disposed after
					// being serialized, and matches for every primary keyword are appended to the
					// same KSData list.
					using( KeysetDataResults primaryResults = keyset.FindData( Session, curKw.GetNormalizedString().ToUpper() ) )
					{
						if( primaryResults != null )
						{
							UnitySerializer.CreateElement( Session, primaryResults, keysetDataElement );
						}
					}
				}
				else
				{
					throw new InvalidOperationException(
						string.Format( "User '{0}' ({1}) does not have access to Keyset '{2}' ({3})",
						               Session.User.Name,
						               Session.User.ID.ToString(),
						               keyset.Name,
						               keyset.ID.ToString() ) );
				}
			}

			// The list is empty when no primary value matched any row.
			SoaResponse.AddParameter( "keysetData", keysetDataElement );
		}

		[ServiceMethod( "ExpandKeyset" )]
		[ServiceParameter( "KeysetID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "Options", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "recList", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "kwList", true, ServiceParameterDirection.OUT )]
		private void ExpandKeyset()
		{
			ServiceUtility.RequireSession( Session );
			long                   reqKeysetID = GetRequestProperty( "KeysetID", 0L );

			Keyset keyset = Keyset.GetKeysets( Session.DataSourceName ).Find( reqKeysetID );

			if( keyset == null )
				throwKeysetPermissionException( reqKeysetID );

			// Options is read as a number and cast to the expansion options enum; an absent value
			// gives 0.
			KeysetExpansionOptions reqKeysetOptions = (KeysetExpansionOptions)GetRequestProperty( "Options", 0L );
			ElementList            keywordListElement = GetRequestElementList( "recList" );
			KeywordList            keywordList = UnitySerializer.DeserializeKeywordList( keywordListElement, Session );

			// The response serializes keywordList itself after this call, so the expansion result
			// is whatever ExpandKeysets leaves in that list.
			Keyset.ExpandKeysets( Session, keywordList,
								 new KeysetExpansionProperties( keyset.ID, true, 0, "0", reqKeysetOptions ) );

			SoaResponse.AddParameter( "kwList", UnitySerializer.Serialize( keywordList, Session ) );
		}

		[ServiceMethod( "CreateKeyset" )]
		[ServiceParameter( "ID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "keywords", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "keysetData", true, ServiceParameterDirection.OUT )]
		private void CreateKeyset()
		{
			ServiceUtility.RequireSession( Session );
			long       reqKeysetID     = GetRequestProperty( "ID", 0L );

			Keyset keyset = Keyset.GetKeysets( Session ).Find( reqKeysetID );

			if( keyset == null )
				throwKeysetPermissionException( reqKeysetID );

			// Without "keywords" an empty list is used, which then fails checkKeywordList because
			// the primary value is null.
			ElementList kwColElement   = GetRequestProperty( "keywords", new ElementList( "Keywords" ) );
			// The row is created before validation but is only filled and stored if
			// checkKeywordList does not throw.
			KeysetData ksData       = keyset.CreateKeysetData( Session );
			KeywordList   kwList       = UnitySerializer.DeserializeKeywordList( kwColElement, Session );

			// pass all the kw values to the keyset data
			checkKeywordList( keyset, kwList );
			ksData.SetKeysetValuesFromKeywords( kwList );

			// On a failed store the response carries a new, empty KeysetData for the keyset
			// instead of an error, so callers must inspect the returned data.
			if( keyset.StoreData( Session, ksData, Keyset.StoreDataType.AddOnly ) )
			{
				SoaResponse.AddParameter( "keysetData", UnitySerializer.Serialize( ksData, Session ) );
			}
			else
			{
				// operation failed
				SoaResponse.AddParameter( "keysetData",
				                          UnitySerializer.Serialize( new KeysetData( Session, keyset ), Session ) );
			}
		}

		[ServiceMethod( "UpdateKeyset" )]
		[ServiceParameter( "ID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "keywords", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "keysetDataID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "primary", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "keysetData", false, ServiceParameterDirection.OUT )]
		private void UpdateKeyset()
		{
			ServiceUtility.RequireSession( Session );
			long       reqKeysetID     = GetRequestProperty( "ID", 0L );

			Keyset keyset = Keyset.GetKeysets( Session ).Find( reqKeysetID );

			if( keyset == null )
				throwKeysetPermissionException( reqKeysetID );

			// Zero or below means no row ID was given, which selects every row matching the
			// primary value.
			long       reqKeysetDataID = GetRequestProperty( "keysetDataID", 0L );
			ElementList kwColElement   = GetRequestProperty( "keywords", new ElementList( "Keywords" ) );
			Element    primaryKwElement = GetRequestProperty( "primary", new Element( "Keyword") );
			Keyword    primaryKw        = UnitySerializer.DeserializeKeywordInner( primaryKwElement, Session );

			KeysetData ksData     = null;
			KeywordList   kwList     = UnitySerializer.DeserializeKeywordList( kwColElement, Session );
			KeywordType   primaryKT  = KeywordType.FromID( Session.DataSourceName, keyset.PrimaryKeywordTypeID );
			// Collects the keywords of the primary type in the request, so the primary value can
			// be compared with the one in "primary".
			KeywordList   primaryKwc = kwList.GetKeywordsOfType( primaryKT );
			bool          ksDataFound   = false;

			// Confirm Keyword is of correct Keyword Type
			if( primaryKw.KeywordType.ID != keyset.PrimaryKeywordTypeID )
			{
				throw new ArgumentException(
					string.Format( "Primary Keyword Type '{0}' ({1}) does not match the primary Keyword Type of this Keyset '{2}' ({3})",
					               primaryKw.KeywordType.Name,
					               primaryKw.KeywordType.ID.ToString(),
					               keyset.Name,
					               keyset.ID.ToString() ) );
			}

			// if keywords did not contain the primary key, add it to the list
			if( primaryKwc.Count == 0 )
			{
				kwList.Add( primaryKw );
				primaryKwc.Add( primaryKw );
			}

			// determine if the list of keywords has expected type counts
			checkKeywordList( keyset, kwList );

			// compare primary keyword to find matching keyset data row
			if( primaryKwc[0].GetNormalizedString() != primaryKw.GetNormalizedString() )
			{
				throw new InvalidOperationException(
					string.Format( "Cannot update primary value in Keyset '{0}' ({1}).",
					               keyset.Name,
					               keyset.ID.ToString() ) );
			}

			using( KeysetDataResults primaryResults = keyset.FindData( Session, primaryKw ) )
			{
				if( primaryResults != null )
				{
					while( primaryResults.MoveNext() )
					{
						// Keyset data was found with the given primary value
						ksDataFound = true;

						ksData = primaryResults.Current;

						// Example with rows 5 and 7 matching the primary: keysetDataID 7 skips row
						// 5, updates and stores row 7, returns it and stops; keysetDataID 0
						// updates and stores both rows and adds no keysetData parameter.
						if( reqKeysetDataID <= 0  // in case keysetDataID was not provided
						    || reqKeysetDataID == ksData.ID ) 
						{
							ksData.UpdateKeysetValuesFromKeywords( kwList );

							keyset.StoreData( Session, ksData, Keyset.StoreDataType.AddOnly );

							// since only update primary value (e.g. Country Code) update is allowed, only 1 row
							// should be returned for the entire Keyset. If a matching ID is provided
							// (e.g. to update secondary value - Country Name), only that row is returned/enforced.
							// So if we make it this far, break out of the while loop because we're done
							if( reqKeysetDataID > 0
							    && reqKeysetDataID == ksData.ID )
							{
								SoaResponse.AddParameter( "keysetData", UnitySerializer.Serialize( ksData, Session ) );
								break;
							}
						}
					}
				}
			}

			// ksDataFound is set by any row matching the primary, so a given ID that matches none
			// of them raises no error here and returns no keysetData.
			if( false == ksDataFound )
				throw new InvalidOperationException(
						string.Format( "The primary Keyset value \"{0}\" does not exist in Keyset '{1}' ({2})",
									   primaryKw.GetNormalizedString(),
									   keyset.Name,
									   keyset.ID.ToString() ) );
		}

		[ServiceMethod( "DeleteKeyset" )]
		[ServiceParameter( "ID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "ksdID", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "primary", true, ServiceParameterDirection.IN )]
		[ServiceParameter( "success", true, ServiceParameterDirection.OUT)]
		private void DeleteKeyset()
		{
			ServiceUtility.RequireSession( Session );
			long       reqKeysetID     = GetRequestProperty( "ID", 0L );
			long       reqKeysetDataID = GetRequestProperty( "ksdID", 0L );
			// The primary arrives as a plain string, empty if absent, and is searched as given.
			string     primaryValue    = GetRequestProperty( "primary", String.Empty );

			Keyset keyset = Keyset.GetKeysets( Session ).Find( reqKeysetID );

			if( keyset == null )
				throwKeysetPermissionException( reqKeysetID );

			// Find the KSD and the requested KeysetData, then delete
			KeysetData  ksData       = null;
			bool        success      = false;

			using( KeysetDataResults ksdResults = keyset.FindData( Session, primaryValue ) )
			{
				while( ksdResults.MoveNext() )
				{
					// Only the first row among the primary's matches whose ID equals ksdID is
					// chosen; rows with other IDs are left alone.
					if( ksdResults.Current.ID == reqKeysetDataID )
					{
						ksData = ksdResults.Current;
						break;
					}
				}
			}

			// When no row matches both the primary and the ID, ArgumentException is thrown and no
			// "success" parameter is written.
			if( ksData == null )
			{
				throw new ArgumentException(
					string.Format( "The primary keyword value '{0}' does not exist in Keyset '{1}' ({2})",
					               primaryValue,
					               keyset.Name,
					               keyset.ID.ToString() ) );
			}
			else
			{
				// "success" reports the result of DeleteKeysetData for the one chosen row.
				success = keyset.DeleteKeysetData( Session, ksData );
			}

			SoaResponse.AddParameter( "success", success );
		}

		#endregion
	}
}
