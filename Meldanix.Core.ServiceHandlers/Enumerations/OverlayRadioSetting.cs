/*
 * Five overlay choices numbered 0 to 4, so a default value is NoOverlay.
 */
namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	public enum OverlayRadioSetting
	{
			NoOverlay,
			PrintOverlay,
			FaxOverlay,
			PrintRequired,
			FaxRequired
	}
}
