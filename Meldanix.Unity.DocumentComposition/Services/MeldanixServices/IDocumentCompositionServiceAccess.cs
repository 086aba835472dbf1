/*
 * Declares the three document composition accessors, each of which
 * DocumentCompositionServiceAccess creates on first read.
 */
namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
	internal interface IDocumentCompositionServiceAccess
	{
		IBatchServiceAccess BatchServiceAccess { get; }

		IConfigServiceAccess ConfigServiceAccess { get; }

		IRuntimeServicesServiceAccess RuntimeServicesServiceAccess { get; }
	}
}
