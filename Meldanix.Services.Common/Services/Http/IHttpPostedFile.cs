/*
 * An uploaded form file's name and content, as returned by HttpServiceContext.GetFile.
 */
using System.IO;

namespace Meldanix.Services.Common.Services.Http
{
  public interface IHttpPostedFile
  {
    string FileName { get; }
    Stream Stream { get; }
  }
}
