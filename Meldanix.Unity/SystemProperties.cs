/*
 * Holds connection-wide facts about the DMS system: datasource and install identifiers, server
 * version, system type, license flags and Unicode use. Values are gathered in the mutable Builder
 * and copied into a SystemProperties whose fields cannot change after construction, with
 * '<unknown>' and version 0.0 standing in for missing strings and version. Instances come either
 * from the session service or from an Element whose named properties are converted one by one.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    ///     Represents static information about the system being connected to.
    /// </summary>
    public sealed class SystemProperties
    {
        // Contains DMS system characteristics that do not change during normal runtime.
        // This was put in place to prevent network/db calls.
        internal class Builder
        {
            public string DatasourceName { get; set; }
            public string InstallID { get; set; }
            public bool IsApplicationServerGatewayLicensed { get; set; }
            public bool IsEDMLicensed { get; set; }
            public bool IsUnityServerControlLicensed { get; set; }
            public System.Version ServerVersion { get; set; }
            public SystemType SystemType { get; set; }
            public bool UseUnicode { get; set; }

            /// <summary>
            /// Each call makes a new independent instance, so later changes to the builder do not
            /// reach it.
            /// </summary>
            public SystemProperties Build()
            {
                return new SystemProperties( this );
            }
        }

        /// <summary>
        /// Both fallbacks share the same text, so an unknown install ID and an unknown datasource
        /// name read alike.
        /// </summary>
        private const string UnknownDatasourceName = "<unknown>";
        private const string UnknownInstallID = "<unknown>";
        private readonly string _datasourceName;
        private readonly string _installID;
        private readonly System.Version _serverVersion;
        private readonly SystemType _systemType;

        /// <summary>
        ///     Gets a unique identifier for the specific DMS installation.
        /// </summary>
        public string InstallID
        {
            get { return _installID; }
        }

        /// <summary>
        ///     Gets a value indicating whether this is a production DMS system.
        /// </summary>
        /// <returns>
        ///     <see langword="true" /> if this is a production system; otherwise, <see langword="false" />.
        /// </returns>
        public bool IsProduction
        {
            // The enum is compared exactly, so every other SystemType value reads as
            // non-production.
            get { return SystemType == SystemType.Production; }
        }

        /// <summary>
        ///     Gets the version of the DMS server.
        /// </summary>
        public System.Version ServerVersion
        {
            get { return _serverVersion; }
        }

        internal string DatasourceName
        {
            get { return _datasourceName; }
        }

        internal bool IsApplicationServerGatewayLicensed { get; }
        internal bool IsEDMLicensed { get; }
        internal bool IsUnityServerControlLicensed { get; }

        internal SystemType SystemType
        {
            get { return _systemType; }
        }

        internal bool UseUnicode { get; }

        /// <summary>
        /// Leaves SystemType at its default value and every license and Unicode flag false.
        /// </summary>
        internal SystemProperties()
        {
            _datasourceName = UnknownDatasourceName;
            _installID = UnknownInstallID;
            // new System.Version() is version 0.0, so ServerVersion is never null.
            _serverVersion = new System.Version();
        }

        private SystemProperties( Builder builder )
        {
            // Null builder values fall back to the defaults, while the flags and SystemType copy
            // as they are, with unset ones being false and the enum default.
            _datasourceName = builder.DatasourceName ?? UnknownDatasourceName;
            _installID = builder.InstallID ?? UnknownInstallID;
            _systemType = builder.SystemType;
            _serverVersion = builder.ServerVersion ?? new System.Version();
            UseUnicode = builder.UseUnicode;
            IsUnityServerControlLicensed = builder.IsUnityServerControlLicensed;
            IsEDMLicensed = builder.IsEDMLicensed;
            IsApplicationServerGatewayLicensed = builder.IsApplicationServerGatewayLicensed;
        }

        internal static SystemProperties Create( Application application )
        {
            // Delegates entirely to the session service.
            return application.CoreContext.SessionServiceAccess.GetSystemProperties();
        }

        internal static SystemProperties Create( Element element )
        {
            // Convert.ToString turns a null property into an empty string rather than null, so the
            // '<unknown>' fallbacks do not apply on this path. Convert.ToBoolean and
            // Convert.ToInt64 turn null into false and 0. An empty or malformed ServerVersion
            // string makes the Version constructor throw, and the whole build fails.
            return new Builder
            {
                InstallID = Convert.ToString( element.Properties["InstallId"] ),
                SystemType = (SystemType)Convert.ToInt64( element.Properties["SystemType"] ),
                ServerVersion = new System.Version( Convert.ToString( element.Properties["ServerVersion"] ) ),
                IsUnityServerControlLicensed =
                    Convert.ToBoolean( element.Properties["IsUnityServerControlLicensed"] ),
                IsEDMLicensed = Convert.ToBoolean( element.Properties["IsEDMLicensed"] ),
                IsApplicationServerGatewayLicensed =
                    Convert.ToBoolean( element.Properties["IsApplicationServerGatewayLicensed"] ),
                DatasourceName = Convert.ToString( element.Properties["Datasource"] ),
                UseUnicode = Convert.ToBoolean( element.Properties["UseUnicode"] )
            }.Build();
        }
    }
}
