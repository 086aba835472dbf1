/*
 * Runs uploads in the background and reports their outcome only through the caller's complete and
 * error delegates. Download, delete, progress and library queries call TwistageAPI directly and
 * block. Upload hands the work to PerformUploadAsync, which runs UploadAsync on a thread-pool
 * task; Upload does not wait for that task, so it returns before the upload finishes. Each call
 * builds its own TwistageAPI from the URL and key it is given, so instances hold no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Threading;
using System.Threading.Tasks;


namespace Meldanix.Core.Media.Twistage
{
	/// <summary>
	/// Async calls wrapper
    /// Caller must define complete handlers in case it needs to execute
    /// follow up actions.
    /// NOTE: Delete and Download remain synchronous and blocking
	/// </summary>
	public class TwistageAsync : ITwistageAsync
	{
        public void Upload(Stream mediaStream, string fileName, string mediaTitle, string contributorName, string licenseKey, string libraryName, string baseURL,
                           Hashtable customFields, UploadProgressDelegate uploadProgressDelegate, UploadCompleteDelegate uploadCompleteDelegate, 
                           UploadErrorDelegate uploadErrorDelegate, CancellationToken token, bool deleteTempFile, bool disposeStream = false)
        {
            // The returned task is not awaited here, so results arrive through the delegates, and
            // an exception rethrown by UploadAsync ends up on that task rather than in this
            // caller.
            PerformUploadAsync(mediaStream, fileName, mediaTitle, contributorName, licenseKey, libraryName, baseURL, customFields,
                                uploadProgressDelegate, uploadCompleteDelegate, uploadErrorDelegate, token, deleteTempFile, disposeStream);
        }

        private async Task<string> PerformUploadAsync(Stream mediaStream, string fileName, string mediaTitle, string contributorName, string licenseKey, string libraryName, 
                                            string baseURL, Hashtable customFields, UploadProgressDelegate uploadProgressDelegate, 
                                            UploadCompleteDelegate uploadCompleteDelegate, UploadErrorDelegate uploadErrorDelegate, CancellationToken token, bool deleteTempFile, bool disposeStream)
        {
            // Task.Run moves the blocking upload off the calling thread; awaiting it passes
            // through the media ID or the exception.
            return await Task.Run(() => UploadAsync(mediaStream, fileName, mediaTitle, contributorName, licenseKey, libraryName, baseURL, customFields,
                                        uploadProgressDelegate, uploadCompleteDelegate, uploadErrorDelegate, token, deleteTempFile, disposeStream));            
        }

        private string UploadAsync(Stream mediaStream, string fileName, string mediaTitle, string contributorName, string licenseKey, string libraryName,
                                            string baseURL, Hashtable customFields, UploadProgressDelegate uploadProgressDelegate,
                                            UploadCompleteDelegate uploadCompleteDelegate, UploadErrorDelegate uploadErrorDelegate, CancellationToken token, bool deleteTempFile, bool disposeStream)
        {
            TwistageAPI twistageAPI = new TwistageAPI(baseURL, licenseKey);
            string mediaID = null;
            string err = string.Empty;
            try
            {
                mediaID = twistageAPI.Upload(mediaStream, fileName, mediaTitle, contributorName, libraryName, customFields, token);            
            }
            catch (Exception error)
            {
                // With an error delegate, the message is kept and reported below; without one, the
                // stream is disposed if requested and the exception is rethrown.
                if (uploadErrorDelegate != null)
                    err = error.Message;
                else
                {
                    if (disposeStream)
                        mediaStream.Dispose();
                    throw;
                }
            }

            // Disposal happens after the upload returns and before any delegate runs, so delegates
            // must not read the stream when disposeStream is true.
            if (disposeStream)
                mediaStream.Dispose();
                        
            // An empty or null ID counts as failure even without an exception; for example, an
            // upload returning "" gives the error delegate the fixed invalid-ID message.
            if (!string.IsNullOrEmpty(mediaID))
            {
                if (uploadCompleteDelegate != null)
                    uploadCompleteDelegate(mediaID, fileName, deleteTempFile);
            }
            else
            {
                if (string.IsNullOrEmpty(err))
                    err = "An error occurred during upload because of invalid Video ID";
                if (uploadErrorDelegate != null)
                    uploadErrorDelegate(err, fileName, deleteTempFile);
            }
            return mediaID;
        }

        public Stream Download(string baseURL, string licenseKey, string videoID, string encodingFormat)
        {
            TwistageAPI twistageAPI = new TwistageAPI(baseURL, licenseKey);

            return twistageAPI.Download(videoID);
        }

        public void Delete(string baseURL, string licenseKey, string videoID)
        {
            TwistageAPI twistageAPI = new TwistageAPI(baseURL, licenseKey);

            twistageAPI.Delete(videoID);
        }

        public int GetMediaProgress(string baseURL, string licenseKey, string videoID)
        {
            TwistageAPI twistageAPI = new TwistageAPI(baseURL, licenseKey);
            XmlDocument metadataXml = twistageAPI.GetMetadataXML(videoID);
            // Reads the progress element under the root video element. If that element is missing,
            // SelectSingleNode returns null and the call throws, and non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            return Convert.ToInt32(metadataXml.SelectSingleNode("video/progress").InnerText);
        }

        public List<string> GetLibraries(string baseURL, string licenseKey, string companyID)
        {
            // Key varies based on what the user has access to. So we need a companyID and the key to
            // get a list of all the libraries the key has access to.

            TwistageAPI twistageAPI = new TwistageAPI(baseURL, licenseKey);
            XmlDocument libraryXML = twistageAPI.GetLibraries(companyID);
            List<string> libraryNames = new List<string>();
            // Names are collected in document order; a response with no matching nodes yields an
            // empty list.
            foreach (XmlNode name in libraryXML.SelectNodes("libraries/library/name"))
            {
                libraryNames.Add(name.InnerText);
            }
            return libraryNames;
        }
    }
}
