using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
  /// <summary>
  /// Provides methods for accessing and querying rendition file types.
  /// </summary>
  internal sealed class FileTypeProvider : IFileTypeProvider
  {
    private readonly Session _session;

    /// <summary>
    /// Launches a <see cref="FileTypeProvider"/> object from a <see cref="Session"/> class object instance.
    /// </summary>
    /// <param name="session">A <see cref="Session"/> class object instance to base the file type provider on.</param>
    public FileTypeProvider(Session session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      _session = session;
    }

    /// <summary>
    /// Retrieves an <see cref="IFileType"/> object from the database, by the rendition file type ID.
    /// </summary>
    /// <param name="id">The internal ID of the rendition file type to find.</param>
    /// <returns>An <see cref="IFileType"/> object instance that matches the input parameter.</returns>
    public IFileType Find(long id)
    {
      // Unlike Find(FileTypes), this rejects IDs that are zero or below.
      Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
      return FileType.FromID(_session.DataSourceName, id);
    }

    /// <summary>
    /// Retrieves an <see cref="IFileType"/> object from the database, by the rendition file type ID.
    /// </summary>
    /// <param name="id">The FileTypes enumerated value of the rendition file type to find.</param>
    /// <returns>An <see cref="IFileType"/> object instance that matches the input parameter.</returns>
    public IFileType Find(FileTypes id)
    {
      return FileType.FromID(_session.DataSourceName, id);
    }

    /// <summary>
    /// Retrieves an <see cref="IFileType"/> object from the database, by the name of the rendition file type.
    /// </summary>
    /// <param name="fileTypeName">The name of the rendition file type to find.  This value is case insensitive.</param>
    /// <returns>An <see cref="IFileType"/> object instance that matches the input parameter.</returns>
    public IFileType Find(string fileTypeName)
    {
      Guard.StringIsNotNullOrEmpty(fileTypeName, nameof(fileTypeName));
      // Searches the whole system's file types, found by data source.
      return FileType.GetFileTypesForSystem(_session.DataSourceName).Find(fileTypeName);
    }


		/// <summary>
		/// Retrieves an enumeration of all the rendition file types available in the database.
		/// </summary>
    public IEnumerable<IFileType> GetFileTypes()
    {
      // This overload is called with the session, while the other lookups pass the data-source
      // name.
      return FileType.GetFileTypesForSystem(_session);
    }
  }
}
