using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Meldanix.Core.Media.Twistage
{
	/// <summary>
	/// Async call for testing Twistage without internet connection (uploading to temp dir as local cache)
    /// Caller must define complete handlers in case it needs to execute
    /// follow up actions.
	/// </summary>
	public class TwistageAsyncTest : ITwistageAsync
	{
        public void Upload(Stream mediaStream, string fileName, string mediaTitle, string contributorName, string licenseKey, string libraryName, string baseURL,
                   Hashtable customFields, UploadProgressDelegate uploadProgressDelegate, UploadCompleteDelegate uploadCompleteDelegate,
                   UploadErrorDelegate uploadErrorDelegate, CancellationToken token, bool deleteTempFile, bool disposeStream = false)
        {
            string videoID;
            // Each upload gets a fresh random name, and that name also serves as its video ID.
            string uniqueTempFile = GetMediaUniqueFileName(licenseKey, out videoID);
            // CreateNewFile throws if the file already exists, so an existing file is never
            // overwritten.
            using (var fileStream = new FileStream(uniqueTempFile, FileMode.CreateNew, FileAccess.Write))
                mediaStream.CopyTo(fileStream);
            if (disposeStream)
                mediaStream.Dispose();            
            // No error delegate is ever called here; an exception from the file copy propagates to
            // the caller.
            if (uploadCompleteDelegate != null)
                uploadCompleteDelegate(videoID, fileName, deleteTempFile);
        }

        public Stream Download(string baseURL, string licenseKey, string videoID, string encodingFormat)
        {
            // Reads the file saved by Upload. The ".mp4" name must match the one built in
            // GetMediaUniqueFileName.
            return new FileStream(Path.Combine(GetMediaTestDirectory(licenseKey), videoID + ".mp4"), FileMode.Open, FileAccess.Read);
        }

        public void Delete(string licenseKey, string videoID)
        {
            // Takes no baseURL, unlike TwistageAsync.Delete.
            File.Delete(Path.Combine(GetMediaTestDirectory(licenseKey), videoID + ".mp4"));
        }

        public int GetMediaProgress(string baseURL, string licenseKey, string videoID)
        {
            // Test uploads are finished at once, so progress is always 100.
            return 100;
        }

        private string GetMediaTestDirectory(string licenseKey)
        {
            // A null or empty key falls back to a shared "testuser" folder under the temp path.
            if (string.IsNullOrEmpty(licenseKey))
                licenseKey = "testuser";
            // Files sit under the temp path in TwistageTest and then one folder per license key,
            // keeping each key's media apart.
            string path = Path.Combine(Path.GetTempPath(), "TwistageTest", licenseKey);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;                        
        }

        /// <summary>
        /// Version of GetUniqueFileName that is safe to use with media.
        /// </summary>
        /// <param name="userKey">License key</param>
        /// <param name="videoID">Returns the unique file name as the videoID</param>
        private string GetMediaUniqueFileName(string userKey, out string videoID)
        {
            string mediaDir = GetMediaTestDirectory(userKey);

            string tempFile;
            do
            {
                // pull the random file name from the system and find a temp file location for it
                videoID = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
                string mediafile = videoID + ".mp4";
                tempFile = Path.Combine(mediaDir, mediafile);
            }
            while (File.Exists(tempFile));
            return tempFile;
        }

        public List<string> GetLibraries(string baseURL, string licenseKey, string companyID)
        {
            // dummy return, no test key exists for this
            List<string> libraryNames = new List<string>();
            libraryNames.Add("test");
            return libraryNames;
        }             
    }
}
