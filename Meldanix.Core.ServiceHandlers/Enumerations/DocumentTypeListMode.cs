/*
 * Modes for listing document types, stored as long and numbered from 0 in declared order.
 */
namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	public enum DocumentTypeListMode : long
	{
		All,
		Retrieval,
		Import,
		DocPopURLCreator,
		RemoteDesktop,
		DOD5015,
		Search,
		DocumentType,
		TypesOnly,
		DocumentTypeWithGroup,
		WithGroupNamesIncluded
	}
}
