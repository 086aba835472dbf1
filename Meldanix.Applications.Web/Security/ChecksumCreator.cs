using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Security.Cryptography;

namespace Meldanix.Applications.Web.Security
{
    /// <summary>
    ///	Creating the checksum needed for securing liks to the servlet.
    /// </summary>
    public class ChecksumCreator
    {
        
        private string _key;
        private string _stringValue;

        #region Constructors  
        /// <summary>
        /// Creates a new instance of the ChecksumCreator class
        /// </summary>
        public ChecksumCreator(){}
        
        /// <summary>
        /// Creates a new instance of the ChecksumCreator class
        /// </summary>
        /// <param name="targetID">DocumetID</param>
        /// <param name="key">Checksumkey defined in the virtual directory settings</param>
        public ChecksumCreator( long targetID, string key )
        {  
            _key = key;
            _stringValue = String.Format( "{0}", targetID );
        }

        /// <summary>
        /// Creates a new instance of the ChecksumCreator class
        /// </summary>
        /// <param name="queryString">the query string to createa the checksum for</param>
        /// <param name="key">Checksumkey defined in the virtual directory settings</param>
        public ChecksumCreator( string queryString, string key )
        {
            _key = key;
            queryString = RemoveURL( queryString );
            queryString = RemoveChecksumKey( queryString );
            _stringValue = CheckForDocId( queryString );
        }
        #endregion

        /// <summary>
        /// Creates a checksum. And throws an exception if not proper key and stringvalues are given
        /// </summary>
        /// <returns>The checksum for the calculated datastring.</returns>
        public string CreateChecksum()
        {
            long version = 0;
            return CreateChecksum( version );
        }

        /// <summary>
        /// Creates a checksum. And throws an exception if not proper key and stringvalues are given
        /// </summary>
        /// <param name="version">The version of checksum creation algorithm to use 1 = MD5, 2 = SHA-1(version used in IW4), any other value = HMAC SHA256</param>
        /// <returns>The checksum for the calculated datastring.</returns> 
        public string CreateChecksum( long version )
        {
            if( string.IsNullOrEmpty( _key ) || string.IsNullOrEmpty( _stringValue ) )
            {
                throw new ApplicationException( "Checksum can not be calculated: either 'ChecksumKey' or 'ChecksumValue' unavailable");
            }

            var checksum = ChooseChecksumVersion( version );

            return checksum;
        }

        private string ChooseChecksumVersion( long versionToCreate )
        {
            string checksum = null;
            switch( versionToCreate )
            {
                //If 1 is used for this version, the caller is explicitly not using HMAC SHA256 so we'll maintain the
                //same checksum as before.
                case 1:
                    checksum = CreateChecksumMD5();
                    break;
                case 2:
                    checksum = CreateChecksumSHA1();
                    break;
                //All other versions default back to the HMAC SHA256 algorithm.
                default:
                    checksum = CreateChecksumHMACSHA256();
                    break;
            }

            return checksum;
        }

        private string CreateChecksumHMACSHA256()
        {
            string queryString = _stringValue;

            StringBuilder hashCode = null;
            using ( HMACSHA256Cng hash = new HMACSHA256Cng( Encoding.ASCII.GetBytes( _key ) ) )
            {
                byte[] requestData = Encoding.ASCII.GetBytes( queryString );
                byte[] calculatedHashCode = hash.ComputeHash( requestData );
                hashCode = new StringBuilder( calculatedHashCode.Length * 3 );
                foreach ( byte b in calculatedHashCode )
                {
                    hashCode.AppendFormat( "{0:x2}", b );
                }
            }
            return hashCode.ToString();
        }

        private string CreateChecksumMD5()
        {
            string queryString = String.Format( "{0}:{1}", _key, _stringValue );

            StringBuilder hashCode = null;
            using ( MD5CryptoServiceProvider hash = new MD5CryptoServiceProvider() )
            {
                byte[] requestData = Encoding.ASCII.GetBytes( queryString );
                byte[] calculatedHashCode = hash.ComputeHash( requestData );
                hashCode = new StringBuilder( calculatedHashCode.Length*3);
                foreach( byte b in calculatedHashCode )
                {
                    hashCode.AppendFormat( "{0:x2}", b );
                }
            }
            return hashCode.ToString();
        }

        /// <summary>
        /// Generates the SHA-1 checksum of the key and the checksum value
        /// </summary>
        /// <returns>The SHA-1 checksum as a lower case hex string.</returns>
        public string CreateChecksumSHA1()
        {
            string queryString = String.Format( "{0}:{1}", _key, _stringValue );

            StringBuilder hashCode = null;
            using( SHA1Cng hash = new SHA1Cng() )
            {
                byte[] requestData = Encoding.ASCII.GetBytes( queryString );
                byte[] calculatedHashCode = hash.ComputeHash( requestData );
                hashCode = new StringBuilder( calculatedHashCode.Length * 3 );
                foreach( byte b in calculatedHashCode )
                {
                    hashCode.AppendFormat( "{0:x2}", b );
                }
            }
            return hashCode.ToString();
        }

        #region Properties
        /// <summary>
        /// Get or set the checksumkey
        /// </summary>
        public string ChecksumKey
        {
            get
            {
                return this._key;
            }
            set
            {
                this._key = value;
            }
        }

        /// <summary>
        /// Gets or sets the checksumValue
        /// </summary>
        public string ChecksumValue
        {
            get
            {
                return this._stringValue;
            }
            set
            {
                this._stringValue = value;
            }
        }
        #endregion

        #region Private Methods


        private string CheckForDocId( string queryString )
        {
            int startPos = queryString.IndexOf( "docid=" );
		    if( startPos > -1 )
		    {
			    startPos = startPos + "docid=".Length;
			    int endPos = queryString.IndexOf( "&", startPos );
			    int length = 0;
			    if( endPos == -1 )
				    length = queryString.Length - startPos;
			    else
				    length = endPos - startPos;
			
			    queryString = queryString.Substring( startPos, length );
		    }

            return queryString;
        }

        private string RemoveURL( string queryString )
        {
            Regex r = new Regex( "http://.*\\?" ); // remove the server URL from the queryString (we'll ignore it when generating and verifying the checksum)
            queryString = r.Replace( queryString, "" );
            return queryString;
        }

        private string RemoveChecksumKey( string queryString )
        {
        
            Regex r = new Regex( "&chksum=[a-zA-Z0-9]*" );
            queryString = r.Replace( queryString, "" );

            return queryString;
        }
	
        #endregion
 
    }


} // end namespace
