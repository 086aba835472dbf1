
/*
 * Checks whether a license for a given product type is present.
 */
namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;

public interface ILicenseHelper
{
    bool IsProductLicensePresent(ProductType productType);
}
