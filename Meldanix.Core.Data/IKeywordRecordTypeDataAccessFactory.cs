/*
 * Factory returning an IKeywordRecordTypeDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IKeywordRecordTypeDataAccessFactory {
        IKeywordRecordTypeDataAccess Create(string dataSourceName);
    }
}
