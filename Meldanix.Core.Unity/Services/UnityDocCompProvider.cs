/*
 * Keeps no state. The name getter returns one constant, and each token passed in is wrapped in a
 * new UnityAuthenticator, with no license check declared on the class.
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
	/// Provider "UnityDocComp", with no license attribute. It authenticates through
	/// UnityAuthenticator.
	/// </summary>
	[TrackService]
	public class UnityDocCompProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "UnityDocComp";
			}
		}

		public override IAuthenticator GetAuthenticator(object authToken)
		{
			// A token of any type other than AuthenticationToken fails this cast with
			// InvalidCastException, so no authenticator is returned.
			return new UnityAuthenticator((AuthenticationToken)authToken);
		}
	}
}
