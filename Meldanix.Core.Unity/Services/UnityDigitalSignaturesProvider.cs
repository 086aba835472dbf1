/*
 * Pairs a constant provider name with an authenticator factory and holds no state, so every
 * GetAuthenticator call builds a separate UnityAuthenticator from the token it is given.
 */
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using MeldanixDrawing = Meldanix.Drawing;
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
	/// Provider "UnityDigitalSignatures", gated on product code 106. It authenticates through
	/// UnityAuthenticator like the other Unity providers.
	/// </summary>
	[TrackService]
	[RequiredLicense(new ServerProductCode[]
	{
		(ServerProductCode)106
	})]
	public class UnityDigitalSignaturesProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "UnityDigitalSignatures";
			}
		}

		public override IAuthenticator GetAuthenticator(object authToken)
		{
			// The token arrives as object and is cast directly, so any token that is not an
			// AuthenticationToken throws InvalidCastException before an authenticator is made.
			return new UnityAuthenticator((AuthenticationToken)authToken);
		}
	}
}
