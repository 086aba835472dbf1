/*
 * String-keyed store of untyped values. Add, the indexer and Get<T> sit beside Try methods that
 * report success as a bool and return values through out parameters.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsCacheMap
    {
        #region Properties
        object this[string key] { get; set; }
        #endregion Properties

        #region Methods
        void Add(string key, object value);
        bool TryAdd(string key, object value);

        T Get<T>(string key);
        bool TryGetValue(string key, out object value);

        bool TryRemove(string key, out object value);
        #endregion Methods
    }
}
