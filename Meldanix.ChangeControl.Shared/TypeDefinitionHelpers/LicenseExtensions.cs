
/*
 * Checks products against a license helper: one method passes if any product is licensed, the
 * other only if every one is.
 */
namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public static class LicenseExtensions
	{
		public static bool IsAnyLicensed(this ILicenseHelper licenseHelper, params ProductType[] products)
		{
			foreach(ProductType type in products)
			{
				if(licenseHelper.IsProductLicensePresent(type))
				{
					return true;
				}
			}

			// Reached when no product is licensed, including when no products are passed at all.
			return false;
		}

		public static bool IsAllLicensed(this ILicenseHelper licenseHelper, params ProductType[] products)
		{
			foreach (ProductType type in products)
			{
				if (!licenseHelper.IsProductLicensePresent(type))
				{
					return false;
				}
			}

			// With no products passed the loop never runs, so this returns true.
			return true;
		}
	}
}
