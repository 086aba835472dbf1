/*
 * Holds one parameter definition: a name, a default value, a SignedRequirement and a RequiredType,
 * all set in the constructor and exposed only through read-only properties.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    public class ArchiveLinkParameter {
        
        private string _parameterName;
        
        private string _defaultValue;
        
        private SignedRequirement _signed;
        
        private RequiredType _required;
        
        public enum SignedRequirement {
            
            None = 0,
            
            Put = 1,
            
            Post = 2,
            
            /// <summary>
            /// All has value 3, the bitwise OR of Put (1) and Post (2), though the enum is not
            /// marked [Flags].
            /// </summary>
            All = 3,
        }
        
        public enum RequiredType {
            
            /// <summary>
            /// Values start at 1, so an unset RequiredType (0) matches no named member.
            /// </summary>
            Mandatory = 1,
            
            Optional = 2,
            
            S_Mandatory = 3,
        }
        
        public ArchiveLinkParameter(string parameterName, string defaultValue, SignedRequirement signed, RequiredType required) {
            this._parameterName = parameterName;
            this._defaultValue = defaultValue;
            this._signed = signed;
            this._required = required;
        }
        
        public string Name {
            get {
                return _parameterName;
            }
        }
        
        public string Default {
            get {
                return _defaultValue;
            }
        }
        
        public SignedRequirement Sign {
            get {
                return _signed;
            }
        }
        
        public RequiredType Required {
            get {
                return _required;
            }
        }
    }
}
