/*
 * Defines two abstract configuration endpoints. ApplicationConfigurationAccess is a remoting
 * object with an infinite lease. Its nested serializable structs carry a configuration delta in
 * from another AppDomain, and its protected static helpers turn those structs into the Unity
 * configuration types, mapping enums by name, reusing one builder per collection and passing null
 * parts through as null. ApplicationConfigurationService holds the current system properties,
 * configuration items and connection strings behind virtual getters with protected setters, and
 * leaves applying an Update to subclasses. Its two collection setters replace null with an empty
 * collection, so the base getters never hand out null for them.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
    /// <summary>
    /// The communication interface to allow App Domains to perform application configuration requests.
    /// </summary>
    internal abstract class ApplicationConfigurationAccess : ImmortalMarshalByRefObject
    {
        /// <summary>
        /// Serializable so the delta is copied by value when it is passed into this remoting object
        /// from another AppDomain. Each member may be null, and the Create*Update helpers turn a
        /// null member into a null result rather than an empty one.
        /// </summary>
        [Serializable]
        public struct Update
        {
            /// <summary>
            /// Nullable so an update can leave out system properties;
            /// CreateUnitySystemPropertiesUpdate returns null when HasValue is false.
            /// </summary>
            public SystemProperties? SystemProperties { get; set; }
            public ICollection<ConfigurationItem> ConfigurationItems { get; set; }
            public ICollection<ConnectionString> ConnectionStrings { get; set; }
        }


        [Serializable]
        public struct SystemProperties
        {
            public String DataSource { get; set; }
            public String InstallID { get; set; }

            /// <summary>
            /// Backed by an explicit field, so a struct whose type was never set reports
            /// SystemTypes.Unknown (0), the default.
            /// </summary>
            public SystemTypes SystemType
            {
                get
                {
                    return _systemType;
                }

                set
                {
                    _systemType = value;
                }
            }

            public System.Version Version { get; set; }
            public Boolean UseUnicode { get; set; }
            public Boolean IsUnityServerControlLicensed { get; set; }
            public Boolean IsEDMLicensed { get; set; }
            public Boolean IsApplicationServerGatewayLicensed { get; set; }


            public enum SystemTypes
            {
                Unknown    = 0,
                Production = 1,
                Dealer     = 2,
                Pilot      = 3,
                DisasterRecover = 4,
                Demo       = 5,
                Development = 6,
                BackUpActive = 7,
                BackedUp = 8,
                Test = 9,
                Trial = 10,
            }

            private SystemTypes _systemType;
        }


        /// <summary>
        /// A plain name and value pair, copied field for field by CreateUnityConfigurationItem.
        /// </summary>
        [Serializable]
        public struct ConfigurationItem
        {
            public String Name { get; set; }
            public String Value { get; set; }
        }


        [Serializable]
        public struct ConnectionString
        {
            public String Name { get; set; }
            public String Value { get; set; }


            /// <summary>
            /// Reads ConnectionTypes.Unknown (0) until a value is assigned.
            /// </summary>
            public ConnectionTypes ConnectionType
            {
                get
                {
                    return _connectionType;
                }

                set
                {
                    _connectionType = value;
                }
            }


            /// <summary>
            /// These numbers belong to this struct only. ConvertToUnityConnectionStringType maps
            /// them by name through a switch rather than by casting, so the Unity enum's numbers
            /// need not match.
            /// </summary>
            public enum ConnectionTypes
            {
                Unknown = 0,
                Odbc    = 1,
                Sql     = 2,
                OleDb   = 3
            }

            private ConnectionTypes _connectionType;
        }


        /// <summary>
        /// Applies an optional delta to this <see cref="ApplicationConfigurationAccess"/> and publicly exposes its value.
        /// </summary>
        /// <param name="update">The <see cref="ApplicationConfigurationAccess.Update"/> value to apply.</param>
        public abstract void UpdateConfiguration(Update update);


        /// <summary>
        /// Keeps the present-or-absent distinction of the nullable input: null in gives null out;
        /// otherwise the value is unwrapped and converted.
        /// </summary>
        protected static Unity.SystemProperties CreateUnitySystemPropertiesUpdate(SystemProperties? systemProperties)
        {
            if (systemProperties == null)
            {
                return null;
            }

            return CreateUnitySystemProperties(systemProperties.Value);
        }


        /// <summary>
        /// A null collection yields null, while an empty collection yields an empty list, so the
        /// two stay distinguishable downstream.
        /// </summary>
        protected static ICollection<Unity.ConfigurationItem> CreateUnityConfigurationItemsUpdate(ICollection<ConfigurationItem> configurationItems)
        {
            if (configurationItems == null)
            {
                return null;
            }

            return CreateUnityConfigurationItems(configurationItems);
        }


        /// <summary>
        /// Any value other than the three named cases, including Unknown and integers cast to the
        /// enum, yields ConnectionStringType.Unknown.
        /// </summary>
        private static ConnectionStringType ConvertToUnityConnectionStringType(ConnectionString.ConnectionTypes type)
        {
            switch (type)
            {
                case ConnectionString.ConnectionTypes.Sql:
                {
                    return ConnectionStringType.Sql;
                }
                case ConnectionString.ConnectionTypes.Odbc:
                {
                    return ConnectionStringType.Odbc;
                }
                case ConnectionString.ConnectionTypes.OleDb:
                {
                    return ConnectionStringType.OleDb;
                }
                default:
                {
                    return ConnectionStringType.Unknown;
                }
            }
        }


        /// <summary>
        /// Same null rule as the configuration items: null gives null, and an empty collection
        /// gives an empty list.
        /// </summary>
        protected static ICollection<Unity.ConnectionString> CreateUnityConnectionStringsUpdate(ICollection<ConnectionString> connectionStrings)
        {
            if (connectionStrings == null)
            {
                return null;
            }

            return CreateUnityConnectionStrings(connectionStrings);
        }


        /// <summary>
        /// Only six values have a case. For example SystemTypes.Test (9) falls to default and
        /// becomes Unity.SystemType.Unknown, as do BackUpActive, BackedUp and Trial.
        /// </summary>
        private static Unity.SystemType ConvertToUnitySystemType(SystemProperties.SystemTypes type)
        {
            switch (type)
            {
                case SystemProperties.SystemTypes.Production:
                {
                    return Unity.SystemType.Production;
                }
                case SystemProperties.SystemTypes.Dealer:
                {
                    return Unity.SystemType.Dealer;
                }
                case SystemProperties.SystemTypes.Pilot:
                {
                    return Unity.SystemType.Pilot;
                }
                case SystemProperties.SystemTypes.DisasterRecover:
                {
                    return Unity.SystemType.DisasterRecover;
                }
                case SystemProperties.SystemTypes.Demo:
                {
                    return Unity.SystemType.Demo;
                }
                case SystemProperties.SystemTypes.Development:
                {
                    return Unity.SystemType.Development;
                }
                default:
                {
                    return Unity.SystemType.Unknown;
                }
            }
        }

        /// <summary>
        /// Name and Value are overwritten on the shared builder before each Build, so nothing set
        /// for the previous item carries into this one.
        /// </summary>
        private static Unity.ConfigurationItem CreateUnityConfigurationItem(ConfigurationItem configurationItem, Unity.ConfigurationItem.Builder builder)
        {
            builder.Name = configurationItem.Name;
            builder.Value = configurationItem.Value;
            return builder.Build();
        }


        private static ICollection<Unity.ConfigurationItem> CreateUnityConfigurationItems(ICollection<ConfigurationItem> configurationItems)
        {
            // Precondition: configurationItems is non-null, because Count is read here;
            // CreateUnityConfigurationItemsUpdate screens out null before calling. The list is
            // sized to the input count so adding never regrows it.
            List<Unity.ConfigurationItem> unityConfigurationItems = new List<Unity.ConfigurationItem>(configurationItems.Count);
            // One builder serves the whole loop; CreateUnityConfigurationItem resets every field
            // it uses on each pass.
            Unity.ConfigurationItem.Builder builder = new Unity.ConfigurationItem.Builder();

            foreach (ConfigurationItem configurationItem in configurationItems)
            {
                Unity.ConfigurationItem unityConfigurationItem = CreateUnityConfigurationItem(configurationItem, builder);
                unityConfigurationItems.Add(unityConfigurationItem);
            }

            return unityConfigurationItems;
        }


        /// <summary>
        /// Type, Name and Value are all set on every call, so the reused builder carries nothing
        /// over from the previous connection string.
        /// </summary>
        private static Unity.ConnectionString CreateUnityConnectionString(ConnectionString connectionString, Unity.ConnectionString.Builder builder)
        {
            builder.Type = ConvertToUnityConnectionStringType(connectionString.ConnectionType);
            builder.Name = connectionString.Name;
            builder.Value = connectionString.Value;
            return builder.Build();
        }


        /// <summary>
        /// Precondition: connectionStrings is non-null, as Count is read to size the result; only
        /// the null-checking Update wrapper calls this.
        /// </summary>
        private static ICollection<Unity.ConnectionString> CreateUnityConnectionStrings(ICollection<ConnectionString> connectionStrings)
        {
            List<Unity.ConnectionString> unityConnectionStrings = new List<Unity.ConnectionString>(connectionStrings.Count);
            Unity.ConnectionString.Builder builder = new Unity.ConnectionString.Builder();

            foreach (ConnectionString connectionString in connectionStrings)
            {
                Unity.ConnectionString unityConnectionString = CreateUnityConnectionString(connectionString, builder);
                unityConnectionStrings.Add(unityConnectionString);
            }

            return unityConnectionStrings;
        }


        /// <summary>
        /// Copies each struct field onto a fresh builder, with DataSource going to DatasourceName,
        /// Version going to ServerVersion and the system type passed through
        /// ConvertToUnitySystemType.
        /// </summary>
        private static Unity.SystemProperties CreateUnitySystemProperties(SystemProperties systemProperties)
        {
            Unity.SystemProperties.Builder builder = new Unity.SystemProperties.Builder
            {
                DatasourceName = systemProperties.DataSource,
                InstallID = systemProperties.InstallID,
                SystemType = ConvertToUnitySystemType(systemProperties.SystemType),
                ServerVersion = systemProperties.Version,
                UseUnicode = systemProperties.UseUnicode,
                IsUnityServerControlLicensed = systemProperties.IsUnityServerControlLicensed,
                IsEDMLicensed = systemProperties.IsEDMLicensed,
                IsApplicationServerGatewayLicensed = systemProperties.IsApplicationServerGatewayLicensed
            };

            Unity.SystemProperties value = builder.Build();

            return value;
        }
    }


    /// <summary>
    /// The core application-level interface used for configuring this instance of Unity.
    /// </summary>
    /// <remarks>
    /// This interface attempts to use a model similar to ADO.NET where Connections expose connection strings, etc, instead
    /// of exposing global configuration like a *.config file does.
    /// </remarks>
    internal abstract class ApplicationConfigurationService : IDisposable
    {
        /// <summary>
        /// Unlike ApplicationConfigurationAccess.Update, this one is not marked Serializable and
        /// its SystemProperties is not nullable. How its members are applied is left to the
        /// UpdateConfiguration overrides.
        /// </summary>
        public struct Update
        {
            public SystemProperties SystemProperties { get; set; }
            public ICollection<ConfigurationItem> ConfigurationItems { get; set; }
            public ICollection<ConnectionString> ConnectionStrings { get; set; }
        }


        /// <summary>
        /// Applies an optional delta to this <see cref="ApplicationConfigurationService"/> and publicly exposes its value.
        /// </summary>
        /// <param name="update">The <see cref="ApplicationConfigurationService.Update"/> value to apply.</param>
        public abstract void UpdateConfiguration(Update update);


        /// <summary>
        /// The protected setter restricts replacement to subclasses. No null substitution happens
        /// here, unlike the two collection setters.
        /// </summary>
        public virtual SystemProperties SystemProperties
        {
            get
            {
                return _systemProperties;
            }

            protected set
            {
                _systemProperties = value;
            }
        }


        /// <summary>
        /// Starts as an empty collection from the field initializer.
        /// </summary>
        public virtual ConfigurationItemCollection ConfigurationItems
        {
            get
            {
                return _configurationItems;
            }

            protected set
            {
                // Null becomes an empty collection, so assigning ConfigurationItems = null leaves
                // an empty, non-null collection behind.
                _configurationItems = value ?? new ConfigurationItemCollection();
            }
        }


        /// <summary>
        /// Follows the same null-to-empty rule as ConfigurationItems.
        /// </summary>
        public virtual ConnectionStringCollection ConnectionStrings
        {
            get
            {
                return _connectionStrings;
            }

            protected set
            {
                _connectionStrings = value ?? new ConnectionStringCollection();
            }
        }


        /// <summary>
        /// Only records that disposal happened. Overrides that release anything of their own should
        /// still call this base.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            IsDisposed = true;
        }


        /// <summary>
        /// Public entry point; any cleanup in a derived class goes in an override of
        /// Dispose(Boolean).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object has no unmanaged resources and its base has no finalizer, therefore the call
            // below is not required. If an unmanaged resource is added to this object and a finalizer is required,
            // then it is essential that the call below be included for performance purposes. Marking the class
            // as sealed can avoid this requirement.
            GC.SuppressFinalize(this);
        }


        private Boolean IsDisposed
        {
            get;
            set;
        }

        /// <summary>
        /// These initializers give every property a value before the first update; the two
        /// collections stay non-null afterwards through their setters.
        /// </summary>
        private SystemProperties _systemProperties = new SystemProperties();
        private ConfigurationItemCollection _configurationItems = new ConfigurationItemCollection();
        private ConnectionStringCollection _connectionStrings = new ConnectionStringCollection();
    }
}
