/*
 * Two license-checking strategies for a sign-in result: one accepts every result, the other maps
 * the result's authentication method to a licensed product and asks that datasource's license
 * manager about it. SsoLicenseCheck.CheckLicenses either returns true or throws, and never returns
 * false, so callers only see a failed check as an exception. getProductType and getProductName
 * mask the method the same way, so the product that is checked and the name given in the exception
 * come from the same masked value.
 */
using System;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using LicenseManager = Meldanix.Core.License.LicenseManager;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Accepts any result without reading it, so even a null result passes.
    /// </summary>
    public sealed class NoLicenseCheck : ILicenseCheckingStrategy
    {
        public bool CheckLicenses(CoreAuthnResult result) => true;
    }

    public sealed class SsoLicenseCheck : ILicenseCheckingStrategy
    {
        /// <summary>
        /// Masks the method down to its sign-on type bits before matching, so extra flag bits don't
        /// change the product chosen.
        /// </summary>
        private const ulong SsoTypeMask = 0xF0FFF;
		/// <summary>
		/// Each strategy instance has its own sink, and it is written to only on the two failure
		/// paths, just before the throw.
		/// </summary>
		ILoggingSink loggingSink = new ExternalSecurityProfile("SsoLicenseCheck", "");
        public bool CheckLicenses(CoreAuthnResult result)
        {
            // Looked up by the result's datasource, and fetched even when the method then passes
            // without a check.
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(result.Datasource);
            ProductType productType = getProductType(result.Method);

            // Zero means a sign-on type with no separate license, so it passes without a check;
            // Undefined means the method is not single sign-on at all.
            if (productType == 0)
            {
                return true;
            }

            // A non-single-sign-on method is an error here and ends in an AuthenticationException,
            // not a false return.
            if (productType == ProductType.Undefined)
            {
                loggingSink.Log("CheckLicenses", "Invalid authentication method. " + result.Method);
                throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.AuthCheckLicensesForInvalidAuthenticationMethod), "Invalid authentication method.");
            }

            if (!licenseManager.IsProductLicensed(productType))
            {
                loggingSink.Log("CheckLicenses", "Single Sign-On is not licensed. " + result.Method);
                // The exception names the product by the same masked method, e.g. either ADFS
                // variant gives the ADFS product name.
                throw new Meldanix.Core.License.ProductNotLicensedException(getProductName(result.Method));
            }
            // Reached only when the product is licensed.
            return true;
        }

        private static string getProductName(AuthenticationMethod method)
        {
            // Unlike getProductType, this runs no IsSingleSignOn check first, and any masked value
            // not listed gets the generic name.
            switch ((AuthenticationMethod)((ulong)method & (ulong)SsoTypeMask))
            {
                case AuthenticationMethod.AdfsUserPassword:
                case AuthenticationMethod.AdfsApache:
                    return "Single Sign-On for Microsoft Active Directory Federation Services";
                case AuthenticationMethod.AuthenticateSlcUser:
                    return "Single Sign-On for SAML";
                case AuthenticationMethod.AccessTokenValidation:
                    return "Single Sign-On for OAuth2";
                case AuthenticationMethod.AuthenticateCasUser:
                    return "Single Sign-On for CAS";
                case AuthenticationMethod.AuthenticateOemSsUser:
                    return "Custom Single Sign-On";
                case AuthenticationMethod.SmartCardWindows:
                case AuthenticationMethod.SmartCardApache:
                    return "Smart Card Authentication";
                case AuthenticationMethod.SmartOnFhir:
                    return "Single Sign-On for SMART on FHIR";
                default:
                    return "Single Sign-On";
            }
        }

        private static ProductType getProductType(AuthenticationMethod method)
        {
            // This is checked before masking, so a method that is not single sign-on gives
            // Undefined even if its masked bits match a case below.
            if (!method.IsSingleSignOn())
            {
                return ProductType.Undefined;
            }

            AuthenticationMethod singleSignOnMethod = (AuthenticationMethod)((ulong)method & (ulong)SsoTypeMask);
            switch (singleSignOnMethod)
            {
                // Plain single sign-on is matched only when it carries the HasUsername flag as
                // well.
                case AuthenticationMethod.SingleSignOn | AuthenticationMethod.HasUsername:
                    return ProductType.SingleSignOn;
                case AuthenticationMethod.AdfsUserPassword:
                case AuthenticationMethod.AdfsApache:
                    return ProductType.SingleSignonAdfs;
                case AuthenticationMethod.AuthenticateSlcUser:
                    return ProductType.SingleSignonSaml;
                case AuthenticationMethod.SmartCardWindows:
                case AuthenticationMethod.SmartCardApache:
                    return ProductType.SmartCardAuthentication;
                // Any other masked value maps to zero, which CheckLicenses accepts without asking
                // the license manager.
                default: return 0;
            }
        }
    }
}
