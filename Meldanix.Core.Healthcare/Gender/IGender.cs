/*
 * Read-only view of a gender: ID, code, name and keyword value.
 */
namespace Meldanix.Core.Healthcare.Gender
{
	public interface IGender
	{
		long ID { get; }
		string Code { get; }
		string Name { get; }
		string KeywordValue { get; }
	}
}
