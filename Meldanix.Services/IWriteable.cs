using System;

namespace Meldanix.Services
{
  /// <summary>
  /// Interface for defining a resource that can written to (i.e. Console or HttpResponse).
  /// </summary>
  public interface IWriteable
  {
    /// <summary>
    /// Writes a byte array to a resource.
    /// </summary>
    /// <param name="bytes">The raw data to write to the resource.</param>
    void Write(byte[] bytes);
    /// <summary>
    /// Only the first count bytes of the array are written.
    /// </summary>
    void Write(byte[] bytes, int count);
  }
}
