using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using static Meldanix.Core.EventManager;
using Meldanix.Core.GIS;
using Meldanix.Core.GIS.Data;
using Meldanix.Core.License;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.Integrations.GIS.Services;
using Meldanix.Logging;
using static Meldanix.Core.GeoLocation;

namespace Meldanix.Integrations.GIS
{
	/// <summary>
	/// Event class to handle the creation and deletion of locations given configured keywords
	/// </summary>
	/// <remarks>
	/// This handles geocoding new documents, re-geocoding documents whose geolocation keywords are updated, and removing all geolocations of purged documents.
	/// </remarks>
	public class GeoLocationDocumentListener : IDocumentListener
	{
		private static readonly string _coordinatesRemovedMsg = "Coordinates removed for document id {0}.";
		private static readonly string _coordinatesFailedMsg = "Coordinate lookup failed for document id {0}.";
		private static readonly string _coordinatesSuccess = "Coordinates added for document id {0}.";
		private static readonly string _coordinatesIgnored = "Coordinates ignored for document id {0} since address keyword values were not found.";
		private static readonly string _coordinatesDocumentTypeIgnored = "Geolocation geocoder lookup ignored for document type '{0}' since no geolocation keyword types are assigned.";

		/// <summary> Optimziation cache check to determine if this server is allowed to run the geocoder ArcGIS runtime for locator tasks or features </summary>
		private static bool? _CanUseGeocoderRuntime = null;

		/// <summary> Optimziation cache for global configuration </summary>
		private static GlobalConfig _globalConfig = null;

