/*
 * Holds no state: the name is a constant, and each GetAuthenticator call returns a new
 * UnityAuthenticator built from the given token.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Unity;
using Meldanix.Authentication;
using Meldanix.Core.Unity.Modules;
using Meldanix.Workflow;
using Meldanix.WorkView;
namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Provider "UnityMail", with no license gate. It uses the shared Unity authenticator.
	/// </summary>
	[TrackService]
	public class UnityMailProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "UnityMail";
			}
		}

		public override IAuthenticator GetAuthenticator(object authToken)
		{
			// The direct cast means a token that is not an AuthenticationToken throws
			// InvalidCastException instead of yielding an authenticator.
			return new UnityAuthenticator((AuthenticationToken)authToken);
		}
	}
}
