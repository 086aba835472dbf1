/*
 * Creates cross-reference access for a named data source.
 */
namespace Meldanix.Core.Data;

public interface ICrossReferenceDataAccessFactory
{
    ICrossReferenceDataAccess Create(string dataSource);
}
