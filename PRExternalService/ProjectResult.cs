using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace PRExternalService
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="ProjectResult", Namespace="http://schemas.datacontract.org/2004/07/PRExternalService")]
    public class ProjectResult : object, IExtensibleDataObject
    {
        
        private ExtensionDataObject extensionDataField;
        private PRExternalService.ProjectInformation ProjectInfoField;
        private bool ResultField;
        private string ResultDetailsField;
        private string ResultMessageField;
        
        public ExtensionDataObject ExtensionData
        {
          get {
              return this.extensionDataField;
          }
          set {
              this.extensionDataField = value;
          }
      }
        
        [DataMemberAttribute()]
        public PRExternalService.ProjectInformation ProjectInfo
        {
            get
            {
                return this.ProjectInfoField;
            }
            set
            {
                this.ProjectInfoField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool Result
        {
            get
            {
                return this.ResultField;
            }
            set
            {
                this.ResultField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ResultDetails
        {
            get
            {
                return this.ResultDetailsField;
            }
            set
            {
                this.ResultDetailsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ResultMessage
        {
            get
            {
                return this.ResultMessageField;
            }
            set
            {
                this.ResultMessageField = value;
            }
        }

    }
    
}
