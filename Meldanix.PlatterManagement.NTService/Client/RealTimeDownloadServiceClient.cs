namespace Meldanix.PlatterManagement.NTService.Client {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DownloadRequest", Namespace="http://schemas.datacontract.org/2004/07/Meldanix.PlatterManagement.NTService")]
    public class DownloadRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private long DiskGroupNumField;
        
        private string FilePathField;
        
        private long LogicalPlatterNumField;
        
        private long PhysicalPlatterNumField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long DiskGroupNum {
            get {
                return this.DiskGroupNumField;
            }
            set {
                this.DiskGroupNumField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FilePath {
            get {
                return this.FilePathField;
            }
            set {
                this.FilePathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long LogicalPlatterNum {
            get {
                return this.LogicalPlatterNumField;
            }
            set {
                this.LogicalPlatterNumField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long PhysicalPlatterNum {
            get {
                return this.PhysicalPlatterNumField;
            }
            set {
                this.PhysicalPlatterNumField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FileStatInfo", Namespace="http://schemas.datacontract.org/2004/07/Meldanix.PlatterManagement.NTService" +
        "")]
    public class FileStatInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool ExistsField;
        
        private long FileSizeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Exists {
            get {
                return this.ExistsField;
            }
            set {
                this.ExistsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long FileSize {
            get {
                return this.FileSizeField;
            }
            set {
                this.FileSizeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DownloadProgress", Namespace="http://schemas.datacontract.org/2004/07/Meldanix.PlatterManagement.NTService")]
    public class DownloadProgress : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double PercentCompleteField;
        
        private DownloadStatus StatusField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PercentComplete {
            get {
                return this.PercentCompleteField;
            }
            set {
                this.PercentCompleteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DownloadStatus Status {
            get {
                return this.StatusField;
            }
            set {
                this.StatusField = value;
            }
        }
    }
}


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class RealTimeDownloadServiceClient : System.ServiceModel.DuplexClientBase<RealTimeDownloadService>, RealTimeDownloadService {
    
    public RealTimeDownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
            base(callbackInstance) {
    }
    
    public RealTimeDownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
            base(callbackInstance, endpointConfigurationName) {
    }
    
    public RealTimeDownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
            base(callbackInstance, endpointConfigurationName, remoteAddress) {
    }
    
    public RealTimeDownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(callbackInstance, endpointConfigurationName, remoteAddress) {
    }
    
    public RealTimeDownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(callbackInstance, binding, remoteAddress) {
    }
    
    public void Download(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        base.Channel.Download(request);
    }
    
    public System.Threading.Tasks.Task DownloadAsync(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        return base.Channel.DownloadAsync(request);
    }
    
    public Meldanix.PlatterManagement.NTService.Client.FileStatInfo GetStat(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        return base.Channel.GetStat(request);
    }
    
    public System.Threading.Tasks.Task<Meldanix.PlatterManagement.NTService.Client.FileStatInfo> GetStatAsync(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        return base.Channel.GetStatAsync(request);
    }
    
    public byte[] GetChecksum(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        return base.Channel.GetChecksum(request);
    }
    
    public System.Threading.Tasks.Task<byte[]> GetChecksumAsync(Meldanix.PlatterManagement.NTService.Client.DownloadRequest request) {
        return base.Channel.GetChecksumAsync(request);
    }
}
