/*
 * Downloads a REST resource into memory or into a staged file under a network location, and
 * returns an ExternalResource describing the result. DownloadContentFromRESTResource first sends a
 * HEAD request. When the reported length exceeds FileChunkSizeInBytes and the server advertises
 * byte ranges, downloadContentByRange fetches the body as ranged GETs appended to the staged file;
 * otherwise streamContentFromMemoryToStagingLocation does one GET. Both paths finish in
 * populateExternalResource, which decides from the collected stream whether the staged file is
 * kept. Any exception deletes the staged file, is logged and rethrown.
 */
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

namespace Meldanix.Integrations.Messaging.Transport
{
	/// <summary>
	/// Http download transport object.
	/// </summary>
	public class RESTHttpDownloadClient : RESTHttpClient
	{
		private const string AcceptRangesHeader = "Accept-Ranges";
		/// <summary>
		/// Bytes per chunk, and the size threshold above which content goes to a staged file
		/// instead of memory.
		/// </summary>
		private const long DefaultChunkSize = 1024000;
		private const int DefaultRetryInterval = 1;

		private long _fileChunkSizeInBytes;
		private int _retryIntervalInSeconds;

		/// <summary>
		/// Transport client to download external resource.
		/// </summary>
		public RESTHttpDownloadClient()
		{
		}

		/// <summary>
		/// This property identifies the chunk size of the file to download. The default value is 1024000 bytes.
		/// </summary>
		public long FileChunkSizeInBytes
		{
			get
			{
				// Zero or negative values are replaced on read and stored, so setting 0 or -5
				// makes the getter return 1024000.
				if (_fileChunkSizeInBytes <= 0)
				{
					_fileChunkSizeInBytes = DefaultChunkSize; //Default chunk size of 1024000 bytes 
				}
				return _fileChunkSizeInBytes;
			}
			set
			{
				_fileChunkSizeInBytes = value;
			}
		}
		/// <summary>
		/// This property identifies the duration between two retries for external resource. The default value is 1 second. 
		/// </summary>
		public int RetryIntervalInSeconds
		{
			get
			{
				// Same rule as the chunk size: a stored value of 0 or less reads back as 1 second.
				if (_retryIntervalInSeconds <= 0)
				{
					_retryIntervalInSeconds = DefaultRetryInterval; //Default Retry interval is 1 second. 
				}
				return _retryIntervalInSeconds;
			}
			set { _retryIntervalInSeconds = value; }
		}

		/// <summary>
		/// Executes the HTTP GET call to download the resource
		/// </summary>
		/// <param name="requestUri"></param>
		/// <param name="headers"></param>
		/// <param name="networkLocation"></param>
		/// <param name="authenticationResponse"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public ExternalResource DownloadContentFromRESTResource(string requestUri, IDictionary<string, string> headers, string networkLocation, AuthenticationResponse authenticationResponse)
		{
			if (string.IsNullOrEmpty(requestUri))
			{
				throw new Exception("Request URI cannot be empty.");
			}
			if (string.IsNullOrEmpty(networkLocation))
			{
				throw new Exception("Network Location cannot be empty.");
			}
			// A fresh GUID per call keeps concurrent downloads in the same location from sharing a
			// file; the file itself is only created on the larger-than-chunk paths.
			string stagedFileName = networkLocation + "\\" + Guid.NewGuid().ToString();
			var externalResource = new ExternalResource();

			try
			{
				bool downloadChunk = false;
				using (var httpClientHandler = new HttpClientHandler())
				{
					using (var httpClient = new HttpClient(httpClientHandler))
					{
						// With cookie handling on the handler turned off, a caller-supplied Cookie
						// header is sent as given rather than managed by the handler.
						if (headers.ContainsKey(Cookie))
						{
							httpClientHandler.UseCookies = false;
						}
						if (TimeoutInSeconds > 0)
						{
							httpClient.Timeout = TimeSpan.FromSeconds(TimeoutInSeconds);
						}

						//Check Content-Length for the resource.
						var httpRequestMessage = createHttpRequest(HttpMethod.Head.ToString(),
							authenticationResponse, requestUri, headers, null);
						// The HEAD call only probes size and range support; if it fails,
						// contentLength stays 0 and the single GET path is used.
						var response = httpClient.SendAsync(httpRequestMessage).Result;
						long? contentLength = 0;

						if (response.IsSuccessStatusCode)
						{
							//Check Content-Length
							contentLength = response.Content.Headers.ContentLength;
							// A missing Content-Length makes this lifted comparison false, so such
							// resources never take the ranged path.
							if (contentLength > FileChunkSizeInBytes && acceptsRange(response))
							{
								downloadChunk = true;
							}
						}
						if (downloadChunk)
						{
							downloadContentByRange(requestUri, httpClient, contentLength, headers, authenticationResponse, stagedFileName, externalResource);
						}
						else
						{
							streamContentFromMemoryToStagingLocation(requestUri, httpClient, stagedFileName, headers, authenticationResponse, externalResource);
						}
					}
				}
			}
			catch (Exception ex)
			{
				cleanupStagedFile(stagedFileName);
				ErrorViewerWriter.Write(ex);
				throw;
			}

			return externalResource;
		}

