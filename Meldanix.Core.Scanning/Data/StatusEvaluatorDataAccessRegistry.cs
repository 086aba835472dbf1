/*
 * Process-wide registry, reached through Instance, that hands out the factory for status evaluator
 * data access. Lazy's default mode builds the single registry once, even on concurrent first
 * access. InitializeFactory replaces the factory, and passing null restores the fallback.
 */
using System;

namespace Meldanix.Core.Scanning.Data
{
  public class StatusEvaluatorDataAccessRegistry
  {
    #region Private Fields
    private IStatusEvaluatorDataAccessFactory _factory;
    
    #endregion
    #region Construction

    private StatusEvaluatorDataAccessRegistry()
    {
    }

    #endregion

    #region Public Methods

    ///<summary>Registers the factory to use</summary>
    public void InitializeFactory(IStatusEvaluatorDataAccessFactory factory)
    {
      _factory = factory;
    }

    ///<summary>Gets the data access for this scan process handler</summary>
    ///<returns>The registered IStatusEvaluatorDataAccessFactory</returns>
    public IStatusEvaluatorDataAccessFactory GetService()
    {
      // A registered factory is returned as the same object each time, but the fallback is a new
      // factory on every call.
      return _factory ?? new StatusEvaluatorDataAccessFactory();
    }

    #endregion
    private static Lazy<StatusEvaluatorDataAccessRegistry> _instance =
      new Lazy<StatusEvaluatorDataAccessRegistry>(() =>
      {
        return new StatusEvaluatorDataAccessRegistry();
      });
    public static StatusEvaluatorDataAccessRegistry Instance
    {
      get { return _instance.Value; }
    }
  }
}
