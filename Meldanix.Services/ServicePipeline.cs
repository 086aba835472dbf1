/*
 * Handles one HTTP request that carries a serialized request list. It throttles if configured,
 * sets a per-request ambient context, deserializes the list, dispatches every request through
 * Dispatcher, and writes the serialized response list back as an octet stream. Clients that the
 * serialization context marks as version 2 get DRANERELSerializerV2 with optional LZF compression
 * in both directions, with the size carried in the COMPRESSION header; other clients get
 * OptimizedSerializer with no compression. The profile object brackets the work with
 * RequestReceived and ResponseSent. Timeouts become a 408 response, other exceptions are logged
 * and rethrown, and the ambient context is cleared in finally on every path.
 */
using Meldanix.Services.Common;
using Meldanix.Logging;
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Meldanix.Services.Web;
using Meldanix.Server.Diagnostics;
using Meldanix.Types;

namespace Meldanix.Services
{
  /// <summary>
  /// HTTP handler that deserializes, dispatches and serializes service request lists
  /// </summary>
  public class ServicePipeline : IHttpHandler, IRequiresSessionState
  {
    #region IHttpHandler Members

    /// <summary>
    /// Returning false tells ASP.NET not to reuse this handler instance for another request.
    /// </summary>
    public bool IsReusable
    {
      get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
      OSPWebServiceProfile profile = new OSPWebServiceProfile();

      try
      {
        // This runs inside the try, so a TimeoutException raised here is still answered with 408
        // and the context is still cleared.
        Service.ThrottleIfConfigured();
        
        // Downstream code reads this ambient context during the request. It is cleared in finally,
        // so nothing may rely on it after ProcessRequest returns.
        OnBaseContext.Current = new ApplicationServerContext(context, string.Empty, string.Empty, string.Empty, 0);

        // customized response for gsc
        if (context.Request.QueryString["gsc"] != null)
        {
          // The "gsc" query branch answers with fixed headers and no body, and it returns before
          // any deserialization.
          context.Response.AppendHeader("Cache-Control", "no-cache, no-store");
          context.Response.AddHeader("x-hylandtypesflags",((int)Configuration.Config.SerializationContext.Flags).ToString()); 
          context.Response.AddHeader("COMPRESSION", "0");
          context.Response.AddHeader("e", "1,0,1");
          context.Response.AddHeader("n",
            "224,31,148,126,58,115,194,52,82,6,198,50,109,22,181,2,113,79,215,29,209,70,52,29,232,23,53,111,185,26,242,49," +
            "167,27,0,241,97,253,239,138,254,160,234,54,20,191,110,62,211,38,234,58,222,203,249,33,229,30,165,97,61,62,240,8," +
            "78,245,241,206,220,0,179,191,96,163,129,83,123,238,32,99,168,193,132,126,241,240,241,162,16,75,224,96,251,128,131,200," +
            "102,28,134,103,105,97,225,87,52,189,41,111,121,191,191,196,151,209,235,243,47,70,247,169,66,143,23,172,38,103,100,77," +
            "74,99,249,127,172,49,143,172,142,15,133,51,66,241,64,88,238,182,48,123,195,89,205,109,52,254,59,110,13,196,75,114," +
            "161,89,24,243,251,183,24,105,11,224,26,23,9,215,184,154,192,105,138,237,249,181,224,247,180,236,40,85,129,25,167,214," +
            "137,174,214,35,30,9,78,162,26,246,192,218,182,12,246,189,52,22,162,154,22,191,187,251,141,26,92,177,25,191,0,240," +
            "138,13,123,232,242,242,253,109,221,139,75,236,108,106,15,121,126,150,216,233,193,103,132,235,229,50,244,146,4,168,119,211");

          // Returning from inside try still runs the finally block that clears the context.
          return;
        }

        // Client capabilities such as version and compression come from the request headers. They
        // decide both the serializer and whether the response is compressed.
        SerializationContext serializationContext = SerializationContext.GetClientSerializationContext(context.Request.Headers);

        if (serializationContext.IsClientVersion2)
        {
          using (DRANERELSerializerV2 serializer = new DRANERELSerializerV2())
          {
            // Signing is on whenever the configured minimum validation version is above zero, and
            // the legacy branch uses the same rule.
            serializer.Signed = Configuration.Config.MinValidationVersion > 0;

            //
            // Deserialize the request
            // Check to see if we are using compression.  If so, decompress first.
            //
            Stream requestStream = context.Request.InputStream;

            // When the EKB header is present, the first 32 bytes of the body are read off and
            // discarded before deserialization.
            if (!string.IsNullOrEmpty(context.Request.Headers.Get("EKB")))// ignore hashing bytes if authenticating by EKB
            {
              // Skip the hash value bytes
              byte[] hashBytes = new byte[32];
              requestStream.Read(hashBytes, 0, 32);
            }

            double compressSize = 0;
            // A missing or non-numeric COMPRESSION header means the body is uncompressed.
            // Otherwise the header holds the expected decompressed size in bytes.
            if (!double.TryParse(context.Request.Headers["COMPRESSION"], out compressSize))
            {
              compressSize = 0;
            }
            Meldanix.Types.Lzf.LZF lzf = new Meldanix.Types.Lzf.LZF();
            RequestList requestList;

            // For example, COMPRESSION "5000" with a 100-byte body gives a cap of 8800, so 5000
            // passes and a 5000-byte buffer is tried first.
            if (compressSize > 0)
            {
              byte[] buffer = StreamUtils.CopyStreamToByteArray(requestStream);
              // An LZF back-reference of at most 3 input bytes expands to at most 264 output bytes,
              // so the decompressed data can never be larger than this.
              long maxExpandedSize = (long)buffer.Length * 88;
              if (compressSize > maxExpandedSize)
              {
                throw new InvalidDataException("The COMPRESSION header does not match the size of the request body.");
              }
              int originalSize = (int)compressSize;
              byte[] readBytes = new byte[originalSize];
              int byteCount = 0;
              // A Decompress result of 0 is treated as a too-small output buffer. The buffer
              // doubles, capped at maxExpandedSize, and once a full-size buffer still fails the
              // request throws. For example, 5000 fails, grows to min(10000, 8800) = 8800, and if
              // that fails too, 8800 >= 8800 throws.
              while (byteCount == 0)
              {
                byteCount = lzf.Decompress(buffer, buffer.Length, readBytes, readBytes.Length);

                if (byteCount == 0)
                {
                  if (readBytes.Length >= maxExpandedSize)
                  {
                    throw new InvalidDataException("The compressed request body could not be decompressed.");
                  }
                  readBytes = new byte[Math.Min(Math.Max((long)readBytes.Length * 2, 1), maxExpandedSize)];
                }
              }
              requestList = serializer.DeserializeRequestList(new MemoryStream(readBytes));
            }
            else
            {
              requestList = serializer.DeserializeRequestList(requestStream);
            }

            // Call RequestReceived before actually dispatching to make sure the profile object
            // is constructed before logging is disabled.
            profile.RequestReceived(requestList);

            // Each request carries the client's serialization context into dispatch.
            for (int i = 0; i < requestList.Count; i++)
            {
              ((ParameterizedObject)requestList[i]).SerializationContext = serializationContext;
            }

            ServiceUtility.SetCultureLCID(requestList.LanguageCode, requestList.LanguageCodeUI);
            Dispatcher dispatcher = new Dispatcher();
            ServiceProfileCollection serviceProfiles;
            // DispatchAll returns the responses together with the collected service profiles. A
            // non-empty profile collection is sent back in the x-serviceprofile header.
            ResponseList responseList = dispatcher.DispatchAll(requestList, out serviceProfiles);


            //
            // Serialize the response
            //
            context.Response.Buffer = true;
            context.Response.ContentType = "application/octet-stream";

            // 65535 is only the initial capacity, and the stream grows as needed.
            MemoryStream ms = new MemoryStream(65535);
            serializer.Serialize(responseList, ms);

            // GetBuffer returns the backing array, which can be longer than the data, so
            // rawStreamSize limits every later use to the bytes actually written.
            byte[] rawMessage = ms.GetBuffer();
            int rawStreamSize = (int)ms.Length;

            context.Response.AddHeader("x-hylandtypesflags", ((int) Configuration.Config.SerializationContext.Flags).ToString());
            if (serviceProfiles.Count > 0)
            {
              context.Response.AddHeader("x-serviceprofile", serviceProfiles.Serialize());
            }
            context.Response.AppendHeader("Cache-Control", "no-cache, no-store");


            // The output buffer is one byte smaller than the input, so compression can only
            // succeed when it saves at least one byte.
            byte[] compressedOutput = new byte[rawStreamSize - 1];

            int compressedLength = 0;

            if (serializationContext.IsCompressionOn)
            {
              compressedLength = lzf.Compress(rawMessage, rawStreamSize, compressedOutput, compressedOutput.Length);
              // Compressed bytes are sent only when Compress returned a positive length below the
              // raw size. In that case COMPRESSION carries the raw size, with the same meaning as
              // on the request side; otherwise it is "0".
              if ((compressedLength > 0) && (compressedLength < rawStreamSize))
              {
                ms = new MemoryStream(compressedOutput, 0, compressedLength);
                context.Response.AddHeader("content-length", ms.Length.ToString());
                context.Response.AddHeader("COMPRESSION", rawStreamSize.ToString());
                StreamServerUtility.CopyStreamToHttpResponse(ms, context.Response);
              }
              else
              {
                // No compression... use non-compressed request list from above
                ms.Seek(0, SeekOrigin.Begin);
                // ms still holds the uncompressed message here, and rewinding it before the copy
                // sends the whole body.
                context.Response.AddHeader("COMPRESSION", "0");
                context.Response.AddHeader("content-length", ms.Length.ToString());
                StreamServerUtility.CopyStreamToHttpResponse(ms, context.Response);
              }
            }
            else
            {
              // No compression... use non-compressed request list from above
              ms.Seek(0, SeekOrigin.Begin);
              context.Response.AddHeader("COMPRESSION", "0");
              context.Response.AddHeader("content-length", ms.Length.ToString());
              StreamServerUtility.CopyStreamToHttpResponse(ms, context.Response);
            }
            // This closes whichever stream was sent, compressed or raw.
            ms.Close();

            // It is reached only after the body is written, and it is skipped if anything above
            // throws.
            profile.ResponseSent(responseList);
          }
        }
        else
        {
          //
          // Legacy serialization format
          //
          OptimizedSerializer formatter = new OptimizedSerializer();
          formatter.Signed = Configuration.Config.MinValidationVersion > 0;
          //
          // Deserialize the request
          //
          Stream requestStream = context.Request.InputStream;
          // The legacy path never decompresses and ignores the EKB and COMPRESSION request
          // headers.
          RequestList requestList = formatter.DeserializeRequestList(requestStream);
          
          for (int i = 0; i < requestList.Count; i++)
          {
            ((ParameterizedObject)requestList[i]).SerializationContext = serializationContext;
          }

          // Here the culture is set before RequestReceived, whereas the version 2 path calls
          // RequestReceived first.
          ServiceUtility.SetCultureLCID(requestList.LanguageCode, requestList.LanguageCodeUI);

          // Call RequestReceived before actually dispatching to make sure the profile object
          // is constructed before logging is disabled.
          profile.RequestReceived(requestList);

          Dispatcher dispatcher = new Dispatcher();
          ServiceProfileCollection serviceProfiles;
          ResponseList responseList = dispatcher.DispatchAll(requestList, out serviceProfiles);

          //
          // Serialize the response
          //
          context.Response.Buffer = true;
          context.Response.ContentType = "application/octet-stream";
          MemoryStream ms = new MemoryStream();
          formatter.Serialize(responseList, ms);
          // The stream is rewound after serialization so that the copy below starts at the first
          // byte.
          ms.Position = 0;
          // Legacy responses are always uncompressed.
          context.Response.AddHeader("COMPRESSION", "0");
          context.Response.AddHeader("x-hylandtypesflags", ((int)Configuration.Config.SerializationContext.Flags).ToString()); 
          if (serviceProfiles.Count > 0)
          {
            context.Response.AddHeader("x-serviceprofile", serviceProfiles.Serialize());
          }
          context.Response.AddHeader("content-length", ms.Length.ToString());
          
          StreamServerUtility.CopyStreamToHttpResponse(ms, context.Response);
          ms.Close();

          profile.ResponseSent(responseList);
        }
      }
      catch (TimeoutException te)
      {
        // Timeouts are answered as 408 with the message as the status text and are not rethrown,
        // unlike other exceptions.
        context.Response.StatusCode = 408;
        context.Response.StatusDescription = te.Message;
        ErrorViewerWriter.Write(te);
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.Write(ex);
        // A bare throw keeps the original stack trace after the error has been logged.
        throw;
      }
      finally
      {
        // This runs on every path, including the gsc early return and both catch blocks.
        OnBaseContext.Clear();
      }
    }

    #endregion
  }
}
