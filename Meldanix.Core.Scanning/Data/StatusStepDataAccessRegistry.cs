/*
 * Process-wide registry, reached through the lazily built Instance, that supplies the status step
 * data access factory. InitializeFactory swaps in another factory. Until then, or after null is
 * passed, GetService returns a fresh default factory on each call rather than a shared one.
 */
using System;

namespace Meldanix.Core.Scanning.Data
{
  public class StatusStepDataAccessRegistry
  {
    #region Private Fields
    private IStatusStepDataAccessFactory _factory;

    #endregion
    #region Construction

    private StatusStepDataAccessRegistry()
    {
    }
    #endregion

    #region Public Methods

    /// <summary>Registers the factory to use</summary>
    public void InitializeFactory(IStatusStepDataAccessFactory factory)
    {
      _factory = factory;
    }

    /// <summary>Gets the data access factory</summary>
    /// <returns>The registered IDataAccessFactory</returns>
    public IStatusStepDataAccessFactory GetService()
    {
      return _factory ?? new StatusStepDataAccessFactory();
    }
    #endregion
    private static Lazy<StatusStepDataAccessRegistry> _instance =
      new Lazy<StatusStepDataAccessRegistry>(() =>
      {
        return new StatusStepDataAccessRegistry();
      });
    public static StatusStepDataAccessRegistry Instance
    {
      get { return _instance.Value; }
    }
  }
}
