/*
 * Returns a long key for a data source and key name, typed by a DataObject subclass with a
 * parameterless constructor.
 */
namespace Meldanix.WorkView
{
    public interface IKeyGenerator
    {
        long GenerateKey<T>(string dataSourceName, string keyName) where T : Meldanix.Data.DataObject, new();
    }
}
