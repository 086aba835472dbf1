/*
 * Sets the shared CoreUtility forwarded-request flag from a header string, or resets it to false.
 */
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using System.Runtime.Remoting.Channels;

namespace Meldanix.Services
{
	internal static class ForwardedHeaderHelperIntenal
	{
		public static void ProcessHeader(
			string isForwarded)
		{
			bool forwarded;
			// Text that bool.TryParse rejects leaves the flag at its previous value.
			if (!string.IsNullOrEmpty(isForwarded)
				&& bool.TryParse(isForwarded, out forwarded))
			{
				CoreUtility.IsForwardedRequest = forwarded;
			}
		}

		internal static void Clear()
		{
			CoreUtility.IsForwardedRequest = false;
		}
	}
}
