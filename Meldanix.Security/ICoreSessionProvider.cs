/*
 * Contract for getting a Session; CoreSessionProvider reads it from the thread's principal.
 */
using Meldanix.Core;

namespace Meldanix.Security
{
	public interface ICoreSessionProvider
	{
		Session GetSession();
	}
}
