using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Mock;
using Meldanix.Data.Database;
using Meldanix.Data.SqlServer.DatabaseManagement;
using Meldanix.Data.Oracle.DatabaseManagement;
using Meldanix.ADCU.Migration;
using Microsoft.Extensions.Configuration;
using Meldanix.Data;
using Meldanix.ADCU.Common;

namespace Meldanix.ADCU
{
#pragma warning disable CA1717 // Only FlagsAttribute enums should have plural names

    /// <summary>
    /// Configuration structure used for creating an instance of the ADCU Database.
    /// </summary>
    public sealed class CreationConfiguration : MigrationConfiguration
#pragma warning restore CA1717 // Only FlagsAttribute enums should have plural names
    {
        /// <summary>
        /// Built from the logger passed to Create; Map hands this instance and the IConfiguration
        /// to it.
        /// </summary>
        private ConfigurationMapper _mapper;
        private bool _unicode;
        private StaticDatabaseInfo _staticDatabaseInfo;

        /// <summary>
        /// An option for specifying whether or not the create should use 
        /// DecimalOrInteger columns as Integer or BigInt.
        /// Is true by default and create 64 bit integers. 
        /// </summary>
        public bool Use64BitIntegers { get; set; } = true;

        /// <summary>
        /// Constant values for accessing/setting this configuration.
        /// Used when reading from configuration files or environment variables.
        /// </summary>
        public CreationConfigurationKeys Keys { get; } = new CreationConfigurationKeys();

        /// <summary>
        /// All three arguments are required; the static info and schema info must already be linked
        /// by SetStaticDatabaseInfo before this runs.
        /// </summary>
        internal CreationConfiguration(StaticDatabaseInfo staticDatabaseInfo,
            SchemaObjectInfo schemaInfo,
            ConfigurationMapper mapper)
        {
            Guard.VerifyArgumentNotNull(staticDatabaseInfo, nameof(staticDatabaseInfo));
            Guard.VerifyArgumentNotNull(schemaInfo, nameof(schemaInfo));
            Guard.VerifyArgumentNotNull(mapper, nameof(mapper));

            _staticDatabaseInfo = staticDatabaseInfo;
            SchemaObjectInfo = schemaInfo;
            _mapper = mapper;
        }

        /// <summary>
        /// Reads through the current static info on every access, so after ResetStaticDatabaseInfo
        /// it returns the new builder and not the old one.
        /// </summary>
        internal DatabaseSecurityBuilder SecurityBuilder
        {
            get
            {
                return _staticDatabaseInfo.DatabaseSecurityBuilder;
            }
        }

        internal TablespaceBuilder TablespaceBuilder
        {
            get
            {
                return _staticDatabaseInfo.TablespaceBuilder;
            }
        }

        internal SchemaObjectInfo SchemaObjectInfo { get; }

        /// <summary>
        /// Resets the StaticDatabaseInfo in case there are problems creating based off static
        /// schemas built in calling projects.
        /// </summary>
        public void ResetStaticDatabaseInfo()
        {
            // Replaces both builders with empty ones. Users, tablespaces, ByPassUserCreation and
            // privileges set earlier are dropped and are not copied across.
            _staticDatabaseInfo = new StaticDatabaseInfo(
                new DatabaseSecurityBuilder(),
                new TablespaceBuilder());

            // The schema info is told about the new instance so its static schemas register
            // against the same builders this configuration reads.
            SchemaObjectInfo.SetStaticDatabaseInfo(_staticDatabaseInfo);
        }

        /// <summary>
        /// Used to bypass the user creation step.
        /// </summary>
        public bool ByPassUserCreation
        {
            get
            {
                return SecurityBuilder.ByPassUserCreation;
            }
            internal set
            {
                // Stored on the security builder, so a later ResetStaticDatabaseInfo clears it
                // back to false.
                SecurityBuilder.ByPassUserCreation = value;
            }
        }

        /// <summary>
        /// Used to specify whether the initial database is created
        /// as a unicode database. This configuration must be explicitly
        /// set in the configuration being passed to the create and is false by
        /// default. 
        /// </summary>
        public bool Unicode
        {
            get
            {
                return _unicode;
            }
            set
            {
                // The hook runs only on a change to true and runs again on every such set. Setting
                // false never undoes it.
                if (value == true)
                {
                    SchemaObjectInfo.OnCreatingUnicodeSchema();
                }
                _unicode = value;
            }
        }

        /// <summary>
        /// Creates an instance of CreationConfiguration.
        /// </summary>
        /// <param name="schemaInfo">Scheme information from the calling DLL.</param>
        /// <param name="logger">Able to pass in an ILoggerFactory or ILogger, if wanting to see the logging messages.</param>
        /// <returns></returns>
        public static CreationConfiguration Create(SchemaObjectInfo schemaInfo, LoggingAdapter logger)
        {
            Guard.VerifyArgumentNotNull(schemaInfo, nameof(schemaInfo));
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            var securityBuilder = new DatabaseSecurityBuilder();
            var tablespaceBuilder = new TablespaceBuilder();
            var builder = new MigrationEventBuilder();
            // Options and events are gathered into a separate builder first and copied onto the
            // configuration once it exists below.
            schemaInfo.ConfigureCreationOptions(builder);
            var staticDatabaseInfo = new StaticDatabaseInfo(securityBuilder, tablespaceBuilder);

            // Must be set prior to tablespaces/users/and static schemas.
            schemaInfo.SetStaticDatabaseInfo(staticDatabaseInfo);
            // The static info passed here must be the same instance given to the schema info, or
            // tablespace and user lookups would miss the entries the schemas registered.
            var configuration = new CreationConfiguration(
                    staticDatabaseInfo,
                    schemaInfo,
                    new ConfigurationMapper(logger));
            foreach (MigrationEvent migrationEvent in builder.GetMigrationEvents())
            {
                configuration.RegisterMigrationEvent(migrationEvent);
            }
            foreach (MigrationOption migrationOption in builder.GetMigrationOptions())
            {
                configuration.AddMigrationOption(migrationOption);
            }
            return configuration;
        }

        internal void CreateTablespace(string tablespaceName, int fileSize, int growth, string path)
        {
            // Set only replaces an existing entry, so the logical name must already be registered
            // or an ArgumentException is thrown.
            var tablespace = new Tablespace(tablespaceName, fileSize, growth);
            tablespace.InitializeSizeInfoAndPath(fileSize, growth, path);
            TablespaceBuilder.Set(tablespace);
        }

        /// <summary>
        /// Same rule as CreateTablespace: the name must already exist in the builder.
        /// </summary>
        internal void CreateTablespaceNoPath(string tablespaceName, int fileSize, int growth)
        {
            var tablespace = new Tablespace(tablespaceName, fileSize, growth);
            TablespaceBuilder.Set(tablespace);
        }

        /// <summary>
        /// Gets the logical tablespace names that have been added to this configuration; this
        ///  includes tablespaces from default ADCU static schemas, tablespaces defined through 
        /// static schemas of other products that reference the ADCU library, and any user-added 
        /// tablespaces to this configuration.
        /// </summary>
        public IEnumerable<string> GetTablespaceNames()
        {
            // Copied to an array so callers get a snapshot that later Add calls do not change.
            return TablespaceBuilder.Tablespaces.Keys.ToArray();
        }

        internal void ClearTablespaces()
        {
            TablespaceBuilder.Tablespaces.Clear();
        }

        /// <summary>
        /// Gets the usernames that have been added to this configuration; this includes the
        /// users from the static schemas of other products that reference the ADCU library,
        /// and any user-added users to this configuration.
        /// </summary>
        public IEnumerable<string> GetUserNames()
        {
            // Lazily evaluated, so the result reflects users added after this call.
            return SecurityBuilder.DatabaseUsers.Select(u => u.Name);
        }

        internal void SetUserPassword(string username, string password)
        {
            Guard.StringIsNotNullOrEmpty(username, nameof(username));
            Guard.StringIsNotNullOrEmpty(password, nameof(password));
            // SingleOrDefault throws if two users share the name; the comparison is
            // case-sensitive.
            var user = SecurityBuilder.DatabaseUsers.SingleOrDefault(u => u.Name == username);
            if (user == null)
            {
                throw new ArgumentException($"User {username} does not exist.");
            }
            user.SetPassword(password);
        }

        /// <summary>
        /// Maps the passed in configuration with this class.
        /// </summary>
        /// <param name="iConfig">Holds the configuration values to map to this object</param>
        public override void Map(IConfiguration iConfig)
        {
            Guard.VerifyArgumentNotNull(iConfig, nameof(iConfig));
            _mapper.Map(this, iConfig);
        }

        /// <summary>
        /// Gets the setup options for the database context based on this configuration.
        /// </summary>
        public LocalDBSetupOptions GetLocalDBSetupOptions()
        {
            return new LocalDBSetupOptions
            {
                Unicode = Unicode,
                Use64BitIntegers = Use64BitIntegers
            };
        }
    }
}
