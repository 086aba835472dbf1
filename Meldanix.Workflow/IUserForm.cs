using Meldanix.Data;
using System.IO;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for external resources that can be loaded into a Workflow form, such as an html file on disk or within an integration with another application.
  /// </summary>
  public interface IUserForm : ICoreObjectIndexedById, ICoreObjectIndexedByName {
    /// <summary>
    /// True if the resource is a URL, false otherwise.
    /// </summary>
    bool IsURL { get; }
    /// <summary>
    /// The URL string if the resource is a URL.
    /// </summary>
    string URL { get; }
    /// <summary>
    /// Where the asset is located.  If it is stored on disk, the client must know where it is located.  If it is stored as a blob, the internal provider is used to retrieve the stream.
    /// </summary>
    UserFormLocation FormLocation { get; }
    /// <summary>
    /// Returns the file name for this resource.
    /// </summary>
    /// <remarks>
    /// The file name also contains the file extension.  The file names are case insensitive.
    /// </remarks>
    /// <param name="dataSourceName">The name of the data source.</param>
    /// <returns>The file name for this resource in the form of "filename.ext"</returns>
    string GetFileName(string dataSourceName);
    /// <summary>
    /// Obtains a <see cref="Stream"/> to the blob data, if it is stored in the database.
    /// </summary>
    /// <remarks>
    /// Method only works for user form files, otherwise returns null.
    /// </remarks>
    /// <returns>A <see cref="Stream"/> object that wraps the blob allowing for direct reading.</returns>
    Stream GetStream(ISession session);
  }
}