		/// <summary>
		/// Deletes a staged file if it exists
		/// </summary>
		/// <param name="stagingFileLocation"></param>
		private static void cleanupStagedFile(string stagingFileLocation)
		{
			// Called on failure and when no content was collected, so a missing file is expected
			// and not an error.
			if (File.Exists(stagingFileLocation))
			{
				File.Delete(stagingFileLocation);
			}
		}

		/// <summary>
		/// Check if the file can be downloaded in chunks based on the response headers
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		private static bool acceptsRange(HttpResponseMessage response)
		{
			var acceptsRange = false;
			if (response.Headers.TryGetValues(AcceptRangesHeader, out var values))
			{
				// Only an Accept-Ranges value of exactly "bytes" enables chunking; "none" or an
				// absent header falls back to a single GET.
				if (values.Contains("bytes"))
				{
					acceptsRange = true;
				}
			}
			return acceptsRange;
		}

		/// <summary>
		/// Used when downloadContentByRange hasn't been invoked
		/// </summary>
		/// <param name="requestUri"></param>
		/// <param name="httpClient"></param>
		/// <param name="stagedFileName"></param>
		/// <param name="headers"></param>
		/// <param name="authenticationResponse"></param>
		/// <param name="externalResource"></param>
		private void streamContentFromMemoryToStagingLocation(string requestUri, HttpClient httpClient, string stagedFileName, IDictionary<string, string> headers, AuthenticationResponse authenticationResponse, ExternalResource externalResource)
		{
			string fileName = string.Empty;

			Stream contentStream = null;
			int httpStatusCode = 0;
			string errorMessage = string.Empty;
			var httpRequestMessage = createHttpRequest(HttpMethod.Get.ToString(),
				authenticationResponse, requestUri, headers, null);
			// ResponseHeadersRead returns once headers arrive, so the body is read from the
			// network stream instead of being buffered whole by HttpClient.
			var response = httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead).Result;
			httpStatusCode = (int)response.StatusCode;

