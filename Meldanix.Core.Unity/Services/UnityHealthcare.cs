/*
 * Registers the UnityHealthcare service provider; it carries no RequiredLicense attribute and,
 * like the other Unity providers, authenticates through UnityAuthenticator.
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
	public class UnityHealthcare : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "UnityHealthcare";
			}
		}

		/// <summary>
		/// Throws InvalidCastException when authToken is not an AuthenticationToken; a null token
		/// passes the cast unchanged.
		/// </summary>
		public override IAuthenticator GetAuthenticator(object authToken)
		{
			return new UnityAuthenticator((AuthenticationToken)authToken);
		}
	}
}
