/*
 * Registers the UnityCollaboration service provider, which requires server product code 25 to be
 * licensed and creates a UnityAuthenticator for each authentication token.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Web.Mail;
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
using WindowsIdentity = System.Security.Principal.WindowsIdentity;
using Meldanix.Unity;
using Meldanix.Authentication;
using Meldanix.Core.Unity.Modules;
using Meldanix.Workflow;
using Meldanix.WorkView;
namespace Meldanix.Core.Unity.Services
{
	[TrackService]
	[RequiredLicense(new ServerProductCode[]
	{
		(ServerProductCode)25
	})]
	public class UnityCollaborationProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "UnityCollaboration";
			}
		}

		// The cast throws InvalidCastException when authToken is not an AuthenticationToken; a
		// null token passes the cast unchanged.
		public override IAuthenticator GetAuthenticator(object authToken)
		{
			return new UnityAuthenticator((AuthenticationToken)authToken);
		}
	}
}
