// Stand-in for the SAP .NET Connector's destinations, repository, session manager and exceptions.
// No SAP system stands behind a destination here: whatever would open a connection (Ping, a
// metadata look-up in the repository, Invoke) throws RfcCommunicationException, as the connector
// does when the partner cannot be reached.
using System;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    /// <summary>The logon and pool parameters of a destination, keyed by the connector's names.</summary>
    public class RfcConfigParameters : Dictionary<string, string>
    {
        public const string Name = "NAME";
        public const string AppServerHost = "ASHOST";
        public const string SystemNumber = "SYSNR";
        public const string MessageServerHost = "MSHOST";
        public const string LogonGroup = "GROUP";
        public const string SystemID = "SYSID";
        public const string User = "USER";
        public const string Password = "PASSWD";
        public const string Client = "CLIENT";
        public const string Language = "LANG";
        public const string GatewayHost = "GWHOST";
        public const string GatewayService = "GWSERV";
        public const string PoolSize = "POOL_SIZE";

        public RfcConfigParameters() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public static class RfcDestinationManager
    {
        public static RfcDestination GetDestination(RfcConfigParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            return new RfcDestination(parameters);
        }
    }

    public class RfcDestination
    {
        private readonly RfcConfigParameters _parameters = new RfcConfigParameters();
        private RfcRepository _repository;

        internal RfcDestination(RfcConfigParameters parameters)
        {
            foreach (KeyValuePair<string, string> parameter in parameters)
                _parameters[parameter.Key] = parameter.Value;
        }

        internal string Name
        {
            get { return GetParameter(RfcConfigParameters.Name); }
        }

        internal string GetParameter(string name)
        {
            string value;
            return _parameters.TryGetValue(name, out value) ? value : null;
        }

        public RfcRepository Repository
        {
            get { return _repository ?? (_repository = new RfcRepository(this)); }
        }

        public void Ping()
        {
            throw CannotConnect();
        }

        internal RfcCommunicationException CannotConnect()
        {
            string partner = GetParameter(RfcConfigParameters.AppServerHost)
                ?? GetParameter(RfcConfigParameters.MessageServerHost)
                ?? GetParameter(RfcConfigParameters.GatewayHost);
            return new RfcCommunicationException(string.Format(
                "Destination {0}: partner '{1}' not reached (no SAP system is available to this connector)",
                Name, partner));
        }
    }

    /// <summary>
    /// The metadata of one destination. Metadata comes from the SAP system on first use; with no
    /// system to ask, a look-up throws the connector's communication exception.
    /// </summary>
    public class RfcRepository
    {
        private readonly RfcDestination _destination;

        internal RfcRepository(RfcDestination destination)
        {
            _destination = destination;
        }

        public RfcFunctionMetadata GetFunctionMetadata(string name)
        {
            throw _destination.CannotConnect();
        }

        public RfcStructureMetadata GetStructureMetadata(string name)
        {
            throw _destination.CannotConnect();
        }

        public IRfcFunction CreateFunction(string name)
        {
            return GetFunctionMetadata(name).CreateFunction();
        }
    }

    /// <summary>Keeps the stateful contexts opened on this thread, one count per destination.</summary>
    public static class RfcSessionManager
    {
        [ThreadStatic]
        private static Dictionary<RfcDestination, int> _contexts;

        public static void BeginContext(RfcDestination destination)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (_contexts == null)
                _contexts = new Dictionary<RfcDestination, int>();
            int count;
            _contexts.TryGetValue(destination, out count);
            _contexts[destination] = count + 1;
        }

        public static void EndContext(RfcDestination destination)
        {
            int count;
            if (destination == null || _contexts == null || !_contexts.TryGetValue(destination, out count))
                return;
            if (count > 1)
                _contexts[destination] = count - 1;
            else
                _contexts.Remove(destination);
        }
    }

    public class RfcBaseException : Exception
    {
        public RfcBaseException(string message) : base(message)
        {
        }
    }

    public class RfcCommunicationException : RfcBaseException
    {
        public RfcCommunicationException(string message) : base(message)
        {
        }
    }

    /// <summary>An ABAP exception raised by the called function module.</summary>
    public class RfcAbapException : RfcBaseException
    {
        public RfcAbapException(string messageNumber, string message) : base(message)
        {
            AbapMessageNumber = messageNumber;
        }

        public string AbapMessageNumber { get; private set; }
    }
}
