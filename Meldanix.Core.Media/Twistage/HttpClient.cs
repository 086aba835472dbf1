/*
 * Static helpers that send HTTP requests and return or save their results. The verb methods call
 * GetResponse, which builds the request through SendRequest and then reads the whole body as
 * UTF-8. HttpUploadFile streams a multipart form upload. DownloadFile saves a file through a
 * temporary file, and DownloadFileAsStream hands back an open stream. Each public path logs a
 * WebException through TwistageError.WriteMessage and rethrows it as HttpClientException. No state
 * is shared, and every call builds its own request or client.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Linq;
using System.Collections;

namespace Meldanix.Core.Media.Twistage
{
	public class HttpClient
	{
		public HttpClient ()
		{
		}
		
		private static int GetPortFromUrl(string url) {
			int port = 80;
			if (url.StartsWith ("https", StringComparison.OrdinalIgnoreCase))
				port = 443;
			return port;
		}
		
		public static string Get(string url)
		{
			var clientResponse = string.Empty;
			string method = "GET";
			
			return GetResponse(method, url, null, null, GetPortFromUrl(url));
		}
		
		public static string Post(string url)   
		{
	        // Sends a POST with no body: SendRequest sets ContentLength to 0 and skips the body.
	        return Post(url, null, null);
		}
		
		public static string Post(string url, byte[] data, string contentType)   
		{
			var clientResponse = string.Empty;
			string method = "POST";
			
			return GetResponse(method, url, data, contentType, GetPortFromUrl(url));
		}
		
		
	    public static string Delete(string url)
	    {
			var clientResponse = string.Empty;
			string method = "DELETE";     
	        
			return GetResponse(method, url, null, null, GetPortFromUrl(url));
	    }
	    
	    public static string Put(string url)   
	    {
			var clientResponse = string.Empty;
			string method = "PUT";     
	        
			return GetResponse(method, url, null, null, GetPortFromUrl(url));
	    }
	    
	    /// <summary>
	    /// Sends the URL's own bytes as the body for POST; other methods are sent without a body.
	    /// </summary>
	    public static string GetResponse(string method, string url) {		
			// Encoding.ASCII turns any non-ASCII character of the URL into '?' in the body.
			var data = (method == "POST") ? System.Text.UTF8Encoding.ASCII.GetBytes(url) : null;  
			return GetResponse(method, url, data, null, GetPortFromUrl(url));
	    }
	    
	    /// <summary>
	    /// The request, with any POST body, is fully sent by SendRequest before GetResponse is
	    /// called. The response is closed in finally even when reading it throws.
	    /// </summary>
	    public static string GetResponse(string method, string url, byte[] data, string contentType, int serverPort) {		
	    	var clientResponse = string.Empty;
			HttpWebResponse resp = null;
			HttpWebRequest req = SendRequest (method, url, data, contentType, serverPort);
			req.AllowAutoRedirect = false;
			try {								
				resp = (HttpWebResponse)req.GetResponse();
				if (resp != null) {
					var sr = new StreamReader(resp.GetResponseStream(), UTF8Encoding.UTF8);
					clientResponse = sr.ReadToEnd();									
				}
        	}
        	catch(WebException webEx) {				
	            TwistageError.WriteMessage(webEx);
	            // ProtocolError means the server answered with an error status, so webEx.Response
	            // holds the code and description that are copied into the exception. Other
	            // statuses, such as timeouts or connection failures, carry no response, so only
	            // the status name is reported.
	            if (webEx.Status == WebExceptionStatus.ProtocolError) {
	               throw new HttpClientException("HTTP response error. ", (int)((HttpWebResponse) webEx.Response).StatusCode, ((HttpWebResponse) webEx.Response).StatusDescription);  
	            }
	            else {
					throw new HttpClientException("HTTP response error with status: " + webEx.Status.ToString());
	            }
	        }
			catch(InvalidOperationException opEx) {
				throw new HttpClientException("error: The stream is already in use by a previous call. Status: " +  opEx.ToString());  
			}
			catch (HttpClientException hcEx) {
				throw hcEx;
			}
		  	catch (Exception ex) {
				throw new Exception("error occurred while retrieving a token response with a message: ", ex);
			}
			finally {
				if (resp != null)
					resp.Close();
			}
	    	return clientResponse;
	    }
		
		public static HttpWebRequest SendRequest(string method, string url) {
			return SendRequest(method, url, null, null, GetPortFromUrl(url));
		}
		
		/// <summary>
		/// ContentLength is the data length, or 0 for null. Only a POST with non-empty data gets a
		/// body, with "application/x-www-form-urlencoded" when no content type is given. The body
		/// is written and its stream closed here, before the caller asks for the response.
		/// </summary>
		public static HttpWebRequest SendRequest(string method, string url, byte[] data, string contentType, int serverPort) {
			HttpWebRequest req = null;
			var bytes = (data == null) ? 0 : data.Length;			
			try {
				req = (HttpWebRequest) WebRequest.Create(new UriBuilder(url)
				  		{
				    		Port = serverPort,
				  		}.Uri);
				req.Method = method;
				req.ContentLength = bytes;
				if (method == "POST" && data != null && data.Length > 0) {
		            req.ContentType = (string.IsNullOrEmpty(contentType)) ? "application/x-www-form-urlencoded" : contentType;
		            Stream stream = req.GetRequestStream();
		            stream.Write(data, 0, data.Length);
		            stream.Close(); 
		        }		       
			}
            catch(WebException webEx) { 
	            TwistageError.WriteMessage(webEx);	            
	            if (webEx.Status == WebExceptionStatus.ProtocolError) {
	               throw new HttpClientException("HTTP response error. ", (int)((HttpWebResponse) webEx.Response).StatusCode, ((HttpWebResponse) webEx.Response).StatusDescription);  
	            }
	            else {
	               throw new HttpClientException("HTTP response error with status: " + webEx.Status.ToString());
	            }
	        }  
			catch (UriFormatException uriEx) {
				throw new HttpClientException("error: The URI specified in requestUriString is not a valid URI. Status: " + uriEx.ToString());  
			}
			catch (HttpClientException hcEx) {
				throw hcEx;
			}				
		  	catch (Exception ex) {
		  		throw new Exception("error occurred while requesting token with a message: ", ex);
		  	}
			
			return req;
		}
		
	  	/// <summary>
	  	/// The body is one file part, then one part per hashtable entry, then the closing boundary.
	  	/// The total length is computed before anything is written, because write buffering is off
	  	/// and the declared ContentLength must match the streamed bytes.
	  	/// </summary>
	  	public static void HttpUploadFile(string url, string file, string paramName, string contentType, Hashtable hashtable, System.Threading.CancellationToken token, System.IO.Stream fileData = null)
	    {
	        System.IO.Stream fs = null;
	        try {	   
	       		var uri = new Uri(url);  
	            // The boundary comes from the current tick count in hex, so it differs between
	            // calls.
	            var boundary = "----------" + DateTime.Now.Ticks.ToString("x");	        
	            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
	            byte[] trailer = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
	                        
				var sb = new StringBuilder();
		        sb.Append("--");
		        sb.Append(boundary);
		        sb.Append("\r\n");
		        sb.Append("Content-Disposition: form-data; name=\"");
		        // Defaults are "file" for the field name and "application/octet-stream" for the
		        // type. Only the last path segment of file is sent as the filename.
		        sb.Append(string.IsNullOrEmpty(paramName) ? "file" : paramName);
		        sb.Append("\"; filename=\"");
		        sb.Append(Path.GetFileName(file));
		        sb.Append("\"");
		        sb.Append("\r\n");
		        sb.Append("Content-Type: ");
		        sb.Append(string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType);
		        sb.Append("\r\n");
		        sb.Append("\r\n");
	            var formitem = sb.ToString();
	            byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);	            
	            
	            HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(uri);
	            httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
	            httpWebRequest.Method = "POST";
	            // Keep-alive is off, Timeout -1 means no timeout, and HTTP/1.0 is used. With write
	            // buffering off, the file goes straight to the network instead of being held in
	            // memory.
	            httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = -1;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
				httpWebRequest.AllowWriteStreamBuffering = false;                

				// A caller-supplied stream replaces opening file and must support Length. Because
				// fs refers to it, it is still closed by the later CloseFileStream calls.
				if (fileData != null)
					fs = fileData;
				else				
	            	fs = new FileStream(file, FileMode.Open, FileAccess.Read);
				long paramRequestSize = 0;	
				const string param = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
	            // This first pass only measures each parameter with the same format that is
	            // written later, so the counted bytes match the sent bytes.
	            foreach (string key in hashtable.Keys)
	            {	                
			        string paramData = string.Format(param, key, hashtable[key]);             
			        var paramBytes = System.Text.Encoding.UTF8.GetBytes(paramData);
			        paramRequestSize += paramBytes.Length;
	            }	                  
				// Example: a 150-byte header, a 1000-byte file, a 25-character boundary (31-byte
				// separators, 33-byte trailer) and two 50-byte parameters give 150+1000+62+33+100
				// = 1345.
				var totalRequestContentLength = formitembytes.Length + fs.Length + (boundarybytes.Length * hashtable.Count) + trailer.Length + paramRequestSize;
				httpWebRequest.ContentLength = totalRequestContentLength;
   
	            Stream rs = httpWebRequest.GetRequestStream();
	            rs.Write(formitembytes, 0, formitembytes.Length);
	            // The buffer holds at most 4096 bytes. An empty file gives a zero-length buffer,
	            // so Read returns 0 and the loop ends at once.
	            var buffer = new Byte[Math.Min(4096, fs.Length)];
	            int bytesRead = 0;
				// Cancellation is checked after each read; once it is requested, the chunk just
				// read is dropped and copying stops.
				while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0 && !token.IsCancellationRequested ) {
	            	rs.Write(buffer, 0, bytesRead);
	            }
	            
		        // Only a stream this method opened is closed here. Setting fs to null makes the
		        // later CloseFileStream calls skip it.
		        if (fileData == null) {
	            	CloseFileStream(fs);
					fs = null;
				}            

	            // When cancelled, no parameters, trailer or response are sent or read; the request
	            // stream is closed after only part of the declared body.
	            if (!token.IsCancellationRequested) {	            
					//write headers for all the parameters in the request
					foreach (string key in hashtable.Keys)
		            {	                
		                rs.Write(boundarybytes, 0, boundarybytes.Length);
				        string formParams = string.Format(param, key, hashtable[key]);             
				        var formParamBytes = System.Text.Encoding.UTF8.GetBytes(formParams);
				        rs.Write(formParamBytes, 0, formParamBytes.Length);	
		            }			    
		  
	            	rs.Write(trailer, 0, trailer.Length);	                              
	            
		            using (Stream s = httpWebRequest.GetResponse().GetResponseStream()) {	            
			            using (StreamReader sr = new StreamReader(s)) {
			                // The response body is read and discarded. An error status surfaces as
			                // a WebException in the catch below.
			                sr.ReadToEnd();
				            CloseFileStream(fs);	               		   	                      	            
							rs.Close();
				            s.Close();
				            sr.Close();
				        }
				    }
				}
				else {
	            	CloseFileStream(fs);	 	            
					rs.Close();
	            }    
	        }
           	catch(WebException webEx) {
	            TwistageError.WriteMessage(webEx);
	            if (webEx.Status == WebExceptionStatus.ProtocolError) {
	               throw new HttpClientException("HTTP response error. ", (int)((HttpWebResponse) webEx.Response).StatusCode, ((HttpWebResponse) webEx.Response).StatusDescription);  
	            }
	            else {
	               throw new HttpClientException("HTTP response error with status: " + webEx.Status.ToString());
	            }
	        }
			catch (HttpClientException hcEx) {
				throw hcEx;
			}  
		  	catch (Exception ex) {
		  		throw new Exception("Error occurred while sending HTTP requests to upload a file: ", ex);
		  	}
		  	finally {
				// Closes whatever fs still refers to, which is null once the opened file was
				// closed early. Calling Close again on a stream that is already closed has no
				// effect.
				CloseFileStream(fs);
			}     
        }	
        
		
		public static bool DownloadFile(string filePath, string fileDest) {		
			// The temporary file goes in the application base directory, named by the time to
			// ten-thousandths of a second.
			var tempPath = AppDomain.CurrentDomain.BaseDirectory + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".video.tmp";				
			try {
				using(WebClient wc = new WebClient()) {		
					wc.DownloadFile(new Uri(filePath), tempPath);	
					var contentDisp = wc.ResponseHeaders["content-disposition"];
					var fileName = string.Empty;
					if (string.IsNullOrEmpty(contentDisp)) {
						
						fileName = string.IsNullOrEmpty(Path.GetExtension(filePath)) ? "temp_media_file.mov" : Path.GetFileName(filePath);
					}
					else {
						// GetFileName keeps only the last segment, so "../../x.mov" becomes
						// "x.mov". An empty name, "." or ".." falls back to the default name.
						fileName = Path.GetFileName(extractFilename(contentDisp));
						if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
							fileName = "temp_media_file.mov";
					}
					// Example: fileDest "/media" with "42.jpg" gives "/media/42.jpg".
					var destPath = (fileDest.EndsWith("/")) ? fileDest : fileDest + "/";
					destPath += fileName;
					// An existing file is removed first because File.Copy without overwrite throws
					// when the target exists.
					if (File.Exists(destPath))
						File.Delete(destPath);
					File.Copy(tempPath, destPath);
				}				
	        }
	        catch(WebException webEx) { 
	            TwistageError.WriteMessage(webEx);
	            if (webEx.Status == WebExceptionStatus.ProtocolError) {
	               throw new HttpClientException("HTTP response error. ", (int)((HttpWebResponse) webEx.Response).StatusCode, ((HttpWebResponse) webEx.Response).StatusDescription);  
	            }
	            else {
	               throw new HttpClientException("HTTP response error with status: " + webEx.Status.ToString());
	            }
	        }
	        catch (HttpClientException hcEx) {
				throw hcEx;
			}  	        
              	catch(Exception ex) {	                		
			  		throw new Exception("error occurred while submitting HTTP request to download a file: ", ex);
              	}
	        finally { 
	        	// The temporary file is removed on both success and failure; File.Delete does not
	        	// throw for a missing file.
	        	File.Delete(tempPath);
	        }
	        // Success returns true; every failure throws instead of returning false.
	        return true;
		}
		
		public static Stream DownloadFileAsStream(string filePath) {		
			
			CookiwebClient cookClient = new CookiwebClient();
			Stream stream = null;
			try {
				// The stream is wrapped so that disposing it also disposes the client. Clearing
				// stream before returning keeps the finally block from disposing the stream handed
				// to the caller, who then owns it.
				stream = new WebClientStream(cookClient, cookClient.OpenRead(new Uri(filePath)));
				var returnStream = stream;
				stream = null;
				return returnStream;
	        }
	        catch(WebException webEx) { 
	            TwistageError.WriteMessage(webEx);
	            if (webEx.Status == WebExceptionStatus.ProtocolError) {
	               throw new HttpClientException("HTTP response error. ", (int)((HttpWebResponse) webEx.Response).StatusCode, ((HttpWebResponse) webEx.Response).StatusDescription);  
	            }
	            else {
	               throw new HttpClientException("HTTP response error with status: " + webEx.Status.ToString());
	            }
	        } 
	        catch (HttpClientException hcEx) {
				throw hcEx;
			}  
		  	catch (Exception ex) {
		  		throw new Exception("Error occurred while sendinng HTTP request to stream download a file: ", ex);
		  	}  
		  	finally {
		  		if (stream != null)
		  			stream.Dispose();
		  	}
        }
        
        /// <summary>
        /// Takes the text between the last filename=" and the last quote. When either is missing,
        /// an empty name is returned.
        /// </summary>
        private static string extractFilename(string disposition) {
        	const string needle = "filename=\"";
			var idx = disposition.LastIndexOf(needle);
			if (idx < 0)
				return string.Empty;
			// Example: `attachment; filename="clip.mov"` gives idx 12 and at 22, with the last
			// quote at 30, so Substring(22, 8) is "clip.mov".
			var at = idx + needle.Length;
			var end = disposition.LastIndexOf("\"");
			if (end < at)
				return string.Empty;
			return disposition.Substring(at, end - at);
        }
        
        private static void CloseFileStream(Stream fs) {
            // A null stream is ignored.
            if (fs != null)  { 
       	        fs.Close();
	            fs.Dispose();
            }          
		}	
	}
}
