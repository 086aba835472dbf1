using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Meldanix.Controls.Web.Thumbnails;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.ImageCacher
{
	/// <summary>
	/// Caches thumbnails under the system temp folder in ThumbnailHitListCache\&lt;sessionID&gt;.
	/// File names have the form prefix_id_size_revision.
	/// </summary>
	public class ThumbnailCacher : ImageCacher
	{
        /// <summary>
        /// The base constructor first sets ~/temp; that path is then replaced by the system temp
        /// master folder.
        /// </summary>
        private ThumbnailCacher() : base()
        {
            tempDirectoryPath = System.IO.Path.GetTempPath();
            tempDirectoryPath = Path.Combine(tempDirectoryPath, THUMBNAIL_MASTER_SUBDIR);
        }

	    /// <summary>
	    /// Records the session's folder in session state so Clear(session) can remove it later.
	    /// </summary>
	    public ThumbnailCacher(System.Web.SessionState.HttpSessionState session) : this()
	    {
	        tempDirectoryPath = Path.Combine(tempDirectoryPath, session.SessionID);
	        session[SESSION_KEY] = tempDirectoryPath;
	    }

	    /// <summary>
	    /// Builds a throwaway instance only to compute the path of the master folder.
	    /// </summary>
	    public static string MasterTempDir
	    {
	        get
            {
                var tempDir = new ThumbnailCacher();
                return tempDir.tempDirectoryPath;
	        }
	    }

	    public static bool Clear(System.Web.SessionState.HttpSessionState session)
	    {
            string directory = session[SESSION_KEY] as string;
	        return Clear(directory);
	    }

        /// <summary>
        /// *** DO NOT CALL THIS OUT OF WEB CONTROLS CODE ***
        /// </summary>
	    public static bool ClearAll()
        {
            var tempCache = new ThumbnailCacher();
            string directory = tempCache.tempDirectoryPath;
	        return Clear(directory);
	    }

	    /// <summary>
	    /// Refuses to delete any path that does not contain the master folder name, which keeps it
	    /// inside the thumbnail cache. A null directory returns false.
	    /// </summary>
	    private static bool Clear(string directory)
	    {
            bool success = false;
	        try
	        {
                if (directory != null)
                {
                    var info = new DirectoryInfo(directory);
                    if (info.Exists && info.FullName.Contains(THUMBNAIL_MASTER_SUBDIR))
                    {
                        // Deletes the folder recursively, including its files.
                        info.Delete(true);
                        success = true;
                    }
                }
	        }
	        catch (Exception ex)
	        {
	            ErrorViewerWriter.Write(ex);
	        }
            return success;
	    }

        ///<summary>
	    /// determine if an image for the specified id and display type was cached regardless of revision
        ///</summary>
        public bool Contains(long id, DisplaySize displaySize)
        {
	        FileInfo[] testFiles = GetImageFilesForDocument(id, displaySize);
            return testFiles.Length != 0;
        }

	    /// <summary>
	    /// determine if an image for the specified id and display type was cached
	    /// </summary>
	    public bool Contains(long id, long revision, DisplaySize displaySize)
	    {
            string cacheId = GetCacheId(id, revision, displaySize);
            string filePath = GetFilePath(cacheId);

            return File.Exists(filePath);
	    }

        /// <summary>
        /// Caches the Thumbnail.
        /// NOTE:  This will remove any previous revision of the cached thumbnail for the same display size.
        ///</summary>
	    public bool CreateCachedImage(long id, long revision, DisplaySize displaySize, byte[] data)
	    {
	        // Earlier revisions for the same id and size are deleted first, so at most one file
	        // remains per id and size pair.
	        FileInfo[] toDelete = GetImageFilesForDocument(id, displaySize);
	        foreach (FileInfo file in toDelete)
	        {
	            file.Delete();
	        }

            return CreateCachedImage(GetCacheId(id, revision, displaySize), data);
	    }
        
	    /// <summary>
	    /// Given the unique ID of an image, this will retrieve the cached image from the ImageCacher's
	    /// current TempDirPath.
	    /// </summary>
	    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required for 4.9 compat. Required for backwards compatibility even though it's a bad practice.")]
	    public byte[] GetCachedImage(long id, DisplaySize displaySize)
	    {
            // Find the newest version of this file regardless of revision
            FileInfo[] matchingFiles = GetImageFilesForDocument(id, displaySize);

	        // Matching ignores revision; more than one match breaks the one-revision invariant and
	        // throws.
	        if(matchingFiles.Length == 0)
	        {
	            return null;
	        }

	        if(matchingFiles.Length != 1)
	        {
	            throw new ApplicationException("invalid state - multiple cached images stored where zero or one was expected");
	        }

            // Removes the directory and prefix part of the path to recover the cache id that
            // GetCachedImage(string) expects.
            string cacheId = matchingFiles[0].FullName.Replace(FilePathPrefix, string.Empty);
	        return GetCachedImage(cacheId);
	    }

	    public bool TryGetCachedImage(long id, DisplaySize displaySize, out byte[] image)
	    {
	        image = null;
	        // Returns true even when the read fails and image is null.
	        if (Contains(id, displaySize))
	        {
	            image = GetCachedImage(id, displaySize);
	            return true;
	        }
	        return false;
	    }

        ///<summary>
        /// Get the file(s) that match the given id and display type, regardless of revision
        ///</summary>
        private FileInfo[] GetImageFilesForDocument(long id, Thumbnails.DisplaySize displaySize)
        {
            string partialCachedId = GetPartialCacheId(id, displaySize);
            string partialFilePath = GetFilePath(partialCachedId);
            var parentDirectory = new DirectoryInfo(Path.GetDirectoryName(partialFilePath));

            if (!parentDirectory.Exists)
            {
                return new FileInfo[0];
            }

            // The trailing wildcard makes the partial id match every revision. It also matches
            // longer ids that share the same starting characters.
            string searchPattern = Path.GetFileName(partialFilePath) + "*";
            return parentDirectory.GetFiles(searchPattern);
        }

	    ///<summary>
	    /// Builds the unique identifier by which a given thumbnail is stored
	    ///</summary>
	    /// <param name="id">Document id</param>
	    /// <param name="revision">Document revision</param>
	    /// <param name="displaySize">Expect result to match this display size</param>
	    public string GetCacheId(long id, long revision, DisplaySize displaySize)
	    {
	        string partialCacheId = GetPartialCacheId(id, displaySize);
	        // Example: id 42, size Small, revision 3 gives "42_Small_3".
	        return string.Format("{0}_{1}", partialCacheId, revision);
	    }

        ///<summary>
        /// Returns a cache ID without a revision, to find all images cached for an id/display size pair
        /// regardless of revision
        ///</summary>
        public string GetPartialCacheId(long id, DisplaySize displaySize)
        {
            return string.Format("{0}_{1}", id, displaySize);
        }

        private const string THUMBNAIL_MASTER_SUBDIR = "ThumbnailHitListCache";
	    private const string SESSION_KEY = "ThumbnailHitListDirectory";
    }
}
