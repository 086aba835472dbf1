/*
 * Upload callbacks: completion receives a video ID and error receives error text, both with the
 * temp file path and delete flag; progress receives a percentage.
 */
namespace Meldanix.Core.Media.Twistage;

public delegate void UploadCompleteDelegate(string videoID, string fullTempFilePath, bool deleteTempFile);

public delegate void UploadErrorDelegate(string errorInfo, string fullTempFilePath, bool deleteTempFile);

public delegate void UploadProgressDelegate(double percentUploaded);
