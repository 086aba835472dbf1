/*
 * Plain holder for proof-key request data: current and old proof keys, a timestamp, the request
 * URI and the access token. Its properties read and write backing fields without any validation or
 * conversion.
 */
using global::System;
    
namespace Meldanix.Core
{

    public class ProofKeyInformation
    {
        /// <summary>
        /// Both the current and the old key are kept, so a check can be made against either one.
        /// </summary>
        private string _proofKey, _proofKeyOld;
        private long _timestamp;
        private string _requestUri;
        private string _accessToken;

        public string ProofKey
        {
            get
            {
                return _proofKey;
            }
            set
            {
                _proofKey = value;
            }
        }

        public string ProofKeyOld
        {
            get
            {
                return _proofKeyOld;
            }
            set
            {
                _proofKeyOld = value;
            }
        }

        public long TimeStamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        public string RequestUri
        {
            get
            {
                return _requestUri;
            }
            set
            {
                _requestUri = value;
            }
        }

        public string AccessToken
        {
            get
            {
                return _accessToken;
            }
            set
            {
                _accessToken = value;
            }
        }
    }

}
