/*
 * Base class for a connection to a component. It keeps the IConnectionProps given at construction
 * and exposes its fields as read-through properties, while derived classes supply the connection
 * type, session, and connect and disconnect logic. The constructor runs Validate, which logs an
 * error for a blank component instance name or user name; construction continues whatever Validate
 * returns.
 */
using System;
using Meldanix.Common;
using Meldanix.Services.Client;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public abstract class Connection : IConnection
    {
        public abstract ConnectionType ConnectionType { get; }

        public abstract void Connect();
        public abstract void Disconnect();


        private readonly IConnectionProps _connectionProps = null;
        /// <summary>
        /// Lock object made available to derived classes.
        /// </summary>
        protected readonly object _lock = new object();
        public Connection(IConnectionProps connectionprops)
        {
            Guard.VerifyArgumentNotNull(connectionprops, nameof(connectionprops));
            _connectionProps = connectionprops;
            // Validate is virtual and called here, so an override runs before the derived class's
            // constructor body has set its own fields.
            Validate();
        }

        public IConnectionProps ConnectionProps => _connectionProps;

        public string ComponentInstanceName => ConnectionProps.ComponentInstanceName;
        public ComponentType ComponentType => ConnectionProps.ComponentType;
        public string HostName => ConnectionProps.HostName;
        public string HostDomain => ConnectionProps.HostDomain;
        public string UserName => ConnectionProps.UserName;
        public string UserDomain => ConnectionProps.UserDomain;
        public byte[] Password => ConnectionProps.Password;
        /// <summary>
        /// The setter writes through to the props object, so every holder of that same object sees
        /// the change.
        /// </summary>
        public string DataSourceName { get => ConnectionProps.DataSourceName; set => ConnectionProps.DataSourceName = value;}
        public string AppServerUrl => ConnectionProps.AppServerUrl;
        public ServiceLoginInformation.AuthType AuthType => ConnectionProps.AuthType;
        public long InstitutionID => ConnectionProps.InstitutionID;
        public bool IsServiceAccount => ConnectionProps.IsServiceAccount;
        public string Base64EncodedSecuredData => ConnectionProps.Base64EncodedSecuredData;
        public ISession ExistingSession => ConnectionProps.ExistingSession;

        public bool CredentialsAvailable => ConnectionProps.CredentialsAvailable;

        public abstract ISession Session { get; }
        public abstract string SessionGUID { get; }
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Both checks always run, so props missing both names log two errors before false is
        /// returned.
        /// </summary>
        protected virtual bool Validate()
        {
            bool rv = true;

            if (string.IsNullOrWhiteSpace(ConnectionProps.ComponentInstanceName))
            {
                rv = false;
                Utilities.Log(LogLevel.Error, $"{ComponentType}: Empty Component Instance Name");
            }

            if (string.IsNullOrWhiteSpace(ConnectionProps.UserName))
            {
                rv = false;
                // ToString reads the abstract ConnectionType, so the derived override is called
                // during construction.
                Utilities.Log(LogLevel.Error, $"{ToString()}: Empty User Name");
            }

            return rv;
        }

        public override string ToString()
        {
            return $"Connection Type {ConnectionType}";
        }
    }
}
