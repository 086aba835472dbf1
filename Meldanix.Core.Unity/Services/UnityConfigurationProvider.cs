/*
 * Registers a provider whose only own member is its name getter. The license attribute lists
 * exactly one product code, and all authentication behaviour comes from ServiceProviderBase.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Cryptography;
using System.Web.Mail;
using System.Xml.Serialization;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Core.Unity.Modules;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using MeldanixDrawing = Meldanix.Drawing;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Types.Emit;
using WindowsIdentity = System.Security.Principal.WindowsIdentity;
using Meldanix.Unity;
using Meldanix.Unity.Common;
using Meldanix.Authentication;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.WorkView;
using Newtonsoft.Json;
namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Provider "UnityConfiguration", gated on product code 83. It does not override
	/// GetAuthenticator, so it keeps the base class behaviour.
	/// </summary>
	[TrackService]
	[RequiredLicense(new ServerProductCode[]
	{
		(ServerProductCode)83
	})]
	public class UnityConfigurationProvider : ServiceProviderBase
	{
		public override string Name
		{
			get
			{
				// The name is a constant literal, so every call returns the same value; editing it
				// changes the name this provider reports.
				return "UnityConfiguration";
			}
		}
	}
}
