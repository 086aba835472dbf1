using Meldanix.Services;

namespace Meldanix.Desktop
{
	/// <summary>
	/// The "OnBase\desktop" provider: the connect and disconnect requests of the desktop programs'
	/// services client.
	/// </summary>
	public class DesktopServiceProvider : ServiceProviderBase
	{
		public override string Name
		{
			get { return "OnBase\\desktop"; }
		}
	}
}
