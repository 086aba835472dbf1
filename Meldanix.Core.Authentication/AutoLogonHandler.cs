/*
 * Base for directory auto-logon handlers, with two factories that pick a concrete handler, one
 * from an AuthenticationMethod value and one from a configuration string. Both factories map
 * NT-style choices to AdBasicHandler, AD-enhanced choices to AdEnhancedHandler and LDAP choices to
 * LDAPHandler, and throw on anything else. Subclasses supply Authenticate, GetUserDetails and
 * SyncGroupsAndAttributes.
 */
using System;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Authentication
{
	internal abstract class AutoLogonHandler : CoreAuthnResultUserFinalizer, IUserValidationStrategy
	{
		/// <summary>
		/// Same literal that OnBaseUserValidationHandler refuses as a typed password.
		/// </summary>
		public const String DEFAULT_NT_USER_PASSWORD = "ntpassword";
		protected AutoLogonHandler(String className, IUserMatchingStrategy userMatcher, IRoleMatchingStrategy rolematcher) : base(className, userMatcher, rolematcher)
        {
		}

		/// <summary>
		/// Every call builds a new handler, so per-request state that subclasses keep on the
		/// instance is not shared between callers.
		/// </summary>
		public static AutoLogonHandler FromAuthenticationMethod(AuthenticationMethod method)
		{
			switch (method)
			{
				case AuthenticationMethod.NT:
				case AuthenticationMethod.NT_PreAuthenticated:
				case AuthenticationMethod.NTWithOAD:
                    return new AdBasicHandler();
				case AuthenticationMethod.AD_PreAuthenticated:
				case AuthenticationMethod.ADEnhanced:
				case AuthenticationMethod.ADEnhancedWithOAD:
                    return new AdEnhancedHandler();
				case AuthenticationMethod.LDAP:
				case AuthenticationMethod.LDAP_PreAuthenticated:
				case AuthenticationMethod.LDAPWithOAD:
					return new LDAPHandler();
				default:
                    // Unlisted methods raise ArgumentException, while the string factory raises
                    // AuthenticationException.
                    throw new ArgumentException("Cannot determine autologon handler from authentication method " + method.ToString());
			}
		}

		/// <summary>
		/// Matching is ordinal and case-insensitive, so "adenhanced" yields AdEnhancedHandler. A
		/// null cfg equals none of the names and ends in the invalid-auth-type exception.
		/// </summary>
		public static AutoLogonHandler FromConfigurationString(String cfg)
		{
			String cmpCfg = cfg;
			AutoLogonHandler retHandler = null;

			if(String.Equals(cmpCfg, "NT", StringComparison.OrdinalIgnoreCase) || String.Equals(cmpCfg, "ADBasic", StringComparison.OrdinalIgnoreCase))
			{
                retHandler = new AdBasicHandler();
			}
			else if(String.Equals(cmpCfg, "LDAP", StringComparison.OrdinalIgnoreCase))
			{
				retHandler = new LDAPHandler();
			}
            else if (String.Equals(cmpCfg, "AD", StringComparison.OrdinalIgnoreCase) || String.Equals(cmpCfg, "ADEnhanced", StringComparison.OrdinalIgnoreCase))
            {
                retHandler = new AdEnhancedHandler();
            }
			else
			{
				throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_INVALID_AUTHTYPE), "Invalid domain authentication method '" + cfg + "' specified.");
			}

			return retHandler;
		}

        public abstract CoreAuthnResult Authenticate(AuthenticationProperties authProps);
        public abstract void GetUserDetails(AuthenticationProperties authProps, CoreAuthnResult result);
        public abstract void SyncGroupsAndAttributes(Session session, User user, CoreAuthnResult result);

		/// <summary>
		/// The generic Authenticate calls this after the directory check and before user details,
		/// whatever the status.
		/// </summary>
		protected virtual void PostAuthenticationActions(CoreAuthnResult result) {}
	}
}
