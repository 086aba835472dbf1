/*
 * Exposes two service classes, registered under the stream provider as "PrivateStream" and
 * "Stream", that let clients work with a stream held in a shared pool keyed by the "guid" request
 * parameter. Each method looks up the pooled stream through StreamService, acts on it, and writes
 * its outputs to SoaResponse. Bytes travel base64-encoded in both directions. A client reads or
 * writes in chunks and then calls Close or ForceClose, both of which remove the stream from the
 * pool. The two classes differ only in Read: the private one retries a short read once and reports
 * eof, dropping the stream from the pool when nothing more comes back.
 */
using System;
using System.IO;
using Meldanix.Services.Common;
using Meldanix.Types;

namespace Meldanix.Services
{
  /// <summary>
  /// Private webservice class for the stream interaction pattern
  /// </summary>
  [ServiceClass(typeof (StreamServiceProvider), "PrivateStream")]
  public class PrivateStreamService : ServiceClassSkeleton
  {
    /// <summary>
    /// This is the pool key for every call, and it is null when the "guid" parameter is absent or
    /// is not a string.
    /// </summary>
    private string Id
    {
      get { return (SoaRequest["guid"] as string); }
    }

    [ServiceMethod("ForceClose")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    private void ForceClose()
    {
      StreamService.RemoveStreamedFileFromPool(Id);
    }

    [ServiceMethod("Read")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("count", true, ServiceParameterDirection.Input)]
    [ServiceParameter("bytes", true, ServiceParameterDirection.Output)]
    [ServiceParameter("eof", false, ServiceParameterDirection.Output)]
    private void Read()
    {
      // count sizes the buffer directly, so a count of 4096 allocates 4096 bytes however much the
      // stream still holds.
      int count = Convert.ToInt32(SoaRequest["count"]);
      byte[] buffer = new byte[count];
      // When no stream is found, the response still carries "bytes" as an empty string and carries
      // no "eof".
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Read);
      string s = string.Empty;
      if (stream != null)
      {
        int bytesRead = stream.Read(buffer, 0, count);
        // For example, with count 100 and a first read that returns 60, the second read asks for
        // 40 bytes at offset 60. If it returns 0, eof is set and the stream leaves the pool, so
        // later calls with this guid find nothing.
        if (bytesRead < count)
        {
          int allBytesRead = stream.Read(buffer, bytesRead, count - bytesRead);
          if (allBytesRead == 0)
          {
            SoaResponse.AddParameter("eof", true);
            StreamService.RemoveStreamedFileFromPool(Id);
          }
          bytesRead += allBytesRead;
        }
        // Only the filled prefix of buffer is encoded, so a short final chunk yields fewer bytes
        // than count.
        s = Convert.ToBase64String(buffer, 0, bytesRead);
      }
      SoaResponse.AddParameter("bytes", s);
    }

    [ServiceMethod("Write")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("bytes", true, ServiceParameterDirection.Input)]
    private void Write()
    {
      // Decoding happens before the pool lookup, so malformed base64 throws even when the guid
      // matches no stream.
      byte[] buffer = Convert.FromBase64String(SoaRequest["bytes"] as string);
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Write);
      // A missing stream makes Write do nothing, and the client gets no error.
      if (stream != null)
      {
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    [ServiceMethod("Close")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    private void Close()
    {
      // Close and ForceClose perform the same removal.
      StreamService.RemoveStreamedFileFromPool(Id);
    }

    [ServiceMethod("Length")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("length", true, ServiceParameterDirection.Output)]
    private void Length()
    {
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Write);
      // This is the whole stream's length, not the number of bytes still left to read.
      SoaResponse.AddParameter("length", stream.Length);
    }
  }

  /// <summary>
  /// Public webservice class for the stream interaction pattern
  /// </summary>
  [ServiceClass(typeof (StreamServiceProvider), "Stream")]
  public class PublicStreamService : ServiceClassSkeleton
  {
    private string Id
    {
      get { return (SoaRequest["guid"] as string); }
    }

    [ServiceMethod("ForceClose")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    private void ForceClose()
    {
      StreamService.RemoveStreamedFileFromPool(Id);
    }

    [ServiceMethod("Read")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("count", true, ServiceParameterDirection.Input)]
    [ServiceParameter("bytes", true, ServiceParameterDirection.Output)]
    private void Read()
    {
      int count = Convert.ToInt32(SoaRequest["count"]);
      byte[] buffer = new byte[count];
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Read);
      string s = string.Empty;
      if (stream != null)
      {
        // Unlike the private Read, this makes a single stream.Read call. A short or zero read just
        // returns fewer bytes and never signals eof or removes the stream, so the client sees the
        // end only as an empty "bytes" value.
        int bytesRead = stream.Read(buffer, 0, count);
        s = Convert.ToBase64String(buffer, 0, bytesRead);
      }

      SoaResponse.AddParameter("bytes", s);
    }

    [ServiceMethod("Write")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("bytes", true, ServiceParameterDirection.Input)]
    private void Write()
    {
      byte[] buffer = Convert.FromBase64String(SoaRequest["bytes"] as string);
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Write);
      if (stream != null)
      {
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    [ServiceMethod("Close")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    private void Close()
    {
      StreamService.RemoveStreamedFileFromPool(Id);
    }

    [ServiceMethod("Length")]
    [ServiceParameter("guid", true, ServiceParameterDirection.Input)]
    [ServiceParameter("length", true, ServiceParameterDirection.Output)]
    private void Length()
    {
      Stream stream = StreamService.GetStreamFromPool(Id, StreamService.StreamingMode.Write);
      SoaResponse.AddParameter("length", stream.Length);
    }
  }
}