			if (response.IsSuccessStatusCode)
			{
				var content = response.Content;
				// get the file name 
				if (!string.IsNullOrEmpty(content.Headers.ContentDisposition?.FileName))
				{
					// Quotes around the disposition file name are stripped, for example
					// "\"report.pdf\"" becomes report.pdf, whose extension is later taken as pdf.
					fileName = content.Headers.ContentDisposition.FileName.Replace("\"", "");
				}
				long contentLength = 0;
				if (content.Headers.ContentLength.HasValue)
				{
					contentLength = content.Headers.ContentLength.Value;
				}
				using (var stream = content.ReadAsStreamAsync().GetAwaiter().GetResult())
				{
					// Bodies larger than one chunk are written to the staged file; smaller ones,
					// or ones without a Content-Length (treated as 0), are kept in a MemoryStream.
					if (contentLength > FileChunkSizeInBytes)
					{
						try
						{
							contentStream = File.Create(stagedFileName);
							long bytesWritten = 0;
							long readLength = contentLength;
							while (bytesWritten < contentLength)
							{
								long lengthToCopy = FileChunkSizeInBytes;
								if (lengthToCopy > readLength)
								{
									lengthToCopy = readLength;
								}
								stream.CopyTo(contentStream, (int)lengthToCopy);
								bytesWritten = bytesWritten + lengthToCopy;
								readLength = readLength - lengthToCopy;
							}
							contentStream.Flush();
						}
						catch
						{
							// A write failure disposes the stream and is rethrown, so the caller
							// can remove the staged file.
							contentStream?.Dispose();
							throw;
						}
					}
					else
					{
						contentStream = new MemoryStream();
						stream.CopyTo(contentStream);
					}
				}
			}
			else
			{
				// On a failed status the response body becomes the error message and contentStream
				// stays null, so populateExternalResource deletes any staged file.
				errorMessage = response.Content?.ReadAsStringAsync().Result;
			}
			populateExternalResource(stagedFileName, externalResource, fileName, contentStream, httpStatusCode, errorMessage, response);
		}

		/// <summary>
		/// Downloads external resource by chunks
		/// </summary>
		/// <param name="requestUri"></param>
		/// <param name="httpClient"></param>
		/// <param name="contentLength"></param>
		/// <param name="headers"></param>
		/// <param name="authenticationResponse"></param>
		/// <param name="stagedFileName"></param>
		/// <param name="externalResource"></param>
		private void downloadContentByRange(string requestUri, HttpClient httpClient, long? contentLength, IDictionary<string, string> headers, AuthenticationResponse authenticationResponse, string stagedFileName, ExternalResource externalResource)
		{
			string fileName = string.Empty;

			Stream contentStream = null;

			int httpStatusCode = 0;
			string errorMessage = string.Empty;
			// The retry counter is not reset per chunk, so one failed send or failed status is
			// retried for the whole download and a second one ends it.
			int retryCount = 0;
			long start = 0;
			long end = 0;
			HttpResponseMessage response = null;
			if (contentLength > FileChunkSizeInBytes)
			{
				contentStream = File.Create(stagedFileName);
				while (start < contentLength)
				{
					// Ranges are inclusive, so with the default chunk and a 2,500,000 byte
					// resource the requests are bytes=0-1023999, 1024000-2047999 and
					// 2048000-3071999, after which start is 3072000 and the loop stops.
					end += FileChunkSizeInBytes;
					string range = string.Format("bytes={0}-{1}", start, end - 1);

					try
					{
						var httpRequestMessage = createHttpRequest(HttpMethod.Get.ToString(),
							authenticationResponse, requestUri, headers, null);
						httpRequestMessage.Headers.Range = RangeHeaderValue.Parse(range);
						response = httpClient.SendAsync(httpRequestMessage).GetAwaiter().GetResult();
						httpStatusCode = (int)response.StatusCode;
					}
					catch (Exception ex)
					{
						ErrorViewerWriter.Write(ex);
						retryCount++;
						if (retryCount <= 1)
						{
							Thread.Sleep(RetryIntervalInSeconds * 1000);
							ErrorViewerWriter.WriteMessage(string.Format("Retrying the GET request with range {0}-{1}", start, end - 1));
							continue;
						}
						else
						{
							contentStream?.Dispose();
							contentStream = null;
							throw;
						}

					}
					// A thrown send is retried from the top of the loop, so response here always
					// holds the response to this iteration's request.
					if (response.IsSuccessStatusCode)
					{
						var content = response?.Content;
						try
						{
							var stream = response != null ? content.ReadAsStreamAsync().GetAwaiter().GetResult() : null;
							// Moving to the end of the staged file makes each successful chunk
							// append after the previous one.
							contentStream.Position = contentStream.Length;
							stream.CopyTo(contentStream);
						}
						catch
						{
							contentStream?.Dispose();
							contentStream = null;
							throw;
						}

						if (string.IsNullOrEmpty(fileName))
						{
							// get the file name 
							if (!string.IsNullOrEmpty(response?.Content.Headers.ContentDisposition?.FileName))
							{
								fileName = response.Content.Headers.ContentDisposition.FileName.Replace("\"", "");
							}
						}
						// start moves forward only after a chunk was written, so a failed status
						// leaves the loop at the same start offset.
						start = end;
					}
					else
					{
						
						retryCount++;
						if (retryCount <= 1)
						{
							Thread.Sleep(RetryIntervalInSeconds * 1000);
							ErrorViewerWriter.WriteMessage(string.Format("Retrying the GET request with range {0}-{1}", start, end - 1));
						}
						else
						{
							// After the second failure the stream is disposed and nulled before
							// the loop exits, so populateExternalResource treats the download as
							// empty and removes the staged file.
							errorMessage = response?.Content.ReadAsStringAsync().Result;
							contentStream?.Dispose();
							contentStream = null;
							break;
						}
					}
				}
				contentStream?.Flush();
			}
			else
			{
				// Content of at most one chunk is fetched with a single GET into memory, with no
				// range header and no retry.
				var httpRequestMessage = createHttpRequest(HttpMethod.Get.ToString(), 
					authenticationResponse, requestUri, headers, null);
				response = httpClient.SendAsync(httpRequestMessage).GetAwaiter().GetResult();
				httpStatusCode = (int)response.StatusCode;
				if (response.IsSuccessStatusCode)
				{
					var content = response?.Content;
					var stream = response != null ? content.ReadAsStreamAsync().GetAwaiter().GetResult() : null;
					contentStream = new MemoryStream();
					stream.CopyTo(contentStream);
					if (!string.IsNullOrEmpty(response?.Content.Headers.ContentDisposition?.FileName))
					{
						fileName = response.Content.Headers.ContentDisposition.FileName.Replace("\"", "");
					}
				}
				else
				{
					errorMessage = response.Content?.ReadAsStringAsync().Result;
				}
			}
			populateExternalResource(stagedFileName, externalResource, fileName, contentStream, httpStatusCode, errorMessage, response);
		}

