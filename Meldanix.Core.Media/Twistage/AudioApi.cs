using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;


namespace Meldanix.Core.Media.Twistage
{
    /// <summary>
    /// Allows creation and manipulation of audio assets.
    /// </summary>
    public class AudioApi : MediaApi
    {
        public delegate bool TrackSearchPageAction(TrackSearchPage page);
        public delegate bool TrackSearchTrackAction(TrackInfo trackInfo);

        /// <summary>
        /// Empty by default. Every "current track" overload reads this field, so it must be set
        /// before they are used.
        /// </summary>
        public string audioId = "";
        public AudioApi() : base() { }
        public AudioApi(string vi) { audioId = vi; }
        /// <summary>
        /// Credentials are set, but no track is selected.
        /// </summary>
        public AudioApi(string bu, string ci, string lk) : base(bu, ci, lk) { this.audioId = ""; }
        public AudioApi(string bu, string ci, string lk, string vi) : base(bu, ci, lk) { audioId = vi; }

        #region MetaData

        /// <summary>
        /// Retrieves track metadata
        /// 
        /// Gets information about the audio track from Twistage service.
        /// 
        /// Performs a GET of /tracks/{audio_id}/metadata
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getTrackMetadata(string format)
        {
            // Null args means no extra query parameters are sent.
            return GetMetadata("track", this.audioId, format, null);
        }

        #endregion

        #region Media Creation

        /// <summary>
        /// Upload audio.
        /// 
        /// Performs a POST to upload one or more tracks.
        /// </summary>
        /// <param name="audioPath">File path to the file to upload.</param>
        /// <param name="audioTitle">Title of the track to set at upload time</param>
        /// <param name="contributor">Indicator for which contributor initiated this action.  Required if using contributor login..</param>
        /// <param name="library">Name or ID of library where the audio will be uploaded. Optional. Defaults to default library</param>
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// 	
        /// 	One extra possible parameter in this class's private upload function is:
        /// 	
        /// 	testmode
        /// 	          Working-copy mode "off" by default.  When testmode is on (set to "draft"), 
        /// 	          the Twistage ‘Working Copy’ will be updated without affecting live asset URLs.
        /// 	          ‘Working Copy’ is an overlay in the Twistage system that can be previewed.
        /// </param>
        /// <returns>The track ID from the Twistage service or "0" if no track ID was sent</returns>
        public string uploadTrack(string audioPath, string audioTitle, string contributor, string library, System.Collections.Hashtable args)
        {
            // Passes a default cancellation token, so an upload started here cannot be cancelled.
            // The last argument is left null.
            return this.UploadMedia(audioPath, audioTitle, contributor, library, args, default(System.Threading.CancellationToken), null);
        }

        /// <summary>
        /// Imports tracks.
        /// 
        /// Performs a POST of the UTF-8 content to /contributor/{contributor}/tracks.
        /// </summary>
        /// <param name="contributor">The contributor ID or username for the posting group</param>
        /// <param name="library">Library name or ID for the destination library within the Twistage service</param>
        /// <param name="entries">A Hashtable containing Hashtables representing track attributes.  This data will be used to
        /// create MRSS XML, since the Twistage service uploads track content (and track attributes) as XML.  For more timely
        /// results users may want to consider the importTracksFromFile function with a file path that the Twistage service can
        /// access.</param>
        /// <returns></returns>
        public string importTracksFromEntries(string contributor, string library, System.Collections.Hashtable entries)
        {
            // The nested entries are turned into import XML first; no extra query parameters are
            // passed.
            return this.importTracksFromXMLString(CreateMediaImportXMLFromHash(entries), contributor, library, null);
        }

        /// <summary>
        /// Imports tracks.
        /// 
        /// Performs a POST of the UTF-8 content to /contributor/{contributor}/tracks.
        /// </summary>
        /// <param name="xml">String containing valid Media XML to import</param>
        /// <param name="contributor">The contributor ID or username for the posting group</param>
        /// <param name="library">Library name or ID for the destination library within the Twistage service</param>
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// </param>
        /// <returns></returns>
        public string importTracksFromXMLString(string xml, string contributor, string library, System.Collections.Hashtable args)
        {
            return this.ImportMediaFromXML("track", xml, contributor, library, args);
        }

