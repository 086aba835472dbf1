using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldanix.Core.Media.Twistage
{
    /// <summary>
    /// Allows creation search and deletion of albums
    /// </summary>
    public class AlbumApi : MediaApi
    {
        public delegate bool AlbumSearchAlbumAction(AlbumInfo albumInfo);
        public delegate bool AlbumSearchPageAction(AlbumSearchPage page);

        /// <summary>
        /// Empty by default. The overloads without an album ID argument use this field, so it must
        /// be set before calling them.
        /// </summary>
        public string albumId = "";

        public AlbumApi() : base() { }
        /// <summary>
        /// Only sets the album ID; the base class is built by its parameterless constructor.
        /// </summary>
        public AlbumApi(string albumid) { albumId = albumid; }
        public AlbumApi(string bu, string ci, string lk) : base(bu, ci, lk) { }
        public AlbumApi(string bu, string ci, string lk, string ai) : base(bu, ci, lk) { albumId = ai; }

        /// <summary>
        /// Create a new album in the specified library.
        /// </summary>
        /// <param name="libraryid">The ID for the library to create the album within (required)</param>
        /// <param name="title">The name for the album being created (required)</param>
        /// <param name="desc">A written description for the album being created</param>
        /// <param name="username">An optional parameter to specify a unique username related to the contributor (required if username specified)</param>
        /// <returns></returns>
        public string createAlbum(string libraryid, string title, string desc, string username)
        {
            MediaAPIValidation.ValidateStringInput(libraryid, "libraryid");
            MediaAPIValidation.ValidateStringInput(title, "title");
            // Creating an album needs an update signature, not a view signature. The title,
            // username and description are URL-encoded; the library ID is appended as given.
            string signature = AuthorizeForUpdate();
            string url = BaseURL + "/albums.xml?signature=" + signature + "&library_id=" + libraryid +
                "&album[title]=" + UrlEncode(title);
            // Optional parameters are added only when non-empty, so blank values are never sent as
            // empty query parameters.
            if (!string.IsNullOrEmpty(username))
                url += "&username=" + UrlEncode(username);
            if (!string.IsNullOrEmpty(desc))
                url += "&album[description]=" + UrlEncode(desc);
            return HttpClient.Post(url);
        }

        /// <summary>
        /// Delete the current album
        /// </summary>
        public void deleteAlbum()
        {
            deleteAlbum(albumId);
        }

        /// <summary>
        /// Delete the specified album.
        /// </summary>
        /// <param name="albumid">ID for the album to be deleted</param>
        public void deleteAlbum(string albumid)
        {
            MediaAPIValidation.ValidateStringInput(albumid, "albumid");
            string signature = AuthorizeForUpdate();
            // The album ID goes into the path as given, after being checked non-empty.
            string url = BaseURL + "/albums/" + albumid + ".xml?signature=" + signature;
            HttpClient.Delete(url);
        }

        /// <summary>
        /// Retrieve the metadata for the specified album.
        /// </summary>
        /// <param name="albumid">The album ID for the album to get metadata for (required)</param>
        /// <param name="format">The format to read the response in </param>
        /// <param name="args">
        /// 	Hashtable containing additional Twistage API parameters. All information passed in this Hashtable will be expanded
        /// 	into the query string of a Twistage API request and sent to the Twistage Rest API call.  See the API documentation
        /// 	for details on the specific HTTP GET parameters for a given rest service.   This parameter may be null, if you
        /// 	have no additional parameters to send to the Rest API in your call.
        /// </param>
        /// <returns>The Album Metadata</returns>
        public string getAlbumMetadata(string albumid, string format, System.Collections.Hashtable args)
        {
            return GetMetadata("album", albumid, format, args);
        }

        /// <summary>
        /// Gets the album metadata
        /// </summary>
        /// <param name="format">The format to return the metadata in</param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string getAlbumMetadata(string format, System.Collections.Hashtable args)
        {
            return GetMetadata("album", albumId, format, args);
        }

        /// <summary>
        /// Search for albums
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string searchAlbums(System.Collections.Hashtable args, string format)
        {
            MediaAPIValidation.ValidateFeedFormat(format);
            // Searching needs only a view signature.
            string signature = AuthorizeForView();
            string url = BaseURL + "/companies/" + CompanyID + "/albums";
            // The html format is requested with no extension; any other format becomes the
            // extension, e.g. "json" gives ".../albums.json?signature=...".
            if (!string.Equals(format, "html"))
                url += "." + format;
            url += "?signature=" + signature + MakeUrlQueryFromArgs(args);
            return HttpClient.Get(url);
        }
        
        /// <summary>
        /// Search for albums
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public AlbumSearchPage searchAlbums(System.Collections.Hashtable args)
        {
            return JsonConvert.DeserializeObject<AlbumSearchPage>(searchAlbums(args, "json"));
        }
        
        /// <summary>
        /// Search for albums, passing each page of results to a user-provided action
        /// </summary>
        /// <param name="args">Dictionary of args to pass to search API call</param>
        /// <param name="processPage">
        ///     The action to execute for each page of search results. If the action returns false, the search will terminate,
        ///     otherwise the search will continue to the next page until the end is reached.
        ///</param>
        public void searchAlbumsEachPage(System.Collections.Hashtable args, AlbumSearchPageAction processPage)
        {
            // Works on a copy so the page number added below never changes the caller's hashtable.
            Hashtable requestParams = new Hashtable(args);

            AlbumSearchPage currentPage = null;
            bool processNextPage = true;

            do
            {
                // Hashtable.Add throws on an existing key, so the previous page number is removed
                // first.
                requestParams.Remove("page");
                // The first request asks for page 1, and each later one asks for the previous
                // page's number plus one; after page 3 it requests page 4.
                requestParams.Add("page", (currentPage == null) ? 1 : currentPage.getPageInfo().getPageNumber() + 1);

                currentPage = searchAlbums(requestParams);

                // The callback sees every fetched page, including the last one, before the loop
                // decides whether to continue.
                processNextPage = processPage.Invoke(currentPage);

            } while (!currentPage.getPageInfo().getIsLastPage() && processNextPage != false);
        }

        /// <summary>
        /// Search for albums, processing each album using the supplied action
        /// </summary>
        /// <param name="args">Dictionary of args to pass to search API call</param>
        /// <param name="processAlbum">
        ///     The action to execute for each item in the search results. If the action returns false, the search will terminate,
        ///     otherwise the search will continue to the next item until there are no more items in the results.
        /// </param>
        public void searchAlbumsEach(System.Collections.Hashtable args, AlbumSearchAlbumAction processAlbum)
        {
            AlbumSearchPageAction searchResultProcessAction = delegate(AlbumSearchPage page)
            {
                // Returning false here stops both the rest of this page and all further pages.
                foreach (var album in page.getAlbums())
                {
                    if (!processAlbum(album))
                    {
                        return false;
                    }
                }
                
                return true;
            };

            searchAlbumsEachPage(args, searchResultProcessAction);
        }

        /// <summary>
        /// Get delivery stats for the album
        /// </summary>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getDeliveryStats(System.Collections.Hashtable args, string format)
        {
            return this.GetDeliveryStats(albumId, "album", args, format);
        }

        /// <summary>
        /// USAGE/IMAGE/GET
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getDeliveryStatsForDelivery(string libraryId, System.Collections.Hashtable args, string format)
        {
            return this.GetDeliveryStatsScoped("image", libraryId, null, args, format);
        }

        /// <summary>
        /// USAGE/IMAGE/STORAGE
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="args"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string getStorageStats(string libraryId, System.Collections.Hashtable args, string format)
        {
            return this.GetStorageStats("image", libraryId, args, format);
        }
    }

}
