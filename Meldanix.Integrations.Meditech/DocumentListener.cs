/*
 * Adds a Meditech retrieval ID keyword to documents when they are archived, or when their keywords
 * are updated. OnDocumentEvent filters the events and passes the ones it keeps to OnArchive.
 * OnArchive finds the Meditech system and its settings, then gives a matching document a new
 * retrieval keyword and stores it at once.
 */
using Meldanix.Core;
using Meldanix.Runtime;
using Meldanix.Types;
using Meldanix.BarCodes;
using Meldanix.Logging;
using Meldanix.Keywords;
using EventManager = Meldanix.Core.EventManager;
using Meldanix.Common;
using static Meldanix.Core.EventManager;
using Meldanix.Core.Meditech;

using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Integrations.Meditech
{
	class DocumentListener : IDocumentListener
	{ 
		public DocumentEventHandler GetDocumentEventHandler()
		{
			return new DocumentEventHandler( OnDocumentEvent );
		}

		public static void OnDocumentEvent(
			Session session,
			Document document,
			DocumentEventType eventType,
			DocumentEventFlags flags,
			DocumentEventProperties properties )
		{
			// Documents stored with the SkipMeditech option are ignored for every event type. When
			// properties is null this check is skipped, but OnArchive then returns early anyway.
			if( properties != null && FlagUtility.IsFlagSet( properties.StoreDocumentOptions, StorageOptions.SkipMeditech ) ) return;

			switch( eventType )
			{
				case DocumentEventType.ArchiveDocument:
					OnArchive( session, document, eventType, flags, properties );
					break;
				case DocumentEventType.UpdateDocument:
					// An update only counts when its keywords changed; other updates, such as page
					// or note changes, get no retrieval ID.
					if( FlagUtility.IsFlagSet( flags, DocumentEventFlags.Keywords ) )
					{
						OnArchive( session, document, eventType, flags, properties );
					}
					break;
					
				default:
					break;
			}
		}

		public static void OnArchive(
			Session session,
			Document document,
			DocumentEventType eventType,
			DocumentEventFlags flags,
			DocumentEventProperties properties )
		{
			// properties must be present because it is marked later to report that a retrieval ID
			// was added.
			if( document == null
				|| document.DocumentType == null
				|| properties == null)
			{
				return;
			}
			
			ExternalSystem system;
			MeditechSystemData meditechsystems = new MeditechSystemData( session );
			
			// Configured Meditech instances take priority. Only without them does the code fall
			// back to the facility-level Meditech system.
			if( meditechsystems.InstanceDefinitionsExist() )
			{
				system = meditechsystems.GetReleaseToMeditechSystemForDocument( document );
			}
			else
			{
				FacilityExternalSystems f_e_s = FacilityExternalSystems.GetFacilityExternalSystems( session, ExternalSystemType.Meditech );
				system = ( f_e_s == null ) ? null : f_e_s.ReleaseToMeditechSystem;
			}
			
			if( system == null )
			{
				WarningLogWriter.Write( "Unable to find 'Meditech' external system." );
				return;
			}
			if( system.DocumentTypes == null )
				return;
			
			MeditechSettings settings = MeditechSettings.GetSettings( session.DataSourceName, system.ID );

			// Without a retrieval prefix no ID can be built, because RetrievalPrefixAsASCIICode
			// throws on an empty prefix.
			if( settings == null || string.IsNullOrEmpty( settings.RetrievalPrefix ) )
			{
				WarningLogWriter.Write(  "Unable to find retrieval prefix with mapped name 'Retrieval Prefix'"
										+ "in 'Meditech' external system. Document #(" + document.ID.ToString()
										+ ") will not be linked.", new object[] {}  );
				return;
			}
			// The retrieval ID is stored under the Retrieval04 system keyword type.
			KeywordType kt = KeywordType.GetSystemKeywordType( session.DataSourceName, SystemKeywordTypes.Retrieval04 );
			if( kt == null )
			{
				WarningLogWriter.Write( "Unable to find retrieval keyword type # (" + ( ( long ) SystemKeywordTypes.Retrieval04).ToString()
										+ "). Document #(" + document.ID.ToString()
										+ ") will not be linked.", new object[] { }  );
				return;
			}
			foreach( ExternalSystemDocumentType edt in system.DocumentTypes )
			{
				//is this one of the documents for external system?
				if( edt != null && edt.DocumentType != null && edt.DocumentType.ID == document.DocumentType.ID )
				{
					Keyword k;
					// Keeps an existing retrieval ID, so a document that is archived and then has
					// its keywords updated gets only one ID.
					if( document.TryGetFirstKeyword( kt, out k) )
					{
						//don't add a retrieval keyword when one is already on the document
						continue;
					}
					// Each call draws a new key from the generator, so an ID is only created once
					// the document is known to lack one.
					string s_r_ID = settings.CreateRetrievalID( session );

					Keyword new_Keyword = KeywordType.CreateKeyword( session, kt );
					if( null != new_Keyword )
					{
						new_Keyword.SetNormalizedString( s_r_ID );
						document.AddKeyword( new_Keyword );
						properties.MeditechRetrievalIDAdded = true;
						// The keywords are stored right away with listener notification and
						// keyword logging turned off. The keyword check above also stops a
						// repeated event from adding a second ID.
						DocumentStorageProperties p = new DocumentStorageProperties();
						p.SystemProperties.NotifyListeners = false;
						p.SystemProperties.SkipKeywordLogging = true;
						StorageHandler.StoreKeywordsOnDocument( session, document, p );
					}
				}
			}
		}
	}
}
