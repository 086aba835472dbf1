/*
 * An empty abstract base type with no members or behavior.
 */
namespace Meldanix.Disconnected.Core.DataObjects
{
	internal abstract class DataObjectBusinessAdapterBase
	{
	}
}
