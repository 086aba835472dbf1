using System;

namespace Meldanix.Core.Scanning.Data
{
  /// <summary>
  /// Used as the Service Locator pattern to locate the Scan Format Favorite Data Access Factory implementation to use within Transiter and Scan Service
  /// </summary>
  public class ScanFormatFavoriteDataAccessRegistry
  {
    #region Private Fields
    private IScanFormatFavoriteDataAccessFactory _factory;
    #endregion

    #region Construction

    /// <summary>
    /// Private so that Instance is the only way to reach the registry.
    /// </summary>
    private ScanFormatFavoriteDataAccessRegistry()
    {
    }
    #endregion

    #region Public Methods

    ///<summary>Registers the factory to use</summary>
    public void InitializeFactory(IScanFormatFavoriteDataAccessFactory factory)
    {
      // Passing null puts back the default factory, since GetService falls back when none is set.
      _factory = factory;
    }

    /// <summary>
    /// <para>Get the registered IScanFormatFavoriteDataAccessFactory, or the default one when none is registered</para>
    /// </summary>
    /// <returns>The registered IScanFormatFavoriteDataAccessFactory</returns>
    public IScanFormatFavoriteDataAccessFactory GetService()
    {
      // The default factory is created anew on each call when nothing is registered.
      return _factory ?? new ScanFormatFavoriteDataAccessFactory();
    }
    #endregion

    /// <summary>
    /// Lazy gives one thread-safe instance, created on first use of Instance.
    /// </summary>
    private static Lazy<ScanFormatFavoriteDataAccessRegistry> _instance =
      new Lazy<ScanFormatFavoriteDataAccessRegistry>(() =>
      {
        return new ScanFormatFavoriteDataAccessRegistry();
      });
    public static ScanFormatFavoriteDataAccessRegistry Instance
    {
      get { return _instance.Value; }
    }
  }

  /// <summary>
  /// Default factory used when no other is registered.
  /// </summary>
  internal class ScanFormatFavoriteDataAccessFactory : IScanFormatFavoriteDataAccessFactory
  {
    #region Public Methods
    public IScanFormatFavoriteDataAccess Create(Session session)
    {
      return new ScanFormatFavoriteDataAccess(session);
    }
    #endregion
  }
}
