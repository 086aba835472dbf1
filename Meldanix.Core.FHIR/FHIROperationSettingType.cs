/*
 * Kinds of per-operation setting; zero, the default, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum FHIROperationSettingType : long
	{
		Unknown = 0,
		UniqueIdentifierFHIRPathNum = 1,
		LifeCycleNum = 2,
	}
}
