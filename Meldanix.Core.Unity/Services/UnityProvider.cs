/*
 * Registers the Unity service provider that the Session and UserGroup service classes name in
 * their ServiceClass attributes; its tokens are authenticated by UnityAuthenticator.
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
	public class UnityProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				return "Unity";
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
