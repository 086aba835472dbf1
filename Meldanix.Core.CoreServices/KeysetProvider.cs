using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
  /// <summary>
  /// Provides methods used to retrieve keyword sets from the database.
  /// </summary>
  public sealed class KeysetProvider : IKeysetProvider
  {
    private readonly Session _session;

    /// <summary>
    /// Launches a <see cref="KeysetProvider"/> object from a <see cref="Session"/> class object instance.
    /// </summary>
    /// <param name="session">A <see cref="Session"/> class object instance to base the keyword set provider on.</param>
    public KeysetProvider(Session session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      _session = session;
    }

    /// <summary>
    /// Retrieves a list of keyword sets for the current tenant.
    /// </summary>
    public IEnumerable<IKeyset> GetKeysetsForDataSource()
    {
      // By data source only: keyword sets for the whole tenant, with no filter for the user.
      return Keyset.GetKeysets(_session.DataSourceName);
    }

    /// <summary>
    /// Retrieves a <see cref="IKeyset"/> object from the database, by the keyword set ID.
    /// </summary>
    /// <param name="keysetId">The internal ID of the keyword set to find.</param>
    /// <returns>An <see cref="IKeyset"/> object instance that matches the input parameter.</returns>
    public IKeyset Find(long keysetId)
    {
      // Zero is accepted here, unlike the other providers' ID lookups.
      Guard.VerifyArgumentGreaterThanEqualZero(keysetId, nameof(keysetId));

      return Keyset.GetKeysets(_session).Find(keysetId);
    }

    /// <summary>
    /// Retrieves an <see cref="IKeyset"/> object from the database, by the keyword set name.
    /// </summary>
    /// <param name="keysetName">The name of the keyword set to find.  This value is case insensitive.</param>
    /// <returns>An <see cref="IKeyset"/> object instance that matches the input parameter.</returns>
    public IKeyset Find(string keysetName)
    {
      Guard.StringIsNotNullOrEmpty(keysetName, nameof(keysetName));
      return Keyset.GetKeysets(_session).Find(keysetName);
    }

    /// <summary>
    /// This method retrieves a list of keyword sets the user has access to (including public keyword sets).
    /// </summary>
    public IEnumerable<IKeyset> GetKeysetsForUser()
    {
      // Going through the session limits the results to keyword sets this user may see.
      return Keyset.GetKeysets(_session);
    }
  }
}
