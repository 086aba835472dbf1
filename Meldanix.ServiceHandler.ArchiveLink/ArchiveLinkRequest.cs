/*
 * Extends the base request with an HTTP method name, a raw body, a raw parameter table and a
 * mirror flag, all plain settable properties.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using System.Collections;
    
    public class ArchiveLinkRequest : Meldanix.Types.Request {
        /// <summary>
        /// Starts as an empty string, so HTTPMethod is not null unless a caller sets it to null.
        /// </summary>
        private string _httpMethod = "";
        
        private byte[] _bodyContent;
        
        private bool _mirroredRequest;

        private Hashtable _rawParameters;
        
        public ArchiveLinkRequest() {
        }
        
        /// <summary>
        /// Adds each parameter of the incoming request to this one, takes the request's Name as
        /// HTTPMethod and clears MirrorRequest; Body and RawParameters stay null until set.
        /// </summary>
        public ArchiveLinkRequest(Meldanix.Types.Request request) {
            foreach (Meldanix.Public.IParameter param in request.Parameters) {
                this.Parameters.Add(param);
            }
            this.HTTPMethod = request.Name;
            this.MirrorRequest = false;
        }
        
        public byte[] Body {
            get {
                return _bodyContent;
            }
            set {
                _bodyContent = value;
            }
        }

        public Hashtable RawParameters {
            get
            {
                return _rawParameters;
            }
            set 
            { 
                _rawParameters = value; 
            }
        }
        
        public string HTTPMethod {
            get {
                return _httpMethod;
            }
            set {
                _httpMethod = value;
            }
        }
        
        public bool MirrorRequest {
            get {
                return _mirroredRequest;
            }
            set {
                _mirroredRequest = value;
            }
        }
    }
}
