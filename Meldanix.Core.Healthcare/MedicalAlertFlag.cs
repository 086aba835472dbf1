/*
 * Alert flag values stored as long; None is zero, DeathIndicator one.
 */
namespace Meldanix.Core.Healthcare
{
	public enum MedicalAlertFlag : long
	{
		None = 0,
		DeathIndicator = 1
	}
}