        /// <summary>
        /// Imports tracks.
        /// 
        /// Performs a POST of the UTF-8 content to /contributor/{contributor}/tracks. This function passes a file pointing to a local XML file, which may be 
        /// sent to the Twistage service. The Twistage service will import tracks as described in the XML file.  For more information about the XML format, see:
        /// http://developer.twistage.com/apidoc/guides/uploading_xml.txt, and http://developer.twistage.com/apidoc/guides/atd_to_twistage.txt
        /// </summary>
        /// <param name="filePath">String pointing to the file to upload or points to URL of the file.</param>
        /// <param name="contributor">The contributor ID or username for the posting group</param>
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// </param>
        /// <returns></returns>
        public string importTracksFromXMLFile(string filePath, string contributor, string library, System.Collections.Hashtable args)
        {
            // The whole file is read into a string before sending, then follows the same path as
            // importing from an XML string.
            string xmlString = ReadFromTextFile(filePath);
            return this.ImportMediaFromXML("track", xmlString, contributor, library, args);
        }

        /// <summary>
        /// Create a new asset on this track.
        /// 
        /// Performs a POST of XML to /tracks/{audio_id}/assets.
        /// </summary>
        /// <param name="_audioId">The audio ID to add an asset to.</param>
        /// <param name="entries">A Hashtable containing Hashtables representing assets to add.</param>
        /// <returns></returns>
        public string createTrackAssetFromEntries(string _audioId, System.Collections.Hashtable entries)
        {
            // Uses the ID passed in, not the current track field.
            return this.CreateMediaAssetFromEntries("track", _audioId, entries);
        }

        /// <summary>
        /// Create a new asset on this track.
        /// 
        /// Performs a POST of XML to /tracks/{audio_id}/assets.
        /// </summary>
        /// <param name="entries">A Hashtable containing Hashtables representing assets to add.</param>
        /// <returns></returns>
        public string createTrackAssetFromEntries(System.Collections.Hashtable entries)
        {
            return createTrackAssetFromEntries(this.audioId, entries);
        }

        /// <summary>
        /// Create new assets on this track.
        /// 
        /// Performs a POST of XML to /tracks/{audio_id}/assets.
        /// </summary>
        /// <param name="xml">String containing XML used to create or update asset(s).</param>
        /// <param name="args">Hashtable containing additional Twistage API parameters.</param>
        /// <returns></returns>
        public string createTrackAssetFromXMLString(string xml, System.Collections.Hashtable args)
        {
            return this.CreateMediaAssetFromXML("track", this.audioId, xml, args);
        }

        /// <summary>
        /// Create new assets on this track.
        /// 
        /// Performs a POST of XML to /tracks/{audio_id}/assets.  The Twistage service will create track assets as described in the XML file.
        /// For more information about the XML format, see:
        /// http://developer.twistage.com/apidoc/guides/uploading_xml.txt,
        /// and http://developer.twistage.com/apidoc/guides/atd_to_twistage.txt
        /// </summary>
        /// <param name="filePath">File or URL to the file containing XML used to create or update asset(s).</param>
        /// <param name="args">Hashtable containing additional Twistage API parameters.</param>
        /// <returns></returns>
        public string createTrackAssetFromXMLFile(string filePath, System.Collections.Hashtable args)
        {
            string xmlString = ReadFromTextFile(filePath);
            return this.CreateMediaAssetFromXML("track", this.audioId, xmlString, args);
        }

        #endregion

        #region Media Manipulation

        /// <summary>
        /// Deletes the specified track.
        /// </summary>
        /// <param name="audioid">The id of the track to delete.</param>
        public string deleteTrack(string audioid)
        {
            // Deletes the given ID, with no local check that it is non-empty.
            return this.DeleteMedia("track", audioid);
        }

        /// <summary>
        /// Deletes the current track.
        /// </summary>
        public string deleteTrack()
        {
            // With no current track, returns an empty string and sends no request.
            if (!String.IsNullOrEmpty(this.audioId))
                return this.DeleteMedia("track", this.audioId);
            else
                return "";
        }

