/*
 * Holds the settings of a task that calls a WCF service and converts them to and from named keys
 * through a task configuration reader and writer. Every property setter goes through SetField from
 * TaskConfigurationBase, and ReadOverride and WriteOverride map the properties onto the keys in
 * TaskConfigurationConstants. The service is found either through a web service information ID or
 * through a plain location string. The password is kept as Base64 of its UTF-8 bytes, and the
 * configuration XML is kept compressed. GetNetworkCredentials builds the credential on first use
 * and returns that cached result afterwards.
 */
using System;
using System.Net;
using System.Text;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.CallWCFService {
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// Null means the service is located by _serviceLocation instead; WriteOverride branches on
        /// whether this has a value.
        /// </summary>
        private long? _webServiceInfoID;
    
        private string _serviceLocation;
    
        /// <summary>
        /// Starts as Disco, the member with value 0.
        /// </summary>
        private ServiceMetadataProtocol _metaDataProtocol = default(ServiceMetadataProtocol);
    
        private bool _useAuthentication;
    
        private string _authUserName;
    
        private string _authPassword;
    
        /// <summary>
        /// Set once GetNetworkCredentials has run, even when no credential was made; later changes
        /// to UseAuthentication, user name or password do not rebuild _authCredentials.
        /// </summary>
        private bool _authCredentialsCreated;
    
        private NetworkCredential _authCredentials;
    
        private string _contractName;
    
        private string _endPointName;
    
        private string _methodName;
    
        private bool _breakOnFailure;
    
        private bool _breakOnServiceFault;
    
        private long? _requestTimeOut;
    
        private bool _useCustomEndPoint;
    
        private string _customEndPoint;
    
        private byte[] _configXML;
    
        /// <summary>
        /// WriteOverride stores the numeric value as a long and ReadOverride casts it back, so
        /// renumbering these members changes how saved values are read.
        /// </summary>
        public enum ServiceMetadataProtocol {
            Disco = 0,
            HttpGet = 1,
            MetadataExchange = 2,
        }
    
        public TaskConfiguration() {
        }

        public long? WebServiceInformationID {
            get {
                return _webServiceInfoID;
            }
            set {
                SetField(ref _webServiceInfoID, value);
            }
        }
    
        public string ServiceLocation {
            get {
                return _serviceLocation;
            }
            set {
                SetField(ref _serviceLocation, value);
            }
        }
    
        public ServiceMetadataProtocol MetaDataProtocol {
            get {
                return _metaDataProtocol;
            }
            set {
                SetField(ref _metaDataProtocol, value);
            }
        }
    
        public bool UseAuthentication {
            get {
                return _useAuthentication;
            }
            set {
                SetField(ref _useAuthentication, value);
            }
        }
    
        public string AuthenticationUserName {
            get {
                return _authUserName;
            }
            set {
                SetField(ref _authUserName, value);
            }
        }
    
        public string AuthenticationPassword {
            get {
                return _authPassword;
            }
            set {
                SetField(ref _authPassword, value);
            }
        }
    
        public string ContractName {
            get {
                return _contractName;
            }
            set {
                SetField(ref _contractName, value);
            }
        }        
    
        public string EndPointName {
            get {
                return _endPointName;
            }
            set {
                SetField(ref _endPointName , value);
            }
        }
        
        public string MethodName {
            get {
                return _methodName;
            }
            set {
                SetField(ref _methodName, value);
            }
        }
    
        public bool BreakProcessingOnFailure {
            get {
                return _breakOnFailure;
            }
            set {
                SetField(ref _breakOnFailure, value);
            }
        }
        
        public bool BreakProcessingOnSvcFault {
            get {
                return _breakOnServiceFault;
            }
            set {
                SetField(ref _breakOnServiceFault, value);
            }
        }
        
        /// <summary>
        /// Null means no timeout override; WriteOverride derives the UseRequestTimeOut flag from
        /// HasValue.
        /// </summary>
        public long? RequestTimeOut {
            get {
                return _requestTimeOut;
            }
            set {
                SetField(ref _requestTimeOut, value);
            }
        }
        
        public bool UseCustomEndPoint {
            get {
                return _useCustomEndPoint;
            }
            set {
                SetField(ref _useCustomEndPoint, value);
            }
        }
        
        public string CustomEndPoint {
            get {
                return _customEndPoint;
            }
            set {
                SetField(ref _customEndPoint, value);
            }
        }
    
        /// <summary>
        /// Exposes the same bytes as CompressedConfigurationXml as text: each get decompresses and
        /// each set compresses before storing.
        /// </summary>
        public string ConfigurationXML {
            get {
                return WFCompressUtils.Uncompress(_configXML);
            }
            set {
                SetField(ref _configXML, WFCompressUtils.Compress(value));
            }
        }
    
        /// <summary>
        /// Raw compressed bytes, which ReadOverride and WriteOverride pass through without
        /// decompressing.
        /// </summary>
        public byte[] CompressedConfigurationXml {
            get {
                return _configXML;
            }
            set {
                SetField(ref _configXML, value);
            }
        }
    
        /// <summary>
        /// Only keys that the reader finds change a property; a missing key leaves the current
        /// value in place. ctx is not used here.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, 
        ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
    
            IItemID srvLocId;
            string srvLoc;
            long rdService;
            bool useAuth;
            string userName;
            string pass;
            string contractName;
            string epName;
            string methName;
            bool failOnFailure;
            bool failOnService;
            bool useCustomEpName;
            string customEpName;
    
            // An ID that is not None takes precedence; ServiceLocation is read only otherwise, so
            // when both keys exist only the ID is loaded.
            if (reader.TryGetValue(TaskConfigurationConstants.ServiceLocationID, 
                    out srvLocId) && !srvLocId.IsNone) {
                WebServiceInformationID = srvLocId.ID;
            }
            else if(reader.TryGetValue(TaskConfigurationConstants.ServiceLocation, 
                        out srvLoc)) {
                ServiceLocation = srvLoc;
            }
            
            if(reader.TryGetValue(TaskConfigurationConstants.MetadataProtocol, out rdService)) {
                // The long is cast straight to the enum, with no check that it names a defined
                // member.
                MetaDataProtocol = (ServiceMetadataProtocol)rdService;
            }
    
            if(reader.TryGetValue(TaskConfigurationConstants.UseAuthentication, out useAuth)) {
                UseAuthentication = useAuth;
                
                // User name and password are read only when authentication is on, matching
                // WriteOverride, which writes them only in that case.
                if(useAuth) {
                    if(reader.TryGetValue(TaskConfigurationConstants.AuthUserName, out userName)) {
                        AuthenticationUserName = userName;
                    }
    
                    if(reader.TryGetValue(TaskConfigurationConstants.AuthPassword, out pass)) {
                        // Reverses the Base64-of-UTF-8 encoding done in WriteOverride; text that
                        // is not valid Base64 makes Convert.FromBase64String throw
                        // FormatException.
                        AuthenticationPassword = Encoding.UTF8.GetString(Convert.FromBase64String(pass));
                    }
                }
            }
            
            if(reader.TryGetValue(TaskConfigurationConstants.ContractName, 
                out contractName)) {
                ContractName = contractName;
            }
    
            if(reader.TryGetValue(TaskConfigurationConstants.EndPointName, 
                out epName)) {
                EndPointName = epName;
            }
    
            if(reader.TryGetValue(TaskConfigurationConstants.MethodName, out methName)) {
                MethodName = methName;
            }
            
            if(reader.TryGetValue(TaskConfigurationConstants.BreakProcessingOnFailure, 
                out failOnFailure)) {
                BreakProcessingOnFailure = failOnFailure;
            }
    
            if(reader.TryGetValue(TaskConfigurationConstants.BreakProcessingOnServiceFault, 
                out failOnService)) {
                BreakProcessingOnSvcFault = failOnService;
            }
    
            // Needs both a true UseRequestTimeOut flag and a RequestTimeout readable as a long;
            // otherwise RequestTimeOut keeps its current value.
            if(reader.TryGetValue(TaskConfigurationConstants.UseRequestTimeOut, 
                    out bool useRqstTimeout) 
                && useRqstTimeout
                && reader.TryGetValue(TaskConfigurationConstants.RequestTimeout, 
                    out long rqstTimeout)) {
                        RequestTimeOut = rqstTimeout;
            }
    
            if(reader.TryGetValue(TaskConfigurationConstants.UseCustomEndPoint, 
                out useCustomEpName)) {
                UseCustomEndPoint = useCustomEpName;
                // The custom endpoint is read only when its flag is true, mirroring the guard in
                // WriteOverride.
                if(useCustomEpName 
                    && reader.TryGetValue(TaskConfigurationConstants.CustomEndPoint, out customEpName)) {
                    CustomEndPoint = customEpName;
                }
            }
            // The compressed XML is replaced unconditionally with whatever the reader returns.
            CompressedConfigurationXml = reader.GetCompressedXml();
        }
    
        /// <summary>
        /// Mirrors ReadOverride: flags and the metadata protocol are always written, while strings
        /// that are null or whitespace are skipped, so on read those properties keep their prior
        /// values.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, 
            ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
    
            if(WebServiceInformationID.HasValue) {
                writer.Set(TaskConfigurationConstants.ServiceLocationID, 
                    IDType.WebServiceInfo, WebServiceInformationID.Value);
            }
            else {
                // With no ID, the ID key is still written as None, so ReadOverride sees it as not
                // set and falls through to ServiceLocation.
                writer.Set(TaskConfigurationConstants.ServiceLocationID, ctx.ItemID.None);
                if(!String.IsNullOrWhiteSpace(ServiceLocation)) {
                    writer.Set(TaskConfigurationConstants.ServiceLocation, 
                        ServiceLocation);
                }
            }
            writer.Set(TaskConfigurationConstants.MetadataProtocol, (long)MetaDataProtocol);
            writer.Set(TaskConfigurationConstants.UseAuthentication, UseAuthentication);
            // Reads the backing field directly, which holds the same value as UseAuthentication.
            if (_useAuthentication) {
                if(!String.IsNullOrWhiteSpace(AuthenticationUserName)) {
                    writer.Set(TaskConfigurationConstants.AuthUserName, AuthenticationUserName);
                }
                // The password is written as Base64 of its UTF-8 bytes; for example, "abc" becomes
                // "YWJj", and ReadOverride decodes it back.
                if(!String.IsNullOrWhiteSpace(AuthenticationPassword)) {
                    var encodedAuthPassword = Convert.ToBase64String(Encoding.UTF8.
                        GetBytes(AuthenticationPassword));
                    writer.Set(TaskConfigurationConstants.AuthPassword, encodedAuthPassword);
                }
            } 
            if(!String.IsNullOrWhiteSpace(ContractName)) {
                writer.Set(TaskConfigurationConstants.ContractName, ContractName);
            }
            if(!String.IsNullOrWhiteSpace(EndPointName)) {
                writer.Set(TaskConfigurationConstants.EndPointName, EndPointName);
            }
            
            if(!String.IsNullOrWhiteSpace(MethodName)) {
                writer.Set(TaskConfigurationConstants.MethodName, MethodName);
            }
            
            writer.Set(TaskConfigurationConstants.BreakProcessingOnFailure, 
                BreakProcessingOnFailure);
            
            writer.Set(TaskConfigurationConstants.BreakProcessingOnServiceFault, 
                BreakProcessingOnSvcFault);
    
            if(RequestTimeOut.HasValue) {
                writer.Set(TaskConfigurationConstants.UseRequestTimeOut, true);
                writer.Set(TaskConfigurationConstants.RequestTimeout, RequestTimeOut.Value);
            }
            else {
                writer.Set(TaskConfigurationConstants.UseRequestTimeOut, false);
                // With no timeout, an empty string is written under RequestTimeout next to a false
                // flag, and ReadOverride's flag check then skips the timeout.
                writer.Set(TaskConfigurationConstants.RequestTimeout, string.Empty);
            }
    
            writer.Set(TaskConfigurationConstants.UseCustomEndPoint, UseCustomEndPoint);
            // The endpoint is written only when the flag is on and the value is not blank; the
            // flag itself is always written.
            if(UseCustomEndPoint && !String.IsNullOrWhiteSpace(CustomEndPoint)) {
                writer.Set(TaskConfigurationConstants.CustomEndPoint, CustomEndPoint);
            }
    
            writer.SetCompressedXml(CompressedConfigurationXml);
        }
            
        /// <summary>
        /// Lazy, double-checked creation: the unlocked check avoids taking the lock after the first
        /// call, and the check inside the lock stops two threads from both asking the provider.
        /// When UseAuthentication is false the result is null, and that null is cached as well.
        /// </summary>
        internal NetworkCredential GetNetworkCredentials(IWCFServiceInvokerProvider serviceInvokerProvider) {
            Guard.VerifyArgumentNotNull(serviceInvokerProvider, nameof(serviceInvokerProvider));
    
            if(!_authCredentialsCreated) {
                lock(this) {
                    if(!_authCredentialsCreated) {
                        if(UseAuthentication) {
                            _authCredentials = serviceInvokerProvider.CreateNetworkCredential(
                                AuthenticationUserName, AuthenticationPassword);
                        }
                        _authCredentialsCreated = true;
                    }
                }
            }
            return _authCredentials;
        }
    
        /// <summary>
        /// These keys are used for both reading and writing. Renaming one changes the key
        /// ReadOverride looks for, so values written under the old name would no longer be read.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ServiceLocationID = "ServiceLocationID";
            public const string ServiceLocation = "ServiceLocation";
            public const string MetadataProtocol = "MetadataProtocol";
            public const string UseAuthentication = "UseAuthentication";
            public const string AuthUserName = "AuthUserName";
            public const string AuthPassword = "AuthPassword";
            public const string ContractName = "ContractName";
            public const string EndPointName = "EndPointName";
            public const string MethodName = "MethodName";
            public const string BreakProcessingOnFailure = "BreakProcessingOnFailure";
            public const string BreakProcessingOnServiceFault =
                 "BreakProcessingOnServiceFault";
            public const string UseRequestTimeOut = "UseRequestTimeOut";
            public const string RequestTimeout = "RequestTimeout";
            public const string UseCustomEndPoint = "UseCustomEndPoint";
            public const string CustomEndPoint = "CustomEndPoint";
        }
    }
}
