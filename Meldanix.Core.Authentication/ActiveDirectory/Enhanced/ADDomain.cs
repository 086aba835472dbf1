/*
 * Wraps one stored SecDomain record together with the Active Directory Domain object it resolves
 * to, and hands out DirectoryEntry objects bound under that record's settings. Resolve stores the
 * record, then initialize asks the record to create the Domain. If the canonical name is an IP
 * address, it uses a single-server context. A failed creation makes Resolve return null.
 * GetBoundDirectoryEntry is the bind point the group and user code use for their LDAP paths: it
 * tries an encrypted bind first when SSL binds are preferred, falls back to a plain bind, and
 * applies the record's alternate credentials in both cases.
 */
using Meldanix.Logging;
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Runtime.InteropServices;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    internal class ADDomain
    {
        #region private data members
        private static ILoggingSink loggingSink = new ExternalSecurityProfile("Authentication.ActiveDirectory.Enhanced.ADDomain", "");
        /// <summary>
        /// Stored configuration record; every property below reads through to it, so it must be set
        /// before any property or bind method is used.
        /// </summary>
        private SecDomain secDomain;
        /// <summary>
        /// Set only by initialize; null when creation failed, in which case Resolve discards the
        /// whole instance.
        /// </summary>
        private System.DirectoryServices.ActiveDirectory.Domain domain;
        #endregion
        #region public properties
        public string Name
        {
            get
            {
                return string.IsNullOrEmpty(secDomain.CanonicalName) ? domain.Name : secDomain.CanonicalName;
            }
        }

        public long SecDomainId
        {
            get
            {
                return secDomain.ID;
            }
        }

        public string SecDomainSID
        {
            get
            {
                return secDomain.DomainSID;
            }
        }

        public bool PreferSSLBinds
        {
            get
            {
                return secDomain.PreferSSLBinds;
            }
        }

        public bool ResolveFSPs
        {
            get
            {
                return secDomain.ResolveFSPs;
            }
        }

        public bool AlwaysRecurseGroups
        {
            get
            {
                return secDomain.AlwaysRecurseGroups;
            }
        }

        public bool UseAlternateCredentials
        {
            get
            {
                return secDomain.UseAlternateCredentials;
            }
        }
        #endregion

        /// <summary>
        /// Leaves both fields unset; Resolve fills them before handing the instance out.
        /// </summary>
        public ADDomain()
        {
        }

        /// <summary>
        /// Returns null rather than a half-built object when the Domain could not be created, so
        /// callers test the result for null.
        /// </summary>
        public static ADDomain Resolve(SecDomain secDomain)
        {
            ADDomain domain = new ADDomain();

            domain.secDomain = secDomain;

            if (!domain.initialize())
            {
                loggingSink.Log("Resolve", "Unable to resolve AD object for domain '" + secDomain.CanonicalName + "'.");
                domain = null;
            }
            else
            {
                loggingSink.Log("Resolve", "Resolved AD object for domain '" + secDomain.CanonicalName + "'.");
            }

            return domain;
        }

        #region private methods
        private bool initialize()
        {
            loggingSink.Log("initialize", "initializing domain.");
            // A domain-wide context is the default; only an IP-address canonical name switches it.
            DirectoryContextType contextType = DirectoryContextType.Domain;

            // An IP address as canonical name means binding to a specific domain controller.
            loggingSink.Log("initialize", "attempting to parse canonical name " + secDomain.CanonicalName + " to ip address.");

            IPAddress address = null;
            if (IPAddress.TryParse(secDomain.CanonicalName, out address))
            {
                contextType = DirectoryContextType.DirectoryServer;
            }
            // TryParse leaves address null on failure, so this mirrors its return value and only
            // feeds the log.
            bool parsed = (address != null);
            loggingSink.Log("initialize", string.Format("parsed to ip address: {0}.", parsed));

            // CreateDomain logs and swallows its own errors and returns null, so a failure shows
            // up here only as a false result.
            domain = secDomain.CreateDomain(contextType);
            return domain != null;
        }
        #endregion

        /// <summary>
        /// Uses the Domain object's own connection, without the SSL or alternate-credential
        /// handling below; ADUser uses it as the search root for finding a user's SID.
        /// </summary>
        internal DirectoryEntry GetDirectoryEntry()
        {
            return domain.GetDirectoryEntry();
        }

        internal DirectoryEntry GetBoundDirectoryEntry(string binding)
        {
            DirectoryEntry user = null;
            // With alternate credentials the user name is qualified by the canonical name, e.g.
            // "corp.example.com\svc"; otherwise both stay null and the entry binds as the current
            // process identity.
            string altUsername = (secDomain.UseAlternateCredentials ? string.Concat(secDomain.CanonicalName, "\\", secDomain.AltUsername) : null);
            string altPassword = (secDomain.UseAlternateCredentials ? secDomain.AltPassword : null);
                    

            try
            {
                loggingSink.Log("GetBoundDirectoryEntry", "Getting directory entry using binding string " + binding + ".");
                loggingSink.Log("GetBoundDirectoryEntry", string.Format("Prefer SSL Binds? {0}.", PreferSSLBinds));
                loggingSink.Log("GetBoundDirectoryEntry", string.Format("Use Alternate Credentials? {0}.", secDomain.UseAlternateCredentials));

                if (PreferSSLBinds)
                {
                    loggingSink.Log("GetBoundDirectoryEntry", "Attempting SSL Bind.");

                    // Secure plus Encryption requests an authenticated, encrypted bind; the same
                    // credentials (null or qualified) are passed as on the plain path.
                    DirectoryEntry sslUser = new DirectoryEntry(binding, altUsername, altPassword, AuthenticationTypes.Secure | AuthenticationTypes.Encryption);
                    try
                    {
                        loggingSink.Log("GetBoundDirectoryEntry", "Forcing resolution to see if SSL will work.");

                        // DirectoryEntry binds lazily, so reading NativeObject forces the bind
                        // now; a failure throws here and leaves user null so the plain bind below
                        // runs.
                        var e = sslUser.NativeObject;
                        user = sslUser;
                    }
                    catch (Exception e)
                    {
                        loggingSink.Log("GetBoundDirectoryEntry", "Error resolving directory entry. Exception message:\n " + e.Message);
                    }
                }

                // Reached when SSL is not preferred or the SSL attempt failed.
                if (user == null)
                {
                    loggingSink.Log("GetBoundDirectoryEntry", "Attempting non-SSL Bind.");

                    // Unlike the SSL path, this entry is not forced to bind at this point.
                    user = (secDomain.UseAlternateCredentials ? new DirectoryEntry(binding, altUsername, altPassword) : new DirectoryEntry(binding));
                }

                // Reading Properties binds the entry if it is not bound yet, so a bind failure on
                // the plain path surfaces here and is handled by the catches below.
                if (user != null && user.Properties.Contains("userprincipalname"))
                {
                    string upn = user.Properties["userprincipalname"][0].ToString();
                    loggingSink.Log("GetBoundDirectoryEntry", "userPrincipalName = '" + upn + "'");
                }
            }
            catch (COMException ce)
            {
                // Both handlers write to the error viewer and return null, so callers see any bind
                // failure as a null entry.
                ErrorViewerWriter.Write(ce);
                user = null;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                user = null;
            }
            return user;
        }
    }
}