        #endregion // Media Manipulation

        #region Encode Source Media

        /// <summary>
        /// Downloads the specified track's source asset.
        /// 
        /// Performs a GET from //tracks/{audioId}/assets/original-player-v1/download.{ext}.  
        /// </summary>
        /// <param name="audioid">The id of the track.</param>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download.{ext}.  
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.{ext}.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrackSourceAsset(string audioid, string destFolder, bool downloadAsPlay)
        {
            // The source format constant is passed as the extension, with no specific asset ID.
            return this.downloadTrack(audioid, destFolder, null, MediaApi.SOURCE_VIDEO_FORMAT, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the current track's source asset.
        /// 
        /// Performs a GET from //tracks/{audioId}/assets/original-player-v1/download.  
        /// </summary>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download.  
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrackSourceAsset(string destFolder, bool downloadAsPlay)
        {
            return this.downloadTrack(this.audioId, destFolder, null, MediaApi.SOURCE_VIDEO_FORMAT, downloadAsPlay);
        }

        #endregion

        #region Asset (Version) Manipulation

        /// <summary>
        /// Downloads the specified track.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="audioid">The id of the track.</param>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download,
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrack(string audioid, string destFolder, bool downloadAsPlay)
        {
            // Null asset ID and null extension are both left for DownloadMedia to resolve.
            return this.downloadTrack(audioid, destFolder, null, null, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the current track.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download,
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrack(string destFolder, bool downloadAsPlay)
        {
            return this.downloadTrack(this.audioId, destFolder, null, null, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the specified track.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="audioid">The id of the track.</param>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="assetid">The specific asset to download.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download,
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrackAsset(string audioid, string destFolder, string assetid, bool downloadAsPlay)
        {
            return this.downloadTrack(audioid, destFolder, assetid, null, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the current track.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="assetid">The specific asset to download.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/original-player-v1/download,
        ///                              If false, performs GET from //tracks/{audioId}/assets/original-player-v1/download.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrackAsset(string destFolder, string assetid, bool downloadAsPlay)
        {
            return this.downloadTrack(this.audioId, destFolder, assetid, null, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the specified track/assets.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="audioid">The id of the track.</param>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="assetid">The specific asset to download.</param>
        /// <param name="ext">The extension to use when pulling the filename for the track asset.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/{asset_id}/download.{ext},
        ///                              If false, performs GET from //tracks/{audioId}/assets/{asset_id}/download.{ext}.</param>
        /// <returns>Status from the HTTP download attempt.</returns>

        public bool downloadTrack(string audioid, string destFolder, string assetid, string ext, bool downloadAsPlay)
        {
            // Every download overload ends here. The fifth argument is always null from this
            // class.
            return this.DownloadMedia("track", audioid, destFolder, assetid, null, ext, downloadAsPlay);
        }

        /// <summary>
        /// Downloads the current track/assets.
        /// 
        /// Performs a GET to download track asset data to a file.
        /// </summary>
        /// <param name="destFolder">The directory to download the file to.</param>
        /// <param name="assetid">The specific asset to download.</param>
        /// <param name="ext">The extension to use when pulling the filename for the track asset.</param>
        /// <param name="downloadAsPlay">If true, performs GET from //plays/{audioId}/assets/{asset_id}/download.{ext},
        ///                              If false, performs GET from //tracks/{audioId}/assets/{asset_id}/download.{ext}.</param>
        /// <returns>Status from the HTTP download attempt.</returns>
        public bool downloadTrack(string destFolder, string assetid, string ext, bool downloadAsPlay)
        {
            return this.downloadTrack(this.audioId, destFolder, assetid, ext, downloadAsPlay);
        }

        public string getDownloadUrl(string audioid, System.Collections.Hashtable args)
        {
            // The ID is checked non-empty before the URL is built.
            MediaAPIValidation.ValidateStringInput(audioid, "audioid");
            return this.GetDownloadUrl("track", audioid, args);
        }


        /// <summary>
        /// Updates the specified track.
        /// 
        /// Performs a PUT on /tracks/{track_id}.
        /// </summary>			
        /// <param name="audioid">The id of the track to update.</param>
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// 	
        /// 	Some examples of possible params you will see here are:
        /// 	"track[title]"
        /// 	"audio[description]"
        /// 	"track[test]"
        ///	See the PUT /tracks/{track_id} Twistage documentation for more information on updating tracks.
        /// </param>
        public string updateTrack(string audioid, System.Collections.Hashtable args)
        {
            return this.UpdateMedia("track", audioid, args);
        }
        
        /// <summary>
        /// Updates the current track.
        /// 
        /// Performs a PUT on /tracks/{track_id}.
        /// </summary>			
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// 	
        /// 	Some examples of possible params you will see here are:
        /// 	"track[title]"
        /// 	"audio[description]"
        /// 	"track[test]"
        ///	See the PUT /tracks/{track_id} Twistage documentation for more information on updating tracks.
        /// </param>
        public string updateTrack(System.Collections.Hashtable args)
        {
            return updateTrack(this.audioId, args);
        }

        /// <summary>
        /// Gets a cover for the current track
        /// </summary>
        /// <returns></returns>
        public string getCoverImage()
        {
            // Width 0 selects the original cover image.
            return getCoverImage(this.audioId, 0);
        }

        /// <summary>
        /// Gets a cover for the indicated track
        /// </summary>
        /// <param name="audioid"></param>
        /// <returns></returns>
        public string getCoverImage(string audioid)
        {
            return getCoverImage(audioid, 0);
        }

        /// <summary>
        /// Gets a cover image for the current track with a max width of width
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public string getCoverImage(int width)
        {
            return getCoverImage(this.audioId, width);
        }

        /// <summary>
        /// Gets a cover for the indicated track with the indicated maximum width
        /// </summary>
        /// <param name="audioid"></param>
        /// <param name="width">A maximum cover width, of zero specifies the original</param>
        /// <returns>A URL pointing to the cover</returns>
        public string getCoverImage(string audioid, int width)
        {
            // Only builds a URL; no request is made. For ID "abc", width 200 gives BaseURL +
            // "/tracks/abc/screenshots/200w.jpg", and width 0 gives
            // ".../screenshots/original.jpg".
            MediaAPIValidation.ValidateStringInput(audioid, "audioid");
            return BaseURL + "/tracks/" + audioid + "/screenshots/" +
                ((width != 0) ? (width.ToString() + "w.jpg") : "original.jpg");
        }

        #endregion // Asset (Version) Manipulation

        #region Search

        /// <summary>
        /// Search for tracks
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public string searchTracks(System.Collections.Hashtable args, string format)
        {
            // An unscoped search needs a company ID, so it is checked before searching.
            MediaAPIValidation.ValidateStringInput(this.CompanyID, "companyId");
            return Search(args, null, "track", format);
        }

        /// <summary>
        /// Search tracks scoped to libraryId if provided
        /// </summary>
        /// <param name="libraryId">Library ID to scope search to</param>
        /// <param name="args"></param>
        /// <param name="format">XML format for results returned</param>
        /// <returns>XML results from the search</returns>
        public string searchTracks(string libraryId, System.Collections.Hashtable args, string format)
        {
            // The library-scoped search requires the library ID; the unscoped overload passes null
            // in its place.
            MediaAPIValidation.ValidateStringInput(libraryId, "libraryId");
            return Search(args, libraryId, "track", format);
        }

        /// <summary>
        /// Search for tracks
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public TrackSearchPage searchTracks(System.Collections.Hashtable args)
        {
            // Requests JSON because the result is deserialised straight into a TrackSearchPage.
            return JsonConvert.DeserializeObject<TrackSearchPage>(searchTracks(args, "json"));
        }

        /// <summary>
        /// Search for tracks, passing each page of results to a user-provided action
        /// </summary>
        /// <param name="args">Dictionary of args to pass to search API call</param>
        /// <param name="processPage">
        ///     The action to execute for each page of search results. If the action returns false, the search will terminate,
        ///     otherwise the search will continue to the next page until the end is reached.
        ///</param>
        public void searchTracksEachPage(System.Collections.Hashtable args, TrackSearchPageAction processPage)
        {
            // Works on a copy so the page key added below never changes the caller's hashtable.
            Hashtable requestParams = new Hashtable(args);

            TrackSearchPage currentPage = null;
            bool processNextPage = true;

            do
            {
                // Hashtable.Add throws on a duplicate key, so the old page number is removed
                // first.
                requestParams.Remove("page");
                // Page 1 first, then the previous page's number plus one.
                requestParams.Add("page", (currentPage == null) ? 1 : currentPage.getPageInfo().getPageNumber() + 1);

                currentPage = searchTracks(requestParams);

                processNextPage = processPage(currentPage);

            } while (!currentPage.getPageInfo().getIsLastPage() && processNextPage != false);
        }

        /// <summary>
        /// Search for audio, processing each audio item using the supplied action
        /// </summary>
        /// <param name="args">Dictionary of args to pass to search API call</param>
        /// <param name="processTrack">
        ///     The action to execute for each item in the search results. If the action returns false, the search will terminate,
        ///     otherwise the search will continue to the next item until there are no more items in the results.
        /// </param>
        public void searchTracksEach(System.Collections.Hashtable args, TrackSearchTrackAction processTrack)
        {
            TrackSearchPageAction searchResultProcessAction = delegate(TrackSearchPage page)
            {
                // Returning false stops both the rest of this page and all further pages.
                foreach (var track in page.getTracks())
                {
                    if (!processTrack(track))
                    {
                        return false;
                    }
                }

                return true;
            };

            searchTracksEachPage(args, searchResultProcessAction);
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Gets Delivery Stats for a track
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getDeliveryStatsForTrack(System.Collections.Hashtable args, string format)
        {
            // Reports on the current track field, not on a library.
            return GetDeliveryStats(this.audioId, "track", args, format);
        }

        /// <summary>
        /// USAGE/TRACK/GET
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getDeliveryStats(string libraryId, System.Collections.Hashtable args, string format)
        {
            // The format is checked here before the scoped request is made.
            MediaAPIValidation.ValidateFeedFormat(format);
            return this.GetDeliveryStatsScoped("track", libraryId, null, args, format);
        }
        
        
        /// <summary>
        /// USAGE/TRACK/GET with a tag
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getDeliveryStatsForTag(string libraryId, string tag, System.Collections.Hashtable args, string format)
        {
            // The tag narrows the library-wide delivery stats to tracks carrying that tag.
            return this.GetDeliveryStatsScoped("track", libraryId, tag, args, format);
        }
        
        /// <summary>
        /// USAGE/TRACK/ENCODE
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getIngestStatsForEncode(string libraryId, System.Collections.Hashtable args, string format)
        {
            // Asks for ingest stats of the "encode" return type.
            return getIngestStats(libraryId, "encode", args, format);
        }

        /// <summary>
        /// USAGE/TRACK/SOURCE
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getIngestStatsForSource(string libraryId, System.Collections.Hashtable args, string format)
        {
            // The source return type reuses the source format constant.
            return getIngestStats(libraryId, MediaApi.SOURCE_VIDEO_FORMAT, args, format);
        }

        /// <summary>
        /// USAGE/TRACK/BREAKDOWN
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getIngestStatsForBreakdown(string libraryId, System.Collections.Hashtable args, string format)
        {
            return getIngestStats(libraryId, "breakdown", args, format);
        }

        /// <summary>
        /// Get Ingest stats for a given return type
        /// </summary>
        /// <param name="returnType">"source", "encode", "breakdown"</param>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private string getIngestStats(string libraryId, string returnType, System.Collections.Hashtable args, string format)
        {
            // The format is checked once here for all three ingest variants.
            MediaAPIValidation.ValidateFeedFormat(format);
            return this.GetIngestStatsScoped("track", libraryId, returnType, args, format);
        }

        /// <summary>
        /// USAGE/TRACK/STORAGE
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getStorageStats(string libraryId, System.Collections.Hashtable args, string format)
        {
            return this.GetStorageStats("track", libraryId, args, format);
        }

        #endregion // Reporting

    }
}
