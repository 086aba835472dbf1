using Meldanix.PlatterManagement.Dependencies;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the Core KeyGenerator
  /// </summary>
  class MaxNumKeyProvider : IMaxNumKeyProvider
  {
    private readonly string _dataSourceName;

    public MaxNumKeyProvider(string dataSourceName)
    {
      _dataSourceName = dataSourceName;
    }

    /// <summary>
    /// numKeys is how many consecutive keys to reserve; the return value comes from KeyGenerator
    /// for that key type.
    /// </summary>
    public long GetKey(LegacyKeys keyType, int numKeys)
    {
      return KeyGenerator.GenerateLegacyKey(_dataSourceName, keyType, numKeys);
    }
  }
}
