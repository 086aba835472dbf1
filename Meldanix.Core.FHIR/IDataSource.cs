/*
 * Names the data source; BinaryDataAccess opens its database context with it.
 */
namespace Meldanix.Core.FHIR
{
	public interface IDataSource
	{
		string Name { get; }
	}
}
