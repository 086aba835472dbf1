/*
 * Asynchronous contract for the Twistage media service. Uploads report progress, completion and
 * errors through callbacks and take a CancellationToken. Downloads, progress queries and library
 * listings take the base URL and license key on every call.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Meldanix.Core.Media.Twistage;

/// <summary>
/// Contract for asynchronous access to the Twistage media service.
/// </summary>
public interface ITwistageAsync
{
    /// <summary>
    /// The completion and error callbacks also receive a temp file path and a deleteTempFile flag.
    /// disposeStream defaults to false when omitted.
    /// </summary>
    void Upload(Stream mediaStream, string fileName, string mediaTitle, string contributorName, string licenseKey, string libraryName, string baseURL, Hashtable customFields, UploadProgressDelegate uploadProgressDelegate, UploadCompleteDelegate uploadCompleteDelegate, UploadErrorDelegate uploadErrorDelegate, CancellationToken token, bool deleteTempFile, bool disposeStream = false);

    /// <summary>
    /// encodingFormat is null when omitted.
    /// </summary>
    Stream Download(string baseURL, string licenseKey, string videoID, string encodingFormat = null);

    int GetMediaProgress(string baseURL, string licenseKey, string videoID);

    List<string> GetLibraries(string baseURL, string licenseKey, string companyID);
}
