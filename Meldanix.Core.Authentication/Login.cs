/*
 * Login bundles three strategies: a validator that authenticates, a license checker and a
 * finalizer that turns a token into a user. It adds optional extension properties for OEM data and
 * the rule on reusing usernames across institutions. Its methods delegate straight to these
 * strategies and leave the calling order to the caller. DefaultLoginExtensionProperties does
 * nothing with OEM data, while the financial subclass attaches an OEM user object to the session's
 * user.
 */
using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Meldanix.Oem;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Authentication
{
    public sealed class Login : IDisposable
    {
        private IUserValidationStrategy userValidator { get; set; }
        private ILicenseCheckingStrategy licenseChecker { get; set; }
        private IUserFinalizationStrategy userFinalizer { get; set; }
        private ILoginExtensionProperties _loginExtensionProperties;
        private ILoginExtensionProperties loginExtensionProperties
        {
            // Created lazily when none was supplied or null was passed, so the cross-institution
            // username rule defaults to false.
            get { return _loginExtensionProperties ?? (_loginExtensionProperties = new DefaultLoginExtensionProperties()); }
            set { _loginExtensionProperties = value; }
        }

        public Login(IUserValidationStrategy userValidator, IUserFinalizationStrategy userFinalizer, ILicenseCheckingStrategy licenseChecker)
        {
            this.userValidator = userValidator;
            this.userFinalizer = userFinalizer;
            this.licenseChecker = licenseChecker;
        }
        public Login(IUserValidationStrategy userValidator, IUserFinalizationStrategy userFinalizer, ILicenseCheckingStrategy licenseChecker, ILoginExtensionProperties loginExtensionProperties) :
            this(userValidator, userFinalizer, licenseChecker)
        {
            this.loginExtensionProperties = loginExtensionProperties;
        }

        internal CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            return this.userValidator.Authenticate(authProps);
        }

        /// <summary>
        /// Logs the finalizer's type and the returned user's name at trace level and returns that
        /// user unchanged, logging "null" when the finalizer returns none.
        /// </summary>
        internal User CompleteUserValidation(Session session, CoreAccessToken token)
        {
            var extraValues = new Dictionary<string, object>()
            {
                {"Tag", "Meldanix.Core.Authentication.Login.CompleteUserValidation" }
            };

            Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "trace", $"userfinalizer is type {this.userFinalizer.GetType().FullName}", extraValues);

            Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "trace", "calling FinalizeUser.", extraValues);
            var user = userFinalizer.FinalizeUser(token, UserType.Unknown, session);
            Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "trace", $"{userFinalizer.GetType().FullName}.FinalizeUser returned {user?.Name ?? "null"}", extraValues);

            return user;
        }

        internal void CheckLicense(CoreAuthnResult result)
        {
            // Returns normally only when a checker exists and reports the licenses valid; a
            // missing checker raises NullReferenceException and a failed check raises
            // InvalidLicensingException.
            if (this.licenseChecker == null)
            {
                throw new NullReferenceException("License checking strategy is unspecified.");
            }

            if (!this.licenseChecker.CheckLicenses(result))
            {
                throw new InvalidLicensingException("Authentication licensing failed.");
            }
        }

        internal bool AllowSameUsernameAcrossInstitutions => this.loginExtensionProperties.AllowSameUsernameAcrossInstitutions;

        public void SetOEMProperties(Session session, Dictionary<string, string> oemProperties)
        {
            this.loginExtensionProperties.SetOEMProperties(session, oemProperties);
        }

        #region IDisposable
        bool disposed;
        public void Dispose()
        {
            this.dispose(true);
        }

        void dispose(bool disposing)
        {
            // A second call does nothing because disposed is already set, and disposed is set even
            // when disposing is false.
            if (!this.disposed & disposing)
            {
                // Uses the backing field rather than the property, so a default instance is never
                // created just to be disposed.
                this.dispose(this._loginExtensionProperties as IDisposable);
                this.dispose(this.userValidator as IDisposable);
                this.dispose(this.licenseChecker as IDisposable);
                this.dispose(this.userFinalizer as IDisposable);
            }
            this.disposed = true;
        }

        /// <summary>
        /// Strategies that do not implement IDisposable arrive here as null and are skipped.
        /// </summary>
        void dispose(IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// This default class provides the minimum set of properties needed to LoginExtensionProperties interface; you can derive from it to provide OEM-specific behavior.
    /// </summary>
    public class DefaultLoginExtensionProperties : ILoginExtensionProperties
    {
        /// <summary>
        /// By default the same username is not allowed across institutions.
        /// </summary>
        public DefaultLoginExtensionProperties() : this(false)
        {
        }

        public DefaultLoginExtensionProperties(bool allowSameUsernameAcrossInstitutions)
        {
            this.AllowSameUsernameAcrossInstitutions = allowSameUsernameAcrossInstitutions;
        }

        public bool AllowSameUsernameAcrossInstitutions { get; private set; }

        /// <summary>
        /// Does nothing; subclasses override it to attach OEM data.
        /// </summary>
        public virtual void SetOEMProperties(Session session, Dictionary<string, string> oemProperties)
        {
        }
    }
    public class FinancialLoginExtensionProperties<TFinancialOemUser> : DefaultLoginExtensionProperties
        where TFinancialOemUser : FinancialOemUser, new()
    {
        public FinancialLoginExtensionProperties()
        {
        }

        public FinancialLoginExtensionProperties(bool allowSameUsernameAcrossInstitutions) : base (allowSameUsernameAcrossInstitutions)
        {
        }

        public override void SetOEMProperties(Session session, Dictionary<string, string> oemProperties)
        {
            // Without a session or a logged-in user nothing is set. Otherwise the OEM user is
            // built from the supplied properties and the session's datasource name.
            if (session != null && session.User != null)
            {
                session.User.OemUser = FinancialOemUser.Create<TFinancialOemUser>(oemProperties, session.DataSourceName);
            }            
        }
    }
}
