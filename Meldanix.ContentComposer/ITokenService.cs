using System.Threading.Tasks;

namespace Meldanix.ContentComposer
{
	public interface ITokenService
	{
		/// <summary>
		/// An access token for the scopes, or null when none could be had.
		/// </summary>
		Task<string> GetAccessTokenAsync( params string[] scopes );
	}
}