		/// <summary>
		/// Populate the external resource representation
		/// </summary>
		/// <param name="stagedFileName"></param>
		/// <param name="externalResource"></param>
		/// <param name="fileName"></param>
		/// <param name="contentStream"></param>
		/// <param name="httpStatusCode"></param>
		/// <param name="errorMessage"></param>
		/// <param name="response"></param>
		private static void populateExternalResource(string stagedFileName, ExternalResource externalResource, string fileName, Stream contentStream, int httpStatusCode, string errorMessage, HttpResponseMessage response)
		{
			// A null stream makes this comparison false, so failed or empty downloads leave
			// ResourceStream unset and the staged file is deleted.
			if (contentStream?.Length > 0)
			{
				externalResource.ResourceStream = contentStream;
				// The stream was just written to its end; rewinding lets the consumer read it from
				// the first byte.
				externalResource.ResourceStream.Position = 0;
			}
			else
			{
				cleanupStagedFile(stagedFileName);
			}
			if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(Path.GetExtension(fileName)))
			{
				externalResource.FileExtension = Path.GetExtension(fileName).Replace(".", "");
			}
			// Only downloads kept in a staged file reach this branch, since smaller content lives
			// in memory and empty results had their file deleted above.
			if (File.Exists(stagedFileName))
			{
				externalResource.StagedFileLocation = stagedFileName;
			}
			if (response != null)
			{
				// The headers come from the last response received, which on the ranged path is
				// the final chunk's response.
				externalResource.ResponseContentHeaders = response.Content.Headers;
				externalResource.ResponseHeaders = response.Headers;
			}
			externalResource.HttpStatusCode = httpStatusCode;
			externalResource.ErrorMessage = errorMessage;
		}
	}
}
