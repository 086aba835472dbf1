#pragma warning disable CA1506

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Claims;
using Meldanix.Authentication.Configuration;

namespace Meldanix.Authentication.DataContracts
{
	/// <summary>
	/// This class is used to (de)serialize the outcome of calls made to the dependencies in this library when performing foreign authentication.
	/// </summary>
	[DataContract]
	public class ForeignAuthnResult
	{
		/// <summary>
		/// The identity we authenticated.
		/// </summary>
		[DataMember]
		public ClaimsIdentity AuthenticatedIdentity { get; set; }

		/// <summary>
		/// Using getters and setters as (de)serializing the instance vs the type creates an endless loop on the IAuthenticationProvider member.
		/// </summary>
		[DataMember]
		public AuthenticationProviderDetails ProviderDetails { get; set; }
		/// <summary>
		/// Gets the status of the foreign authentication attempt.
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Status", Order = 0)]
		public AuthenticationStatus Status { get; set; }
		/// <summary>
		/// Gets the method used for foreign authentication.
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Method", Order = 1)]
		public AuthenticationMethod Method { get; set; }

		/// <summary>
		/// Gets the user name used for native authentication (in OnBase/CoreINI).
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "NativeUserName", Order = 2)]
		public string NativeUserName
		{
			get
			{
				// Null if AuthenticatedIdentity is null, as after the parameterless constructor.
				return AuthenticatedIdentity?.Name;
			}
			private set { }
		}
		/// <summary>
		/// Gets the user name authenticated by the provider.
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = true, Name = "ForeignUserName", Order = 3)]
		public string ForeignUserName
		{
			get
			{
				// Null when the identity carries no claim of the configured user name type.
				return ProviderDetails == null ? null : AuthenticatedIdentity?.FindFirst(ProviderDetails.UserNameClaimType)?.Value;
			}
			private set { }
		}
		/// <summary>
		/// Gets the roles authenticated by the provider.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false, Name = "ForeignRoles", Order = 4)]
		public HashSet<string> ForeignRoles
		{
			get
			{
				// Duplicate roles differing only in case collapse into one entry.
				var claims = AuthenticatedIdentity == null || ProviderDetails == null ? Array.Empty<Claim>() : AuthenticatedIdentity.FindAll(ProviderDetails.RoleClaimType);
				HashSet<string> roles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (var claim in claims)
				{
					roles.Add(claim.Value);
				}
				return roles;
			}
			private set { }
		}
		/// <summary>
		/// Gets the RealName for the user authenticated by the provider.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false, Name = "RealName", Order = 5)]
		public string RealName
		{
			get
			{
				return ProviderDetails == null ? null : AuthenticatedIdentity?.FindFirst(ProviderDetails.RealNameClaimType)?.Value;
			}
			private set { }
		}
		/// <summary>
		/// Gets the Email Address for the user authenticated by the provider.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false, Name = "EmailAddress", Order = 6)]
		public string EmailAddress
		{
			get
			{
				return ProviderDetails == null ? null : AuthenticatedIdentity?.FindFirst(ProviderDetails.EmailClaimType)?.Value;
			}
			private set { }
		}
		/// <summary>
		/// Gets the provider-specific details about the authenticated user.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Details", Order = 7)]
		public Dictionary<string, string> Details
		{
			get
			{
				// Always a new empty dictionary; nothing stored here is kept.
				return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			}
			private set { }
		}

		/// <summary>
		/// This method exists for the purposes of serialization/deserialization.  It doesn't make much sense to call manually.
		/// The object resulting from calling this method is in an invalid state.
		/// </summary>
		public ForeignAuthnResult()
		{
		}

		/// <summary>
		/// Initializes a <see cref="ForeignAuthnResult"/> with a few default fields, but don't rely on Status being correct.
		/// </summary>
		public ForeignAuthnResult(ClaimsIdentity authenticatedIdentity, IAuthenticationProvider authProvider)
		{
			AuthenticatedIdentity = authenticatedIdentity;
			// Status starts as a failure so a result that is never updated does not read as
			// success.
			Status = AuthenticationStatus.UnknownFailure;
			Method = authProvider.Method;
			ProviderDetails = new AuthenticationProviderDetails(authProvider);
		}
	}
}
