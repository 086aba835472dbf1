/*
 * Removes a document's remote video when the document is purged, acting only on PurgeDocument
 * events. Deletion happens only if the data source is licensed for the media product, the document
 * type's media provider is this vendor, and the media item for the latest revision exists with
 * status Encoded or DoNotPublish. In that case the provider key and library stored for the
 * document are looked up, and TwistageAsync.Delete is called with the item's external media ID.
 */
using Meldanix.Core.Media.Data;
using Meldanix.Diagnostics;
using Meldanix.Logging;

namespace Meldanix.Core.Media.Twistage
{
    internal class TwistageDocumentListener : IDocumentListener
    {
		public DocumentEventHandler GetDocumentEventHandler()
		{
			// Hands the event manager a delegate bound to the static handler below.
			return new DocumentEventHandler(DocumentEventHandler);
		}

		public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
			if (eventType == EventManager.DocumentEventType.PurgeDocument)
			{
				//Check License
				Meldanix.Core.License.ILicenseManager licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
				if (licenseManager.IsProductLicensed(session, ServerProductCode.Media))
				{
					//Check if Twistage
					MediaProvider mediaProvider = MediaProvider.GetMediaProviderForDocType(session, document.DocumentTypeID);
					if (mediaProvider.IsVendorTwistage)
					{
						MediaItem mediaItem = MediaItem.GetMediaItemFromDocID(session.DataSourceName, document.ID, document.LatestRevisionID);
						if (mediaItem != null)
						{
							if (mediaItem.Status == Meldanix.Common.Core.Media.MediaStatus.Encoded || mediaItem.Status == Meldanix.Common.Core.Media.MediaStatus.DoNotPublish)
							{
								IMediaProviderDataAccess _mediaProviderDataAccess = MediaProviderDataAccessRegistry.Instance.GetService().Create(session);
								string key = string.Empty;
								string providerUserName = string.Empty;
								string libraryName = string.Empty;
								_mediaProviderDataAccess.GetLicenseKeyAndLibraryByDocID(session.DataSourceName, document.ID, out providerUserName, out key, out libraryName);

								TwistageAsync twistage = new TwistageAsync();
								twistage.Delete(libraryName, key, mediaItem.ExternalMediaID);
							}
						}
					}
				}
			}
		}

    }
}