		/// <summary>
		/// Main entry point for listener service. Method that gets called from the listener catalog entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="document">The document being changed.</param>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="flags">The event flags for keyword change events.</param>
		/// <param name="properties">The event properties for logging into the keyword transaction log.</param>
		public static void DocumentEventHandler(Session session, Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
		{
			// A null document, or a type with geolocation disabled, ends the handler before any
			// event-specific work runs.
			DocumentType docType = (document == null) ? null : document.DocumentType;
			if ((docType == null) || (docType.GeoLocationEnabled == false))
			{
				return;
			}

			if (eventType == DocumentEventType.Create)
			{
				OnNewDocument(session, document);				
			}
			else if (eventType == DocumentEventType.Update)
			{
				// do not call update when not updating keywords
				if (flags.IsFlagSet(DocumentEventFlags.StoredKeywordUpdate))
				{
					OnUpdateKeywords(session, document);
				}
			}
			else if (eventType == DocumentEventType.Purge)
			{
				OnPurgeDocument(session, document);
			}
		}

		/// <summary>
		/// Event handler for when the documents keywords are updated. This handler checks for geolocation keyword updates before updating geolocatoins for the document.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="document">The document.</param>
		private static void OnUpdateKeywords(Session session, Document document)
		{
			//check to see if geolocation keywords has changed before updating geolocations
			KeywordTypeList geoKeywordTypeList = document.DocumentType.GeoLocationKeywordTypes;
			bool doUpdate = (geoKeywordTypeList.Count > 0);

			// The global configuration is read on every update, even when the document type has no
			// geolocation keyword types.
			bool isGeoLocationTransactionSearch = GetGlobalConfig(session).IsUseTransactionSearchOnKeyUpdates;
			if (doUpdate)
			{
				// With transaction search on and keyword logging enabled, the update runs only if
				// a recent log entry touches a geolocation keyword type. Otherwise every keyword
				// update re-geocodes.
				if (isGeoLocationTransactionSearch && document.LogKeywordChanges)
				{
					doUpdate = false;
					// changes must be found more recent than two seconds ago due to keyword updates causing an update event before they have been logged
					double offsetNoKeywordChangesSeconds = -2.0;
					// The window runs from two seconds before now until now. For example, at
					// 12:00:05 only entries after 12:00:03 by this user count.
					DateTime offsetNoKeywordChangesDate = DateTime.Now.AddSeconds(offsetNoKeywordChangesSeconds);
					long resultsCount = 0;
					var transactionLogSearch = new TransactionLogHistorySearchDetail(document);
					transactionLogSearch.FromDate = offsetNoKeywordChangesDate;
					transactionLogSearch.UserId = session.User.ID;
					transactionLogSearch.ToDate = DateTime.Now;

					HashSet<long> kwListLookup = new HashSet<long>();
					//convert to typeids
					geoKeywordTypeList.SafeForEach<KeywordType>(kt =>
					{
						if (!kwListLookup.Contains(kt.ID))
						{
							kwListLookup.Add(kt.ID);
						}
					});

					using (var results = new TransactionLogHistorySearch(session).Execute(transactionLogSearch))
					{
						foreach (var entry in results)
						{
							if (DateTime.Compare(entry.LogDate, offsetNoKeywordChangesDate) > 0)
							{
								// label this type of update ad keyword update
								resultsCount += 1;
								// ExtraInfo1 is compared against keyword type IDs, so a match
								// means one of this document type's geolocation keywords changed.
								if (kwListLookup.Contains(entry.ExtraInfo1))
								{
									doUpdate = true;
									break;
								}
							}
						}
					}
					// If no entry falls inside the window, the update is treated as a metadata
					// change and geocoding runs anyway.
					if (resultsCount == 0)
					{
						// if the results are zero then this is a document metadata update
						doUpdate = true;
						TraceLogWriter.Write("No results found in the transaction log for any keyword changes. Geolocations will be updated.");
					}
				}
				else
				{
					TraceLogWriter.Write("Geolocation keyword transaction log checking ignored.");
				}
			}

			// only remove/update when keyword types are configured for this doc type
			if (doUpdate)
			{
				// Only the geocoder and keyword coordinate sources are removed, so manual
				// locations survive. Geocoding must come after this removal, or the old and new
				// coordinates would both remain.
				List<LocationSource> sourceList = new List<LocationSource>();
				//remove all document geolocations that were assigned by keywords (coordinates and address)
				//manual geolocations are untouched when updating document keywords
				sourceList.Add(LocationSource.GeocoderCoordinate);
				sourceList.Add(LocationSource.KeywordCoordinate);
				RemoveGeoLocations(session, document, sourceList);

				// only re-link keywords when configured (at the document type level) and at least one type is available
				// NOTE: use geocoder only - not using AddGeoLocationKeywordStructure method to recreate keywords. That should be done upon explicit user request.
				GeocodeDocument(session, document);
			}
			else
			{
				TraceLogWriter.Write("Geolocation update ignored on document id '{0}'", document.ID);
			}
		}

		private static void OnPurgeDocument(Session session, Document document)
		{
			List<LocationSource> removeAllList = new List<LocationSource>();
			// A list holding only None tells RemoveGeoLocations to delete every location for the
			// document, whatever its source.
			removeAllList.Add(LocationSource.None);
			RemoveGeoLocations(session, document, removeAllList);
		}

		private static void OnNewDocument(Session session, Document document)
		{
			GeocodeDocument(session, document);
		}

		private static void RemoveGeoLocations(Session session, Document document, IEnumerable<LocationSource> sourceList)
		{
			// if only one create operation assume that this means remove all
			if ((sourceList.Count() == 1) && (sourceList.First() == LocationSource.None))
			{
				// This is the delete-all path, used for purges.
				GeoLocation.RemoveGeoLocationsbyDocId(session.DataSourceName, document.ID);
			}
			else
			{
				foreach (LocationSource source in sourceList)
				{
					GeoLocation.RemoveGeoLocationsbyDocIdAndSource(session.DataSourceName, document.ID, source);
				}
			}
			TraceLogWriter.Write(_coordinatesRemovedMsg, document.ID);
		}

		private static void GeocodeDocument(Session session, Document document)
		{
			// only geocode when configured (at the document type level)
			if (CanUseGeocoderRuntime(session))
			{
				KeywordTypeList geoKeywordTypeList = document.DocumentType.GeoLocationKeywordTypes;

				if ((geoKeywordTypeList != null) && geoKeywordTypeList.Count > 0)
				{
					// get the address value(s) from the document's keywords.
					var geoKeywordsFound = GeoUtility.GetGeoSingleInstanceAddressForDocument(document);

					// Geocoding runs when at least one address keyword value is found. The
					// equality test only adds the case where both counts are zero, which the outer
					// check already rules out.
					if (geoKeywordTypeList.Count == geoKeywordsFound.Count || geoKeywordsFound.Count > 0)
					{
						// use the geocoders to get the geolocation coordinates
						var geocodeResult = GeoUtility.GeocodeDocument(document, null, null, string.Empty);

						if (geocodeResult.TaskChecks[GeoUtility.GeocodeCheck.Coordinates])
						{
							TraceLogWriter.Write(_coordinatesSuccess, document.ID);
						}
						else  // task not successful
						{
							TraceLogWriter.Write(_coordinatesFailedMsg, document.ID);
						}
					}
					else  // not geocoding
					{
						TraceLogWriter.Write(_coordinatesIgnored, document.ID);
					}
				}
				else  // no geolocation keyword types configured
				{
					TraceLogWriter.Write(_coordinatesDocumentTypeIgnored, document.DocumentType.ID);
				}
			}
		}

		/// <summary>
		/// Determines whether this server can use the geocoder runtime.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <returns></returns>
		private static bool CanUseGeocoderRuntime(Session session)
		{
			// The licence and runtime result is cached for the process lifetime in a static field.
			// A failed check, or an exception, stays false until restart, and there is no locking
			// around the first evaluation.
			if (_CanUseGeocoderRuntime.HasValue == false)
			{
				try
				{
					bool isLicensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.IntegrationForESRI);
					if (isLicensed == false)
					{
						ErrorViewerWriter.WriteMessage("ProductType IntegrationForESRI not licensed. Runtime cannot be used.");
						_CanUseGeocoderRuntime = false;
					}
					else
					{
						_CanUseGeocoderRuntime = GeocoderServiceProviderFactory.TryInitializeRuntime(session);
					}
				}
				catch (Exception ex)
				{
					ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
					_CanUseGeocoderRuntime = false;
				}
			}
			return _CanUseGeocoderRuntime.Value;
		}

		private static GlobalConfig GetGlobalConfig(Session session)
		{
			// Loaded once per process using the first caller's session, so later changes to the
			// configuration are not picked up until restart.
			if (_globalConfig == null)
			{
				_globalConfig = Meldanix.Core.GIS.Data.GisGlobalConfig.GetOrGenerateDefaultConfig(session, "").ConvertCommon(session, "");
			}
			return _globalConfig;
		}

		public DocumentEventHandler GetDocumentEventHandler()
		{
			return new DocumentEventHandler(DocumentEventHandler);
		}
	}

}
