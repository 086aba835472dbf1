/*
 * Adds playlist operations on top of MediaApi. Metadata is read without a signature, while create,
 * delete and update each fetch a fresh update signature from the base class first. Query options
 * travel through MakeUrlQueryFromArgs.
 */
using System;
using System.Collections;

namespace Meldanix.Core.Media.Twistage
{
    public class PlaylistApi : MediaApi
    {
        public string playlistId = "";

        public PlaylistApi(string bu, string ci, string lk) : base(bu, ci, lk)
        {
        }

        public PlaylistApi(string bu, string ci, string lk, string pi) : base(bu, ci, lk)
        {
            playlistId = pi;
        }

        /// <summary>
        /// Only the exact lower-case formats rss and json are served; anything else returns null
        /// without a request.
        /// </summary>
        public string getPlaylistMetadata(string playlistid, string format, Hashtable args, bool usingOptions)
        {
            if (format != "rss" && format != "json")
                return null;
            var fullUrl = BaseURL + "/playlists/" + playlistid + "." + format + ((args != null) ? ("?" + MakeUrlQueryFromArgs(args)) : "");
            return HttpClient.Get(fullUrl);
        }


        public string createPlaylist(string title, string mediaType, Hashtable args)
        {
            String auth = AuthorizeForUpdate();
            MediaAPIValidation.ValidateStringInput(mediaType, "mediaType");

            // args must be non-null. The title is replaced, but Add throws if the media type key
            // is already present.
            ReplaceValue(args, "playlist[title]", title);
            args.Add("playlist[media_type]", mediaType);

            return HttpClient.Post(BaseURL + "/companies/" + CompanyID + "/playlists?signature=" + auth + MakeUrlQueryFromArgs(args));
        }

        /// <summary>
        /// The parameter, not the playlistId field, names the playlist that is removed.
        /// </summary>
        public void deletePlaylist
        (String playlistId)
        {
            String auth = AuthorizeForUpdate();
            MediaAPIValidation.ValidateStringInput(playlistId, "playlistId");
            HttpClient.Delete(BaseURL + "/playlists/" + playlistId + "?signature=" + auth);
            return;
        }

        /// <summary>
        /// The parameter, not the field, picks the playlist, and args becomes the query after the
        /// signature.
        /// </summary>
        public void updatePlaylist(String playlistId, Hashtable args)
        {
            String auth = AuthorizeForUpdate();
            MediaAPIValidation.ValidateStringInput(playlistId, "playlistId");
            HttpClient.Put(BaseURL + "/playlists/" + playlistId + "?signature=" + auth + MakeUrlQueryFromArgs(args));
            return;

        }
    }


}
